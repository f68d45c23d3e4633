using System;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using GALDEVIO.Zaldavex.BasicCLRLib;
using GALDEVIO.ModernUI.Windows.Controls;
using CAMInterOpLib;

namespace GALDEVIO.Zaldavex.WPFControlLib
{
  /// <summary>
  /// Interaction logic for SelectFileDialog.xaml
  /// </summary>
  public partial class SelectFileDialog : ModernDialog, INotifyPropertyChanged
  {
    /// <summary>
    /// Specified title that is displayed in the ModernDialog caption
    /// </summary>
    public string BoxTitle { get; set; }

    /// <summary>
    /// Determines whether the dialog is used for opening or saving a file.
    /// </summary>
    public bool OpenDialog { get; set; }

    /// <summary>
    /// Set only by the confirming paths, and read in OnClosed so that only a confirmed open dialog
    /// reports true to ParentClosed.
    /// </summary>
    private bool m_boOkClosed = false;

    private bool m_boOverwriteGranted = false;
    /// <summary>
    /// Gets to indicate of overwrite on saving a existing file was granted.
    /// </summary>
    public bool OverwriteGranted
    {
      get
      {
        return m_boOverwriteGranted;
      }
      set
      {
        if (m_boOverwriteGranted != value)
        {
          m_boOverwriteGranted = value;
          OnPropertyChanged("OverwriteGranted");
        }
      }
    }

    private string m_strSelectedFile = null;
    /// <summary>
    /// Names of the selected files without extension, joined by single spaces; UpdateSelectedFile
    /// rebuilds the path from it.
    /// </summary>
    private string m_strSelectedFileName = null;
    /// <summary>
    /// Gets or sets the selected file if a single file selection is performed.
    /// </summary>
    public string SelectedFile
    {
      get
      {
        return m_strSelectedFile;
      }
      set
      {
        if (value != m_strSelectedFile)
        {
          // Null is stored as an empty string, so the Split below always has a string to work on.
          if (value != null)
            m_strSelectedFile = value;
          else
            m_strSelectedFile = string.Empty;

          OnPropertyChanged("SelectedFile");
          m_strSelectedFileName = string.Empty;
          // Several files arrive separated by '|'; "C:\a\x.pdf|C:\a\y.tif" gives the name "x y".
          // An empty value gives an empty name.
          string[] aFiles = m_strSelectedFile.Split(new char[] { '|' });
          for (int i = 0; i < aFiles.Length; i++)
          {
            if (i == aFiles.Length - 1)
              m_strSelectedFileName += Path.GetFileNameWithoutExtension(aFiles[i]);
            else
              m_strSelectedFileName += Path.GetFileNameWithoutExtension(aFiles[i]) + " ";
          }
        }
      }
    }

    /// <summary>
    /// Gets the selected file name with extension added.
    /// </summary>
    public string SelectedFileAndExtension
    {
      get
      {
        // Only the file name part of the selection is kept and joined to CurrentPath, so a file
        // chosen elsewhere is placed in the current folder.
        string strSelectedFileEx = CurrentPath + "\\" + System.IO.Path.GetFileName(m_strSelectedFile);
        // The index is checked against FileSelection's own filter array; without filters the path
        // is returned as it is.
        if (this.FileSelection.FilterArray != null && this.FileSelection.SelectedFilterIdx < this.FileSelection.FilterArray.Length)
        {
          bool boExtFound = false;
          foreach (string strFilterExt in this.FileSelection.FilterArray[this.FileSelection.SelectedFilterIdx])
          {
            // A name already ending in one of the filter's extensions, in any case, is left alone:
            // "plan.PDF" with ".pdf" gets nothing added.
            if (strSelectedFileEx.EndsWith(strFilterExt, StringComparison.OrdinalIgnoreCase)) //Case Insensitive
            {
              boExtFound = true;
              break;
            }
          }
          //Add first extension from filter if there is no valid extension available
          if (!boExtFound)
          {
            // The selected filter entry must hold at least one extension. Example: "C:\Jobs" and
            // "plan" with filter {".pdf", ".ps"} give "C:\Jobs\plan.pdf".
            strSelectedFileEx += this.FileSelection.FilterArray[this.FileSelection.SelectedFilterIdx][0];
          }
        }
        return strSelectedFileEx;
      }
    }

    private string m_strCurrentPath = null;
    /// <summary>
    /// Gets or sets the current selected path where the file will be opened/saved.
    /// </summary>
    public string CurrentPath
    {
      get
      {
        return m_strCurrentPath;
      }
      set
      {
        if (m_strCurrentPath != value)
        {
          m_strCurrentPath = value;
          OnPropertyChanged("CurrentPath");
          // A new folder keeps the chosen name and moves it into that folder.
          UpdateSelectedFile();
        }
      }
    }

    private void UpdateSelectedFile()
    {
      // The field is written directly, because the SelectedFile setter would reset
      // m_strSelectedFileName. The name carries no extension, so the rebuilt path has none either.
      if (!string.IsNullOrEmpty(m_strSelectedFileName))
        m_strSelectedFile = m_strCurrentPath + "\\" + m_strSelectedFileName;
      else
        m_strSelectedFile = null;

      // The overwrite check is made only when saving.
      if (!OpenDialog)
        EvaluateOverwriteWarning();
      OnPropertyChanged("SelectedFile");
    }

    private string[][] m_aFilters = null;
    private string[] m_aDisplayedFilters = null;
    /// <summary>
    /// Returns if filters are available
    /// </summary>
    public bool FiltersAvailable { get { return m_aFilters != null && m_aFilters.Length > 0; } }

    /// <summary>
    /// Returns the filters that are displayed in the combo box.
    /// </summary>
    public string[] FilterArray { get { return m_aDisplayedFilters; } }

    /// <summary>
    /// Gets or sets the selected filter from the filters displayed in the dialog box.
    /// </summary>
    public int SelectedFilterIdx
    {
      get
      {
        return this.FileSelection.SelectedFilterIdx;
      }
      set
      {
        // There is no equality check here, so each assignment notifies and rebuilds the selected
        // file, even for the same index.
        this.FileSelection.SelectedFilterIdx = value;
        OnPropertyChanged("SelectedFilterIdx");
        UpdateSelectedFile();
      }
    }

    /// <summary>
    /// Gets or sets to indicate if the overwrite warning is shown or not.
    /// </summary>
    public bool ShowOverwriteWarning
    {
      get; set;
    }

    /// <summary>
    /// Determines if select multiple files or a single file.
    /// </summary>
    public bool MultiSelect
    {
      set
      {
        // Write-only; the control holds the inverted flag.
        this.FileSelection.SingleSelection = !value;
      }
    }

    /// <summary>
    /// Get the PDF Mode from Graphic Master application.
    /// </summary>
    public _EPDFLicenseMode PDFLicMode { get; private set; }

    /// <summary>
    /// Gets the options that influence showing the file open/save dialog.
    /// </summary>
    public FileSelectOptions Options { get; private set; }

    private LoadFileParams m_OpenParams = new LoadFileParams();
    /// <summary>
    /// Gets the parameters that a user can set when opening a file.
    /// </summary>
    public LoadFileParams OpenParams { get { return m_OpenParams; } }

    private bool m_boRotate = false;
    /// <summary>
    /// Gets or sets if a file opening should be done rotated.
    /// </summary>
    public bool OpenRotated
    {
      get
      {
        return m_boRotate;
      }
      set
      {
        if (m_boRotate != value)
        {
          m_boRotate = value;
          // Rotate follows both flags: off gives None, on gives CW or CCW by OpenRotateCW. Both
          // setters use the same mapping, so the order in which they are set does not matter.
          m_OpenParams.Rotate = value ? (m_boRotateCW ? _ERotateMode.RotateMode_CW : _ERotateMode.RotateMode_CCW) : _ERotateMode.RotateMode_None;
          OnPropertyChanged("OpenRotated");
        }
      }
    }

    private bool m_boRotateCW = false;
    /// <summary>
    /// Gets or sets the direction of the rotation in case of a rotated file opening.
    /// </summary>
    public bool OpenRotateCW
    {
      get
      {
        return m_boRotateCW;
      }
      set
      {
        if (m_boRotateCW != value)
        {
          m_boRotateCW = value;
          // Changing the direction while rotation is off leaves Rotate at None.
          m_OpenParams.Rotate = m_boRotate ? (m_boRotateCW ? _ERotateMode.RotateMode_CW : _ERotateMode.RotateMode_CCW) : _ERotateMode.RotateMode_None;
          OnPropertyChanged("OpenRotateCW");
        }
      }
    }

    /// <summary>
    /// Gets or sets the command to load a selected file.
    /// </summary>
    public ICommand LoadFileCommand
    {
      get
      {
        // Created on first use, so every binding gets the same command instance.
        if (m_LoadFileCommand == null)
        {
          m_LoadFileCommand = new RelayCommand<LoadFileParams>(this.LoadFile);
        }
        return m_LoadFileCommand;
      }
    }
    private RelayCommand<LoadFileParams> m_LoadFileCommand = null;

    /// <summary>
    /// Loads the selected file.
    /// </summary>
    /// <param name="u_Params">Parameters that define how a file is loaded.</param>
    private void LoadFile(LoadFileParams u_Params)
    {
      // Only save-mode names are checked. They must be a plain file name, so path separators, the
      // drive colon, wildcards and quote or angle characters are refused. The dialog stays open
      // after the error.
      if (!FileSelection.AsFileOpen && u_Params.SelectedFiles.IndexOfAny(new char[] { '\\', '/', ':', '*', '?', '\"', '<', '>' }) != -1)
      {
        string strCaption = ZaldavexTextMgr.GetSingleText(TextMgrLib.ETextNr.TextNr_Error);
        ModernDialog.ShowErrorMessage(ZaldavexTextMgr.GetSingleText(TextMgrLib.ETextNr.TextNr_IllegalFileName), strCaption, MessageBoxButton.OK);
        return;
      }

      // Set before DialogResult, because ending the dialog runs OnClosed, which reads this flag.
      m_boOkClosed = true;
      DialogResult = true;
      Close();
    }

    #region Construction
    /// <summary>
    /// Constructs an instance of Open/Save dialog.
    /// </summary>
    /// <param name="u_bstrStartDir">The initial start directory where the dialog is opened.</param>
    /// <param name="u_aFilters">The file filters that are available for selecting.
    /// Each array element should contains a string with at most 3 file types.</param>
    /// <param name="u_boOpen">Indicates if the dialog is for file opening or for file saving.</param>
    /// <param name="u_boShowHiddenDirs">Indicates if hidden directories are shown.</param>
    /// <param name="u_boShowHiddenFiles">Indicates if hidden files are shown.</param>
    /// <param name="u_boShowSysDirs">Indicates if system directories are shown.</param>
    /// <param name="u_inSelectedFilterIdx">The index of the initial selected file filter.</param>
    /// <param name="u_PDFLicMode">The current PDF Mode from Graphic Master application.</param>
    /// <param name="u_eOptions">Options that define the visibility of the "Hit content" CheckBox.</param>
    /// <param name="u_boMultiSeparationSelectionAllowed">Indicates of selection of multi separation files is allowed.</param>
    /// <param name="u_boUseSameOpenAndSaveDir">Determines tree node selection behavior of file selection control.
    /// False: Selecting of a sub directory only marks this directory as currently active. Opening/Saving is done from/to this directory path only.
    ///        Selecting a file selects the directory of this file and continues as described.
    /// True:  Selecting of a sub directory or a file performs a select all in the sub directory tree. Opening/Saving of a next selected file of a different directory is done from/to this directory.</param>
    public SelectFileDialog(string u_bstrStartDir, string[] u_aFilters, bool u_boOpen, bool u_boShowHiddenDirs = false, bool u_boShowHiddenFiles = false, bool u_boShowSysDirs = false, bool u_boShowSysFiles = false, int u_inSelectedFilterIdx = 0, 
                            _EPDFLicenseMode u_PDFLicMode = _EPDFLicenseMode.PDFLicenseMode_NoPDF, FileSelectOptions u_eOptions = FileSelectOptions.None, bool u_boMultiSeparationSelectionAllowed = true, bool u_boUseSameOpenAndSaveDir = false)
    {
      InitializeComponent();
      DataContext = this;

      OpenDialog = u_boOpen;
      // Save mode swaps the Open button for the Save button; open mode never shows the overwrite
      // warning.
      if (!u_boOpen)
      {
        this.BoxTitle = ZaldavexTextMgr.GetSingleText(TextMgrLib.ETextNr.TextNr_SaveFile);
        this.OK_Button_Open.Visibility = System.Windows.Visibility.Hidden;
        this.OK_Button_Save.Visibility = System.Windows.Visibility.Visible;
      }
      else
      {
        this.BoxTitle = ZaldavexTextMgr.GetSingleText(TextMgrLib.ETextNr.TextNr_OpenFile);
        ShowOverwriteWarning = false;
      }

      string strFileInitial = null, strExtInitial = null, strDirInit = null;
      if (!string.IsNullOrEmpty(u_bstrStartDir))
      {
        //Divide folder and file name,
        //because file name should be initialized in file open/save mode.
        strExtInitial = System.IO.Path.GetExtension(u_bstrStartDir);

        if (string.IsNullOrEmpty(strExtInitial))
        {
          strDirInit = u_bstrStartDir;
          // With a trailing backslash GetDirectoryName returns the folder itself: "C:\Jobs"
          // becomes "C:\Jobs\" and then "C:\Jobs".
          if (!string.IsNullOrEmpty(strDirInit) && strDirInit.Last() != '\\')
          {
            strDirInit += @"\";
          }

          // For a root such as "C:\" GetDirectoryName returns null, so the root itself is used.
          if (System.IO.Path.GetDirectoryName(strDirInit) != null)
            strDirInit = System.IO.Path.GetDirectoryName(strDirInit);
          else
            strDirInit = System.IO.Path.GetPathRoot(u_bstrStartDir);
        }
        else
        {
          // "C:\Jobs\plan.pdf" gives the file "plan.pdf" and the folder "C:\Jobs\"; unlike the
          // folder branch, this one keeps the trailing backslash.
          strFileInitial = System.IO.Path.GetFileName(u_bstrStartDir);
          if (System.IO.Path.GetDirectoryName(u_bstrStartDir) != null)
            strDirInit = System.IO.Path.GetDirectoryName(u_bstrStartDir);
          else
            strDirInit = System.IO.Path.GetPathRoot(u_bstrStartDir);
          if (!string.IsNullOrEmpty(strDirInit) && strDirInit.Last() != '\\')
          {
            strDirInit += @"\";
          }
        }
      }
      
      FileSelection.AsFileOpen = u_boOpen;
      FileSelection.UseSameOpenAndSaveDir = u_boUseSameOpenAndSaveDir;
      FileSelection.ShowHiddenDirs = u_boShowHiddenDirs;
      FileSelection.ShowHiddenFiles = u_boShowHiddenFiles;
      FileSelection.ShowSystemDirs = u_boShowSysDirs;
      FileSelection.ShowSystemFiles = u_boShowSysFiles;
      FileSelection.MultiSeparationSelectionAllowed = u_boMultiSeparationSelectionAllowed;
      FileSelection.SetFilters(u_aFilters, u_inSelectedFilterIdx);
      FileSelection.RebuildTreeStruct(string.IsNullOrEmpty(strDirInit) ? null : strDirInit, false);

      PDFLicMode = u_PDFLicMode;
      OnPropertyChanged("PDFLicMode");
      Options = u_eOptions;
      OnPropertyChanged("Options");
      // Only a start path with an extension sets an initial file name, and this happens after the
      // tree has been built at its folder.
      if (!string.IsNullOrEmpty(strFileInitial) && !string.IsNullOrEmpty(strExtInitial))
      {
        FileSelection.SelectedFiles = strFileInitial;
      }
    }
    #endregion

    #region Overwrite warning
    private void EvaluateOverwriteWarning()
    {
      //Only when a file in the current path is already exist ask to overwrite it.
      // The rebuilt selection has no extension, so the path with the filter's extension, the one
      // the callers write, is checked.
      if (!string.IsNullOrEmpty(m_strSelectedFile) && File.Exists(SelectedFileAndExtension))
      {
        // An existing file revokes any earlier grant, so the user has to confirm overwriting
        // again.
        ShowOverwriteWarning = true;
        OverwriteGranted = false;
      }
      else
      {
        // A new or empty name needs no confirmation.
        OverwriteGranted = true;
        ShowOverwriteWarning = false;
      }
      // ShowOverwriteWarning is a plain auto-property, so its change is announced here;
      // OverwriteGranted announces its own change.
      OnPropertyChanged("ShowOverwriteWarning");
    }
    #endregion

    #region OK/Cancel Buttons
    /// <summary>
    /// Handle OK/Save button click
    /// </summary>
    private void Button_OK(object sender, RoutedEventArgs e)
    {
      // Stopped before validation, so it stays stopped even when an illegal name keeps the dialog
      // open.
      FileSelection.StopThumbnailProcessing();
      // Same rule as in LoadFile, applied to the name held by the control.
      if (FileSelection.SelectedFileName.IndexOfAny(new char[] { '\\', '/', ':', '*', '?', '\"', '<', '>' }) != -1 && !FileSelection.AsFileOpen)
      {
        string strCaption = ZaldavexTextMgr.GetSingleText(TextMgrLib.ETextNr.TextNr_Error);
        ModernDialog.ShowErrorMessage(ZaldavexTextMgr.GetSingleText(TextMgrLib.ETextNr.TextNr_IllegalFileName), strCaption, MessageBoxButton.OK);
        return;
      }
      // Set before DialogResult, because ending the dialog runs OnClosed, which reads this flag.
      m_boOkClosed = true;
      DialogResult = true;
      Close();
    }

    private void Button_Cancel(object sender, RoutedEventArgs e)
    {
      FileSelection.StopThumbnailProcessing();
      DialogResult = false;
      Close();
    }
    #endregion

    #region Closed
    /// <summary>
    /// Runs for every way the window closes, so thumbnail work is stopped here as well as in the
    /// button handlers.
    /// </summary>
    protected override void OnClosed(EventArgs e)
    {
      FileSelection.StopThumbnailProcessing();
      // True only for an open dialog closed with OK or the load command.
      FileSelection.ParentClosed(OpenDialog && m_boOkClosed);
      base.OnClosed(e);
    }
    #endregion

    #region INotifyPropertyChanged Members
    public event PropertyChangedEventHandler PropertyChanged;

    protected virtual void OnPropertyChanged(string propertyName)
    {
      // The local copy keeps a handler removed on another thread between the check and the call
      // from causing a null call.
      var handler = this.PropertyChanged;
      if (handler != null)
      {
        handler(this, new PropertyChangedEventArgs(propertyName));
      }
    }

    /// <summary>
    /// Calls to this method are removed from builds without the DEBUG symbol.
    /// </summary>
    [System.Diagnostics.Conditional("DEBUG"), System.Diagnostics.DebuggerStepThrough]
    public void VerifyPropertyName(string propertyName)
    {
      if (TypeDescriptor.GetProperties(this)[propertyName] == null)
      {
        var msg = "Invalid property name: " + propertyName;
        if (this.ThrowOnInvalidPropertyName)
          throw new Exception(msg);
      }
    }
    protected virtual bool ThrowOnInvalidPropertyName { get; private set; }
    #endregion
  }
}
