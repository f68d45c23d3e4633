/*
 * Holds one object's index and name with a bindable list of inconsistency entries built from
 * interop info records; callers add entries, prune those marked deletable, and ask whether any
 * remain.
 */
using CAMInterOpLib;
using System.ComponentModel;

namespace GALDEVIO.Zaldavex.OutputWPF.ViewModel
{
    public class MissingEngravableObjectViewRecord
    {
        private readonly uint m_uiObjIdx;
        private string m_strObjectName;
        private BindingList<InconsistencyInfoEntry> m_MissingList = new BindingList<InconsistencyInfoEntry>();

        public MissingEngravableObjectViewRecord(uint u_uiObjIdx, string u_strObjName)
        {
            this.m_uiObjIdx = u_uiObjIdx;
            this.m_strObjectName = u_strObjName;
        }

        public uint ObjectIdx
        {
            get { return this.m_uiObjIdx; }
        }

        public string ObjectName
        {
            get { return m_strObjectName; }
        }

        /// <summary>
        /// As a BindingList, it raises ListChanged on each add and removal, so bound views follow
        /// those changes.
        /// </summary>
        public BindingList<InconsistencyInfoEntry> MissingList
        {
            get
            {
                return this.m_MissingList;
            }
        }

        public bool MissingObjectsAvailable
        {
            get
            {
                // Turns false once pruning removes the last entry.
                return (this.m_MissingList.Count > 0);
            }
        }

        public void AddWarningToList(_SimpleObjectInconsistenceInfo u_Info)
        {
            this.m_MissingList.Add(new InconsistencyInfoEntry(u_Info));
        }


        public void RemoveAllDeletableWarningFromList()
        {
            // Walking backward means RemoveAt only shifts entries already checked, so no entry is
            // skipped.
            for (int k = this.m_MissingList.Count - 1; k >= 0; k--)
            {
                if (this.m_MissingList[k].CanBeDeleted)
                {
                    this.m_MissingList.RemoveAt(k);
                }
            }
        }
    }
}
