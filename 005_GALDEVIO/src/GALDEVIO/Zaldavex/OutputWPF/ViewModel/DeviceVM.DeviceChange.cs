/*
 * Reacts to a change of the active CAM device by refreshing the view model's device-dependent
 * state. OnPreDeviceChanged drops the cached sub view models and releases the current COM device.
 * OnDeviceChanged then fetches the new active device from the module manager and reads its system
 * info, output type, safety controller, job editor mode, technology, industry sectors, channel
 * parallelism, size limits and analog/digital support into fields, raising property change
 * notifications for each group. The remaining methods switch the output type, check the Windows
 * Update reboot flag in the registry, and forward a manual X zero position change to a registered
 * callback.
 */
using CAMDeviceLib;
using CAMInterOpLib;
using Microsoft.Win32;
using GALDEVIO.Zaldavex.BasicCLRLib;
using System;
using System.Linq;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.ComTypes;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using TextMgrLib;
using UnitMgrLib;

namespace GALDEVIO.Zaldavex.OutputWPF.ViewModel
{
    public partial class DeviceVM : ViewModelBase, IDeviceVM, IUnitSinkObj
    {
        /// <summary>
        /// Clearing m_AutoDepthCalibrationVM and m_PrintformMeasurement3DVM means they are not
        /// reused with the next device; the COM reference is released and nulled so no later call
        /// reaches the old device.
        /// </summary>
        public void OnPreDeviceChanged()
        {
            m_AutoDepthCalibrationVM = null;
            m_PrintformMeasurement3DVM = null;

            if (m_pCAMDevice != null)
            {
                Marshal.ReleaseComObject(m_pCAMDevice);
            }
            m_pCAMDevice = null;
        }

        /// <summary>
        /// Releases any device reference still held before fetching the new one, so it also works
        /// when OnPreDeviceChanged was not called first.
        /// </summary>
        public void OnDeviceChanged()
        {
            if (m_pCAMDevice != null)
            {
                Marshal.ReleaseComObject(m_pCAMDevice);
            }
            m_pCAMDevice = null;
            CAMDeviceLib._EPLCType eType = CAMDeviceLib._EPLCType.ePLCType_Any;
            IModuleMgr_InterOp pModMgr = null;

            // The module manager is a COM object obtained only to ask for the active device, so it
            // is released in finally even if the query throws.
            try
            {
                ArionGlobals.DllGetModuleMgr_InterOp(ref pModMgr);
                pModMgr.GetActiveCAMDevice_InterOp(out object camDevice);
                // The as cast leaves m_pCAMDevice null if the returned object does not implement
                // ICAMDevice.
                m_pCAMDevice = camDevice as ICAMDevice;
            }
            finally
            {
                Marshal.ReleaseComObject(pModMgr);
            }

            m_pOutputModule.GetMachineGUIMode(out m_eGUIMode);

            CAMDeviceLib._SystemInfo stSystemInfo = new CAMDeviceLib._SystemInfo();
            m_pCAMDevice.GetSystemInfo(ref stSystemInfo);
            // Support for both endless and finite output comes from the system info, while the
            // current type below comes from a separate device query.
            m_boIsEndlessAndFinite = (stSystemInfo.eTypeOfOutput == CAMDeviceLib._ETypeOfOutputDevice.TypeOfOutputDevice_Both);
            m_pCAMDevice.GetTypeOfOutputDevice(out CAMDeviceLib._ETypeOfOutputDevice eTypeOfOutput);
            // The COM enum is cast to the local ETypeOfOutputDevice by its numeric value.
            m_eTypeOfOutputDevice = (ETypeOfOutputDevice)eTypeOfOutput;
            // IsEndless and IsFinite both read m_eTypeOfOutputDevice set just above, so all three
            // notifications are raised together.
            OnPropertyChanged("IsEndlessAndFinite");
            OnPropertyChanged("IsEndless");
            OnPropertyChanged("IsFinite");

            OnPropertyChanged("IsSmartDevice");
            OnPropertyChanged("GUIMode");

            // Safety PLC
            m_pCAMDevice.IsET200SafetyControllerPresent(out sbyte boAvailable, ref eType);
            // The COM call returns a signed byte flag, and any nonzero value counts as present.
            IsSafetyPLCPresent = Convert.ToBoolean(boAvailable);

            IsSpiralBlockMode = stSystemInfo.eSpiralMode == CAMDeviceLib._ESpiralMode.SpiralMode_Block;
            IsSpiralInterlacedMode = stSystemInfo.eSpiralMode == CAMDeviceLib._ESpiralMode.SpiralMode_Interlaced;

            OnPropertyChanged("IsSpiralBlockMode");
            OnPropertyChanged("IsSpiralInterlacedMode");

            m_pCAMDevice.IsInJobEditorMode(out sbyte boIsJobEditor);
            // Same sbyte-to-bool conversion; the IsJobEditor setter notifies and rebuilds the menu
            // only when the value actually changes.
            this.IsJobEditor = Convert.ToBoolean(boIsJobEditor);

            InitJobEditorDeviceTypes();

            // init output vars to be available even if some are for specific types handled.
            uint uiSuportedIndustrySectors = 0;

            // output device type specific properties.
            if (m_pCAMDevice is ICAMOutputDevice pCAMOutputDevice)
            {

                // get additional info
                pCAMOutputDevice.GetOutputTechnology(out m_eOutputTechnologyType);
                // When the device is not an ICAMOutputDevice, uiSuportedIndustrySectors stays 0,
                // and the technology and device type ID fields keep the values they already had.
                pCAMOutputDevice.GetSuportedIndustrySectors(out uiSuportedIndustrySectors);
                pCAMOutputDevice.GetDeviceTypeID(out m_eDeviceTypeID);
            }

            // Bit test against the sector flags: a mask with both bits set makes both industries
            // true, and a mask of 0 makes both false.
            m_boIsTextileIndustry = (uiSuportedIndustrySectors & (uint)_ESupportedIndustrySectors.SupportedIndustrySector_Textile) == (uint)_ESupportedIndustrySectors.SupportedIndustrySector_Textile;
            m_boIsGraphicalIndustry = (uiSuportedIndustrySectors & (uint)_ESupportedIndustrySectors.SupportedIndustrySector_Graphical) == (uint)_ESupportedIndustrySectors.SupportedIndustrySector_Graphical;

            // These properties are derived from m_eOutputTechnologyType and m_eDeviceTypeID read
            // above.
            OnPropertyChanged("IsDLXTechnology");
            OnPropertyChanged("IsLEXTechnology");
            OnPropertyChanged("IsSmartLEX");
            OnPropertyChanged("IsKronos");
            OnPropertyChanged("IsLENTechnology");
            OnPropertyChanged("IsTextileIndustry");
            OnPropertyChanged("IsGraphicalIndustry");

            // set TestPatternResYMin to 0.1 resolution
            m_dbTestPatternResYMin = 0.1;
            OnPropertyChanged("TestPatternResYMin");


            // m_boParallelOutput is written only when the device is an IOutputHead with at least
            // one channel, and only channel 0 is consulted; otherwise it keeps its earlier value.
            if(m_pCAMDevice is IOutputHead pOutputHead)
            {
                uint uiChannels = 0;

                pOutputHead.GetNrOfChannels(out uiChannels);

                if (uiChannels > 0)
                {
                    // "Head Set" device type is not supported, because in the GUI there is currently not information available
                    // about the exact number of output heads. The value of m_boIsParallelOutput from channel 0 is not safe to rely
                    // on for this device type.
                    CAMDeviceLib._ChannelInfo stChannelInfo = new CAMDeviceLib._ChannelInfo();
                    pOutputHead.GetInfo(0, ref stChannelInfo);

                    m_boParallelOutput = Convert.ToBoolean(stChannelInfo.boIsParallel);
                }
            }

            OnPropertyChanged("IsParallelOutput");

            // Circumference and screen length limits come from the output module, not the device,
            // and are read before LoadCircumferences and LoadScreenLengths run below.
            m_pOutputModule.GetDeviceProperties(out m_dbMinCircumferenceMM, out m_dbMaxCircumferenceMM,
                out m_dbMinScreenLengthMM, out m_dbMaxScreenLengthMM, out m_dbLeftScreenOffsetMM, out m_dbRightScreenOffsetMM);

            OnPropertyChanged("MinCircumferenceMM");
            OnPropertyChanged("MaxCircumferenceMM");
            OnPropertyChanged("MinScreenLengthMM");
            OnPropertyChanged("MaxScreenLengthMM");
            OnPropertyChanged("LeftScreenOffsetMM");
            OnPropertyChanged("RightScreenOffsetMM");

            // default conditions for GUI objects
            LoadCircumferences();
            LoadScreenLengths();

            m_pOutputModule.GetAnalogDigitalSupports(out sbyte boAnalogSupported, out sbyte boDigitalSupported);
            m_boIsAnalogSupported = Convert.ToBoolean(boAnalogSupported);
            m_boIsDigitalSupported = Convert.ToBoolean(boDigitalSupported);

            OnPropertyChanged("IsAnalogSupported");
            OnPropertyChanged("IsDigitalSupported");

            // A newly selected device starts with no test pattern marked as loaded.
            m_eLastLoadedTestPattern = ELoadedTestPattern.None;

            // init focuswizard properties. use after loaded device infos 
            UpdateFocusWizardProperties();

            // signal all properties are updated
            m_boDeviceChangedAndReadNewValues = true;

            // update Menu based on access rights for the new device
            NotifyRebuildMenu();

            // Clears the wait cursor that JobEditor_SelectedDevice sets before it starts an
            // asynchronous device change.
            Mouse.OverrideCursor = null;
        }

        /// <summary>
        /// Casts the COM enum by value to the local enum and hands it to TypeOfOutputDevice.
        /// </summary>
        public void ChangeTypeOfOutputDevice(CAMInterOpLib._ETypeOfOutputDevice u_eType)
        {
            TypeOfOutputDevice((ETypeOfOutputDevice)u_eType);
        }

        /// <summary>
        /// Reports true when the Windows Update RebootRequired key exists under HKLM; the key's
        /// values are not read.
        /// </summary>
        public void RebootRequired(out bool u_pboOK)
        {
            u_pboOK = false;

            // Opened read-only; a missing parent key yields null and skips the child lookup.
            RegistryKey regKey = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Microsoft\Windows\CurrentVersion\WindowsUpdate\Auto Update", false);
            RegistryKey rebootRequired = regKey != null ? regKey.OpenSubKey("RebootRequired", false) : null;

            if (rebootRequired != null)
            {
                u_pboOK = true;

                // Logs only on the transition into the reboot-required state, so repeated polling
                // writes one entry until the key disappears and reappears.
                if (!m_boRebootRequiredLogActive)
                {
                    ArionGlobals.LOGFORBASE("Reboot required from Registry entry!");
                }

                m_boRebootRequiredLogActive = true;
            }
            else
            {
                m_boRebootRequiredLogActive = false;
            }
        }

        /// <summary>
        /// Invokes the registered callback if there is one; with none registered the call does
        /// nothing.
        /// </summary>
        public void ManXZeroPosChanged()
        {
            if (m_ManXZeroPosChangedCB != null)
            {
                m_ManXZeroPosChangedCB();
            }
        }
    }
}
