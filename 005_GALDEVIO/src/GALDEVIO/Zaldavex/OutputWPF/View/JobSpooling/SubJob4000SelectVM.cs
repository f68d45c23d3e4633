using System;
using System.Collections.ObjectModel;
using System.Windows.Interop;
using GALDEVIO.Zaldavex.BasicCLRLib;

namespace GALDEVIO.Zaldavex.OutputWPF.View.JobSpooling
{
    /// <summary>
    /// View model of the NRA4000 sub-job selection the host opens through
    /// IOutputWPFItf.ShowJob4000SelectDlg: one entry per sub job with its header, remark and files.
    /// </summary>
    public class SubJob4000SelectVM : ViewModelBase
    {
        private SubJob4000SelectDlg m_Dlg = null;
        private ObservableCollection<SubJobEntry> m_SubJobCollection = new ObservableCollection<SubJobEntry>();

        public SubJob4000SelectVM()
        {
            m_Dlg = new SubJob4000SelectDlg();
            m_Dlg.DataContext = this;

            // -1 means no selection until sub jobs are set.
            CurrentSelection = -1;
        }

        public ObservableCollection<SubJobEntry> SubJobList
        {
            get { return m_SubJobCollection; }
        }

        public int CurrentSelection
        {
            get;
            set;
        }

        /// <summary>
        /// The files of all sub jobs come in one array: sub job i owns the next
        /// u_pNrOfFilesInSubJob[i] entries. The header format gets the sub job number (from 1),
        /// its remark and its number of files as {0}, {1} and {2}.
        /// </summary>
        public void SetSubJobs(string u_strHeaderFormat, string[] u_pJobRemarks, int[] u_pNrOfFilesInSubJob, string[] u_pSubJobFiles)
        {
            m_SubJobCollection.Clear();

            int inFileIdx = 0;
            for (int i = 0; i < u_pNrOfFilesInSubJob.Length; ++i)
            {
                string strRemark = (u_pJobRemarks != null && i < u_pJobRemarks.Length) ? u_pJobRemarks[i] : String.Empty;
                SubJobEntry entry = new SubJobEntry(String.Format(u_strHeaderFormat ?? "{0}", i + 1, strRemark, u_pNrOfFilesInSubJob[i]), strRemark);
                for (int j = 0; j < u_pNrOfFilesInSubJob[i] && inFileIdx < u_pSubJobFiles.Length; ++j, ++inFileIdx)
                {
                    entry.Files.Add(u_pSubJobFiles[inFileIdx]);
                }
                m_SubJobCollection.Add(entry);
            }

            CurrentSelection = m_SubJobCollection.Count > 0 ? 0 : -1;
            OnPropertyChanged("SubJobList");
            OnPropertyChanged("CurrentSelection");
        }

        /// <summary>
        /// Blocks until the dialog closes. The selected sub job index is returned, -1 on cancel.
        /// </summary>
        public void ShowSubJobSelectDlg(IntPtr u_hParentWnd, out int u_pinSelectedJob)
        {
            if (u_hParentWnd.ToInt64() != 0)
            {
                WindowInteropHelper interop = new WindowInteropHelper(m_Dlg);
                interop.Owner = u_hParentWnd;
            }
            bool? boResult = m_Dlg.ShowDialog();
            u_pinSelectedJob = (boResult == true) ? CurrentSelection : -1;
        }

        protected override void DisposeManagedResources()
        {
        }

        protected override void DisposeUnmanagedResources()
        {
        }

        public class SubJobEntry
        {
            public SubJobEntry(string u_strHeader, string u_strRemark)
            {
                Header = u_strHeader;
                Remark = u_strRemark;
                Files = new ObservableCollection<string>();
            }

            public string Header { get; private set; }

            public string Remark { get; private set; }

            public ObservableCollection<string> Files { get; private set; }
        }
    }
}
