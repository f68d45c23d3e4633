/*
 * A WPF dialog, bound to itself, lets the user pick a CAM output device for a raster list entry
 * and shows which printing modes that device supports. The constructor asks the module manager for
 * the devices from index 3 upward, sorts them into DeviceList, and preselects the entry whose name
 * matches the passed device name. That selection goes through the SelectedDevice setter, which
 * calls SetSelectedDevice. SetSelectedDevice reads the device's system info and channel layout,
 * refreshes the capability flags and may change RasterData.PrintingMethod. Each module manager
 * obtained here is released in a finally block, and OK and Cancel only set DialogResult.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Windows;
using System.Windows.Controls;
using GALDEVIO.Zaldavex.OutputWPF.ViewModel;
using System.ComponentModel;
using System.Collections.ObjectModel;
using CAMInterOpLib;
using GALDEVIO.Zaldavex.BasicCLRLib;
using System.ServiceProcess;
using CAMDeviceLib;
using _ETypeOfOutputDevice = CAMDeviceLib._ETypeOfOutputDevice;

namespace GALDEVIO.Zaldavex.OutputWPF.View
{
	public partial class ModifyRasterListDlg : GALDEVIO.ModernUI.Windows.Controls.ModernDialog, INotifyPropertyChanged
	{
		#region Data members
		/// <summary>
		/// When true, DeviceSelectionAllowed returns false whatever the device name is.
		/// </summary>
		private bool m_boModify;

		private DeviceSettingsVM m_DeviceSettingsVM;
		
		private RasterListItem m_RasterData;

		private String m_strDeviceName;

		/// <summary>
		/// This starts empty and is replaced, not filled, by GetAvailableDevice, which raises
		/// "DeviceList" so bindings pick up the new instance.
		/// </summary>
		private ObservableCollection<CDeviceInfo> m_DeviceList = new ObservableCollection<CDeviceInfo>();
		
		private CDeviceInfo m_SelectedDevice;
		#endregion

		#region Constructor
		public ModifyRasterListDlg(DeviceSettingsVM u_DeviceSettingsVM, String u_strDeviceName, RasterListItem u_Item, bool u_boModify)
		{
			m_DeviceSettingsVM = u_DeviceSettingsVM;
			m_RasterData = u_Item;

			m_strDeviceName = u_strDeviceName;
			m_boModify = u_boModify;

			this.InitializeComponent();

			this.DataContext = this;

		    // This must run before the matching loop below, which searches m_DeviceList.
		    // DataContext is already set, so the notifications raised here reach the bindings.
		    this.GetAvailableDevice();

			// If no listed device has the passed name, SelectedDevice stays null and
			// SetSelectedDevice never runs, so every capability flag stays false. Names held at
			// module-manager indexes 0 to 2 never match, because GetAvailableDevice skips those
			// indexes.
			foreach(CDeviceInfo tempDevice in m_DeviceList)
			{
			    if(tempDevice.DeviceName == u_strDeviceName)
				{
					this.SelectedDevice = tempDevice;
                    OnPropertyChanged("SelectedDevice");
					break;
				}
			}

            OnPropertyChanged("DeviceSelectionAllowed");
		}
		#endregion

		#region Public Properties
		public DeviceSettingsVM GetDeviceSettingsVM
		{
			get
			{
				return m_DeviceSettingsVM;
			}
		}
		
		public RasterListItem RasterData
		{
			get
			{
				return m_RasterData;
			}
			set
			{
				m_RasterData = value;
				OnPropertyChanged("RasterData");
			}
		}

		/// <summary>
		/// The setter only re-raises the capability notifications; the flag values themselves are
		/// computed by SetSelectedDevice and are not recalculated here.
		/// </summary>
		public String DeviceName
		{
			get
			{
				return m_strDeviceName;
			}
			set
			{
				if(m_strDeviceName != value) 
				{
					m_strDeviceName = value;
					OnPropertyChanged("DeviceName");
					OnPropertyChanged("SupportsScreen");
					OnPropertyChanged("SupportsScreenOnDrum");
					OnPropertyChanged("SupportsSleeves");
					OnPropertyChanged("SupportsPlates");
					OnPropertyChanged("IsMultiBeamInterlaced");
				}
			}
		}

		/// <summary>
		/// This is evaluated on every read and takes and releases its own module manager. It is
		/// true only when the dialog is not in modify mode and m_strDeviceName equals the name at
		/// one of indexes 0, 1 or 2. For example, when adding an entry whose device name equals the
		/// index 1 name, it returns true.
		/// </summary>
		public bool DeviceSelectionAllowed
		{
			get
			{
				IModuleMgr_InterOp l_moduleMgr = null;

				try
				{
					ArionGlobals.DllGetModuleMgr_InterOp(ref l_moduleMgr);
					
					for(UInt32 i = 0; i < 3; i++)
					{
						String deviceName;
						l_moduleMgr.GetDeviceName_InterOp(i, out deviceName);

						String deviceDisplayName;
						l_moduleMgr.GetDisplayDeviceName_InterOp(i, out deviceDisplayName);

						if((m_strDeviceName == deviceName) && !m_boModify)
						{							
							return true;
						}
					}

					return false;
				}
				finally
				{
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(l_moduleMgr);
				}
			}	
		}

		/// <summary>
		/// These auto-properties raise no notification when set, so SetSelectedDevice raises them
		/// itself once it has assigned all of them.
		/// </summary>
		public bool SupportsScreen { get; set; }

		public bool SupportsScreenOnDrum { get; set; }

		public bool SupportsSleeves { get; set; }

		public bool SupportsPlates { get; set; }
		
		public bool IsMultiBeamInterlaced { get; set; }
		
		public ObservableCollection<CDeviceInfo> DeviceList
		{
			get
			{
				return m_DeviceList;
			}
		}
		#endregion

		#region Public methods
		public RasterListItem GetRasterData()
		{
			return m_RasterData;
		}
		#endregion

		#region Public Events
		public event PropertyChangedEventHandler PropertyChanged;
		#endregion

		#region Protected Events
		void OnOK(object sender, RoutedEventArgs e)
		{
			this.DialogResult = true;
		}

		void OnCancel(object sender, RoutedEventArgs e)
		{			
			this.DialogResult = false;
		}
		#endregion

		#region Public signals
		protected virtual void OnPropertyChanged(String propertyName)
		{
			PropertyChangedEventHandler handler = this.PropertyChanged;
			if (handler != null)
				handler(this, new PropertyChangedEventArgs(propertyName));
		}

		/// <summary>
		/// Because of the Conditional attribute, calls to this method are removed from non-DEBUG
		/// builds. An unknown name throws only when ThrowOnInvalidPropertyName is true; otherwise
		/// nothing happens.
		/// </summary>
		[Conditional("DEBUG")]
		[DebuggerStepThrough]
		public void VerifyPropertyName(String propertyName)
		{
			if (TypeDescriptor.GetProperties(this)[propertyName] == null)
			{
                String msg = "Invalid property name: " + propertyName;
				if (this.ThrowOnInvalidPropertyName)
                    throw new Exception(msg);
            }
        }

		protected virtual bool ThrowOnInvalidPropertyName { get; private set; }
		#endregion

		#region Private methods
		/// <summary>
		/// When the new value differs by !=, the setter notifies first and then recomputes the
		/// capability flags and printing method for the new device.
		/// </summary>
		public CDeviceInfo SelectedDevice
		{
			get
			{
				return m_SelectedDevice;
			}
			set
			{
				if(m_SelectedDevice != value)
				{
					m_SelectedDevice = value;
                    OnPropertyChanged("SelectedDevice");
					SetSelectedDevice();
				}
			}
		}

		private void GetAvailableDevice()
		{
			IModuleMgr_InterOp l_moduleMgr = null;

			try
			{
				ArionGlobals.DllGetModuleMgr_InterOp(ref l_moduleMgr);
	
				uint nrOfAvailablesDevices;
				
				l_moduleMgr.GetNrOfAvailableCAMDevices_InterOp(out nrOfAvailablesDevices);

				List<CDeviceInfo> deviceList = new List<CDeviceInfo>();
				
				// Indexes 0 to 2 are left out of the selectable list. If the manager reports three
				// devices or fewer, the list stays empty.
				for(UInt32 i = 3; i < nrOfAvailablesDevices; i++)
				{
					String deviceName;
					l_moduleMgr.GetDeviceName_InterOp(i, out deviceName);
					
					String DeviceDisplayName;
					l_moduleMgr.GetDisplayDeviceName_InterOp(i, out DeviceDisplayName);

					deviceList.Add(new CDeviceInfo(deviceName, DeviceDisplayName));
				}

				// The order comes from CDeviceInfo's own comparison, so list positions do not
				// match module-manager indexes.
				deviceList.Sort();
				
				m_DeviceList = new ObservableCollection<CDeviceInfo>(deviceList);
				OnPropertyChanged("DeviceList");
			}
			finally
			{
				System.Runtime.InteropServices.Marshal.ReleaseComObject(l_moduleMgr);
			}
		}

		private void SetSelectedDevice()
		{
			IModuleMgr_InterOp l_moduleMgr = null;

			try
			{
				ArionGlobals.DllGetModuleMgr_InterOp(ref l_moduleMgr);

				uint nrOfAvailablesDevices;

				l_moduleMgr.GetNrOfAvailableCAMDevices_InterOp(out nrOfAvailablesDevices);
				
				uint indexOfSelectedDevice = 0;
				
				// The list is sorted, so the device's module-manager index is found again by
				// matching names.
				for(uint i = 3; i < nrOfAvailablesDevices; i++)
				{
					String deviceName;
					l_moduleMgr.GetDeviceName_InterOp(i, out deviceName);
                
					if(this.SelectedDevice.DeviceName == deviceName) 
					{
						indexOfSelectedDevice = i;
						break;
					}
				}
				
				// If no name matched, the index stays 0 and the device at index 0 is queried. For
				// example, with 5 devices and the name found at index 4, the index is 4; with no
				// match, it is 0.
				if(nrOfAvailablesDevices <= indexOfSelectedDevice)
				{
					indexOfSelectedDevice = 0;
				}
           
				object deviceObject = null;
				l_moduleMgr.GetDevice_InterOp(indexOfSelectedDevice, out deviceObject);

				ICAMDeviceForCAD device = deviceObject as ICAMDeviceForCAD;
				
				// obtain informations
				_SystemInfo l_sysInfo = new _SystemInfo();
				device.GetSystemInfo(ref l_sysInfo);

				this.SupportsScreen = (l_sysInfo.boSupportsScreens != 0);
				this.SupportsSleeves = (l_sysInfo.boSupportsSleeves != 0);
				this.SupportsPlates = (l_sysInfo.boSupportsPlates != 0);
				this.SupportsScreenOnDrum = (l_sysInfo.boSupportsScreenOnDrum != 0);

				_ETypeOfOutputDevice eOutputDeviceType = l_sysInfo.eTypeOfOutput;

				// if we changed the DeviceName and the printing mode is not supported, we have to set an other printing mode
				Int32 inPrintingMethod = RasterData.PrintingMethod;
				// The current mode is marked unsupported (-1) in three cases: screen printing when
				// the device has neither screens nor screen-on-drum, and sleeve or plate printing
				// when it has neither sleeves nor plates. Either of those last two flags keeps
				// both sleeve and plate printing.
				if((inPrintingMethod == (int)_EPrintingMethod.PrintingMethod_Screen && !SupportsScreen && !SupportsScreenOnDrum) 
				||
				((inPrintingMethod == (int)_EPrintingMethod.SLEEVE_PRINTING && !SupportsSleeves && !SupportsPlates) 
				||

				(inPrintingMethod == (int)_EPrintingMethod.PLATE_PRINTING && !SupportsSleeves && !SupportsPlates))) 
				{
					inPrintingMethod = -1;
				}

				if(inPrintingMethod == -1)
				{
					// The fallback is screen printing if any screen support exists. Otherwise it
					// is sleeve printing for an endless output type and plate printing for any
					// other type. For example, a device without screen support and of endless type
					// gets SLEEVE_PRINTING.
					RasterData.PrintingMethod = (int)(SupportsScreen || SupportsScreenOnDrum ? _EPrintingMethod.PrintingMethod_Screen : (eOutputDeviceType == _ETypeOfOutputDevice.TypeOfOutputDevice_Endless ? _EPrintingMethod.SLEEVE_PRINTING: _EPrintingMethod.PLATE_PRINTING));
				}
				else
				{
					RasterData.PrintingMethod = inPrintingMethod;
				}
				
				// If the device is not an IOutputHead, no channels are counted, so
				// IsMultiBeamInterlaced ends up false.
				UInt32 nrPhysicalChannels = 1;
				UInt32 nrEnabledChannels = 0;
				_ChannelInfo firstchannel = new _ChannelInfo();
				IOutputHead head = device as IOutputHead;
				if(head != null)
				{
					head.GetNrOfChannels(out nrPhysicalChannels);
					// Channel 0 alone supplies the parallel flag used below.
					head.GetInfo(0, ref firstchannel);

					for(UInt32 i=0; i<nrPhysicalChannels; i++)
					{
						_ChannelInfo l_ChannelInfo = new _ChannelInfo();
						head.GetInfo(i, ref l_ChannelInfo);

						if(l_ChannelInfo.boEnabled != 0)
						{
							nrEnabledChannels++;
						}
					}
				}

				// For example, 2 enabled channels with channel 0 parallel gives true, while a
				// single enabled channel gives false whatever its flag.
				this.IsMultiBeamInterlaced = (nrEnabledChannels > 1 && firstchannel.boIsParallel != 0);
			}			
			finally
			{
				System.Runtime.InteropServices.Marshal.ReleaseComObject(l_moduleMgr);
			}
			
			// These notifications come after the finally block, so they are raised only when the
			// device query finished without an exception.
			OnPropertyChanged("SupportsScreen");
			OnPropertyChanged("SupportsScreenOnDrum");
			OnPropertyChanged("SupportsSleeves");
			OnPropertyChanged("SupportsPlates");
			OnPropertyChanged("IsMultiBeamInterlaced");
			// Raising RasterData lets bindings to its PrintingMethod show a mode that may have
			// changed.
			OnPropertyChanged("RasterData");

			
		}
		#endregion
	}
}
