/*
 * Code-behind for a settings page: it binds view models taken from the main window, keeps the
 * tab's selected sub-page valid as feature visibility changes, and drives a device-panel checkbox.
 * At construction the device settings view model receives the page's link collection and a
 * callback. When the callback runs, it switches to the UI thread if needed. It reports whether the
 * device panel should show, and moves the selection to the device sub-page if the current one has
 * been turned off. Selection changes use the stored visibility flags to force the panel checkbox
 * on, or to restore it. The file also holds a collapsible row definition and a row-height
 * converter.
 */
using GALDEVIO.ModernUI.Windows;
using GALDEVIO.ModernUI.Windows.Controls;
using GALDEVIO.ModernUI.Windows.Navigation;
using GALDEVIO.ModernUI.Presentation;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using GALDEVIO.Zaldavex.OutputWPF.ViewModel;
using System.Windows.Controls.Primitives;
using System.ComponentModel.Design.Serialization;
using System.Windows.Threading;
using System.Threading;
using System.Windows.Annotations;

namespace GALDEVIO.Zaldavex.OutputWPF.View
{
    /// <summary>
    /// Interaction logic for SettingsPage.xaml
    /// </summary>
    public partial class SettingsPage : Page, IContent
    {
        /// <summary>
        /// Captured in the constructor and compared with the calling thread, so the callback knows
        /// whether it must marshal.
        /// </summary>
        Dispatcher m_UIThreadDispatcher;
        /// <summary>
        /// Last visibility flags from the callback, kept because the selection-changed handler gets
        /// no flags of its own.
        /// </summary>
        private bool m_boSelfCalibrationVisible;
        private bool m_boChannelSettingsVisible;
        /// <summary>
        /// Checkbox state saved before it is forced on, and put back once the selection leaves the
        /// self-calibration or channel sub-page.
        /// </summary>
        private bool m_boIsCheckedBefore;
        /// <summary>
        /// Selection saved when navigating away and restored on return.
        /// </summary>
        Uri m_uriLastPage;

        public SettingsPage()
        {
            // Taken before InitializeComponent, so this is the dispatcher of the thread that
            // builds the page.
            m_UIThreadDispatcher = System.Windows.Threading.Dispatcher.CurrentDispatcher;
            InitializeComponent();
            OutputWPFDlg dlg = System.Windows.Application.Current.MainWindow as OutputWPFDlg;
            // The page, the device panel and the first settings row each bind to a different view
            // model from the main window.
            DataContext = dlg.GetDeviceSettingsVM();
            DevicePanel.DataContext = dlg.GetDeviceVM();                  
            RowDef1Settings.DataContext = dlg.GetAppearanceVM();
            // The callback checks the current thread itself, so the view model may invoke it from
            // any thread.
            dlg.GetDeviceSettingsVM().SetLinksByView(FindResource("AvailableLinks") as LinkCollection,
                new DeviceSettingsVM.SettingsPageSelectorCB(OnCheckAndSetValidSelectedSource));
        }

        private delegate void CheckAndSetValidSelectedSourceDelegate(bool boCoolingVisible,
               bool boUVExposerVisible, bool boLaserPowerSimmerVisible, bool boLaserPowerPID_Or_SelfControlledVisible,
               bool boAOMCalibrationVisisble, bool boSuctionVisible, bool boSelfCalibrationVisible, bool boChannelSettingsVisible,
               bool boPolicySettingsVisible, bool boSkippingAndMillingSettingsVisible, out bool boDisplayAlwaysDevicePanel);

        private void OnCheckAndSetValidSelectedSource(bool boCoolingVisible,
                bool boUVExposerVisible, bool boLaserPowerSimmerVisible, bool boLaserPowerPID_Or_SelfControlledVisible,
               bool boAOMCalibrationVisisble, bool boSuctionVisible, bool boSelfCalibrationVisible, bool boChannelSettingsVisible,
               bool boPolicySettingsVisible, bool boSkippingAndMillingSettingsVisible, out bool boDisplayAlwaysDevicePanel)
        {
            if (m_UIThreadDispatcher.Thread != System.Threading.Thread.CurrentThread)
            {
                // The out value comes back in the argument array (DynamicInvoke writes it there).
                object[] aoArgs = new object[] { boCoolingVisible, boUVExposerVisible, boLaserPowerSimmerVisible, boLaserPowerPID_Or_SelfControlledVisible, 
                    boAOMCalibrationVisisble, boSuctionVisible, boSelfCalibrationVisible, boChannelSettingsVisible,
                    boPolicySettingsVisible, boSkippingAndMillingSettingsVisible, false };
                // Invoke blocks until the UI-thread call finishes, so aoArgs[10] holds the out
                // result on the next line.
                m_UIThreadDispatcher.Invoke(new CheckAndSetValidSelectedSourceDelegate(CheckAndSetValidSelectedSource), aoArgs);
                boDisplayAlwaysDevicePanel = (bool)aoArgs[10];
            }
            else
            {
                CheckAndSetValidSelectedSource(boCoolingVisible, boUVExposerVisible, boLaserPowerSimmerVisible, boLaserPowerPID_Or_SelfControlledVisible,
                    boAOMCalibrationVisisble, boSuctionVisible, boSelfCalibrationVisible, boChannelSettingsVisible, 
                    boPolicySettingsVisible, boSkippingAndMillingSettingsVisible, out boDisplayAlwaysDevicePanel);
            }
        }


        private void CheckAndSetValidSelectedSource(bool boCoolingVisible,
               bool boUVExposerVisible, bool boLaserPowerSimmerVisible, bool boLaserPowerPID_Or_SelfControlledVisible,
               bool boAOMCalibrationVisisble, bool boSuctionVisible, bool boSelfCalibrationVisible, bool boChannelSettingsVisible,
               bool boPolicySettingsVisible, bool boSkippingAndMillingSettingsVisible, out bool boDisplayAlwaysDevicePanel)
        {
            m_boSelfCalibrationVisible = boSelfCalibrationVisible;
            m_boChannelSettingsVisible = boChannelSettingsVisible;
            LinkCollection links = FindResource("AvailableLinks") as LinkCollection;
            // Stays false unless the first loop finds a match.
            boDisplayAlwaysDevicePanel = false;
            // First pass: the result is true only when the selected sub-page is self-calibration
            // or channel settings and that feature is visible.
            foreach (Link link in links)
            {
                if (link.SubPage == ESubPage.PageSelfCalibration && link.Source == Settings_Tab.SelectedSource && boSelfCalibrationVisible
                    || link.SubPage == ESubPage.PageChannelSettings && link.Source == Settings_Tab.SelectedSource && boChannelSettingsVisible)
                {
                    boDisplayAlwaysDevicePanel |= true;
                }
            }
            // Second pass: if the selected sub-page's feature is now hidden, the selection moves
            // to the first device link. For example, with cooling selected and boCoolingVisible
            // false, SelectedSource becomes the device link's source.
            foreach (Link link in links)
            {
                if (link.SubPage == ESubPage.PageCooling && link.Source == Settings_Tab.SelectedSource && (!boCoolingVisible) ||
                    link.SubPage == ESubPage.PagePulseOverlap && link.Source == Settings_Tab.SelectedSource && (!boUVExposerVisible) ||
                    link.SubPage == ESubPage.PageLaserSimmer && link.Source == Settings_Tab.SelectedSource && (!boLaserPowerSimmerVisible) ||
                    link.SubPage == ESubPage.PageLaserOutputSettings && link.Source == Settings_Tab.SelectedSource && (!boLaserPowerPID_Or_SelfControlledVisible) ||
                    link.SubPage == ESubPage.PageAOMUMD40 && link.Source == Settings_Tab.SelectedSource && (!boAOMCalibrationVisisble) ||
                    link.SubPage == ESubPage.PageAirNitro && link.Source == Settings_Tab.SelectedSource && (!boSuctionVisible) ||
                    link.SubPage == ESubPage.PageSelfCalibration && link.Source == Settings_Tab.SelectedSource && (!boSelfCalibrationVisible) ||
                    link.SubPage == ESubPage.PageChannelSettings && link.Source == Settings_Tab.SelectedSource && (!boChannelSettingsVisible) ||
                    link.SubPage == ESubPage.PageSkipAndMillSettings && link.Source == Settings_Tab.SelectedSource && (!boSkippingAndMillingSettingsVisible)||
                    link.SubPage == ESubPage.PageServiceInformationsSettings && link.Source == Settings_Tab.SelectedSource && (!boPolicySettingsVisible)
                )
                {
                    foreach (Link linkDevice in links)
                    {
                        if (linkDevice.SubPage == ESubPage.PageDevice)
                        {
                            Settings_Tab.SelectedSource = linkDevice.Source;
                            return;
                        }
                    }
                    // Only the first offending link matters, and with no device link the selection
                    // is left unchanged.
                    return;
                }
            }
        }



        /// <summary>
        /// Works on transitions of vm.DisplayAlwaysDevicePanel. It is not run when there is no
        /// application or main window.
        /// </summary>
        private void Settings_Tab_SelectedSourceChanged(object sender, SourceEventArgs e)
        {
            if(System.Windows.Application.Current != null && System.Windows.Application.Current.MainWindow != null)
            {
                DeviceSettingsVM vm = (System.Windows.Application.Current.MainWindow as OutputWPFDlg).GetDeviceSettingsVM();
                LinkCollection links = FindResource("AvailableLinks") as LinkCollection;                
                bool boLocalShow = false;
                // Same test as the first loop in CheckAndSetValidSelectedSource, but it uses the
                // stored flags.
                foreach (Link link in links)
                {
                    if (link.SubPage == ESubPage.PageSelfCalibration && link.Source == Settings_Tab.SelectedSource && m_boSelfCalibrationVisible
                        || link.SubPage == ESubPage.PageChannelSettings && link.Source == Settings_Tab.SelectedSource && m_boChannelSettingsVisible)
                    {
                        boLocalShow |= true;
                    }
                }
                // On entering a matching sub-page, the user's choice is saved and the box is
                // checked. Example: the box is unchecked and the user opens channel settings, so
                // false is saved and the box becomes true. Moving on to cooling restores false.
                if (!vm.DisplayAlwaysDevicePanel && boLocalShow)
                {
                    m_boIsCheckedBefore = PanelInfo_Check.IsChecked.HasValue ? PanelInfo_Check.IsChecked.Value : false;                    
                    PanelInfo_Check.IsChecked = true;
                }
                if(vm.DisplayAlwaysDevicePanel && !boLocalShow)
                {
                    PanelInfo_Check.IsChecked = m_boIsCheckedBefore;
                }
                // Stored so the next selection change can tell which way the transition goes.
                vm.DisplayAlwaysDevicePanel = boLocalShow;                
            }
        }

        public void OnFragmentNavigation(FragmentNavigationEventArgs e)
        {
        }

        public void OnNavigatedFrom(NavigationEventArgs e)
        {
            m_uriLastPage = Settings_Tab.SelectedSource;
            // Cleared so the tab holds no selection while the page is off-screen.
            Settings_Tab.SelectedSource = null;
        }

        public void OnNavigatedTo(NavigationEventArgs e)
        {
            // Null before the first navigation away, so the XAML default selection is kept.
            if(m_uriLastPage != null)
            {
                Settings_Tab.SelectedSource = m_uriLastPage;
            }
        }

        public void OnNavigatingFrom(NavigatingCancelEventArgs e)
        {
        }              
    }

    /// <summary>
    /// A grid row that collapses when IsHidden is set and regains its earlier size when it is
    /// cleared.
    /// </summary>
    public class MyRowDefinition : RowDefinition
    {
        public bool IsHidden
        {
            get { return (bool)GetValue(IsHiddenProperty); }
            set { SetValue(IsHiddenProperty, value); }
        }

        public static readonly DependencyProperty IsHiddenProperty =
            DependencyProperty.Register("IsHidden",
            typeof(bool), typeof(MyRowDefinition),
            new PropertyMetadata(false, Changed));

        /// <summary>
        /// Runs only when the value actually changes, so through the property a show always follows
        /// a hide and the saved sizes exist.
        /// </summary>
        public static void Changed(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            (d as MyRowDefinition).Toggle((bool)e.NewValue);
        }

        GridLength _height;
        double m_dbMinHeight;

        /// <summary>
        /// Hiding saves Height and MinHeight before overwriting them, and showing writes the saved
        /// values back.
        /// </summary>
        public void Toggle(bool isHidden)
        {
            if (isHidden)
            {
                m_dbMinHeight = this.MinHeight;
                _height = this.Height;
                // Auto with MinHeight 0 lets the row shrink to its content, which is nothing if
                // that content is collapsed.
                this.Height = new GridLength(0, GridUnitType.Auto);
                this.MinHeight = 0;                
            }
            else
            {
                this.Height = _height;
                this.MinHeight = m_dbMinHeight;
            }
        }

    }

    /// <summary>
    /// Turns a line-count factor and a size name into a row height in device-independent units.
    /// </summary>
    public class RowMinHeightConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Needs an int first and a string second. Anything else returns UnsetValue, so the
            // binding falls back.
            if (values == null || !(values[0] is int) || !(values[1] is string))                
            {
                return DependencyProperty.UnsetValue;
            }
            int iFac = System.Convert.ToInt32(values[0]);
            string strSize = System.Convert.ToString(values[1]);
            // Base line height per size: "small" is 11, "large" is 16, and anything else is 13.
            double dbLineHeight = (strSize == "small" ? 11 : strSize == "large" ? 16 : 13);
            switch(strSize)
            {
                case "small":
                    // Example: a factor of 2 gives 11 / 0.49 * 2 ≈ 44.9.
                    return dbLineHeight / 0.49 * iFac;                    
                case "large":
                    // Example: a factor of 3 gives 16 / 0.58 * 3 ≈ 82.8.
                    return dbLineHeight / 0.58 * iFac;
                default:
                    // Example: a factor of 1 with "medium" gives 13 / 0.55 ≈ 23.6.
                    return dbLineHeight / 0.55 * iFac;                    
            }
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
        {
            // One-way only, so bindings must not write back through this converter.
            throw new NotImplementedException();
        }

      
    }
}
