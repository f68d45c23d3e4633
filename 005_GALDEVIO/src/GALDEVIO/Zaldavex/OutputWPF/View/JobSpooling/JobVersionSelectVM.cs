/*
 * Implements the COM version-selection interface as a view model for the dialog. The caller passes
 * parallel arrays to SetVersions, which rebuild the bound list and select the first entry.
 * ShowVersionSelectDlg then opens a fresh dialog bound to this object, optionally owned by a
 * native window, and blocks until it closes. GetResult reads the stored dialog result and
 * CurrentSelection together, so it is meaningful only after the dialog has returned.
 */
using System;
using GALDEVIO.Zaldavex.BasicCLRLib;
using System.IO;
using System.Runtime.InteropServices;
using System.Collections.ObjectModel;
using System.Windows.Interop;
using System.Windows.Controls;
using System.Windows;

namespace GALDEVIO.Zaldavex.OutputWPF.View.JobSpooling
{
    [Guid("8D4739C8-3565-4C7D-BB3C-963E879C1663"), ClassInterface(ClassInterfaceType.None), ComVisible(true)]
    public class JobVersionSelectVM : ViewModelBase, IJobVersionSelect
    {
        private JobVersionSelectDlg m_Dlg = null;
        /// <summary>
        /// Holds ShowDialog's nullable result; starting at false means GetResult reports a cancel
        /// if the dialog was never shown.
        /// </summary>
        private bool? m_boResult = false;
        private ObservableCollection<StructVersionList> m_VersionListCollection = new ObservableCollection<StructVersionList>();

        /// <summary>
        /// A dialog is created for each display and bound to this object, so its list reflects the
        /// collection.
        /// </summary>
        public JobVersionSelectVM()
        {
            m_Dlg = new JobVersionSelectDlg();
            m_Dlg.DataContext = this;

            // -1 marks "no selection", which GetResult treats as canceled until SetVersions
            // selects an entry.
            CurrentSelection = -1;
        }

        public ObservableCollection<StructVersionList> VersionList
        {
            get { return m_VersionListCollection; }
        }


        public int CurrentSelection
        {
            get;
            set;
        }

        public void ShowVersionSelectDlg(System.IntPtr u_hParentWnd)
        {
            // Replaces the dialog built in the constructor, because a closed WPF window cannot be
            // shown again.
            m_Dlg = new JobVersionSelectDlg();
            m_Dlg.DataContext = this;
            // A zero handle means there is no native parent, so the dialog is left unowned.
            if (u_hParentWnd.ToInt64() != 0)
            {
                WindowInteropHelper interop = new WindowInteropHelper(m_Dlg);
                interop.Owner = u_hParentWnd;
            }
            m_boResult = m_Dlg.ShowDialog();
        }

        public void SetVersions(string[] u_pPaths, string[] u_pCreators, string[] u_pTimes)
        {
            // Empty input returns early and keeps the previous list and selection, so earlier
            // entries stay visible.
            if (u_pPaths.Length == 0)
                return;

            m_VersionListCollection.Clear();
            for (int i = 0; i < u_pPaths.Length;++i)
            {
                // Creator and time arrays must be at least as long as the paths array, or indexing
                // throws.
                m_VersionListCollection.Add(new StructVersionList(u_pPaths[i], u_pCreators[i], u_pTimes[i]));
            }

            CurrentSelection = 0;
            OnPropertyChanged("VersionList");
            OnPropertyChanged("CurrentSelection");
        }

        public void GetResult(out string u_pstrPath, out bool u_pboCanceled)
        {
            u_pstrPath = null;
            // For example, OK with selection 2 gives canceled false and path entry 2; Cancel, a
            // null result or selection -1 all give canceled true and a null path.
            u_pboCanceled = ((m_boResult == false) || (m_boResult == null)|| (CurrentSelection == -1));
            if (u_pboCanceled == false)
            {
                // CurrentSelection must be a valid index here, or the indexer throws.
                u_pstrPath = m_VersionListCollection[CurrentSelection].Path;
            }
        }

        protected override void DisposeManagedResources()
        {
            
        }

        protected override void DisposeUnmanagedResources()
        {
            
        }

        public class StructVersionList
        {
            public StructVersionList(string path, string creator, string time)
            {
                Path = path;
                Creator = creator;
                Time = time;
            }

            public string Path
            {
                get;
                set;
            }

            public string Creator
            {
                get;
                set;
            }

            public string Time
            {
                get;
                set;
            }

            public string JobName
            {
                get
                {
                    // A path such as C:\jobs\Plate1.job yields the job name Plate1.
                    return System.IO.Path.GetFileNameWithoutExtension(this.Path);
                }
            }
        }
    }
}
