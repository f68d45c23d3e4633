using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;

namespace GALDEVIO.Zaldavex.WPFControlLib
{
    /// <summary>
    /// The file browser of SelectFileDialog, SelectFolderDialog and the open and save pages: a tree of
    /// DirectoryRecord (recent places, My Computer with its drives, Network with its computers and
    /// shares), the SPAFileInfo entries of the selected folder with sorting and thumbnail, the file
    /// name box, the overwrite confirmation when saving, and the file type filters.
    /// SelectedPath is the folder shown, SelectedFileName the text of the name box (several names
    /// joined by '|'), SelectedFilePaths those names as full paths joined by '|'.
    /// </summary>
    public partial class FileSelectionControl : UserControl
    {
        /// <summary>
        /// Display names of the two roots; DirectoryRecord tells the roots apart by them.
        /// </summary>
        public const string m_cstrMyComputer = "My Computer";
        public const string m_cstrNetwork = "Network";

        /// <summary>
        /// Folders confirmed by ParentClosed(true), newest first, for the whole program run.
        /// </summary>
        private static List<string> s_astrRecentPlaces = new List<string>();
        private const int cinMaxRecentPlaces = 10;

        #region Dependency properties
        public static readonly DependencyProperty SelectedPathProperty = DependencyProperty.Register("SelectedPath", typeof(string), typeof(FileSelectionControl), new FrameworkPropertyMetadata("", OnSelectionChanged));
        public static readonly DependencyProperty SelectedFileNameProperty = DependencyProperty.Register("SelectedFileName", typeof(string), typeof(FileSelectionControl), new FrameworkPropertyMetadata("", OnSelectionChanged));
        public static readonly DependencyProperty SelectedFilePathsProperty = DependencyProperty.Register("SelectedFilePaths", typeof(string), typeof(FileSelectionControl), new FrameworkPropertyMetadata(""));
        public static readonly DependencyProperty SelectedFilterIdxProperty = DependencyProperty.Register("SelectedFilterIdx", typeof(int), typeof(FileSelectionControl), new FrameworkPropertyMetadata(0, OnSelectedFilterIdxChanged));
        public static readonly DependencyProperty OverwriteGrantedProperty = DependencyProperty.Register("OverwriteGranted", typeof(bool), typeof(FileSelectionControl), new FrameworkPropertyMetadata(true));

        /// <summary>
        /// The folder shown in the list ("" before the first one).
        /// </summary>
        public string SelectedPath
        {
            get { return (string)GetValue(SelectedPathProperty); }
            set { SetValue(SelectedPathProperty, value); }
        }

        /// <summary>
        /// The text of the file name box.
        /// </summary>
        public string SelectedFileName
        {
            get { return (string)GetValue(SelectedFileNameProperty); }
            set { SetValue(SelectedFileNameProperty, value); }
        }

        /// <summary>
        /// The names of the name box joined to SelectedPath, separated by '|'; "" without a name.
        /// </summary>
        public string SelectedFilePaths
        {
            get { return (string)GetValue(SelectedFilePathsProperty); }
            set { SetValue(SelectedFilePathsProperty, value); }
        }

        /// <summary>
        /// Index into FilterArray of the filter in use.
        /// </summary>
        public int SelectedFilterIdx
        {
            get { return (int)GetValue(SelectedFilterIdxProperty); }
            set { SetValue(SelectedFilterIdxProperty, value); }
        }

        /// <summary>
        /// When saving: false while the named file exists and the user has not ticked overwrite.
        /// </summary>
        public bool OverwriteGranted
        {
            get { return (bool)GetValue(OverwriteGrantedProperty); }
            set { SetValue(OverwriteGrantedProperty, value); }
        }
        #endregion

        #region Options
        /// <summary>
        /// Open (true) or save (false); only saving asks before overwriting.
        /// </summary>
        public bool AsFileOpen { get; set; }
        public bool UseSameOpenAndSaveDir { get; set; }
        public bool ShowHiddenDirs { get; set; }
        public bool ShowHiddenFiles { get; set; }
        public bool ShowSystemDirs { get; set; }
        public bool ShowSystemFiles { get; set; }
        public bool MultiSeparationSelectionAllowed { get; set; }
        /// <summary>
        /// Set by the save page: the job is saved into a folder of its own.
        /// </summary>
        public bool CreateJobFolder { get; set; }

        /// <summary>
        /// One file (true) or several at once (false) may be selected in the list.
        /// </summary>
        public bool SingleSelection
        {
            get { return Files_ListView.SelectionMode == SelectionMode.Single; }
            set { Files_ListView.SelectionMode = value ? SelectionMode.Single : SelectionMode.Extended; }
        }

        /// <summary>
        /// Sets the name box (a name proposal, or the file chosen at start) and gives the chosen
        /// files as full paths joined by '|'.
        /// </summary>
        public string SelectedFiles
        {
            get { return SelectedFilePaths; }
            set { SelectedFileName = value ?? ""; }
        }
        #endregion

        #region Filters
        private string[][] m_aFilterArray = null;

        /// <summary>
        /// The extensions (".pdf") of each filter, as set by SetFilters; null without filters.
        /// </summary>
        public string[][] FilterArray { get { return m_aFilterArray; } }

        /// <summary>
        /// Sets the filters: each entry is "Text|*.ext1;*.ext2" or the extensions alone (".db").
        /// u_inSelectedIdx -1 keeps the filter in use where it is still in range.
        /// </summary>
        public void SetFilters(string[] u_astrFilters, int u_inSelectedIdx)
        {
            if (u_astrFilters == null || u_astrFilters.Length == 0)
            {
                m_aFilterArray = null;
                Filter_Combo.ItemsSource = null;
                Filter_Combo.Visibility = Visibility.Collapsed;
                ApplyFilter();
                return;
            }
            m_aFilterArray = u_astrFilters.Select(f => FileSelectionHelpers.GetFilterExtensions(f)).ToArray();
            Filter_Combo.ItemsSource = u_astrFilters.Select(f => FileSelectionHelpers.GetFilterText(f)).ToArray();
            Filter_Combo.Visibility = Visibility.Visible;
            Filter_Combo.SelectedIndex = SelectedFilterIdx < m_aFilterArray.Length ? SelectedFilterIdx : -1;
            int inIdx = u_inSelectedIdx == -1 ? SelectedFilterIdx : u_inSelectedIdx;
            if (inIdx < 0 || inIdx >= m_aFilterArray.Length)
                inIdx = 0;
            if (inIdx != SelectedFilterIdx)
                SelectedFilterIdx = inIdx;
            else
                ApplyFilter();
        }

        private string[] CurrentFilter
        {
            get { return m_aFilterArray != null && SelectedFilterIdx >= 0 && SelectedFilterIdx < m_aFilterArray.Length ? m_aFilterArray[SelectedFilterIdx] : null; }
        }

        private static void OnSelectedFilterIdxChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            FileSelectionControl ctrl = (FileSelectionControl)d;
            if (ctrl.Filter_Combo.ItemsSource != null)
                ctrl.Filter_Combo.SelectedIndex = ctrl.SelectedFilterIdx;
            ctrl.ApplyFilter();
        }

        private void Filter_Combo_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (Filter_Combo.SelectedIndex >= 0)
                SelectedFilterIdx = Filter_Combo.SelectedIndex;
        }

        /// <summary>
        /// The records keep their filter, so the tree is built anew at the folder shown.
        /// </summary>
        private void ApplyFilter()
        {
            if (m_Roots.Count > 0)
                RebuildTreeStruct(SelectedPath, true);
            EvaluateOverwrite();
        }
        #endregion

        private ObservableCollection<DirectoryRecord> m_Roots = new ObservableCollection<DirectoryRecord>();
        private DirectoryRecord m_CurrentRecord = null;
        private EFileSortMode m_eSortMode = EFileSortMode.SortBy_Name;
        private bool m_boSortReverse = false;

        public FileSelectionControl()
        {
            InitializeComponent();
            Dir_TreeView.ItemsSource = m_Roots;
            Filter_Combo.Visibility = Visibility.Collapsed;
        }

        #region Tree
        /// <summary>
        /// Builds the tree anew and shows the folder u_strPath (none: My Computer is shown
        /// expanded). u_boKeepFileName keeps the name box, which the pages fill before; the dialogs
        /// set it afterwards.
        /// </summary>
        public void RebuildTreeStruct(string u_strPath, bool u_boKeepFileName)
        {
            StopThumbnailProcessing();
            if (!u_boKeepFileName)
                SelectedFileName = "";
            m_Roots.Clear();
            m_CurrentRecord = null;
            Files_ListView.ItemsSource = null;

            foreach (string strPlace in s_astrRecentPlaces)
                m_Roots.Add(new DirectoryRecord(this, null, new DirectoryInfo(strPlace), true, null, false, CurrentFilter, ShowHiddenDirs, ShowHiddenFiles, ShowSystemDirs, ShowSystemFiles)
                            { IsRecentPlace = true, DisplayNameFavorites = strPlace });
            DirectoryRecord myComputer = new DirectoryRecord(this, null, null, true, false, CurrentFilter, ShowHiddenDirs, ShowHiddenFiles, ShowSystemDirs, ShowSystemFiles)
                                         { DisplayNameWithoutInfo = m_cstrMyComputer, IsThisPCRoot = true };
            m_Roots.Add(myComputer);
            m_Roots.Add(new DirectoryRecord(this, null, null, true, false, CurrentFilter, ShowHiddenDirs, ShowHiddenFiles, ShowSystemDirs, ShowSystemFiles)
                        { DisplayNameWithoutInfo = m_cstrNetwork, IsNetworkRoot = true });

            if (string.IsNullOrEmpty(u_strPath) || !Directory.Exists(u_strPath))
            {
                myComputer.LoadSubTree(null);
                myComputer.IsNodeExpanded = true;
                ShowRecord(myComputer);
                return;
            }
            SelectPath(myComputer, u_strPath);
        }

        /// <summary>
        /// Opens the tree down to the folder and shows it. A folder not below a drive (a network
        /// share) gets a root of its own.
        /// </summary>
        private void SelectPath(DirectoryRecord u_MyComputer, string u_strPath)
        {
            string strFullPath = Path.GetFullPath(u_strPath);
            u_MyComputer.LoadSubTree(null);
            // Record names are read through DisplayName: reading Info would start a load of every
            // record looked at.
            DirectoryRecord current = u_MyComputer.Directories
                .Where(d => d.DisplayName != null && strFullPath.StartsWith(d.DisplayName, StringComparison.OrdinalIgnoreCase))
                .OrderByDescending(d => d.DisplayName.Length).FirstOrDefault();
            if (current == null)
            {
                current = new DirectoryRecord(this, null, new DirectoryInfo(strFullPath), true, null, false, CurrentFilter, ShowHiddenDirs, ShowHiddenFiles, ShowSystemDirs, ShowSystemFiles);
                m_Roots.Add(current);
            }
            else
            {
                u_MyComputer.IsNodeExpanded = true;
                string[] astrParts = strFullPath.Substring(current.DisplayName.Length).Split(new char[] { Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar }, StringSplitOptions.RemoveEmptyEntries);
                foreach (string strPart in astrParts)
                {
                    current.LoadSubTree(null);
                    DirectoryRecord child = current.Directories.FirstOrDefault(d => string.Equals(d.DisplayName, strPart, StringComparison.OrdinalIgnoreCase));
                    if (child == null)
                        break;
                    current.IsNodeExpanded = true;
                    current = child;
                }
            }
            ShowRecord(current);
            current.IsNodeSelected = true;
        }

        /// <summary>
        /// Shows the entries of the record in the list, loading them in the background where they are
        /// not loaded yet.
        /// </summary>
        private void ShowRecord(DirectoryRecord u_Record)
        {
            m_CurrentRecord = u_Record;
            if (!u_Record.IsLoaded)
                u_Record.LoadSubTreeBackground();
            Files_ListView.ItemsSource = u_Record.Files;
            ApplySort();
            DirectoryInfo info = u_Record.Info;
            if (info != null)
                SelectedPath = info.FullName;
        }

        /// <summary>
        /// Stops the background work, empties the tree and the list.
        /// </summary>
        public void ClearTreeStruct()
        {
            StopThumbnailProcessing();
            m_Roots.Clear();
            m_CurrentRecord = null;
            Files_ListView.ItemsSource = null;
        }

        /// <summary>
        /// Stops the thumbnail loads of every entry shown so far.
        /// </summary>
        public void StopThumbnailProcessing()
        {
            foreach (DirectoryRecord record in m_Roots)
                record.StopThumbnailRendering();
        }

        /// <summary>
        /// Called by the host when it closes. True (a file was opened) keeps the folder among the
        /// recent places.
        /// </summary>
        public void ParentClosed(bool u_boConfirmed)
        {
            StopThumbnailProcessing();
            if (!u_boConfirmed || string.IsNullOrEmpty(SelectedPath))
                return;
            s_astrRecentPlaces.RemoveAll(p => string.Equals(p, SelectedPath, StringComparison.OrdinalIgnoreCase));
            s_astrRecentPlaces.Insert(0, SelectedPath);
            if (s_astrRecentPlaces.Count > cinMaxRecentPlaces)
                s_astrRecentPlaces.RemoveAt(cinMaxRecentPlaces);
        }

        private void Dir_TreeView_SelectedItemChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
        {
            DirectoryRecord record = e.NewValue as DirectoryRecord;
            if (record != null && record != m_CurrentRecord)
                ShowRecord(record);
        }

        private void Dir_TreeViewItem_Expanded(object sender, RoutedEventArgs e)
        {
            DirectoryRecord record = ((FrameworkElement)e.OriginalSource).DataContext as DirectoryRecord;
            if (record != null && !record.IsLoaded)
                record.LoadSubTreeBackground();
        }
        #endregion

        #region File list
        /// <summary>
        /// Files chosen in the list go into the name box; folders are opened by a double click.
        /// </summary>
        private void Files_ListView_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            List<string> astrNames = Files_ListView.SelectedItems.Cast<SPAFileInfo>().Where(f => f.m_FI != null && f.m_strShortcutPath == null).Select(f => f.m_FI.Name).ToList();
            if (astrNames.Count > 0)
                SelectedFileName = string.Join("|", astrNames);
        }

        private void Files_ListView_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            SPAFileInfo entry = Files_ListView.SelectedItem as SPAFileInfo;
            if (entry == null || m_CurrentRecord == null)
                return;
            string strTarget = entry.m_strShortcutPath ?? (entry.m_DI != null ? entry.m_DI.FullName : entry.NetworkDriveName);
            if (string.IsNullOrEmpty(strTarget))
                return;
            DirectoryRecord child = m_CurrentRecord.Directories.FirstOrDefault(d => d.DisplayName != null &&
                                    (string.Equals(d.DisplayNameWithoutInfo, strTarget, StringComparison.OrdinalIgnoreCase) || (entry.m_DI != null && string.Equals(d.DisplayName, entry.m_DI.Name, StringComparison.OrdinalIgnoreCase))));
            if (child == null)
            {
                if (entry.m_strShortcutPath != null)
                    RebuildTreeStruct(strTarget, true);
                return;
            }
            m_CurrentRecord.IsNodeExpanded = true;
            ShowRecord(child);
            child.IsNodeSelected = true;
        }

        private void Files_ListView_HeaderClick(object sender, RoutedEventArgs e)
        {
            GridViewColumnHeader header = e.OriginalSource as GridViewColumnHeader;
            if (header == null || !(header.Tag is EFileSortMode))
                return;
            EFileSortMode eMode = (EFileSortMode)header.Tag;
            // The same column again turns the order round.
            m_boSortReverse = eMode == m_eSortMode && !m_boSortReverse;
            m_eSortMode = eMode;
            ApplySort();
        }

        private void ApplySort()
        {
            ListCollectionView view = Files_ListView.ItemsSource == null ? null : CollectionViewSource.GetDefaultView(Files_ListView.ItemsSource) as ListCollectionView;
            if (view == null)
                return;
            switch (m_eSortMode)
            {
                case EFileSortMode.SortBy_Date: view.CustomSort = m_boSortReverse ? (IComparer)new ReverseSortDate() : new SortDate(); break;
                case EFileSortMode.SortBy_Type: view.CustomSort = m_boSortReverse ? (IComparer)new ReverseSortType() : new SortType(); break;
                case EFileSortMode.SortBy_Size: view.CustomSort = m_boSortReverse ? (IComparer)new ReverseSortSize() : new SortSize(); break;
                default: view.CustomSort = m_boSortReverse ? (IComparer)new ReverseSortName() : new SortName(); break;
            }
        }
        #endregion

        #region File name
        /// <summary>
        /// Selects the whole name box, so that typing replaces the proposed name.
        /// </summary>
        public void FullSelectFileName()
        {
            FileName_TextBox.Focus();
            FileName_TextBox.SelectAll();
        }

        private static void OnSelectionChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            FileSelectionControl ctrl = (FileSelectionControl)d;
            string strPath = ctrl.SelectedPath ?? "";
            string[] astrNames = (ctrl.SelectedFileName ?? "").Split(new char[] { '|' }, StringSplitOptions.RemoveEmptyEntries);
            ctrl.SelectedFilePaths = string.Join("|", astrNames.Select(n => strPath.Length == 0 ? n : Path.Combine(strPath, n)));
            ctrl.EvaluateOverwrite();
        }

        /// <summary>
        /// When saving, a name whose file exists (as typed, or with the first extension of the
        /// filter added) needs the overwrite box ticked.
        /// </summary>
        private void EvaluateOverwrite()
        {
            bool boExists = false;
            if (!AsFileOpen && !string.IsNullOrEmpty(SelectedFilePaths) && SelectedFilePaths.IndexOf('|') == -1)
            {
                string[] astrFilter = CurrentFilter;
                boExists = File.Exists(SelectedFilePaths) || (astrFilter != null && astrFilter.Length > 0 && File.Exists(SelectedFilePaths + astrFilter[0]));
            }
            Overwrite_Check.Visibility = boExists ? Visibility.Visible : Visibility.Collapsed;
            OverwriteGranted = !boExists;
        }
        #endregion
    }
}
