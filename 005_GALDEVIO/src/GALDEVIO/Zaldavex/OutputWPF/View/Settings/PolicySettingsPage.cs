/*
 * Provides three views and a row model for device settings. The policy page binds to the main
 * window's device-settings view model and rereads policy settings from the device on every
 * navigation to it. The retainer-power dialog binds to itself. Init reads each retainer's
 * reference power for one channel into PowerList and selects the strongest retainer. From then on,
 * RetainerNr and SelectedPower keep each other in step, and every change of retainer rescales all
 * rows' NewPower against the channel's current desired laser power.
 */
using GALDEVIO.Zaldavex.BasicCLRLib;
using GALDEVIO.Zaldavex.OutputWPF.View;
using System;
using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Navigation;
using GALDEVIO.Zaldavex.OutputWPF.ViewModel;

namespace GALDEVIO.Zaldavex.OutputWPF.View.Settings
{
    /// <summary>
    /// Interaktionslogik für "PolicySettingsPage.xaml"
    /// </summary>
    public partial class PolicySettingsPage : UserControl, ModernUI.Windows.IContent
    {
        public PolicySettingsPage()
        {
            InitializeComponent();
            OutputWPFDlg parentDlg = Application.Current.MainWindow as OutputWPFDlg;

			// The page reads and writes through the same view-model instance the main window
			// holds, so values shown here are shared with the other settings pages.
			DataContext = parentDlg.GetDeviceSettingsVM();

			TreeHelper.UpdateAllChildBindingsUsingExceptionValidations(this);
		}

        public void OnFragmentNavigation(ModernUI.Windows.Navigation.FragmentNavigationEventArgs e)
        {
        }

        public void OnNavigatedFrom(ModernUI.Windows.Navigation.NavigationEventArgs e)
        {
        }

        /// <summary>
        /// Refreshes from the device on every arrival rather than once in the constructor, so the
        /// page shows the device's current policy even after other pages changed it.
        /// </summary>
        public void OnNavigatedTo(ModernUI.Windows.Navigation.NavigationEventArgs e)
        {
            OutputWPFDlg parentDlg = Application.Current.MainWindow as OutputWPFDlg;
            if (parentDlg != null)
            {
                parentDlg.GetDeviceSettingsVM().ReadPolicySettingsFromDevice(false);
            }
        }

        public void OnNavigatingFrom(ModernUI.Windows.Navigation.NavigatingCancelEventArgs e)
        {
        }
    }

    /// <summary>
    /// Interaktionslogik für PowerAOMPage.xaml
    /// </summary>
    public partial class PowerAOMPage : UserControl
    {
        public PowerAOMPage()
        {
            InitializeComponent();
        }
    }

    /// <summary>
    /// Interaktionslogik für PowerToRetainerDlg.xaml
    /// </summary>
    public partial class PowerToRetainerDlg : ModernUI.Windows.Controls.ModernDialog, INotifyPropertyChanged
    {
		private UInt32 m_uiChannelNr;
		private CAMDeviceLib.ICAMDevice m_pCAMDevice;
		private int m_inRetainerNr;
		private RetainerPowerItem m_SelectedPower;
		private RelayCommand<string> m_ChangeRetainerNrCommand;

        /// <summary>
        /// The channel number is one-based: it picks the reference power in Init and RetainerNr,
        /// and is reduced by one when the desired laser power is read.
        /// </summary>
        public PowerToRetainerDlg(UInt32 u_uiChannelNr, CAMDeviceLib.ICAMDevice u_pCAMDevice) : base(default(MessageBoxButton?))
        {
			m_uiChannelNr = u_uiChannelNr;
			m_pCAMDevice = u_pCAMDevice;

			InitializeComponent();
            OutputWPFDlg parentDlg = Application.Current.MainWindow as OutputWPFDlg;

            // The dialog is its own binding source, so RetainerNr, PowerList, SelectedPower and
            // the command bind to members of this class.
            DataContext = this;

			DeviceSettingsVM deviceSettingsVM = parentDlg.GetDeviceSettingsVM();

			m_inRetainerNr = 0;

			MaxRetainersUsed = deviceSettingsVM.GetConfiguration.RetainerDetectionMode != CAMDeviceLib._ERetainerDetectionMode.RetainerDetectionMode_Scanner ? 16 : 1;

			// Init must run after m_inRetainerNr is reset to 0, so that its assignment of the
			// strongest retainer differs from the current value and triggers the rescaling in the
			// RetainerNr setter.
			Init();

            TreeHelper.UpdateAllChildBindingsUsingExceptionValidations(this);
		}

		/// <summary>
		/// Changing the retainer recomputes the proposed power of every row. With a current desired
		/// power of 40 and a selected retainer whose reference is 20, the scale is 2, so a row with
		/// CurrentPower 15 gets NewPower 30.
		/// </summary>
		public int RetainerNr
		{
			get
			{
				return m_inRetainerNr;
			}
			set
			{
				if (m_inRetainerNr != value)
				{
					m_inRetainerNr = value;
					OnPropertyChanged("RetainerNr");

					double dbCurrentPower = 0;
					// Without an output head the current power stays 0, so every NewPower becomes
					// 0 unless the reference power is also 0.
					CAMDeviceLib.IOutputHead output = m_pCAMDevice as CAMDeviceLib.IOutputHead;

					if (output != null)
					{
						// The device takes a zero-based channel index, so channel 1 is index 0.
						output.GetLaserPowerDesired(m_uiChannelNr - 1, out dbCurrentPower);
					}

					double dbRefPowerACO = 0;
					double dbRefPowerOMO = 0;
					double dbRefPower3 = 0;
					double dbRefPower4 = 0;

					CAMDeviceLib.IhybridBase hybrid = m_pCAMDevice as CAMDeviceLib.IhybridBase;

					if (hybrid != null)
					{
						double dbOffset = 0, dbPixelSize = 0, dbCalPeak = 0, dbCalWidth_LowPix = 0;
						CAMDeviceLib._EBlowUpMode eMode = CAMDeviceLib._EBlowUpMode.BlowUpMode_Never;
						double dbBlowUpWidth = 0, dbAirFocusMaxSpeed = 0;
						CAMDeviceLib._EFocusDifferenceMode eFocusDifferenceMode = CAMDeviceLib._EFocusDifferenceMode.FocusDifferenceMode_None;
						double dbDiameter_Min = 0;
						sbyte cOverwriteCenterLeft = 0, cOverwriteCenterRight = 0;
						double dbFilamentStart = 0, dbDiameter_Max = 0, dbCalWidth_HighPix = 0, dbRetainerWidth = 0;
						sbyte cOverwriteRetainerDiskLeft = 0, cOverwriteRetainerDiskRight = 0, cOverwriteRealRetainerDiskLeft = 0, cOverwriteRealRetainerDiskRight = 0;
						double dbRetainerDiameter = 0, dbRetainerWidthDisk = 0;
						int nDelayTimeRetainerOverMachine = 0;
						sbyte cIsMaster = 0, cAdjustPowerRange = 0;
						uint uiRampMode = 0;

						// Only the reference powers are used from this call. The other arguments
						// exist because the method fills the whole parameter set for the retainer.
						hybrid.GetFixingParameters(m_inRetainerNr,
							ref dbOffset, ref dbPixelSize, ref dbCalPeak, ref dbCalWidth_LowPix, ref eMode, ref dbBlowUpWidth, ref dbAirFocusMaxSpeed, ref eFocusDifferenceMode, ref dbDiameter_Min,
							ref cOverwriteCenterLeft, ref cOverwriteCenterRight, ref dbRefPowerACO, ref dbRefPowerOMO, ref dbRefPower3, ref dbFilamentStart, ref dbDiameter_Max, ref dbRefPower4,
							ref dbCalWidth_HighPix, ref dbRetainerWidth, ref cOverwriteRetainerDiskLeft, ref cOverwriteRetainerDiskRight, ref cOverwriteRealRetainerDiskLeft, ref cOverwriteRealRetainerDiskRight,
							ref dbRetainerDiameter, ref dbRetainerWidthDisk, ref nDelayTimeRetainerOverMachine, ref cIsMaster, ref cAdjustPowerRange,
							ref uiRampMode);
					}

					// Channel 3 uses the third reference power and channel 2 uses the OMO one.
					// Every other channel number, including 1, falls back to the ACO value.
					double dbCalPower = (m_uiChannelNr == 3 ? dbRefPower3 : (m_uiChannelNr == 2 ? dbRefPowerOMO : dbRefPowerACO));
					double dbPowerScale = 1;

					// A zero reference leaves the scale at 1, so each NewPower simply equals its
					// CurrentPower instead of dividing by zero.
					if (dbCalPower != 0)
					{
						dbPowerScale = dbCurrentPower / dbCalPower;
					}

					// PowerList must already be assigned here. Init sets it before it first
					// assigns RetainerNr.
					foreach (RetainerPowerItem Item in PowerList)
					{
						Item.NewPower = Item.CurrentPower * dbPowerScale;

						if (Item.RetainerNr == m_inRetainerNr)
						{
							// Assigns the field, not the SelectedPower property, so the property
							// setter does not call back into RetainerNr. If no row matches, the
							// previous selection stays.
							m_SelectedPower = Item;
						}
					}

					OnPropertyChanged("SelectedPower");
				}
			}
		}

		public int MaxRetainersUsed { get; set; }

		public BindingList<RetainerPowerItem> PowerList { get; set; }

		/// <summary>
		/// A selection made in the list moves RetainerNr to that row, which rescales all rows. The
		/// RetainerNr setter then stores the same item, so the two setters stop after one round.
		/// Setting null clears the selection without changing RetainerNr.
		/// </summary>
		public RetainerPowerItem SelectedPower
		{
			get
			{
				return m_SelectedPower;
			}
			set
			{
				if (m_SelectedPower != value)
				{
					m_SelectedPower = value;
					OnPropertyChanged("SelectedPower");

					if (m_SelectedPower != null && m_SelectedPower.RetainerNr != RetainerNr)
					{
						RetainerNr = m_SelectedPower.RetainerNr;
					}
				}
			}
		}

		/// <summary>
		/// Searches depth-first: each child is tested before its own subtree, and the first match
		/// in that order is returned. Returns null when no descendant has the type.
		/// </summary>
		private childItem FindVisualChild<childItem>(DependencyObject obj)
										where childItem : DependencyObject
		{

			for (int i = 0; i < System.Windows.Media.VisualTreeHelper.GetChildrenCount(obj); i++)
			{

				DependencyObject child = System.Windows.Media.VisualTreeHelper.GetChild(obj, i);

				if (child != null && child is childItem)
					return (childItem)child;

				else
				{
					childItem childOfChild = FindVisualChild<childItem>(child);

					if (childOfChild != null)
						return childOfChild;
				}
			}

			return null;
		}

		public System.Windows.Input.ICommand ChangeRetainerNrCommand
		{
			get
			{
				if (m_ChangeRetainerNrCommand == null)
				{
					m_ChangeRetainerNrCommand = new RelayCommand<string>(ChangeRetainerNr);
				}
				return m_ChangeRetainerNrCommand;
			}
		}

		/// <summary>
		/// The parameter is a signed step such as "1" or "-1". A string that does not parse yields
		/// 0 and leaves the value unchanged. The result is clamped to the field's range: at 16 with
		/// Max 16, a step of 1 gives min(max(17, Min), 16) = 16.
		/// </summary>
		private void ChangeRetainerNr(string u_strValue)
		{
			int nValue = 0;
			Int32.TryParse(u_strValue, out nValue);

			IntField_RetainerNr.Value = Math.Min(Math.Max(IntField_RetainerNr.Value + nValue, IntField_RetainerNr.Min), IntField_RetainerNr.Max);
		}

		private void ScrollViewer_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            // All items are assumed to have the first item's size. Before the first container is
            // generated there is nothing to measure, so the method returns.
            ListBoxItem itemOne = (ListBoxItem)ListView_RetainerPowers.ItemContainerGenerator.ContainerFromIndex(0);
            if (itemOne == null)
                return;
            ContentPresenter template = FindVisualChild<ContentPresenter>(itemOne);
            if (template == null || template.ContentTemplate == null)
                return;
            StackPanel panel = (StackPanel)template.ContentTemplate.FindName("stackPanel", template);
            //Find the scrollviewer
            ScrollViewer scrollViewer = FindVisualChild<ScrollViewer>(ListView_RetainerPowers);
            //Find the ItemsPresenter
            ItemsPresenter itemsPresenter = FindVisualChild<ItemsPresenter>(ListView_RetainerPowers);
            // Find the WrapPanel
            WrapPanel wrapPanel = FindVisualChild<WrapPanel>(itemsPresenter);

            scrollViewer.VerticalScrollBarVisibility = ScrollBarVisibility.Hidden;

            var itemw = itemOne.ActualWidth;
            var itemh = itemOne.ActualHeight;

            // Tests whether all 16 rows fit in one of the grid shapes 1×16, 2×8, 3×6 or 4×4. If
            // they do, the wrap panel takes the full height. Otherwise it is made 15 units shorter
            // than the list.
            if ((ListView_RetainerPowers.ActualWidth >= itemw && ListView_RetainerPowers.ActualHeight >= itemh * 16)
                || (ListView_RetainerPowers.ActualWidth >= itemw * 2 && ListView_RetainerPowers.ActualHeight >= itemh * 8)
                || (ListView_RetainerPowers.ActualWidth >= itemw * 3 && ListView_RetainerPowers.ActualHeight >= itemh * 6)
                || (ListView_RetainerPowers.ActualWidth >= itemw * 4 && ListView_RetainerPowers.ActualHeight >= itemh * 4))
            {
                wrapPanel.Height = ListView_RetainerPowers.ActualHeight;
            }
            else
            {
                wrapPanel.Height = ListView_RetainerPowers.ActualHeight - 15;
            }
        }
        #region Private Methods

        /// <summary>
        /// Builds a fresh list and assigns it in one step. The change is then announced so the view
        /// rebinds to the new list.
        /// </summary>
        private void Init()
        {
			DeviceSettingsVM deviceSettingsVM = (Application.Current.MainWindow as OutputWPFDlg).GetDeviceSettingsVM();

			double dbMaxPower = -1;
			int inMaxRetainerNr = 0;

			BindingList<RetainerPowerItem> powerlist = new BindingList<RetainerPowerItem>();

			MaxRetainersUsed = deviceSettingsVM.GetConfiguration.RetainerDetectionMode != CAMDeviceLib._ERetainerDetectionMode.RetainerDetectionMode_Scanner ? 16 : 1;

			CAMDeviceLib.IhybridBase hybrid = m_pCAMDevice as CAMDeviceLib.IhybridBase;

			if (hybrid != null)
			{
				// Always creates 16 rows when the device has the hybrid interface. Rows beyond
				// MaxRetainersUsed keep a CurrentPower of 0, so in scanner mode only retainer 1
				// has a reading.
				for (int i = 1; i <= 16; ++i)
				{
					double dbCurrentPower = 0;

					if (i <= MaxRetainersUsed)
					{
						double dbRefPowerACO = 0;
						double dbRefPowerOMO = 0;
						double dbRefPower3 = 0;
						double dbRefPower4 = 0;

						double dbOffset = 0, dbPixelSize = 0, dbCalPeak = 0, dbCalWidth_LowPix = 0;
						CAMDeviceLib._EBlowUpMode eMode = CAMDeviceLib._EBlowUpMode.BlowUpMode_Never;
						double dbBlowUpWidth = 0, dbAirFocusMaxSpeed = 0;
						CAMDeviceLib._EFocusDifferenceMode eFocusDifferenceMode = CAMDeviceLib._EFocusDifferenceMode.FocusDifferenceMode_None;
						double dbDiameter_Min = 0;
						sbyte cOverwriteCenterLeft = 0, cOverwriteCenterRight = 0;
						double dbFilamentStart = 0, dbDiameter_Max = 0, dbCalWidth_HighPix = 0, dbRetainerWidth = 0;
						sbyte cOverwriteRetainerDiskLeft = 0, cOverwriteRetainerDiskRight = 0, cOverwriteRealRetainerDiskLeft = 0, cOverwriteRealRetainerDiskRight = 0;
						double dbRetainerDiameter = 0, dbRetainerWidthDisk = 0;
						int nDelayTimeRetainerOverMachine = 0;
						sbyte cIsMaster = 0, cAdjustPowerRange = 0;
						uint uiRampMode = 0;

						hybrid.GetFixingParameters(i, ref dbOffset, ref dbPixelSize, ref dbCalPeak, ref dbCalWidth_LowPix, ref eMode, ref dbBlowUpWidth,
							ref dbAirFocusMaxSpeed, ref eFocusDifferenceMode, ref dbDiameter_Min, ref cOverwriteCenterLeft, ref cOverwriteCenterRight,
							ref dbRefPowerACO, ref dbRefPowerOMO, ref dbRefPower3, ref dbFilamentStart, ref dbDiameter_Max, ref dbRefPower4,
							ref dbCalWidth_HighPix, ref dbRetainerWidth, ref cOverwriteRetainerDiskLeft, ref cOverwriteRetainerDiskRight, ref cOverwriteRealRetainerDiskLeft, ref cOverwriteRealRetainerDiskRight,
							ref dbRetainerDiameter, ref dbRetainerWidthDisk, ref nDelayTimeRetainerOverMachine,
							ref cIsMaster, ref cAdjustPowerRange, ref uiRampMode);

						// The same channel-to-reference mapping as in the RetainerNr setter, so
						// the scale there divides by the same kind of value listed here.
						dbCurrentPower = m_uiChannelNr == 3 ? dbRefPower3 : (m_uiChannelNr == 2 ? dbRefPowerOMO : dbRefPowerACO);

						// The maximum starts at -1, so even an all-zero list selects retainer 1.
						// Because the comparison is strictly greater, the first of equal maxima
						// wins.
						if (dbCurrentPower > dbMaxPower)
						{
							inMaxRetainerNr = i;
						}
						dbMaxPower = Math.Max(dbMaxPower, dbCurrentPower);
					}
					// NewPower starts at 0 and is filled in when RetainerNr is assigned below.
					RetainerPowerItem item = new RetainerPowerItem(i, dbCurrentPower, 0);
					powerlist.Add(item);
				}
			}
			PowerList = powerlist;
			// Without the hybrid interface the list is empty and this stays 0. The setter then
			// sees no change, and SelectedPower remains null.
			RetainerNr = inMaxRetainerNr;

			OnPropertyChanged("PowerList");
        }

		#region Events

		private void OnOK(object sender, RoutedEventArgs e)
        {
            // Setting DialogResult on a window shown as a dialog closes it, and the value is
            // returned to the caller.
            DialogResult = true;
        }

		private void OnCancel(object sender, RoutedEventArgs e)
        {
            DialogResult = false;
        }

		#endregion

		protected override void OnClosed(EventArgs e)
        {
            base.OnClosed(e);
        }

        #endregion

		#region INotifyPropertyChanged Members

		public event PropertyChangedEventHandler PropertyChanged;

		protected virtual void OnPropertyChanged(string propertyName)
		{
			if (PropertyChanged != null)
			{
				PropertyChangedEventArgs args = new PropertyChangedEventArgs(propertyName);
				PropertyChanged(this, args);
			}
		}

		/// <summary>
		/// Warns the developer if this Object does not have
		/// a public property with the specified name.
		/// </summary>
		[System.Diagnostics.Conditional("DEBUG")]
		[System.Diagnostics.DebuggerStepThrough]
		public void VerifyPropertyName(string propertyName)
		{
			// Verify that the property name matches a real,
			// public, instance property on this Object.
			if (TypeDescriptor.GetProperties(this)[propertyName] == null)
			{
				string msg = "Invalid property name: " + propertyName;

				if (this.ThrowOnInvalidPropertyName)
					throw new Exception(msg);
				else
					System.Diagnostics.Debug.Fail(msg);
			}
		}

		/// <summary>
		/// Returns whether an exception is thrown, or if a Debug.Fail() is used
		/// when an invalid property name is passed to the VerifyPropertyName method.
		/// The default value is false.
		/// </summary>
		protected virtual bool ThrowOnInvalidPropertyName { get; private set; }

		#endregion
	}

    /// <summary>
    /// One row of the retainer-power list: the retainer's number, its stored reference power, and
    /// the proposed power after scaling. Each of the three raises a change notification only when
    /// its value actually differs.
    /// </summary>
    public class RetainerPowerItem : ViewModelBase
    {
		private int m_inRetainerNr;
		private double m_dbCurrentPower;
		private double m_dbNewPower;

		public RetainerPowerItem(int u_inRetainerNr, double u_dbCurrentPower, double u_dbNewPower)
        {
            RetainerNr = u_inRetainerNr;
            CurrentPower = u_dbCurrentPower;
            NewPower = u_dbNewPower;
        }

		public RetainerPowerItem(RetainerPowerItem u_Other)
		{
			RetainerNr = u_Other.RetainerNr;
			CurrentPower = u_Other.CurrentPower;
			NewPower = u_Other.NewPower;
		}

		/// <summary>
		/// Compares all three values by exact equality, so powers that differ only by rounding
		/// count as unequal.
		/// </summary>
		public bool EqualsTo(RetainerPowerItem u_Other)
		{
			if (RetainerNr != u_Other.RetainerNr ||
				CurrentPower != u_Other.CurrentPower ||
				NewPower != u_Other.NewPower)
			{
				return false;
			}
			return true;
		}

		public int RetainerNr
        {
			get
			{
				return m_inRetainerNr;
			}
			set
			{
				if (m_inRetainerNr != value)
				{
					m_inRetainerNr = value;
					OnPropertyChanged("RetainerNr");
				}
			}
		}

        public double CurrentPower
        {
			get
			{
				return m_dbCurrentPower;
			}
			set
			{
				if (m_dbCurrentPower != value)
				{
					m_dbCurrentPower = value;
					OnPropertyChanged("CurrentPower");
				}
			}
		}

		public double NewPower
		{
			get
			{
				return m_dbNewPower;
			}
			set
			{
				if (m_dbNewPower != value)
				{
					m_dbNewPower = value;
					OnPropertyChanged("NewPower");
				}
			}
		}

		/// <summary>
		/// Not backed by a notification, so a change made in code is not pushed to a binding.
		/// </summary>
		public bool IsSelected { get; set; }

		protected override void DisposeManagedResources()
		{
		}

		protected override void DisposeUnmanagedResources()
		{
		}
	}
}
