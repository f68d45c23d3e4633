using System;
using System.Windows;

using GALDEVIO.ModernUI.Windows;
using GALDEVIO.ModernUI.Windows.Controls;
using GALDEVIO.ModernUI.Presentation;
using GALDEVIO.Zaldavex.OutputWPF.Properties;
using System.Windows.Controls;
using System.Windows.Threading;
using System.Threading;
using System.Windows.Media;
using GALDEVIO.Zaldavex.BasicCLRLib;
using GALDEVIO.Zaldavex.BasicCLRLib.RegistryWPF;
using GALDEVIO.ModernUI.Windows.Navigation;
using System.ComponentModel;

namespace GALDEVIO.Zaldavex.OutputWPF.ProductionCalib.View
{
    /// <summary>
    /// Interaction logic for ProductionCalibWPFDlg.xaml
    /// </summary>
    public partial class ProductionCalibWPFDlg : ModernWindow
    {
        private ModernWindow m_MainWindow = null;
        private string m_strDeviceName;
        /// <summary>
        /// Set only by CloseProductionCalibDlg. While it is false, Window_Closing turns every close
        /// into a hide.
        /// </summary>
        private bool m_boForceClose = false;
        private WindowState m_eLastWindowState = WindowState.Normal;
        /// <summary>
        /// Armed when the window becomes visible and its last state was Maximized. The next
        /// StateChanged restores that state, and any SizeChanged before it disarms the flag.
        /// </summary>
        private bool m_boPreventStateChange = false;

        public ProductionCalibWPFDlg()
        {
            try
            {
                /* Initialize the view-model object. */
                ProductionCalibVM = new ViewModel.ProductionCalib.ProductionCalibVM();

                /* Set the data context. */
                this.DataContext = ProductionCalibVM;

                // need to ensure WPF themes are resolved from this library's assembly
                if (System.Windows.Application.ResourceAssembly == null)
                {
                    // Set only when unset, so a value already chosen by the host application is
                    // kept.
                    System.Windows.Application.ResourceAssembly = typeof(OutputWPFDlg).Assembly;
                }

                // Application.Current must exist here, or this line throws.
                if (SynchronizationContext.Current == null)
                {
                    SynchronizationContext.SetSynchronizationContext(
                    new DispatcherSynchronizationContext(System.Windows.Application.Current.Dispatcher));
                }

                // Runs before InitializeComponent so the stored theme, accent and font are in
                // place when the XAML is loaded.
                GetThemeFontAndAccents();

                InitializeComponent();

                m_MainWindow = this;

                // The link collection is a XAML resource, so it can only be found after
                // InitializeComponent.
                ProductionCalibVM.SetPCPLinksByView(this.FindResource("AvailablePCPLinks") as LinkCollection);
            }
            catch (Exception exc) { ZaldavexExceptions.ThrowExceptionAsSPAException(exc); }
        }

        public void GetThemeFontAndAccents()
        {
            ModifyRegistry registry = new ModifyRegistry();
            // A missing or empty value leaves that part of the appearance unchanged. Any font
            // value other than "Large" or "Small" maps to Normal.
            string readTheme = registry.Read("Theme");
            string readColor = registry.Read("AccentColor");
            string readFont = registry.Read("FontSize");

            if (!string.IsNullOrEmpty(readTheme))
            {
                AppearanceManager.Current.ThemeSource = new Uri(readTheme, UriKind.Relative);
            }

            if (!string.IsNullOrEmpty(readColor))
            {
                AppearanceManager.Current.AccentColor = (System.Windows.Media.Color)System.Windows.Media.ColorConverter.ConvertFromString(readColor);
            }

            if (!string.IsNullOrEmpty(readFont))
            {
                AppearanceManager.Current.FontSize = (readFont == "Large" ? GALDEVIO.ModernUI.Presentation.FontSize.Large : (readFont == "Small" ? GALDEVIO.ModernUI.Presentation.FontSize.Small : GALDEVIO.ModernUI.Presentation.FontSize.Normal));
            }

        }

        public void SetThemeFontAndAccents()
        {
            ModifyRegistry registry = new ModifyRegistry();
            // Values are written in the same form that GetThemeFontAndAccents parses back.
            registry.Write("Theme", AppearanceManager.Current.ThemeSource.OriginalString);
            registry.Write("AccentColor", AppearanceManager.Current.AccentColor.ToString());
            registry.Write("FontSize", (AppearanceManager.Current.FontSize == GALDEVIO.ModernUI.Presentation.FontSize.Large ? "Large" : (AppearanceManager.Current.FontSize == GALDEVIO.ModernUI.Presentation.FontSize.Small ? "Small" : "Normal")));
        }

        public void ShowProductionCalibDlg(IntPtr u_hParentWnd)
        {
            ShowInTaskbar = false;

            /* Delegate the current object to be the owner of this dialog. */
            System.Windows.Interop.WindowInteropHelper helper = new System.Windows.Interop.WindowInteropHelper(this);
            // Making the native window the owner keeps this dialog above it without a taskbar
            // entry of its own.
            helper.Owner = u_hParentWnd;

            // Captured before Show so IsVisibleChanged can decide whether to restore the maximized
            // state.
            m_eLastWindowState = WindowState;
            Show();
        }

        public void CloseProductionCalibDlg()
        {
            // Must be set before Close. Otherwise Window_Closing cancels the close and only hides
            // the window.
            m_boForceClose = true;
            Close();
        }

        public ViewModel.ProductionCalib.ProductionCalibVM ProductionCalibVM
        {
            get;
            private set;
        }

        public bool IsClosed
        {
            get;
            private set;
        }

        public string CurrentDeviceName
        {
            get
            {
                return m_strDeviceName;
            }
            set
            {
                if (m_strDeviceName != value)
                {
                    m_strDeviceName = value;
                    this.OnPropertyChanged("CurrentDeviceName");
                }
            }
        }

        public void SelectPage(bool u_boSetLastPage, EMainPage u_eMainPageDefault, ESubPage u_eSubPageDefault)
        {
            if (u_boSetLastPage)
            {
                // If the main window's template has no ContentFrame, the default page is used
                // instead of going back.
                ModernFrame contentFrame = (ModernFrame)m_MainWindow.Template.FindName("ContentFrame", m_MainWindow);
                if (contentFrame != null)
                {
                    contentFrame.BrowseBack();
                }
                else
                {
                    u_boSetLastPage = false;
                }
            }

            if (!u_boSetLastPage)
            {
                /* Set the content source of the main window to the
                 * default page the user wishes to view after starting the dialog */
                foreach (LinkGroup linkGroup in m_MainWindow.MenuLinkGroups)
                {
                    foreach (Link link in linkGroup.Links)
                    {
                        // The first link matching both pages wins. If none matches, the content
                        // source stays unchanged.
                        if (link.MainPage == u_eMainPageDefault &&
                            link.SubPage == u_eSubPageDefault)
                        {
                            m_MainWindow.ContentSource = link.Source;
                            return;
                        }
                    }
                }
            }
        }

        #region Window events

        protected override void OnSourceInitialized(EventArgs e)
        {
            var helper = new System.Windows.Interop.WindowInteropHelper(this);
            var src = System.Windows.Interop.HwndSource.FromHwnd(helper.Handle);
            // Without an HwndSource, neither the base call nor the Closing/Closed handlers run, so
            // hide-on-close is not active.
            if (src == null)
            {
                return;
            }

            base.OnSourceInitialized(e);

            Closing += Window_Closing;
            Closed += Window_Closed;
        }

        #endregion

        /// <summary>
        /// Marks the dialog as closed.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Window_Closed(object sender, EventArgs e)
        {
            // Becomes true only on a real close. Hiding through Window_Closing leaves it false.
            this.IsClosed = true;
        }

        /// <summary>
        /// This event handler prevents the dialog from being closed.
        /// The dialog can only be closed by calling window.CloseProductionCalibDlg(), which
        /// completely disposes the window.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // Hiding instead of closing keeps the window and its view model alive for the next
            // ShowProductionCalibDlg.
            if (m_boForceClose)
            {
                e.Cancel = false;
            }
            else
            {
                /* Hide the dialog and don't close it. */
                this.Hide();

                /* Cancel all close events. */
                e.Cancel = true;
            }
        }

        /// <summary>
        /// A customer node selects the customer; a calibration node selects its customer and
        /// itself. These are the names copy and paste of the tree work on.
        /// </summary>
        private void CalibrationTree_SelectedItemChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
        {
            ViewModel.ProductionCalib.TreeViewItemVM item = e.NewValue as ViewModel.ProductionCalib.TreeViewItemVM;
            ProductionCalibVM.CurrentSelectedCalibration = item;
            ProductionCalibVM.SelectedCustomerName = (item == null) ? "" : (item.Parent != null ? item.Parent.Name : item.Name);
            ProductionCalibVM.SelectedCalibrationName = (item != null && item.Parent != null) ? item.Name : "";
        }

        #region Window state

        private void ModernWindow_StateChanged(object sender, EventArgs e)
		{
			if (m_boPreventStateChange)
			{
				// The flag is cleared before WindowState is set, because that assignment raises
				// StateChanged again and must not restore a second time.
				m_boPreventStateChange = false;
				this.WindowState = m_eLastWindowState;
			}
			m_eLastWindowState = this.WindowState;
		}

		private void ModernWindow_SizeChanged(object sender, SizeChangedEventArgs e)
		{
			m_boPreventStateChange = false;
		}

		private void ModernWindow_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
		{
			// The restore is armed only on the transition to visible, and only if the window was
			// last maximized.
			if (e.NewValue != e.OldValue && (bool)e.NewValue
				&& m_eLastWindowState == WindowState.Maximized)
				m_boPreventStateChange = true;
		}

        #endregion

        #region INotifyPropertyChanged Members

        public event PropertyChangedEventHandler PropertyChanged;

        #endregion

        #region Debugging Aides

        /// <summary>
        /// Warns the developer if this object does not have
        /// a public property with the specified name. Calls to
        /// this method are only compiled into a Debug build.
        /// </summary>
        [System.Diagnostics.Conditional("DEBUG")]
        [System.Diagnostics.DebuggerStepThrough]
        public void VerifyPropertyName(string propertyName)
        {
            // Verify that the property name matches a real,
            // public, instance property on this object.
            if (TypeDescriptor.GetProperties(this)[propertyName] == null)
            {
                string msg = "Invalid property name: " + propertyName;

                if (this.ThrowOnInvalidPropertyName)
                    throw new Exception(msg);
            }
        }

        /// <summary>
        /// Returns whether an exception is thrown when an invalid
        /// property name is passed to the VerifyPropertyName method.
        /// </summary>
        protected virtual bool ThrowOnInvalidPropertyName { get; private set; }

        /// <summary>
        /// Raises the PropertyChanged event.
        /// </summary>
        /// <param name="propertyName">The name of the property.</param>
        protected virtual void OnPropertyChanged(string propertyName)
        {
            var handler = this.PropertyChanged;
            if (handler != null)
            {
                var e = new PropertyChangedEventArgs(propertyName);
                handler(this, e);
            }
        }

        #endregion // Debugging Aides
    }
}
