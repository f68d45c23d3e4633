/*
 * Captures an engravable record's arranger index, list index and X/Y position so that a collection
 * of these snapshots can be sorted by position: by X first, then by Y, which counts from the
 * bottom.
 */
using System;
using System.Windows;

namespace GALDEVIO.Zaldavex.OutputWPF.ViewModel
{
    public class EngrObjSortStruct : IComparable
    {
        /// <summary>
        /// Arranger-Objekt-Id.
        /// </summary>
        public uint m_uiArrangerIdx;

        /// <summary>
        /// Position von links
        /// </summary>
        public double m_dbX = 0;

        /// <summary>
        /// Position von unten
        /// </summary>
        public double m_dbY = 0;

        /// <summary>
        /// Aktueller Observablelist-Index.
        /// </summary>
        public int m_inListIdx = -1;

        public EngrObjSortStruct(EngravableObjectViewRecord obj)
        {
            this.m_uiArrangerIdx = obj.ArrangerIdx;
            this.m_inListIdx = obj.ListIdx;
            this.m_dbX = obj.X;
            this.m_dbY = obj.Y;
        }

        /// <summary>
        /// obj must be an EngrObjSortStruct. The result is ascending by X, then ascending by Y, and
        /// equal X and Y give 0. Example: this X=5 and other X=3 returns 1, so this entry sorts
        /// after the other.
        /// </summary>
        public int CompareTo(object obj)
        {
            EngrObjSortStruct struc = obj as EngrObjSortStruct;

            if (struc.m_dbX == this.m_dbX)
            {
                if (struc.m_dbY != this.m_dbY)
                {
                    return struc.m_dbY < this.m_dbY ? 1 : -1;
                }
                return 0;
            }
            return struc.m_dbX < this.m_dbX ? 1 : -1;
        }
    }
}
