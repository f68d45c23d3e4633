/// \file       ServiceToolViewModel.cs
///
/// \brief      This source file holds the classes for the ViewModel of the service tool

using System;
using System.Collections.Concurrent;
using System.ServiceProcess;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using DeviceCtrlSvrLib;
using GALDEVIO.Zaldavex.BasicCLRLib;
using GALDEVIO.Zaldavex.WPFControlLib;



namespace LORVEVIK.CAMServiceToolWPF
{
  #region Safety-Controller-Classes

    /// <summary>
    /// Defines the view-model items for a service tool's safety controller and PLC views: an
    /// EtherCAT slave status word with decoded flags, a per-slot module list item with port
    /// addresses and link status brushes, an address-group record, and a PLC information row. The
    /// status word and both list item types follow one pattern: a new snapshot is built, compared
    /// with EqualsTo, and Update then copies only the changed values onto the instance the UI is
    /// bound to. For each change, Update raises a notification for the property itself and for
    /// every computed property that reads it, so bindings re-read derived values. The module item's
    /// four link brushes read the SlotInfo word of its States object, so that word and the port
    /// addresses together decide each link's color.
    /// </summary>
    public class SafetyControllerECATSlaveState : ViewModelBase
    {
        #region Fields

        /// <summary>
        /// Raw status word of the slave; the low four bits hold the operation mode and the other
        /// properties test single flag bits of it through IsEnumBitPresent.
        /// </summary>
        private ushort m_usSlotInfo = 0;

        #endregion

        #region Properties

        /// <summary>
        /// Equal values are ignored. On a change, the setter notifies all the decoded flag
        /// properties so their bindings re-read them, and Update relies on this setter to make a
        /// changed word visible.
        /// </summary>
        public ushort SlotInfo {get => m_usSlotInfo; set { if (m_usSlotInfo != value) { m_usSlotInfo = value; OnPropertyChanged("OperationMode"); OnPropertyChanged("ModuleError"); OnPropertyChanged("InitError"); OnPropertyChanged("LinkError"); OnPropertyChanged("MissingLink"); OnPropertyChanged("UnexpectedLink"); OnPropertyChanged("MissingModule"); OnPropertyChanged("VendorOrProductIDUndefined"); OnPropertyChanged("LinkError"); OnPropertyChanged("Link_A_OK"); OnPropertyChanged("Link_B_OK"); OnPropertyChanged("Link_C_OK"); OnPropertyChanged("Link_D_OK"); } } }

        /// <summary>
        /// Masks the low nibble and casts it to the mode enum, e.g. a word of 0x0023 gives 0x0023
        /// &amp; 0xf = 3.
        /// </summary>
        public EtherCATSlaveOPMode OperationMode {get => (EtherCATSlaveOPMode)(m_usSlotInfo & 0xf); }

        /// <summary>
        /// Each of these flags is true when its enum bit is set in the word; a word of 0 makes
        /// every one of them false.
        /// </summary>
        public bool ModuleError {get => IsEnumBitPresent(m_usSlotInfo, _ECATSlaveStatus.ECAT_MODULE_ERR); }

        public bool InitError {get => IsEnumBitPresent(m_usSlotInfo, _ECATSlaveStatus.ECAT_INIT_ERR); }

        public bool LinkError {get => IsEnumBitPresent(m_usSlotInfo, _ECATSlaveStatus.ECAT_LINK_ERR); }

        public bool MissingLink {get => IsEnumBitPresent(m_usSlotInfo, _ECATSlaveStatus.ECAT_MISSING_LINK); }

        public bool UnexpectedLink {get => IsEnumBitPresent(m_usSlotInfo, _ECATSlaveStatus.ECAT_UNEXPECTED_LINK); }

        public bool MissingModule { get => IsEnumBitPresent(m_usSlotInfo, _ECATSlaveStatus.ECAT_MISSING_MODULE); }

        public bool VendorOrProductIDUndefined {get => IsEnumBitPresent(m_usSlotInfo, _ECATSlaveStatus.ECAT_VENDOR_OR_PRODIDUNDEFINED); }

        /// <summary>
        /// The link flags are inverted: a link counts as OK while its problem bit is clear, so a
        /// word of 0 reports all four links OK.
        /// </summary>
        public bool Link_A_OK { get => !IsEnumBitPresent(m_usSlotInfo, _ECATSlaveStatus.ECAT_LINK_A_PROBLEM); }

        public bool Link_B_OK { get => !IsEnumBitPresent(m_usSlotInfo, _ECATSlaveStatus.ECAT_LINK_B_PROBLEM); }

        public bool Link_C_OK { get => !IsEnumBitPresent(m_usSlotInfo, _ECATSlaveStatus.ECAT_LINK_C_PROBLEM); }

        public bool Link_D_OK { get => !IsEnumBitPresent(m_usSlotInfo, _ECATSlaveStatus.ECAT_LINK_D_PROBLEM); }

        /// <summary>
        /// Tests bit 0 directly, the same bit GetLinkStatusColor in the list item treats as the
        /// init mask, e.g. 0x0011 gives true and 0x0010 gives false.
        /// </summary>
        public bool ErrorINIT {get => (m_usSlotInfo & 0x01) == 0x01; }

      #endregion

        #region Construction


        /// <summary>
        /// Leaves the word at 0: mode 0, no error flags set, and all links OK.
        /// </summary>
        public SafetyControllerECATSlaveState()
        {
        }


        /// <summary>
        /// Copies the word from the other state, which must not be null.
        /// </summary>
        public SafetyControllerECATSlaveState(SafetyControllerECATSlaveState u_Other)
        {
            m_usSlotInfo = u_Other.SlotInfo;
        }


        #endregion

        #region Utility Functions

        /// <summary>
        /// Only the status word takes part in equality; a null argument throws when SlotInfo is
        /// read.
        /// </summary>
        public bool EqualsTo(SafetyControllerECATSlaveState u_Other)
        {
            if (SlotInfo != u_Other.SlotInfo)
                return (false);

            return (true);
        }

        /// <summary>
        /// A null source is ignored. The assignment goes through the SlotInfo setter so that the
        /// decoded properties raise their notifications.
        /// </summary>
        public void Update (SafetyControllerECATSlaveState u_Other)
        {
            if (u_Other == null)
                return;

            if (SlotInfo != u_Other.SlotInfo)
                SlotInfo = u_Other.SlotInfo;
        }

        /// <summary>
        /// True if the word and the enum value share any bit, e.g. a word 0x0041 tested against a
        /// member of value 0x0040 gives 0x0040, which is not zero, so it is true. If a member
        /// combined several bits, one matching bit would be enough. The cast to ushort keeps only
        /// the low 16 bits of the member.
        /// </summary>
        public static bool IsEnumBitPresent(ushort u_usBitField, _ECATSlaveStatus u_EnumBitValue)
        {
            return (((u_usBitField) & (ushort)(u_EnumBitValue)) != 0);
        }
        #endregion

        #region Base Class Overrides

        /// <summary>
        /// The state holds no resources, so there is nothing to release.
        /// </summary>
        protected override void DisposeManagedResources()
        {
        }

        protected override void DisposeUnmanagedResources()
        {
        }

        #endregion
    }

    /// <summary>
    /// One slot of the safety controller topology display, holding the slot's identity, its actual
    /// and desired neighbour addresses on ports A to D, its module type and its status word. It
    /// also computes the brushes that color each port's link.
    /// </summary>
    public class SafetyControllerModuleStateListItem : ViewModelBase
    {
        /// <summary>
        /// These auto-properties raise no notification when set directly; changes reach bound
        /// controls only through Update.
        /// </summary>
        public uint SlotNr { get; set; }
        public string SlotDescription { get; set; }
        public bool DualWidth { get; set; }
        public int Address { get; set; }
        public int PortAAddress { get; set; }
        public int PortBAddress { get; set; }
        public int PortCAddress { get; set; }
        public int PortDAddress { get; set; }
        public int PortAAddressDesired { get; set; }
        public int PortBAddressDesired { get; set; }
        public int PortCAddressDesired { get; set; }
        public int PortDAddressDesired { get; set; }
        public int SafetyDiag { get; set; }
        /// <summary>
        /// Derived from SafetyDiag, so any nonzero diagnostic value counts as not OK; Update
        /// notifies it together with SafetyDiag.
        /// </summary>
        public bool SafetyNotOK { get => SafetyDiag != 0; }
        public SolidColorBrush SlotColor { get; set; }
        public bool DisabledItem { get; set; }
        public int ItemType { get; set; }
        public bool IsItemVisible { get; set; }
        /// <summary>
        /// NaN stands for an unset width, which WPF layout treats as automatic sizing; Update
        /// adopts a width only while this one is still NaN.
        /// </summary>
        public double ItemWidth { get; set; }
        /// <summary>
        /// The link brushes read States.SlotInfo, so this must never be null; both constructors set
        /// it.
        /// </summary>
        public SafetyControllerECATSlaveState States { get; set; }
        public bool IsFirstItem { get; set; }
        public bool IsLastItem { get; set; }
        /// <summary>
        /// Each type test compares ItemType with a single enum member, and Update re-raises all of
        /// them when ItemType changes.
        /// </summary>
        public bool IsRSxxxModule { get => ItemType == (int)_ECATSlaveType.ECAT_RSxxx_MODULE; }
        public bool IsDriveModule { get => ItemType == (int)_ECATSlaveType.ECAT_DRIVE; }
        public bool IsIOBOXModule { get => ItemType == (int)_ECATSlaveType.ECAT_IOBOX; }
        public bool IsPassiveModule { get => ItemType == (int)_ECATSlaveType.ECAT_PASSIVE; }
        public bool IsBusCouplerModule { get => ItemType == (int)_ECATSlaveType.ECAT_COUPLER; }
        public bool IsBusCouplerFibreModule { get => ItemType == (int)_ECATSlaveType.ECAT_FIBRECOUPLER; }
        public bool IsJunctionFibreModule { get => ItemType == (int)_ECATSlaveType.ECAT_FIBREJUNCTION; }
        public bool IsJunction2PModule { get => ItemType == (int)_ECATSlaveType.ECAT_2PJUNCTION; }
        public bool IsJunction1PModule { get => ItemType == (int)_ECATSlaveType.ECAT_1PJUNCTION; }
        public bool IsSafetyModule { get => ItemType == (int)_ECATSlaveType.ECAT_SAFETY_MODULE; }
        public bool IsMasterModule { get => ItemType == (int)_ECATSlaveType.ECAT_MASTER; }
        public bool IsStdModule { get => ItemType == (int)_ECATSlaveType.ECAT_STD_MODULE; }
        /// <summary>
        /// Only these seven module types count as connection modules. Only for them do an
        /// unconnected port or an unexpected connection affect that port's state and link color.
        /// </summary>
        public bool IsConnectionModule
        {
            get => IsIOBOXModule || IsBusCouplerModule || IsBusCouplerFibreModule || IsJunction2PModule ||
                   IsJunction1PModule || IsJunctionFibreModule || IsDriveModule;
        }
        /// <summary>
        /// True when Constants reports that the port is connected although no connection is
        /// desired, and the module is a connection module; any other module type always gives
        /// false.
        /// </summary>
        public bool PortAShouldNotConnectedButIs { get => ShouldNotConnectedButIs(PortAAddressDesired, PortAAddress) && IsConnectionModule; }
        public bool PortBShouldNotConnectedButIs { get => ShouldNotConnectedButIs(PortBAddressDesired, PortBAddress) && IsConnectionModule; }
        public bool PortCShouldNotConnectedButIs { get => ShouldNotConnectedButIs(PortCAddressDesired, PortCAddress) && IsConnectionModule; }
        public bool PortDShouldNotConnectedButIs { get => ShouldNotConnectedButIs(PortDAddressDesired, PortDAddress) && IsConnectionModule; }
        /// <summary>
        /// A desired address that is NOT_SET always passes; otherwise the actual address must match
        /// it, e.g. desired 5 with actual 7 gives false and desired 5 with actual 5 gives true.
        /// </summary>
        public bool PortAddressAIsDesiredOrNotSet { get { if (PortAAddressDesired != Constants.LIMITED_TOPOLOGY_MAX_ECATADDR_NOT_SET && PortAAddressDesired != PortAAddress) return (false); return (true); } }
        public bool PortAddressBIsDesiredOrNotSet { get { if (PortBAddressDesired != Constants.LIMITED_TOPOLOGY_MAX_ECATADDR_NOT_SET && PortBAddressDesired != PortBAddress) return (false); return (true); } }
        public bool PortAddressCIsDesiredOrNotSet { get { if (PortCAddressDesired != Constants.LIMITED_TOPOLOGY_MAX_ECATADDR_NOT_SET && PortCAddressDesired != PortCAddress) return (false); return (true); } }
        public bool PortAddressDIsDesiredOrNotSet { get { if (PortDAddressDesired != Constants.LIMITED_TOPOLOGY_MAX_ECATADDR_NOT_SET && PortDAddressDesired != PortDAddress) return (false); return (true); } }

        /// <summary>
        /// Each link brush passes the status word, that port's problem bit and three port checks to
        /// GetLinkStatusColor. The connection-module condition is applied here, so the same port
        /// values can color a link differently for other module types.
        /// </summary>
        public SolidColorBrush Link_A_Status { get => GetLinkStatusColor(States.SlotInfo, _ECATSlaveStatus.ECAT_LINK_A_PROBLEM,
                                                                          PortAddressAIsDesiredOrNotSet, 
                                                                          IsNotConnectedOrUndefined(PortAAddress) && IsConnectionModule,
                                                                          ShouldNotConnectedButIs(PortAAddressDesired, PortAAddress) && IsConnectionModule); }

        public SolidColorBrush Link_B_Status { get => GetLinkStatusColor(States.SlotInfo, _ECATSlaveStatus.ECAT_LINK_B_PROBLEM, 
                                                                          PortAddressBIsDesiredOrNotSet, 
                                                                          IsNotConnectedOrUndefined(PortBAddress) && IsConnectionModule,
                                                                          ShouldNotConnectedButIs(PortBAddressDesired, PortBAddress) && IsConnectionModule); }
        public SolidColorBrush Link_C_Status { get => GetLinkStatusColor(States.SlotInfo, _ECATSlaveStatus.ECAT_LINK_C_PROBLEM, 
                                                                          PortAddressCIsDesiredOrNotSet,
                                                                          IsNotConnectedOrUndefined(PortCAddress) && IsConnectionModule,
                                                                          ShouldNotConnectedButIs(PortCAddressDesired, PortCAddress) && IsConnectionModule); }
        public SolidColorBrush Link_D_Status { get => GetLinkStatusColor(States.SlotInfo, _ECATSlaveStatus.ECAT_LINK_D_PROBLEM, 
                                                                          PortAddressDIsDesiredOrNotSet,
                                                                          IsNotConnectedOrUndefined(PortDAddress) && IsConnectionModule,
                                                                          ShouldNotConnectedButIs(PortDAddressDesired, PortDAddress) && IsConnectionModule); }
        /// <summary>
        /// Delegates to Constants to decide whether an address means not connected or undefined.
        /// </summary>
        private bool IsNotConnectedOrUndefined(int u_inAddress)
        {
            if (Constants.IsModuleNotConnectedOrUndefined(u_inAddress))
                return true;
            return false;
        }

        /// <summary>
        /// Delegates to Constants for the narrower not-connected test.
        /// </summary>
        private bool IsNotConnected(int u_inAddress)
        {
            if (Constants.IsModuleNotConnected(u_inAddress))
                return true;
            return false;
        }

        /// <summary>
        /// Delegates to Constants to compare the desired address with the actual one.
        /// </summary>
        private bool ShouldNotConnectedButIs(int u_inDesiredAddress, int u_inAddress)
        {
            if (Constants.ShouldNotConnectedButIs(u_inDesiredAddress, u_inAddress))
                return true;
            return false;
        }

        /// <summary>
        /// Picks the brush by fixed precedence, where the first matching case wins: init bit, then
        /// red for the problem bit, orange for an unexpected connection, dark orange for a
        /// desired-address mismatch, transparent for an unconnected connection-module port, and
        /// green otherwise. E.g. with a word of 0 and a desired address that is NOT_SET, an
        /// unconnected port of a junction module gives transparent, while the same port values on a
        /// standard module give green.
        /// </summary>
        private SolidColorBrush GetLinkStatusColor(ushort u_usBitField, _ECATSlaveStatus u_EnumBitValue, 
                                                   bool u_boIsDesiredOrNotSet, bool u_boIsConnectionModuleNotConnectedOrUndefined,
                                                   bool u_boIsConnectionModuleShouldNotConnectedButIs)
        {
            // Checked first, so a slot whose word has bit 0 set shows no link color even when
            // problem bits are also set.
            if ((u_usBitField & 0x01) == 0x01) //INITMASK
                return (new SolidColorBrush(Colors.Transparent));

            // A set problem bit outranks every address check.
            if (SafetyControllerECATSlaveState.IsEnumBitPresent(u_usBitField, u_EnumBitValue))
                return (new SolidColorBrush(Colors.Red));

            // The caller has already combined this flag with the connection-module test.
            if(u_boIsConnectionModuleShouldNotConnectedButIs)
                return (new SolidColorBrush(Colors.Orange));

            if (!u_boIsDesiredOrNotSet)
                return (new SolidColorBrush(Colors.DarkOrange));

            if (u_boIsConnectionModuleNotConnectedOrUndefined)
            {
                return (new SolidColorBrush(Colors.Transparent));
            }
            else
            {
                return (new SolidColorBrush(Colors.Green));
            }
        }

       

        /// <summary>
        /// Starts with every address, actual and desired, at NOT_SET, a standard module type,
        /// visible, NaN width and a fresh status word of 0. With these values a non-connection
        /// module shows all links green, as traced above.
        /// </summary>
        public SafetyControllerModuleStateListItem()
        {
            SlotNr = 0;
            SlotDescription = "";
            DualWidth = false;
            SafetyDiag = 0;
            Address = Constants.LIMITED_TOPOLOGY_MAX_ECATADDR_NOT_SET;
            PortAAddress = Constants.LIMITED_TOPOLOGY_MAX_ECATADDR_NOT_SET;
            PortBAddress = Constants.LIMITED_TOPOLOGY_MAX_ECATADDR_NOT_SET;
            PortCAddress = Constants.LIMITED_TOPOLOGY_MAX_ECATADDR_NOT_SET;
            PortDAddress = Constants.LIMITED_TOPOLOGY_MAX_ECATADDR_NOT_SET;
            PortAAddressDesired = Constants.LIMITED_TOPOLOGY_MAX_ECATADDR_NOT_SET;
            PortBAddressDesired = Constants.LIMITED_TOPOLOGY_MAX_ECATADDR_NOT_SET;
            PortCAddressDesired = Constants.LIMITED_TOPOLOGY_MAX_ECATADDR_NOT_SET;
            PortDAddressDesired = Constants.LIMITED_TOPOLOGY_MAX_ECATADDR_NOT_SET;
            SlotColor = Brushes.Transparent;
            DisabledItem = false;
            ItemType = (int)_ECATSlaveType.ECAT_STD_MODULE;
            IsItemVisible = true;
            ItemWidth = double.NaN;
            States = new SafetyControllerECATSlaveState();
            IsFirstItem = false;
            IsLastItem = false;
        }


        /// <summary>
        /// Copies every field one by one. States is a class, so the copy and the source share one
        /// state object, and a later States.Update on either item is seen through both.
        /// </summary>
        public SafetyControllerModuleStateListItem(SafetyControllerModuleStateListItem u_Other)
        {
            SlotNr = u_Other.SlotNr;
            SlotDescription = u_Other.SlotDescription;
            DualWidth = u_Other.DualWidth;
            SafetyDiag = u_Other.SafetyDiag;
            Address = u_Other.Address;
            PortAAddress = u_Other.PortAAddress;
            PortBAddress = u_Other.PortBAddress;
            PortCAddress = u_Other.PortCAddress;
            PortDAddress = u_Other.PortDAddress;
            PortAAddressDesired = u_Other.PortAAddressDesired;
            PortBAddressDesired = u_Other.PortBAddressDesired;
            PortCAddressDesired = u_Other.PortCAddressDesired;
            PortDAddressDesired = u_Other.PortDAddressDesired;
            SlotColor = u_Other.SlotColor;
            DisabledItem = u_Other.DisabledItem;
            ItemType = u_Other.ItemType;
            IsItemVisible = u_Other.IsItemVisible;
            ItemWidth = u_Other.ItemWidth;
            States = u_Other.States;
            IsFirstItem = u_Other.IsFirstItem;
            IsLastItem = u_Other.IsLastItem;
        }

        /// <summary>
        /// Compares every stored field, with States compared through its own EqualsTo. A null
        /// argument, or a null States on the argument, throws.
        /// </summary>
        public bool EqualsTo(SafetyControllerModuleStateListItem u_Other)
        {
            if (SlotNr != u_Other.SlotNr ||
                SlotDescription != u_Other.SlotDescription ||
                DualWidth != u_Other.DualWidth ||
                SafetyDiag != u_Other.SafetyDiag ||
                Address != u_Other.Address ||
                PortAAddress != u_Other.PortAAddress ||
                PortBAddress != u_Other.PortBAddress ||
                PortCAddress != u_Other.PortCAddress ||
                PortDAddress != u_Other.PortDAddress ||
                PortAAddressDesired != u_Other.PortAAddressDesired ||
                PortBAddressDesired != u_Other.PortBAddressDesired ||
                PortCAddressDesired != u_Other.PortCAddressDesired ||
                PortDAddressDesired != u_Other.PortDAddressDesired ||
                SlotColor != u_Other.SlotColor ||
                DisabledItem != u_Other.DisabledItem ||
                ItemType != u_Other.ItemType ||
                IsItemVisible != u_Other.IsItemVisible ||
                ItemWidth != u_Other.ItemWidth ||
                IsFirstItem != u_Other.IsFirstItem ||
                IsLastItem != u_Other.IsLastItem ||
                !u_Other.States.EqualsTo(States))
                return (false);

            return (true);
        }


        /// <summary>
        /// Applies a newer snapshot field by field. For each changed field it assigns the value and
        /// raises notifications for the field and for each computed property that reads it. A null
        /// source is ignored.
        /// </summary>
        public void Update(SafetyControllerModuleStateListItem u_Other)
        {
            if (u_Other == null)
                return;

            if (SlotNr != u_Other.SlotNr)
            {
                SlotNr = u_Other.SlotNr;
                OnPropertyChanged("SlotNr");
            }
         
            if (SlotDescription != u_Other.SlotDescription)
            {
                SlotDescription = u_Other.SlotDescription;
                OnPropertyChanged("SlotDescription");
            }

            if (DualWidth != u_Other.DualWidth)
            {
                DualWidth = u_Other.DualWidth;
                OnPropertyChanged("DualWidth");
            }

            // SafetyNotOK is computed from SafetyDiag, so it must be re-raised here as well.
            if (SafetyDiag != u_Other.SafetyDiag)
            {
                SafetyDiag = u_Other.SafetyDiag;
                OnPropertyChanged("SafetyDiag");
                OnPropertyChanged("SafetyNotOK");
            }

            if (Address != u_Other.Address)
            {
                Address = u_Other.Address;
                OnPropertyChanged("Address");
            }

            // The actual port address feeds the desired-match test, the unexpected-connection test
            // and the link brush, so all three are re-raised; the other ports and the desired
            // addresses below follow the same pattern.
            if (PortAAddress != u_Other.PortAAddress)
            {
                PortAAddress = u_Other.PortAAddress;
                OnPropertyChanged("PortAAddress");
                OnPropertyChanged("PortAddressAIsDesiredOrNotSet");
                OnPropertyChanged("PortAShouldNotConnectedButIs");
                OnPropertyChanged("Link_A_Status");
            }

            if (PortBAddress != u_Other.PortBAddress)
            {
                PortBAddress = u_Other.PortBAddress;
                OnPropertyChanged("PortBAddress");
                OnPropertyChanged("PortAddressBIsDesiredOrNotSet");
                OnPropertyChanged("PortBShouldNotConnectedButIs");
                OnPropertyChanged("Link_B_Status");
            }

            if (PortCAddress != u_Other.PortCAddress)
            {
                PortCAddress = u_Other.PortCAddress;
                OnPropertyChanged("PortCAddress");
                OnPropertyChanged("PortAddressCIsDesiredOrNotSet");
                OnPropertyChanged("PortCShouldNotConnectedButIs");
                OnPropertyChanged("Link_C_Status");
            }

            if (PortDAddress != u_Other.PortDAddress)
            {
                PortDAddress = u_Other.PortDAddress;
                OnPropertyChanged("PortDAddress");
                OnPropertyChanged("PortAddressDIsDesiredOrNotSet");
                OnPropertyChanged("PortDShouldNotConnectedButIs");
                OnPropertyChanged("Link_D_Status");
            }

            // A changed desired address can flip the same three computed values as a changed
            // actual address.
            if (PortAAddressDesired != u_Other.PortAAddressDesired)
            {
                PortAAddressDesired = u_Other.PortAAddressDesired;
                OnPropertyChanged("PortAAddressDesired");
                OnPropertyChanged("PortAddressAIsDesiredOrNotSet");
                OnPropertyChanged("PortAShouldNotConnectedButIs");
                OnPropertyChanged("Link_A_Status");
            }

            if (PortBAddressDesired != u_Other.PortBAddressDesired)
            {
                PortBAddressDesired = u_Other.PortBAddressDesired;
                OnPropertyChanged("PortBAddressDesired");
                OnPropertyChanged("PortAddressBIsDesiredOrNotSet");
                OnPropertyChanged("PortBShouldNotConnectedButIs");
                OnPropertyChanged("Link_B_Status");
            }

            if (PortCAddressDesired != u_Other.PortCAddressDesired)
            {
                PortCAddressDesired = u_Other.PortCAddressDesired;
                OnPropertyChanged("PortCAddressDesired");
                OnPropertyChanged("PortAddressCIsDesiredOrNotSet");
                OnPropertyChanged("PortCShouldNotConnectedButIs");
                OnPropertyChanged("Link_C_Status");
            }

            if (PortDAddressDesired != u_Other.PortDAddressDesired)
            {
                PortDAddressDesired = u_Other.PortDAddressDesired;
                OnPropertyChanged("PortDAddressDesired");
                OnPropertyChanged("PortAddressDIsDesiredOrNotSet");
                OnPropertyChanged("PortDShouldNotConnectedButIs");
                OnPropertyChanged("Link_D_Status");
            }

            if (SlotColor != u_Other.SlotColor)
            {
                SlotColor = u_Other.SlotColor;
                OnPropertyChanged("SlotColor");
            }
            
            if (DisabledItem != u_Other.DisabledItem)
            {
                DisabledItem = u_Other.DisabledItem;
                OnPropertyChanged("DisabledItem");
            }

            // A type change can flip every type test and IsConnectionModule, which in turn affects
            // every port's unexpected-connection flag and link brush, so all of these are
            // re-raised.
            if (ItemType != u_Other.ItemType)
            {
                ItemType = u_Other.ItemType;
                OnPropertyChanged("ItemType");
                OnPropertyChanged("IsRSxxxModule");
                OnPropertyChanged("IsDriveModule");
                OnPropertyChanged("IsIOBOXModule");
                OnPropertyChanged("IsPassiveModule");
                OnPropertyChanged("IsBusCouplerModule");
                OnPropertyChanged("IsBusCouplerFibreModule");
                OnPropertyChanged("IsJunctionFibreModule");
                OnPropertyChanged("IsJunction2PModule");
                OnPropertyChanged("IsJunction1PModule");
                OnPropertyChanged("IsSafetyModule");
                OnPropertyChanged("IsMasterModule");
                OnPropertyChanged("IsStdModule");
                OnPropertyChanged("IsConnectionModule");
                OnPropertyChanged("PortAShouldNotConnectedButIs");
                OnPropertyChanged("PortBShouldNotConnectedButIs");
                OnPropertyChanged("PortCShouldNotConnectedButIs");
                OnPropertyChanged("PortDShouldNotConnectedButIs");
                OnPropertyChanged("Link_A_Status");
                OnPropertyChanged("Link_B_Status");
                OnPropertyChanged("Link_C_Status");
                OnPropertyChanged("Link_D_Status");
            }

            if (IsItemVisible != u_Other.IsItemVisible)
            {
                IsItemVisible = u_Other.IsItemVisible;
                OnPropertyChanged("IsItemVisible");
            }

            // The width is adopted only once, while this item's width is still NaN and the
            // incoming one is a number. E.g. NaN then 120 becomes 120, and a later 140 is ignored.
            if (double.IsNaN(ItemWidth) && !double.IsNaN(u_Other.ItemWidth) && ItemWidth != u_Other.ItemWidth)
            {
                ItemWidth = u_Other.ItemWidth;
                OnPropertyChanged("ItemWidth");
            }

            // The existing state object is updated in place rather than replaced, so controls
            // bound to it keep the same instance. The four link brushes are re-raised because they
            // read its word.
            if (!States.EqualsTo(u_Other.States))
            {
                States.Update(u_Other.States);
                OnPropertyChanged("States");
                OnPropertyChanged("Link_A_Status");
                OnPropertyChanged("Link_B_Status");
                OnPropertyChanged("Link_C_Status");
                OnPropertyChanged("Link_D_Status");
            }

            if (IsFirstItem != u_Other.IsFirstItem)
            {
                IsFirstItem = u_Other.IsFirstItem;
                OnPropertyChanged("IsFirstItem");
            }

            if (IsLastItem != u_Other.IsLastItem)
            {
                IsLastItem = u_Other.IsLastItem;
                OnPropertyChanged("IsLastItem");
            }
        }


        /// <summary>
        /// The item holds no resources, so there is nothing to release.
        /// </summary>
        protected override void DisposeManagedResources()
        {
        }

        protected override void DisposeUnmanagedResources()
        {
        }

       
    }

    /// <summary>
    /// An address group, given by a name and a start and end address. The fields are readonly, so a
    /// group cannot change after construction.
    /// </summary>
    public class ECATAdressGroupInfo
    {
        public readonly string m_strGroupName;
        public readonly int m_inAdressStart;
        public readonly int m_inAdressEnd;

        public ECATAdressGroupInfo(string u_strGroupName, int u_inAdressStart, int u_inAdressEnd)
        {
            m_strGroupName = u_strGroupName;
            m_inAdressStart = u_inAdressStart;
            m_inAdressEnd = u_inAdressEnd;
        }
    }

  #endregion Safety-Controller-Classes

  #region PLC-Classes

    /// <summary>
    /// One row of the PLC information list, with five text columns that are shown as they are
    /// given.
    /// </summary>
    public class PLCInfoListItem : ViewModelBase
    {
        #region Properties

        public string Output {get; set;}

        public string Current {get; set;}

        public string UCBEnable {get; set;}

        public string SafetyEnable {get; set;}

        public string Module {get; set;}

        #endregion

        #region Construction

        public PLCInfoListItem()
        {
        }

        /// <summary>
        /// Stores the five strings as given; null values are accepted.
        /// </summary>
        public PLCInfoListItem(    string u_strOutput,
                                   string u_strCurrent,
                                   string u_strUCBEnable,
                                   string u_strSafetyEnable,
                                   string u_strModule)
        {
            Output = u_strOutput;
            Current = u_strCurrent;
            UCBEnable = u_strUCBEnable;
            SafetyEnable = u_strSafetyEnable;
            Module = u_strModule;
        }

        /// <summary>
        /// Copies the five strings from the other row, which must not be null.
        /// </summary>
        public PLCInfoListItem(PLCInfoListItem u_Other)
        {
            Output = u_Other.Output;
            Current = u_Other.Current;
            UCBEnable = u_Other.UCBEnable;
            SafetyEnable = u_Other.SafetyEnable;
            Module = u_Other.Module;
        }

        #endregion

        #region Utility Functions

        /// <summary>
        /// Compares the five columns as string values; a null argument throws.
        /// </summary>
        public bool EqualsTo(PLCInfoListItem u_Other)
        {
            if (Output != u_Other.Output ||
                Current != u_Other.Current ||
                UCBEnable != u_Other.UCBEnable ||
                SafetyEnable != u_Other.SafetyEnable ||
                Module != u_Other.Module)
                return (false);

            return (true);
        }

        /// <summary>
        /// Copies each changed column and raises a notification only for that column; a null source
        /// is ignored.
        /// </summary>
        public void Update(PLCInfoListItem u_Other)
        {
            if (u_Other == null)
                return;

            if (Output != u_Other.Output)
            {
                Output = u_Other.Output;
                OnPropertyChanged("Output");
            }

            if (Current != u_Other.Current)
            {
                Current = u_Other.Current;
                OnPropertyChanged("Current");
            }

            if (UCBEnable != u_Other.UCBEnable)
            {
                UCBEnable = u_Other.UCBEnable;
                OnPropertyChanged("UCBEnable");
            }

            if (SafetyEnable != u_Other.SafetyEnable)
            {
                SafetyEnable = u_Other.SafetyEnable;
                OnPropertyChanged("SafetyEnable");
            }

            if (Module != u_Other.Module)
            {
                Module = u_Other.Module;
                OnPropertyChanged("Module");
            }
        }

        #endregion

        #region Base Class Overrides

        /// <summary>
        /// The row holds no resources, so there is nothing to release.
        /// </summary>
        protected override void DisposeManagedResources()
        {
        }

        protected override void DisposeUnmanagedResources()
        {
        }

        #endregion

       
    }

  #endregion PLC-Classes


}
