using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using GALDEVIO.Zaldavex.BasicCLRLib;
using DeviceCtrlSvrLib;
using CAMDeviceLib;
using _EDeviceTypeID = DeviceCtrlSvrLib._EDeviceTypeID;

namespace LORVEVIK.CAMServiceToolWPF
{
    /// <summary>
    ///  Device configuration pages view model
    /// </summary>
    public class DeviceConfigVM : PagesBaseVM
    {
        //
        // Constructor
        //
        #region Constructor, Initializer done

        /// <summary>
        ///  Ctor.
        /// </summary>
        /// <param name="u_pCAMDeviceCtrl">CAMDeviceControl instance</param>
        /// <param name="u_ServiceToolVM">Reference to ViewModel of the Service Tool main window</param>
        /// <param name="u_boIsEmulation">Flag for emulation/non-emulation mode</param>
        public DeviceConfigVM(ref CAMDeviceControl u_pCAMDeviceCtrl, ref CAMServiceToolVM u_ServiceToolVM, bool u_boIsEmulation) : base(ref u_pCAMDeviceCtrl, ref u_ServiceToolVM, u_boIsEmulation)
        {
            // 255 is the stored "no configuration index set" value; the combo box shows it as
            // entry 3 for X and entry 6 for Y through DriveXConfigIndex and DriveYConfigIndex.
            DriveXConfigIdx = (int)_EDriveXConfigIdx.DriveXConfigIdx_Any;
            DriveYConfigIdx = (int)_EDriveConfigIdx.DriveConfigIdx_Any;

            // InitLists sets SelectedPLCType to ePLCType_Any, so this must run before the PLC type
            // is taken from the main view model below, or that value would be overwritten.
            InitLists();

            // The main view model's PLC type is cast straight to _EPLCType with no range check; a
            // value outside the enum is kept as it stands and matches none of the SelectedPLCType*
            // flags.
            SelectedPLCType = (_EPLCType)u_ServiceToolVM.PLCType;

        }//Constructor

        #endregion


        
        //
        // Bound properties View -> ViewModel
        //
        #region Device configuration parameters

        /// <summary>
        ///  Short stepping pulse on axis X yes/no flag
        /// </summary>
        public bool IsShortSteppingPulseAxisX
        {
            get { return m_boShortSteppingPulseAxisX; }

            set
            {
                if (m_boShortSteppingPulseAxisX != value)
                {
                    m_boShortSteppingPulseAxisX = value;
                    OnPropertyChanged("IsShortSteppingPulseAxisX");
                }
            }
        }//IsShortSteppingPulseAxisX (Prop NEC)

        /// <summary>
        ///  Short stepping pulse on axis Z yes/no flag
        /// </summary>
        public bool IsShortSteppingPulseAxisZ
        {
            get { return m_boShortSteppingPulseAxisZ; }

            set
            {
                if (m_boShortSteppingPulseAxisZ != value)
                {
                    m_boShortSteppingPulseAxisZ = value;
                    OnPropertyChanged("IsShortSteppingPulseAxisZ");
                }
            }
        }//IsShortSteppingPulseAxisZ (Prop NEC)

        /// <summary>
        ///  Diffout on axis X yes/no flag
        /// </summary>
        public bool IsDiffoutAxisX
        {
            get { return m_boDiffoutAxisX; }

            set
            {
                if (m_boDiffoutAxisX != value)
                {
                    m_boDiffoutAxisX = value;
                    OnPropertyChanged("IsDiffoutAxisX");
                }
            }
        }//IsDiffoutAxisX (Prop NEC)

        /// <summary>
        ///  Diffout on axis Z yes/no flag
        /// </summary>
        public bool IsDiffoutAxisZ
        {
            get { return m_boDiffoutAxisZ; }

            set
            {
                if (m_boDiffoutAxisZ != value)
                {
                    m_boDiffoutAxisZ = value;
                    OnPropertyChanged("IsDiffoutAxisZ");
                }
            }
        }//IsDiffoutAxisZ (Prop NEC)

        /// <summary>
        ///  X axis present yes/no flag
        /// </summary>
        public bool IsAxisX
        {
            get { return m_boAxisX; }

            set
            {
                if (m_boAxisX != value)
                {
                    m_boAxisX = value;
                    OnPropertyChanged("IsAxisX");
                }
            }
        }//IsAxisX (Prop NEC)

        /// <summary>
        ///  Z axis present yes/no flag
        /// </summary>
        public bool IsAxisZ
        {
            get { return m_boAxisZ; }

            set
            {
                if (m_boAxisZ != value)
                {
                    m_boAxisZ = value;
                    OnPropertyChanged("IsAxisZ");
                }
            }
        }//IsAxisZ (Prop NEC)

        /// <summary>
        ///  Sensor PreEnd yes/no flag
        /// </summary>
        public bool IsPreEndSensor
        {
            get { return m_boPreEndSensor; }

            set
            {
                if (m_boPreEndSensor != value)
                {
                    m_boPreEndSensor = value;
                    OnPropertyChanged("IsPreEndSensor");
                }
            }
        }//IsPreEndSensor (Prop NEC)

        /// <summary>
        ///  Dryer unit yes/no flag
        /// </summary>
        public bool IsDryerUnit
        {
            get { return m_boDryerUnit; }

            set
            {
                if (m_boDryerUnit != value)
                {
                    m_boDryerUnit = value;
                    OnPropertyChanged("IsDryerUnit");
                }
            }
        }//IsDryerUnit (Prop NEC)

        /// <summary>
        ///  48V check yes/no flag
        /// </summary>
        public bool Is48VCheck
        {
            get { return m_bo48VCheck; }

            set
            {
                if (m_bo48VCheck != value)
                {
                    m_bo48VCheck = value;
                    OnPropertyChanged("Is48VCheck");
                }
            }
        }//Is48VCheck (Prop NEC)

        /// <summary>
        ///  28V invert yes/no flag
        /// </summary>
        public bool Is28VInvert
        {
            get { return m_bo28VInvert; }

            set
            {
                if (m_bo28VInvert != value)
                {
                    m_bo28VInvert = value;
                    OnPropertyChanged("Is28VInvert");
                }
            }
        }//Is28VInvert (Prop NEC)

        /// <summary>
        ///  Drum Vacuum yes/no flag
        /// </summary>
        public bool IsDrumVacuum
        {
            get { return m_boDrumVacuum; }

            set
            {
                if (m_boDrumVacuum != value)
                {
                    m_boDrumVacuum = value;
                    OnPropertyChanged("IsDrumVacuum");
                }
            }
        }//IsDrumVacuum (Prop NEC)

        /// <summary>
        ///  UV exposer yes/no flag
        /// </summary>
        public bool IsUVExposer
        {
            get { return m_boUVExposer; }

            set
            {
                if (m_boUVExposer != value)
                {
                    m_boUVExposer = value;
                    OnPropertyChanged("IsUVExposer");
                }
            }
        }//IsUVExposer (Prop NEC)

        /// <summary>
        ///  Pin box yes/no flag
        /// </summary>
        public bool HasPinBox
        {
            get { return m_boPinBox; }

            set
            {
                if (m_boPinBox != value)
                {
                    m_boPinBox = value;
                    OnPropertyChanged("HasPinBox");
                }
            }
        }//HasPinBox (Prop NEC)

        /// <summary>
        ///  Digital gauge 0, 1, 2 flag
        /// </summary>
        public int DigitalGauge
        {
            get { return m_inDigitalGauge; }

            set
            {
                if (m_inDigitalGauge != value)
                {
                    m_inDigitalGauge = value;
                    OnPropertyChanged("DigitalGauge");
                }
            }
        }//DigitalGauge (Prop NEC)

        /// <summary>
        ///  Evacuation unit yes/no flag
        /// </summary>
        public bool IsEvacuationUnit
        {
            get { return m_boEvacuationUnit; }

            set
            {
                if (m_boEvacuationUnit != value)
                {
                    m_boEvacuationUnit = value;
                    OnPropertyChanged("IsEvacuationUnit");
                }
            }
        }//IsEvacuationUnit (Prop NEC)

        /// <summary>
        ///  28V check when Z axis yes/no flag
        /// </summary>
        public bool Is28VCheckForAxisZ
        {
            get { return m_bo28VCheckForAxisZ; }

            set
            {
                if (m_bo28VCheckForAxisZ != value)
                {
                    m_bo28VCheckForAxisZ = value;
                    OnPropertyChanged("Is28VCheckForAxisZ");
                }
            }
        }//Is28VCheckForAxisZ (Prop NEC)

        /// <summary>
        ///  Nitrogen underpressure yes/no flag
        /// </summary>
        public bool IsNitrogenUnderpressure
        {
            get { return m_boNitrogenUnderpressure; }

            set
            {
                if (m_boNitrogenUnderpressure != value)
                {
                    m_boNitrogenUnderpressure = value;
                    OnPropertyChanged("IsNitrogenUnderpressure");
                }
            }
        }//IsNitrogenUnderpressure (Prop NEC)

        /// <summary>
        ///  Use analoge suction signal yes/no flag
        /// </summary>
        public bool IsAnalogeSuctionSignal
        {
            get { return m_boUseAnalogeSuctionSignal; }

            set
            {
                if (m_boUseAnalogeSuctionSignal != value)
                {
                    m_boUseAnalogeSuctionSignal = value;
                    OnPropertyChanged("IsAnalogeSuctionSignal");
                }
            }
        }//IsAnalogeSuctionSignal (Prop NEC)

        /// <summary>
        ///  Plate clamping bar at ET200S yes/no flag
        /// </summary>
        public bool IsPlateClampingBarET200S
        {
            get { return m_boPlateClampingBarET200S; }

            set
            {
                if (m_boPlateClampingBarET200S != value)
                {
                    m_boPlateClampingBarET200S = value;
                    OnPropertyChanged("IsPlateClampingBarET200S");
                }
            }
        }//IsPlateClampingBarET200S (Prop NEC)

        /// <summary>
        ///  Milling head yes/no flag
        /// </summary>
        public bool HasMillingHead
        {
            get { return m_boHasMillingHead; }

            set
            {
                if (m_boHasMillingHead != value)
                {
                    m_boHasMillingHead = value;
                    OnPropertyChanged("HasMillingHead");
                }
            }
        }//HasMillingHead (Prop NEC)

        /// <summary>
        ///  Tailstock force sensor yes/no flag
        /// </summary>
        public bool HasTailstockForceSensor
        {
            get { return m_boHasTailstockForceSensor; }

            set
            {
                if (m_boHasTailstockForceSensor != value)
                {
                    m_boHasTailstockForceSensor = value;
                    OnPropertyChanged("HasTailstockForceSensor");
                }
            }
        }//HasTailstockForceSensor (Prop NEC)

        /// <summary>
        ///  Drive X configuration index
        /// </summary>
        public Int32 DriveXConfigIdx { get; set; }//DriveXConfigIdx

        /// <summary>
        ///  Drive X configuration index for the combo box
        ///  3: no configuration index set (stored as 255)
        ///  Other: the configuration index itself
        /// </summary>
        public Int32 DriveXConfigIndex
        {
            get
            {
                // A stored 255 maps to combo entry 3, and every other value passes through
                // unchanged. For example, 255 shows as 3 and 1 shows as 1. A real stored index of
                // 3 would look the same as "not set".
                return (DriveXConfigIdx == (int)_EDriveXConfigIdx.DriveXConfigIdx_Any) ?
                    3 :
                    DriveXConfigIdx;
            }

            set
            {
                // Choosing combo entry 3 stores 255. This setter always raises change
                // notification, even when the value is unchanged, because DriveXConfigIdx is an
                // auto-property with no notification of its own.
                DriveXConfigIdx = (value == 3) ?
                    (int)_EDriveXConfigIdx.DriveXConfigIdx_Any :
                    value;

                OnPropertyChanged("DriveXConfigIndex");
                OnPropertyChanged("DriveXConfigIdx");
            }
        }//DriveXConfigIndex (Prop NEC)

        /// <summary>
        ///  Drive Y configuration index
        /// </summary>
        public Int32 DriveYConfigIdx { get; set; }//DriveYConfigIdx

        /// <summary>
        ///  Drive Y configuration index
        ///  6: no configuration index set (stored as 255)
        ///  Other: the configuration index itself
        /// </summary>
        public Int32 DriveYConfigIndex
        { 
            get
            {
                // A stored 255 maps to combo entry 6, and other values pass through. For example,
                // 255 shows as 6 and 2 shows as 2.
                return (DriveYConfigIdx == (int)_EDriveConfigIdx.DriveConfigIdx_Any) ?
                    6 :
                    DriveYConfigIdx;
            }

            set
            {
                // Choosing combo entry 6 stores 255. As with X, notification is raised on both
                // names so bindings to either property refresh.
                DriveYConfigIdx = (value == 6) ?
                    (int)_EDriveConfigIdx.DriveConfigIdx_Any :
                    value;

                OnPropertyChanged("DriveYConfigIndex");
                OnPropertyChanged("DriveYConfigIdx");
            }
        }//DriveYConfigIndex (Prop NEC)

        /// <summary>
        ///  Z axis type
        /// </summary>
        public Int32 ZAxisType
        {
            get { return (int)m_eZAxisType; }

            set
            {
                if ((int)m_eZAxisType != value)
                {
                    // Any integer is cast to _EZAxisType without validation. Dependent flags are
                    // notified here because they are computed from m_eZAxisType and have no
                    // setters.
                    m_eZAxisType = (_EZAxisType)value;
                    OnPropertyChanged("ZAxisType");
                    OnPropertyChanged("HasServoAxisZ");
                    OnPropertyChanged("HasDualServoAxisZ");
                }//if
            }
        }//ZAxisType (Prop NEC)

        public bool HasServoAxisZ
        {
            get
            {
                // Both the single and the dual servo-on-NC types count as servo, so
                // HasDualServoAxisZ being true always implies HasServoAxisZ.
                return (m_eZAxisType == _EZAxisType.ZAxisType_ServoOnNC || m_eZAxisType == _EZAxisType.ZAxisType_DualServoOnNC);
            }
        }//HasServoAxisZ

        public bool HasDualServoAxisZ
        {
            get
            {
                return (m_eZAxisType == _EZAxisType.ZAxisType_DualServoOnNC);
            }
        }//HasDualServoAxisZ

        ///<summary>
        /// Property representing the items in the PLC type ListView
        ///</summary>
        public List<_EPLCType> PLCTypeList
        {
            get { return m_PLCTypeList; }
            set
            {
                if (m_PLCTypeList != value)
                {
                    m_PLCTypeList = value;
                    OnPropertyChanged("PLCTypeList");
                }
            }
        }//PLCTypeList (Prop NEC)

        /// <summary>
        /// Property representing the selected item in ListView
        /// </summary>
        public _EPLCType SelectedPLCType
        {
            get { return m_SelectedPLCTypeItem; }
            set
            {
                if (m_SelectedPLCTypeItem != value)
                {
                    m_SelectedPLCTypeItem = value;
                    OnPropertyChanged("SelectedPLCType");
                    // The four SelectedPLCType* flags are computed from m_SelectedPLCTypeItem, so
                    // each must be notified here whenever the selection changes.
                    OnPropertyChanged("SelectedPLCTypeVariLEX");
                    OnPropertyChanged("SelectedPLCTypeLEN");
                    OnPropertyChanged("SelectedPLCTypeBeckhoff");
                    OnPropertyChanged("SelectedPLCTypeAny");
                }
            }
        }//SelectedPLCType (Prop NEC)

        public bool SelectedPLCTypeVariLEX {  
            get { return m_SelectedPLCTypeItem == _EPLCType.ePLCType_VariLEX; }
        }

        public bool SelectedPLCTypeLEN
        {
            get { return m_SelectedPLCTypeItem == _EPLCType.ePLCType_LEN; }
        }

        public bool SelectedPLCTypeBeckhoff
        {
            get { return m_SelectedPLCTypeItem == _EPLCType.ePLCType_Beckhoff; }
        }

        public bool SelectedPLCTypeAny
        {
            get { return m_SelectedPLCTypeItem == _EPLCType.ePLCType_Any; }
        }

        /// <summary>
        ///  Latest PLC revison on tunnel system flag
        /// </summary>
        public uint MaxRevisionNr
        {
            get { return m_uiMaxRevisionNr; }
            set
            {
                if (m_uiMaxRevisionNr != value)
                {
                    m_uiMaxRevisionNr = value;
                    OnPropertyChanged("MaxRevisionNr");
                }
            }
        }//MaxRevisionNr (Prop NEC)

        /// <summary>
        ///  Revison option flag
        /// </summary>
        public uint RevOptionNr
        {
            get { return m_uiRevOptionNr; }
            set
            {
                if (m_uiRevOptionNr != value)
                {
                    m_uiRevOptionNr = value;
                    OnPropertyChanged("RevOptionNr");
                }
            }
        }//RevOptionNr (Prop NEC)

        ///<summary>
        /// Property representing the items of the output technology Lists
        ///</summary>
        public List<_EOutputTechnologyType> OutputTechList
        {
            get { return m_OutputTechList; }
            set
            {
                if (m_OutputTechList != value)
                {
                    m_OutputTechList = value;
                    OnPropertyChanged("OutputTechList");
                }
            }
        }//OutputTechList (Prop NEC)

        ///<summary>
        /// Selected output technology enum
        ///</summary>
        public _EOutputTechnologyType SelectedOutputTech
        {
            get { return m_SelectedOutputTechItem; }
            set
            {
                if (m_SelectedOutputTechItem != value)
                {
                    m_SelectedOutputTechItem = value;
                    OnPropertyChanged("SelectedOutputTech");
                }
            }
        }//SelectedOutputTech (Prop NEC)

        /// <summary>
        /// AOM driver interface list
        /// </summary>
        public List<string> AOMDriverInterfaceList
        {
            get { return m_AOMDriverInterfaceList; }

            set
            {
                if (m_AOMDriverInterfaceList != value)
                {
                    m_AOMDriverInterfaceList = value;
                    OnPropertyChanged("AOMDriverInterfaceList");

                }
            }
        }//AOMDriverInterfaceList (Prop NEC)

        /// <summary>
        /// Selected item of AOM driver interface
        /// </summary>
        public int SelectedAOMDriverInterface
        {
            get { return m_SelectedAOMDriverInterfaceItem; }

            set
            {
                if (m_SelectedAOMDriverInterfaceItem != value)
                {
                    m_SelectedAOMDriverInterfaceItem = value;
                    OnPropertyChanged("SelectedAOMDriverInterface");

                }
            }
        }//SelectedAOMDriverInterface (Prop NEC)

        /// <summary>
        /// Property representing the selected laser interface type
        /// </summary>
        public int SelectedLaserInterface
        {
            get { return (int)LaserInterfaceType; }
            // Routed through LaserInterfaceType so the change check and all dependent
            // notifications happen in one place.
            set { LaserInterfaceType = (_ELaserInterfaceType)value; }
        }

        /// <summary>
        /// Laser interface type
        /// </summary>
        public _ELaserInterfaceType LaserInterfaceType
        {
            get { return m_eLaserInterfaceType; }
            set
            {
                if (m_eLaserInterfaceType != value)
                {
                    m_eLaserInterfaceType = value;
                    OnPropertyChanged("LaserInterfaceType");
                    OnPropertyChanged("SelectedLaserInterface");
                    // Each IsLaserInterface* flag is derived from the type and has no setter, so
                    // it only refreshes when notified here.
                    OnPropertyChanged("IsLaserInterfaceAutoDetect");
                    OnPropertyChanged("IsLaserInterfaceTCPDirect");
                    OnPropertyChanged("IsLaserInterfaceTunneled");
                    OnPropertyChanged("IsLaserInterfaceYLRTunneled");
                    OnPropertyChanged("IsLaserInterfaceNone");
                }//if
            }
        }//LaserInterfaceType

        /// <summary>
        /// Is auto detect (RS232 direct)
        /// </summary>
        public bool IsLaserInterfaceAutoDetect
        {
            get { return LaserInterfaceType == _ELaserInterfaceType.LaserInterface_AutoDetect_RS232_Direct; }
        }//IsLaserInterfaceAutoDetect

        /// <summary>
        /// Is TCP Direct
        /// </summary>
        public bool IsLaserInterfaceTCPDirect
        {
            get { return LaserInterfaceType == _ELaserInterfaceType.LaserInterface_CoherentJ_TCP_Direct; }
        }//IsLaserInterfaceTCPDirect

        /// <summary>
        /// Is TCP tunneled
        /// </summary>
        public bool IsLaserInterfaceTunneled
        {
            get
            {
                // Both tunneled variants count, so IsLaserInterfaceYLRTunneled being true always
                // implies this flag is true.
                return (
                    LaserInterfaceType == _ELaserInterfaceType.LaserInterface_IPGYLR_TCP_Tunneled ||
                    LaserInterfaceType == _ELaserInterfaceType.LaserInterface_ElEnBladeRF_TCP_Tunneled);
            }
        }//IsLaserInterfaceTunneled

        /// <summary>
        /// Is YLR tunneled
        /// </summary>
        public bool IsLaserInterfaceYLRTunneled
        {
            get { return LaserInterfaceType == _ELaserInterfaceType.LaserInterface_IPGYLR_TCP_Tunneled; }
        }//IsLaserInterfaceYLRTunneled

        /// <summary>
        /// Is TCP Unspecified (Iradion)
        /// </summary>
        public bool IsLaserInterfaceNone
        {
            get { return LaserInterfaceType == _ELaserInterfaceType.LaserInterface_CoherentJ_CAN || LaserInterfaceType == _ELaserInterfaceType.LaserInterface_Iradion_None; }
        }//IsLaserInterfaceNone


        #endregion Parameters
        


        //
        // Methods being command targets for buttons
        //
        #region Commands and Methods

        public bool IradionUpgradePossible
        {
            get 
            {
                // True only for the three listed device types. GetDeviceTypeID is queried anew for
                // each comparison and is never cached.
                return (m_ServiceToolVM.GetDeviceTypeID() == _EDeviceTypeID.eDeviceTypeID_TCPDevice ||
                        m_ServiceToolVM.GetDeviceTypeID() == _EDeviceTypeID.eDeviceTypeID_Iradion_CAN ||
                        m_ServiceToolVM.GetDeviceTypeID() == _EDeviceTypeID.eDeviceTypeID_Twister);
            }
            
        }


        /// <summary>
        /// Get device configuration items
        /// </summary>
        public ICommand GetDeviceConfigCommand
        {
            get
            {
                if (m_GetDeviceConfigCommand == null)
                {
                    m_GetDeviceConfigCommand = new RelayCommand(() => GetDeviceConfig());
                }
                return m_GetDeviceConfigCommand;
            }
        }//GetDeviceConfigCommand (Prop NEC)


        /// <summary>
        /// Get device configuration items
        /// </summary>
        public void GetDeviceConfig()
        {
            try
            {
                // Both flags are cleared before the device call. After a failure Successful stays
                // false while GetSetAllowed is restored in the catch block.
                Successful = false;
                GetSetAllowed = false;                

                _DeviceConfig s = new _DeviceConfig();
                // The request struct is pre-filled with the current drive indices and PLC type
                // before the read, so these values travel into GetDeviceConfig by ref.
                s.eZAxisType = (byte)_EZAxisType.ZAxisType_StepperMotorOnUCB;
                // Convert.ToByte throws OverflowException for values outside 0..255, and the catch
                // block then reports it as an error dialog.
                s.eDriveXConfigIdx = Convert.ToByte(DriveXConfigIdx);
                s.eDriveYConfigIdx = Convert.ToByte(DriveYConfigIdx);
                s.ePLCType = Convert.ToByte(SelectedPLCType);

                m_pCAMDeviceCtrl.GetDeviceConfig(ref s);

                IsShortSteppingPulseAxisX = Convert.ToBoolean(s.boShortSteppingPulseAxisX);
                IsShortSteppingPulseAxisZ = Convert.ToBoolean(s.boShortSteppingPulseAxisZ);
                IsDiffoutAxisX = Convert.ToBoolean(s.boUseDiffoutAxisX);
                IsDiffoutAxisZ = Convert.ToBoolean(s.boUseDiffoutAxisZ);
                IsAxisX = Convert.ToBoolean(s.boUseAxisX);
                IsAxisZ = Convert.ToBoolean(s.boUseAxisZ);
                IsPreEndSensor = Convert.ToBoolean(s.boUsePreEndSensor);
                IsDryerUnit = Convert.ToBoolean(s.boUseDryerUnit);
                Is28VCheckForAxisZ = Convert.ToBoolean(s.boCheck28VForAxisZ);
                Is48VCheck = Convert.ToBoolean(s.boCheck48VPowerSupply);
                HasPinBox = Convert.ToBoolean(s.boHasPinBox);
                Is28VInvert = Convert.ToBoolean(s.boInvert28VPowerSupply);
                DigitalGauge = Convert.ToInt32(s.eUseDigitalGauge);
                IsDrumVacuum = Convert.ToBoolean(s.boUseDrumVacuum);
                IsEvacuationUnit = Convert.ToBoolean(s.boUseEvacuationUnit);
                IsUVExposer = Convert.ToBoolean(s.boUseUVExposer);
                IsNitrogenUnderpressure = Convert.ToBoolean(s.boMonitorNitroUnderpressure);
                IsPlateClampingBarET200S = Convert.ToBoolean(s.boHasPlateClampingBarET200S);
                IsAnalogeSuctionSignal = Convert.ToBoolean(s.boUseAnalogSuctionSignal);
                HasMillingHead = Convert.ToBoolean(s.boHasMillingHead);
                HasTailstockForceSensor = Convert.ToBoolean(s.boHasTailstockForceSensor);

                // Assigning the raw index and then the combo index keeps both in sync. A raw 255
                // becomes combo entry 3 for X and 6 for Y, and the combo setter maps those back to
                // 255.
                DriveXConfigIndex = DriveXConfigIdx = Convert.ToInt32(s.eDriveXConfigIdx);
                DriveYConfigIndex = DriveYConfigIdx = Convert.ToInt32(s.eDriveYConfigIdx);
                ZAxisType = (int)s.eZAxisType;
                // Device values are cast to enums without validation. Unknown numbers are kept and
                // shown as they are.
                SelectedPLCType = (_EPLCType)s.ePLCType;
                MaxRevisionNr = s.wPLCRev;
                RevOptionNr = s.ePLCOptions;
                SelectedOutputTech = (_EOutputTechnologyType)s.eOutputTechnology;
                SelectedAOMDriverInterface = (int)s.eAOMDriverInterface;
                SelectedLaserInterface = (int)s.eLaserInterfaceType;

                Successful = true;
                GetSetAllowed = true;

                // The menu is rebuilt only after a successful read; the exception path skips it.
                m_ServiceToolVM.NotifyRebuildMenu();
            }
            catch (Exception ex)
            {
                // GetSetAllowed is re-enabled on failure so the user can retry, but fields that
                // were already assigned before the exception keep their new values.
                GetSetAllowed = true;
                ZaldavexTextMgr.ShowErrorDlg(ZaldavexExceptions.ExceptionToSPAException(ex));
            }

        }//GetDeviceConfig (Prop NEC)


        /// <summary>
        /// Set device configuration items
        /// </summary>
        public ICommand SetDeviceConfigCommand
        {
            get
            {
                if (m_SetDeviceConfigCommand == null)
                {
                    m_SetDeviceConfigCommand = new RelayCommand(() => SetDeviceConfig());
                }
                return m_SetDeviceConfigCommand;
            }
        }//SetDeviceConfigCommand (Prop NEC)


        /// <summary>
        ///  Set "Device configuration parameters" to device
        /// </summary>
        private void SetDeviceConfig()
        {
            // Nothing is set without the tool's service access (the machine's service switch).
            if (!m_ServiceToolVM.ServiceAccess)
                return;
            try
            {
                Successful = false;
                GetSetAllowed = false;

                // The hardware info read here is not used afterwards, but the call still runs and
                // can throw before anything is written.
                _HardwareInfo HardwareInfo = new _HardwareInfo();
                m_pCAMDeviceCtrl.GetHardwareInfo(ref HardwareInfo);

                //get current values from the device
                _DeviceConfig DevConfig = new _DeviceConfig();
                // The current device configuration is read first, so any fields of the struct not
                // assigned below are written back with the device's own values.
                m_pCAMDeviceCtrl.GetDeviceConfig(ref DevConfig);

                // Changed stuff
                DevConfig.boShortSteppingPulseAxisX = Convert.ToSByte(IsShortSteppingPulseAxisX);
                DevConfig.boShortSteppingPulseAxisZ = Convert.ToSByte(IsShortSteppingPulseAxisZ);
                DevConfig.boUseDiffoutAxisX = Convert.ToSByte(IsDiffoutAxisX);
                DevConfig.boUseDiffoutAxisZ = Convert.ToSByte(IsDiffoutAxisZ);
                DevConfig.boUseAxisX = Convert.ToSByte(IsAxisX);
                DevConfig.boUseAxisZ = Convert.ToSByte(IsAxisZ);
                DevConfig.boUsePreEndSensor = Convert.ToSByte(IsPreEndSensor);
                DevConfig.boUseDryerUnit = Convert.ToSByte(IsDryerUnit);
                DevConfig.boCheck28VForAxisZ = Convert.ToSByte(Is28VCheckForAxisZ);
                DevConfig.boCheck48VPowerSupply = Convert.ToSByte(Is48VCheck);
                DevConfig.boHasPinBox = Convert.ToSByte(HasPinBox);
                DevConfig.boInvert28VPowerSupply = Convert.ToSByte(Is28VInvert);
                // DigitalGauge must fit in a byte, and ZAxisType and the drive indices must be in
                // 0..255 too; otherwise Convert throws and nothing is written to the device.
                DevConfig.eUseDigitalGauge = Convert.ToByte(DigitalGauge);
                DevConfig.boUseDrumVacuum = Convert.ToSByte(IsDrumVacuum);
                DevConfig.boUseEvacuationUnit = Convert.ToSByte(IsEvacuationUnit);
                DevConfig.boUseUVExposer = Convert.ToSByte(IsUVExposer);
                DevConfig.boMonitorNitroUnderpressure = Convert.ToSByte(IsNitrogenUnderpressure);
                DevConfig.boHasPlateClampingBarET200S = Convert.ToSByte(IsPlateClampingBarET200S);
                DevConfig.boUseAnalogSuctionSignal = Convert.ToSByte(IsAnalogeSuctionSignal);
                DevConfig.boHasMillingHead = Convert.ToSByte(HasMillingHead);
                DevConfig.boHasTailstockForceSensor = Convert.ToSByte(HasTailstockForceSensor);
                DevConfig.eDriveXConfigIdx = Convert.ToByte(DriveXConfigIdx);
                DevConfig.eDriveYConfigIdx = Convert.ToByte(DriveYConfigIdx);
                DevConfig.eZAxisType = Convert.ToByte(ZAxisType);

                DevConfig.ePLCType = Convert.ToByte(SelectedPLCType);
                // MaxRevisionNr and RevOptionNr are uint but are sent as ushort. Any value above
                // 65535 throws OverflowException instead of being truncated.
                DevConfig.wPLCRev = Convert.ToUInt16(MaxRevisionNr);
                DevConfig.ePLCOptions = Convert.ToUInt16(RevOptionNr);
                DevConfig.eOutputTechnology = Convert.ToByte(SelectedOutputTech);
                DevConfig.eAOMDriverInterface = Convert.ToByte(SelectedAOMDriverInterface);
                DevConfig.eLaserInterfaceType = Convert.ToByte(SelectedLaserInterface);

                // The device is written once with the complete struct. An exception anywhere
                // earlier means no write happens at all.
                m_pCAMDeviceCtrl.SetDeviceConfig(ref DevConfig);

                Successful = true;
                GetSetAllowed = true;

                m_ServiceToolVM.NotifyRebuildMenu();
            }
            catch (Exception ex)
            {
                GetSetAllowed = true;
                ZaldavexTextMgr.ShowErrorDlg(ZaldavexExceptions.ExceptionToSPAException(ex));
            }

        }//SetDeviceConfig (NEC)


        /// <summary>
        /// Initialize content of list items
        /// </summary>
        private void InitLists()
        {
            int inOutputTechCount = 0;
            //PLC types
            List<_EPLCType> eList = new List<_EPLCType>();
            // This relies on the PLC types from ePLCType_LEN to ePLCType_Beckhoff having
            // consecutive numeric values. Any gap would make Enum.Parse produce an undefined enum
            // value.
            for (uint uin = (uint)_EPLCType.ePLCType_LEN; uin <= (uint)_EPLCType.ePLCType_Beckhoff; uin++)
            {
                eList.Add((_EPLCType)Enum.Parse(typeof(_EPLCType), uin.ToString()));
            }
            //Add default
            eList.Add((_EPLCType)Enum.Parse(typeof(_EPLCType), _EPLCType.ePLCType_Any.ToString()));
            PLCTypeList = eList;
            // ePLCType_Any is the default selection until the constructor or GetDeviceConfig
            // overrides it.
            SelectedPLCType = _EPLCType.ePLCType_Any;

            // The count comes from the enum names, so values 0..count-2 must be defined and the
            // last member must be 15. For example, with 5 names the list holds 0, 1, 2, 3, 15.
            inOutputTechCount = Enum.GetNames(typeof(_EOutputTechnologyType)).Length;
            List<_EOutputTechnologyType> oList = new List<_EOutputTechnologyType>();
            int inValue = 0;
            for (uint uin = 0; uin < inOutputTechCount; uin++)
            {
                if (uin == (inOutputTechCount - 1))
                {
                    //the last entry of the output technology enum has the value 15
                    inValue = (int)_EOutputTechnologyType.OutputTechnologyType_Undefined;
                }
                else
                {
                    inValue = (int)uin;
                }
                oList.Add((_EOutputTechnologyType)Enum.Parse(typeof(_EOutputTechnologyType), inValue.ToString()));
            }

            OutputTechList = oList;
            //LEN is default
            SelectedOutputTech = _EOutputTechnologyType.OutputTechnologyType_LEN;

            // Temp. set the tunneled interface to ComboBox (start)
            AOMDriverInterfaceList.Add("None");                                         // Index 0
            // The list index is the value sent as eAOMDriverInterface, so the order of these
            // entries must stay fixed. Adding entries a second time would append duplicates.
            AOMDriverInterfaceList.Add("QSD Maxi/Pico (tunneled on safety PLC)");       // Index 1
            SelectedAOMDriverInterface = 0;
            // Temp. set the tunneled interface to ComboBox (end)

        }//InitLists (Prop NEC)

        /// <summary>
        ///  Return value of the member variable
        ///  
        ///  This function is called by the main Window's ViewModel(CAMServiceToolVM) when a page
        ///  is shown. If this value is false, that view model calls this view model's
        ///  GetDeviceConfigCommand.
        /// </summary>
        /// <returns>True if the initial load is done once already</returns>
        public bool ConfigWasLoaded()
        {
            // This only reports the flag. Nothing in this class sets it; callers use
            // SetConfigWasLoaded for that.
            return m_boConfigWasLoaded;
        }

        /// <summary>
        ///  Set the flag
        ///  
        ///  This function is called by the main Window's ViewModel(CAMServiceToolVM) after it
        ///  called this view model's GetDeviceConfigCommand for the initial load.
        /// </summary>
        /// <param name="u_boSet">The Boolean value to set to the member variable</param>
        public void SetConfigWasLoaded(bool u_boSet)
        {
            m_boConfigWasLoaded = u_boSet;
        }

        /// <summary>
        ///  nulling m_pCAMDeviceCtrl so that this class instance will not use it anymore
        /// </summary>
        public void ReleaseAllInterfaces()
        {
            // After this, any Get or Set throws NullReferenceException, which the catch blocks
            // turn into an error dialog.
            m_pCAMDeviceCtrl = null;
            
        }//ReleaseAllInterfaces

        #endregion Public Methods


        
        #region Member variables
        #region Speed configuration parameters

        //Device configuration parameters
        bool m_boConfigWasLoaded;    //For GetDeviceConfigCommand called. To prevent double loading
        bool m_boShortSteppingPulseAxisX;
        bool m_boShortSteppingPulseAxisZ;
        bool m_boDiffoutAxisX;
        bool m_boDiffoutAxisZ;
        /// <summary>
        /// Both axes default to present until a device read replaces these values.
        /// </summary>
        bool m_boAxisX = true;
        bool m_boAxisZ = true;
        bool m_boPreEndSensor;
        bool m_boDryerUnit;
        bool m_bo48VCheck;
        bool m_bo28VInvert;
        bool m_boDrumVacuum;
        bool m_boUVExposer;
        bool m_boPinBox;
        int m_inDigitalGauge;
        bool m_boEvacuationUnit;
        bool m_bo28VCheckForAxisZ;
        bool m_boNitrogenUnderpressure;
        bool m_boUseAnalogeSuctionSignal;
        bool m_boPlateClampingBarET200S;
        bool m_boHasMillingHead;
        bool m_boHasTailstockForceSensor;
        /// <summary>
        /// This is the Z axis type shown before any device read, so HasServoAxisZ starts false.
        /// </summary>
        _EZAxisType m_eZAxisType = _EZAxisType.ZAxisType_StepperMotorOnUCB;
        List<_EPLCType> m_PLCTypeList = new List<_EPLCType>();
        _EPLCType m_SelectedPLCTypeItem = _EPLCType.ePLCType_Any;
        uint m_uiMaxRevisionNr;
        uint m_uiRevOptionNr;
        List<_EOutputTechnologyType> m_OutputTechList = new List<_EOutputTechnologyType>();
        _EOutputTechnologyType m_SelectedOutputTechItem;
        List<string> m_AOMDriverInterfaceList = new List<string>();
        int m_SelectedAOMDriverInterfaceItem;
        _ELaserInterfaceType m_eLaserInterfaceType;
        #endregion Speed configuration parameters

        #region Commands and Methods

        //Commands
        RelayCommand m_GetDeviceConfigCommand;
        RelayCommand m_SetDeviceConfigCommand;


        #endregion Commands and Methods

        #endregion Member variables
    }//class DeviceConfigVM
}//ns
