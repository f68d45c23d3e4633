/*
 * Hosts a folder-selection control in a modal dialog and exposes the chosen path for binding. The
 * constructor normalizes the start directory and passes it to the control with the visibility
 * flags before the tree is built. OK and Cancel both stop thumbnail work before setting
 * DialogResult and closing. Closing always notifies the control with false.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

using GALDEVIO.Zaldavex.BasicCLRLib;
using GALDEVIO.ModernUI.Windows.Controls;

namespace GALDEVIO.Zaldavex.WPFControlLib
{
  /// <summary>
  /// Interaction logic for SelectFolderDialog.xaml
  /// </summary>
  public partial class SelectFolderDialog : ModernDialog, INotifyPropertyChanged
  {
    #region Construction
    /// <summary>
    /// Constructs an instance of SelectFolderDialog.
    /// </summary>
    /// <param name="u_bstrStartDir">The initial directory that is initialized in the file selection control.</param>
    /// <param name="u_boShowHiddenDirs">Flag that indicates if hidden folders are shown.</param>
    /// <param name="u_boShowSysDirs">Flag that indicates of system folders are shown.</param>
    public SelectFolderDialog(string u_bstrStartDir, bool u_boShowHiddenDirs = false, bool u_boShowSysDirs = false)
    {
      // InitializeComponent must run first so that FolderSelection exists, and DataContext = this
      // lets the XAML bind to SelectedFilePath.
      InitializeComponent();
      DataContext = this;
      string strDirInit = null;

      if (!string.IsNullOrEmpty(u_bstrStartDir))
      {
        strDirInit = u_bstrStartDir;
        if (!string.IsNullOrEmpty(strDirInit))
        {
          // A backslash is appended before GetDirectoryName so that a path without a trailing
          // separator keeps its last folder: "C:\Data" becomes "C:\Data\" and then "C:\Data", not
          // "C:\". For a root such as "C:\", GetDirectoryName returns null, so the tree is built
          // from null.
          if (strDirInit.Last() != '\\')
          {
            strDirInit += @"\";
          }
          strDirInit = System.IO.Path.GetDirectoryName(strDirInit);
        }
      }

      // The control runs in open mode with separate open and save directories, and only the
      // directory visibility flags are set here.
      FolderSelection.AsFileOpen = true;
      FolderSelection.UseSameOpenAndSaveDir = false;
      FolderSelection.ShowHiddenDirs = u_boShowHiddenDirs;
      FolderSelection.ShowSystemDirs = u_boShowSysDirs;
      FolderSelection.MultiSeparationSelectionAllowed = true;
      // An empty or null start directory is passed to the control as null.
      FolderSelection.RebuildTreeStruct(string.IsNullOrEmpty(strDirInit) ? null : strDirInit, false);
    }
    #endregion

    #region Closed
    protected override void OnClosed(EventArgs e)
    {
      this.FolderSelection.StopThumbnailProcessing();
      // False is passed whatever DialogResult was set to.
      this.FolderSelection.ParentClosed(false);
      base.OnClosed(e);
    }
    #endregion

    #region OK/Cancel Buttons
    /// <summary>
    /// Handle OK/Save button click
    /// </summary>
    private void Button_OK(object sender, RoutedEventArgs e)
    {
      // Thumbnail processing is stopped before closing, and OnClosed stops it again.
      this.FolderSelection.StopThumbnailProcessing();
      DialogResult = true;
      Close();
    }

    /// <summary>
    /// Handle Cancel/Cancel button click
    /// </summary>
    private void Button_Cancel(object sender, RoutedEventArgs e)
    {
      this.FolderSelection.StopThumbnailProcessing();
      DialogResult = false;
      Close();
    }
    #endregion

    #region Selected file path
    /// <summary>
    /// Starts empty rather than null, so bindings read an empty string before any selection is
    /// made.
    /// </summary>
    private string m_strSelectedFilePath = "";

    /// <summary>
    /// Gets the selected file path.
    /// </summary>
    public string SelectedFilePath
    {
      get
      {
        return m_strSelectedFilePath;
      }
      set
      {
        // Change notification is raised only when the value actually differs.
        if (m_strSelectedFilePath != value)
        {
          m_strSelectedFilePath = value;
          OnPropertyChanged("SelectedFilePath");
        }
      }
    }
    #endregion

    #region INotifyPropertyChanged Members
    public event PropertyChangedEventHandler PropertyChanged;

    protected virtual void OnPropertyChanged(string propertyName)
    {
      var handler = this.PropertyChanged;
      if (handler != null)
      {
        handler(this, new PropertyChangedEventArgs(propertyName));
      }
    }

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
