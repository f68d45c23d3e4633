/*
 * Drives a service-tool page that reads and writes device ports, exchanges I2C data through SPI,
 * measures UCX download speed, lists the COM ports and mirrors UHX peripheral readings and IO bits
 * for the view. The constructor first fills the COM port list through the SetupDi API, then
 * fetches hardware info and runs one Update, and finally scans the network interfaces for the UCX
 * host address. Buttons reach the code as strings through GetCommand and SetCommand, which
 * dispatch to private methods; these clear Successful and GetSetAllowed before work and show any
 * exception in an error dialog. Port data comes either from typed values or from a text file;
 * PortData or PortDataEx equal to int.MaxValue, together with a path holding a dot, selects the
 * file. Update polls the ports only while m_boUpdateTimerActivated is set, and on UCX machines
 * also refreshes the UHX rows and IO bits.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Runtime.InteropServices;
using GALDEVIO.Zaldavex.BasicCLRLib;

namespace LORVEVIK.CAMServiceToolWPF
{   
    /// <summary>
    /// View model for the UCB service page: properties bound by the view, string-dispatched
    /// commands, SetupDi COM enumeration and UHX polling; device access goes through
    /// m_pCAMDeviceCtrl from the base class.
    /// </summary>
    public class UCBVM : PagesBaseVM
    {
        #region Init

        /// <summary>
        /// Host address looked for on the local network interfaces; the constructor compares it as
        /// text with every unicast address, and UCXHostAddr exposes it for display.
        /// </summary>
        private readonly string c_strUCXHostAddr = "10.0.1.1";

        /// <summary>
        ///     Constructor.
        /// </summary>
        public UCBVM(ref DeviceCtrlSvrLib.CAMDeviceControl u_pCAMDeviceCtrl,
            ref CAMServiceToolVM u_ServiceToolVM, bool u_boIsEmulation)
            : base(ref u_pCAMDeviceCtrl, ref u_ServiceToolVM, u_boIsEmulation)
        {
            // Runs before anything touches the device; it throws when the device info set or a
            // port's registry name cannot be read, and that exception ends construction.
            InitUARTList();

            // Filled by the device control so its status bytes can be handed to the first Update
            // call below.
            DeviceCtrlSvrLib._HardwareInfo hwInfo =
                new DeviceCtrlSvrLib._HardwareInfo();
            m_pCAMDeviceCtrl.GetHardwareInfo(ref hwInfo);

            // Gives the page its first poll at once; Update does nothing unless the base class
            // timer flag is already set.
            Update(ref hwInfo.abyDeviceStatus);

            // Check if UCX HostAddress interface is assigned
            UCXHostItfFound = false;
            // The loop never breaks on a match, so if several interfaces carry the host address,
            // the MTU of the last one seen is kept; with no match UCXMtu stays 0 and
            // UCXMtuTooSmall reports true.
            foreach (var NetworkInterface in System.Net.NetworkInformation.NetworkInterface.GetAllNetworkInterfaces())
            {
                var ipProperties = NetworkInterface.GetIPProperties();
                var addresses = ipProperties.UnicastAddresses;

                // Interfaces without unicast addresses are skipped without any lookup.
                if (addresses.Count > 0)
                {
                    foreach (var address in addresses)
                    {
                        // Compared in string form, so only an address written exactly like the
                        // constant matches; an IPv6 address never does.
                        if (address.Address.ToString() == c_strUCXHostAddr)
                        {
                            UCXHostItfFound = true;

                            // The IPv4 property set can be null; then UCXHostItfFound is still
                            // true but UCXMtu keeps its earlier value.
                            var ipv4Properties = ipProperties.GetIPv4Properties();
                            if (ipv4Properties != null)
                            {
                                UCXMtu = ipv4Properties.Mtu;
                            }
                        }
                    }
                }
            }
        }
        #endregion

        #region Properties

        #region Port properties - public

        /// <summary>
        /// Address for ReadPort and WritePort; it is cast to ushort before the call, so only its
        /// low 16 bits reach the device.
        /// </summary>
        private int m_inPortAddress = 0xC200;
        /// <summary>
        ///     PortAddress property.
        /// </summary>
        public int PortAddress
        {
            get { return m_inPortAddress; }
            set
            {
                if (m_inPortAddress != value)
                {
                    m_inPortAddress = value;
                    OnPropertyChanged("PortAddress");
                }
            }
        }

        /// <summary>
        /// int.MaxValue is a marker rather than data: with a file path chosen it puts ReadPort and
        /// WritePort into file mode, and LoadPortFile sets it back to this value.
        /// </summary>
        private int m_inPortData = int.MaxValue;
        /// <summary>
        ///     PortData property.
        /// </summary>
        public int PortData
        {
            get { return m_inPortData; }
            set
            {
                if (m_inPortData != value)
                {
                    m_inPortData = value;
                    OnPropertyChanged("PortData");
                }
            }
        }

        /// <summary>
        /// Short file name shown in the view; this setter and the full-path one always raise change
        /// notification, even when the value is unchanged.
        /// </summary>
        private string m_strPortDataText = "xxxxxxxxxx";
        /// <summary>
        ///     PortDataText property.
        /// </summary>
        public string PortDataText
        {
            get { return m_strPortDataText; }
            set
            {
                m_strPortDataText = value;
                OnPropertyChanged("PortDataText");
            }
        }

        /// <summary>
        /// Full path of the chosen port file; file mode needs IndexOf(".") above 0, so the empty
        /// default never selects it.
        /// </summary>
        private string m_strPortDataFullText = "";
        /// <summary>
        ///     PortDataFullText property.
        /// </summary>
        public string PortDataFullText
        {
            get { return m_strPortDataFullText; }
            set
            {
                m_strPortDataFullText = value;
                OnPropertyChanged("PortDataFullText");
            }
        }

        /// <summary>
        /// Word count per port access: ReadPort reads this many 16-bit words in one call, and
        /// WritePort writes this many copies of PortData; 0 makes both do nothing.
        /// </summary>
        private int m_inPortTries = 1;
        /// <summary>
        ///     PortTries property.
        /// </summary>
        public int PortTries
        {
            get { return m_inPortTries; }
            set
            {
                if (m_inPortTries != value)
                {
                    m_inPortTries = value;
                    OnPropertyChanged("PortTries");
                }
            }
        }
        #endregion

        /// <summary>
        /// 0, 1, 2 and 3 map to the bool views below, which work as a radio group; each change
        /// re-raises all of them and IsSPIOrI2CSlave so the view stays consistent.
        /// </summary>
        private int m_inPortAddressType = 0;
        /// <summary>
        ///     PortAddressType property. 0 = Slave, 1 = NIOS, 2 = SPI, 3 = I2C
        /// </summary>
        public int PortAddressType
        {
            get { return m_inPortAddressType; }
            set
            {
                if (m_inPortAddressType != value)
                {
                    m_inPortAddressType = value;
                    OnPropertyChanged("PortAddressType");
                    OnPropertyChanged("SlavePortAddress");
                    OnPropertyChanged("NIOSSystemAddress");
                    OnPropertyChanged("SPISlave");
                    OnPropertyChanged("I2CSlave");
                    OnPropertyChanged("IsSPIOrI2CSlave");

                    // reset slave address
                    if (SPISlave)
                    {
                        // SPI selection starts at 1 and the others at 0 because SelectedSlave
                        // subtracts one only for SPI, so both defaults reach the device as slave
                        // 0.
                        SelectedSPISlave = 1;
                    }
                    else
                    {
                        SelectedSPISlave = 0;
                    }
                }
            }
        }

        /// <summary>
        ///     SlavePortAddress property.
        /// </summary>
        public bool SlavePortAddress
        {
            // Radio-button pattern: only setting true changes the type; a false from the view is
            // ignored, since the newly checked button sets the type itself.
            get { return (m_inPortAddressType == 0) ? true : false; }
            set
            {
                if (true == value)
                {
                    PortAddressType = 0;
                }
            }
        }

        /// <summary>
        ///     NIOSSystemAddress property.
        /// </summary>
        public bool NIOSSystemAddress
        {
            get { return (m_inPortAddressType == 1) ? true : false; }
            set
            {
                if (true == value)
                {
                    PortAddressType = 1;
                }
            }
        }

        /// <summary>
        ///     SPISlave property.
        /// </summary>
        public bool SPISlave
        {
            get { return (m_inPortAddressType == 2) ? true : false; }
            set
            {
                if (true == value)
                {
                    PortAddressType = 2;
                }
            }
        }

        /// <summary>
        ///     I2CSlave property.
        /// </summary>
        public bool I2CSlave
        {
            get { return (m_inPortAddressType == 3) ? true : false; }
            set
            {
                if (true == value)
                {
                    PortAddressType = 3;
                }
            }
        }

        /// <summary>
        ///     IsSPIOrI2CSlave property.
        /// </summary>
        public bool IsSPIOrI2CSlave { get { return I2CSlave || SPISlave; } }

        /// <summary>
        /// Selection shared by the SPI and the I2C address types; SelectedSlave turns it into the
        /// number passed to the extended port calls.
        /// </summary>
        private int m_inSelectedSPISlave = 0;
        /// <summary>
        ///     SelectedSPISlave property.
        /// </summary>
        public int SelectedSPISlave
        {
            get { return m_inSelectedSPISlave; }
            set
            {
                if (m_inSelectedSPISlave != value)
                {
                    m_inSelectedSPISlave = value;
                    OnPropertyChanged("SelectedSPISlave");
                }
            }
        }

        /// <summary>
        ///     SelectedSlave property.
        /// </summary>
        private int SelectedSlave
        {
            // Example: SPI with selection 3 yields 2, I2C with selection 3 yields 3, and the slave
            // or NIOS type yields 0 whatever is selected.
            get
            {
                if (!IsSPIOrI2CSlave) return 0;
                if (!SPISlave) return m_inSelectedSPISlave;
                return m_inSelectedSPISlave - 1;
            }
        }

        /// <summary>
        /// 32-bit address used by ReadPortEx and WritePortEx together with the address type flags
        /// and SelectedSlave.
        /// </summary>
        private int m_inPortAddressEx = 0;
        /// <summary>
        ///     PortAddressEx property.
        /// </summary>
        public int PortAddressEx
        {
            get { return m_inPortAddressEx; }
            set
            {
                if (m_inPortAddressEx != value)
                {
                    m_inPortAddressEx = value;
                    OnPropertyChanged("PortAddressEx");
                }
            }
        }

        /// <summary>
        /// Holds the low byte of the last extended read, or int.MaxValue as the file-mode marker,
        /// which ReadPortEx restores after writing a file.
        /// </summary>
        private int m_inPortDataEx = int.MaxValue;
        /// <summary>
        ///     PortDataEx property.
        /// </summary>
        public int PortDataEx
        {
            get { return m_inPortDataEx; }
            set
            {
                if (m_inPortDataEx != value)
                {
                    m_inPortDataEx = value;
                    OnPropertyChanged("PortDataEx");
                }
            }
        }

        /// <summary>
        /// Full 32-bit value of the last extended read; the int cast shows values from 0x80000000
        /// upward as negative.
        /// </summary>
        private int m_inPortData2Ex = int.MaxValue;
        /// <summary>
        ///     PortData2Ex property.
        /// </summary>
        public int PortData2Ex
        {
            get { return m_inPortData2Ex; }
            set
            {
                if (m_inPortData2Ex != value)
                {
                    m_inPortData2Ex = value;
                    OnPropertyChanged("PortData2Ex");
                }
            }
        }

        private string m_strPortDataTextEx = "xxxxxxxxxx";
        /// <summary>
        ///     PortDataTextEx property.
        /// </summary>
        public string PortDataTextEx
        {
            get { return m_strPortDataTextEx; }
            set
            {
                m_strPortDataTextEx = value;
                OnPropertyChanged("PortDataTextEx");
            }
        }

        private string m_strPortDataFullTextEx = "";
        /// <summary>
        ///     PortDataFullTextEx property.
        /// </summary>
        public string PortDataFullTextEx
        {
            get { return m_strPortDataFullTextEx; }
            set
            {
                m_strPortDataFullTextEx = value;
                OnPropertyChanged("PortDataFullTextEx");
            }
        }

        /// <summary>
        /// Number of extended reads or writes per command; if it changes while a loop runs, the
        /// loop stops at its next pass because it compares against the count taken at the start.
        /// </summary>
        private int m_inPortTriesEx = 1;
        /// <summary>
        ///     PortTriesEx property.
        /// </summary>
        public int PortTriesEx
        {
            get { return m_inPortTriesEx; }
            set
            {
                if (m_inPortTriesEx != value)
                {
                    m_inPortTriesEx = value;
                    OnPropertyChanged("PortTriesEx");
                }
            }
        }

        /// <summary>
        /// 1-based number of the current pass in the extended read and write loops, shown as
        /// progress.
        /// </summary>
        private int m_inCurrentEx = 0;
        /// <summary>
        ///     CurrentEx property.
        /// </summary>
        public int CurrentEx
        {
            get { return m_inCurrentEx; }
            set
            {
                if (m_inCurrentEx != value)
                {
                    m_inCurrentEx = value;
                    OnPropertyChanged("CurrentEx");
                }
            }
        }

        /// <summary>
        /// Module number passed with the register address to the full I2C read and write calls.
        /// </summary>
        private int m_inI2CModule = 1;
        /// <summary>
        ///     I2CModule property.
        /// </summary>
        public int I2CModule
        {
            get { return m_inI2CModule; }
            set
            {
                if (m_inI2CModule != value)
                {
                    m_inI2CModule = value;
                    OnPropertyChanged("I2CModule");
                }
            }
        }

        /// <summary>
        /// Value written by WritePortI2C and replaced by ReadPortI2C only when the device reports
        /// success.
        /// </summary>
        private int m_inI2CData = 0;
        /// <summary>
        ///     I2CData property.
        /// </summary>
        public int I2CData
        {
            get { return m_inI2CData; }
            set
            {
                if (m_inI2CData != value)
                {
                    m_inI2CData = value;
                    OnPropertyChanged("I2CData");
                }
            }
        }

        /// <summary>
        /// Word returned by the device for a simple I2C command.
        /// </summary>
        private int m_inI2CDataReturn = 0;
        /// <summary>
        ///     I2CDataReturn property.
        /// </summary>
        public int I2CDataReturn
        {
            get { return m_inI2CDataReturn; }
            set
            {
                if (m_inI2CDataReturn != value)
                {
                    m_inI2CDataReturn = value;
                    OnPropertyChanged("I2CDataReturn");
                }
            }
        }
        
        private int m_inI2CRegisterAddress = 0;
        /// <summary>
        ///     I2CRegisterAddress property.
        /// </summary>
        public int I2CRegisterAddress
        {
            get { return m_inI2CRegisterAddress; }
            set
            {
                if (m_inI2CRegisterAddress != value)
                {
                    m_inI2CRegisterAddress = value;
                    OnPropertyChanged("I2CRegisterAddress");
                }
            }
        }

        /// <summary>
        /// Passed to WriteSPItoI2CData as 0 or 1; the simple command path does not use it.
        /// </summary>
        private bool m_boSaveToFlash = false;
        /// <summary>
        ///     SaveToFlash property.
        /// </summary>
        public bool SaveToFlash
        {
            get { return m_boSaveToFlash; }
            set
            {
                if (m_boSaveToFlash != value)
                {
                    m_boSaveToFlash = value;
                    OnPropertyChanged("SaveToFlash");
                }
            }
        }

        /// <summary>
        /// Chooses WritePortI2C's simple path, which sends one raw word, over the module and
        /// register call.
        /// </summary>
        private bool m_boSetSimpleCommand = false;
        /// <summary>
        ///     SetSimpleCommand property.
        /// </summary>
        public bool SetSimpleCommand
        {
            get { return m_boSetSimpleCommand; }
            set
            {
                if (m_boSetSimpleCommand != value)
                {
                    m_boSetSimpleCommand = value;
                    OnPropertyChanged("SetSimpleCommand");
                }
            }
        }

        #region UCX Properties

        // HostAddress
        public string UCXHostAddr
        {
            get { return c_strUCXHostAddr; }
        }

        /// <summary>
        /// Set only by the constructor; later changes to the network are not picked up.
        /// </summary>
        public bool UCXHostItfFound
        {
            get;
            private set;
        }
        public int UCXMtu
        {
            get;
            private set;
        }
        public bool UCXMtuTooSmall
        {
            // Example: UCXMtu 1500 or 0 (no interface found) gives true; 9000 gives false.
            get { return UCXMtu < 8150; }
        }

        //
        // UCXTestPage
        //
        private int m_inUCXDataSize = 10;
        /// <summary>
        /// Size of the buffer in the UCX test send process [KB]
        /// </summary>
        public int UCXDataSize
        {
            // Entered in KB; UCXTestWrite clamps it and writes the clamped value back.
            get { return m_inUCXDataSize; }
            set
            {
                if (m_inUCXDataSize != value)
                {
                    m_inUCXDataSize = value;
                    OnPropertyChanged("UCXDataSize");
                }
            }
        }
        private string m_strUCXTestCurrent = "";
        /// <summary>
        /// Current Speed
        /// </summary>
        public string UCXTestCurrent
        {
            get { return m_strUCXTestCurrent; }
            set
            {
                if (m_strUCXTestCurrent != value)
                {
                    m_strUCXTestCurrent = value;
                    OnPropertyChanged("UCXTestCurrent");
                }
            }
        }
        private string m_strUCXTestAll = "";
        /// <summary>
        /// Starts at 1, so TargetFirmware is the initial choice of the target radio group.
        /// </summary>
        private int m_inMAX10TargetType = 1;
        /// <summary>
        /// Mean Speed of all tests
        /// </summary>
        public string UCXTestAll
        {
            get { return m_strUCXTestAll; }
            set
            {
                if (m_strUCXTestAll != value)
                {
                    m_strUCXTestAll = value;
                    OnPropertyChanged("UCXTestAll");
                }
            }
        }

        /// <summary>
        /// Totals across all test runs until UCXTestClear: megabytes sent and seconds spent, from
        /// which UCXTestAll's mean speed is derived.
        /// </summary>
        private double m_dbUCXTransferedMB = 0;
        private double m_dbUCXTransferedMBSec = 0;
        /// <summary>
        /// Slowest and fastest single-run speeds in MB/s; a minimum of 0 means no run has been
        /// measured yet.
        /// </summary>
        private double m_dbUCXMin = 0;
        private double m_dbUCXMax = 0;
        #endregion

        #region MAX10Page

        /// <summary>
        ///     UARTComboList property.
        /// </summary>
        public List<UARTComboListItem> UARTComboList { get; set; }

        /// <summary>
        ///     SelectedMAX10UART property.
        /// </summary>
        public UARTComboListItem SelectedMAX10UART
        {
            // Starts as the first enumerated COM port, or null when none was found.
            get { return m_SelectedMAX10UART; }
            set
            {
                if (m_SelectedMAX10UART != value)
                {
                    m_SelectedMAX10UART = value;
                    OnPropertyChanged("SelectedMAX10UART");
                }
            }
        }
        private UARTComboListItem m_SelectedMAX10UART = null;

        /// <summary>
        ///     MAX10TargetType property.
        /// </summary>
        public int MAX10TargetType
        {
            // Each change re-raises the three bool views so only one target stays checked.
            get { return m_inMAX10TargetType; }
            set
            {
                if (m_inMAX10TargetType != value)
                {
                    m_inMAX10TargetType = value;
                    OnPropertyChanged("MAX10TargetType");
                    OnPropertyChanged("TargetDefaultHardware");
                    OnPropertyChanged("TargetFirmware");
                    OnPropertyChanged("TargetFactoryHardware");
                }
            }
        }

        /// <summary>
        ///     TargetDefaultHardware property.
        /// </summary>
        public bool TargetDefaultHardware
        {
            // Same radio-group pattern as the address type: setting false is ignored.
            get { return (m_inMAX10TargetType == 0) ? true : false; }
            set
            {
                if (true == value)
                {
                    MAX10TargetType = 0;
                }
            }
        }

        /// <summary>
        ///     TargetFirmware property.
        /// </summary>
        public bool TargetFirmware
        {
            get { return (m_inMAX10TargetType == 1) ? true : false; }
            set
            {
                if (true == value)
                {
                    MAX10TargetType = 1;
                }
            }
        }

        /// <summary>
        ///     TargetFactoryHardware property.
        /// </summary>
        public bool TargetFactoryHardware
        {
            get { return (m_inMAX10TargetType == 2) ? true : false; }
            set
            {
                if (true == value)
                {
                    MAX10TargetType = 2;
                }
            }
        }
        #endregion

        #region UCX Page properties

        /// <summary>
        /// Built once on first read, then the same list is returned; UpdateUHXValues addresses rows
        /// by index, so the order here must match the value fields it reads.
        /// </summary>
        public List<UHXPeripheral> UHXPeripherals
        {
            get
            {
                try
                {
                    if (m_UHXPeripherals == null)
                    {
                        m_UHXPeripherals = new List<UHXPeripheral>();
                        // Each row gives the bus connector, the component, the measured quantity
                        // and its unit.
                        m_UHXPeripherals.Add(new UHXPeripheral("U701", "ADS1100", "5V (U)", "V"));
                        m_UHXPeripherals.Add(new UHXPeripheral("U204", "INA220", "5V (U)", "V"));
                        m_UHXPeripherals.Add(new UHXPeripheral("U204", "INA220", "5V (I)", "A"));
                        m_UHXPeripherals.Add(new UHXPeripheral("U502", "INA220", "12V (U)", "V"));
                        m_UHXPeripherals.Add(new UHXPeripheral("U502", "INA220", "12V (I)", "A"));
                        m_UHXPeripherals.Add(new UHXPeripheral("U206", "LTC2945", "15V (U)", "V"));
                        m_UHXPeripherals.Add(new UHXPeripheral("U206", "LTC2945", "24V (U)", "V"));
                        m_UHXPeripherals.Add(new UHXPeripheral("U206", "LTC2945", "24V (I)", "A"));
                        m_UHXPeripherals.Add(new UHXPeripheral("U205", "SHT35", "Hum", "%RH"));
                        m_UHXPeripherals.Add(new UHXPeripheral("U205", "SHT35", "Temp", "°C"));
                        m_UHXPeripherals.Add(new UHXPeripheral("U202", "ADT740", "T1", "°C"));
                        m_UHXPeripherals.Add(new UHXPeripheral("U202", "ADT740", "T2", "°C"));
                        m_UHXPeripherals.Add(new UHXPeripheral("U202", "ADT740", "Fan1", "rpm"));
                        m_UHXPeripherals.Add(new UHXPeripheral("U202", "ADT740", "Fan2", "rpm"));
                        m_UHXPeripherals.Add(new UHXPeripheral("U202", "ADT740", "Fan3", "rpm"));
                        m_UHXPeripherals.Add(new UHXPeripheral("U202", "ADT740", "Fan4", "rpm"));
                        m_UHXPeripherals.Add(new UHXPeripheral("X605", "DMI 1-3", "Temp", "°C"));
                        m_UHXPeripherals.Add(new UHXPeripheral("X606", "DMI 4-6", "Temp", "°C"));
                        m_UHXPeripherals.Add(new UHXPeripheral("X705", "DMI 7-9", "Temp", "°C"));
                        m_UHXPeripherals.Add(new UHXPeripheral("X706", "DMI 10-12", "Temp", "°C"));
                    }
                    return m_UHXPeripherals;
                }
                catch (Exception ex)
                {
                    ZaldavexTextMgr.ShowErrorDlg(ZaldavexExceptions.ExceptionToSPAException(ex));
                }
                // Reached only when building the list threw and the error dialog was shown.
                return null;
            }
        }
        private List<UHXPeripheral> m_UHXPeripherals;


        public UHXPeripheralIO UHX_IO
        {
            get
            {
                try
                {
                    if (m_UHX_IO == null)
                    {
                        // The as-cast yields null when the device control does not implement the
                        // UCX interface; the IO object then keeps its bits locally and sends
                        // nothing.
                        m_UHX_IO = new UHXPeripheralIO(m_pCAMDeviceCtrl as DeviceCtrlSvrLib.IUCXDeviceControl);
                    }
                    return m_UHX_IO;
                }
                catch (Exception ex)
                {
                    ZaldavexTextMgr.ShowErrorDlg(ZaldavexExceptions.ExceptionToSPAException(ex));
                }
                return null;
            }
        }
        private UHXPeripheralIO m_UHX_IO;
        #endregion
        #endregion

        #region Commands

        #region GetCommand

        /// <summary>
        /// Created on first read of GetCommand and reused afterwards.
        /// </summary>
        private RelayCommand<string> m_GetCommand = null;

        /// <summary>
        ///     ICommand implementation.
        /// </summary>
        public System.Windows.Input.ICommand GetCommand
        {
            get
            {
                if (null == m_GetCommand)
                {
                    m_GetCommand = new RelayCommand<string>(GetCmd);
                }

                return m_GetCommand;
            }
        }

        /// <summary>
        ///     Command implementation.
        /// </summary>
        private void GetCmd(string u_strGet)
        {
            // Both flags are cleared while the command runs; on an exception GetSetAllowed is
            // restored but Successful stays false.
            Successful = false;
            GetSetAllowed = false;

            try
            {
                switch (u_strGet)
                {
                    case "LoadPortFile":
                        LoadPortFile();
                        break;
                    case "LoadPortFileEx":
                        LoadPortFileEx();
                        break;
                    case "ReadPort":
                        ReadPort();
                        break;
                    case "ReadPortEx":
                        ReadPortEx();
                        break;
                    case "ReadPortI2C":
                        ReadPortI2C();
                        break;

                    default:
                        // An unknown button string is turned into an exception so the user gets
                        // the error dialog instead of silence.
                        throw new System.Exception("Invalid button command: " + u_strGet + " (not implemented)");
                }

                Successful = true;
                GetSetAllowed = true;
            }
            catch (System.Exception ex)
            {
                GetSetAllowed = true;
                ZaldavexTextMgr.ShowErrorDlg(ZaldavexExceptions.ExceptionToSPAException(ex));
            }
        }

        #endregion

        #region SetCommand

        private RelayCommand<string> m_SetCommand = null;

        /// <summary>
        ///     ICommand implementation.
        /// </summary>
        public System.Windows.Input.ICommand SetCommand
        {
            get
            {
                if (null == m_SetCommand)
                {
                    m_SetCommand = new RelayCommand<string>(SetCmd);
                }

                return m_SetCommand;
            }
        }

        /// <summary>
        ///     Command implementation.
        /// </summary>
        private void SetCmd(string u_strSet)
        {
            // Nothing is set without the tool's service access (the machine's service switch).
            if (!m_ServiceToolVM.ServiceAccess)
                return;
            // Same flag handling as GetCmd, applied only after the access check has passed.
            Successful = false;
            GetSetAllowed = false;

            try
            {
                switch (u_strSet)
                {
                    case "WritePort":
                        WritePort();
                        break;
                    case "WritePortEx":
                        WritePortEx();
                        break;
                    case "UCXTestWrite":
                        UCXTestWrite();
                        break;
                    case "UCXTestClear":
                        UCXTestClear();
                        break;
                    case "WritePortI2C":
                        // The plain and the stop variant share one method; the flag selects the
                        // fixed word sent in simple mode.
                        WritePortI2C(false);
                        break;
                    case "WritePortI2C_Stop":
                        WritePortI2C(true);
                        break;

                    default:
                        throw new System.Exception("Invalid button command: " + u_strSet + " (not implemented)");
                }

                Successful = true;
                GetSetAllowed = true;
            }
            catch (System.Exception ex)
            {
                GetSetAllowed = true;
                ZaldavexTextMgr.ShowErrorDlg(ZaldavexExceptions.ExceptionToSPAException(ex));
            }
        }

        #endregion

        /// <summary>
        ///     LoadPortFile command implementation.
        /// </summary>
        private void LoadPortFile()
        {
            try
            {
                GALDEVIO.Zaldavex.WPFControlLib.SelectFileDialog dlg =
                    new GALDEVIO.Zaldavex.WPFControlLib.SelectFileDialog("", new string[] { "Text Files (*.txt)|*.txt" },
                        false, true, false, false, false, 0, CAMInterOpLib._EPDFLicenseMode.PDFLicenseMode_NoPDF,
                        GALDEVIO.Zaldavex.WPFControlLib.FileSelectOptions.None, true, false);
                // ShowDialog returns a nullable bool, so a null result counts as a cancel.
                if (dlg.ShowDialog() == true)
                {
                    PortDataFullText = dlg.SelectedFileAndExtension;
                    PortDataText =
                        System.IO.Path.GetFileName(PortDataFullText);

                    // Switches ReadPort and WritePort into file mode for the chosen file.
                    PortData = int.MaxValue;
                }
                else
                {
                    // On cancel only the short name is cleared; the full path and PortData stay,
                    // so an earlier file mode remains active.
                    PortDataText = "";
                }
            }
            catch (Exception ex)
            {
                ZaldavexTextMgr.ShowErrorDlg(ZaldavexExceptions.ExceptionToSPAException(ex));
            }
        }

        /// <summary>
        ///     LoadPortFileEx command implementation.
        /// </summary>
        private void LoadPortFileEx()
        {
            try
            {
                GALDEVIO.Zaldavex.WPFControlLib.SelectFileDialog dlg =
                    new GALDEVIO.Zaldavex.WPFControlLib.SelectFileDialog("", new string[] { "Text Files (*.txt)|*.txt" },
                        false, true, false, false, false, 0, CAMInterOpLib._EPDFLicenseMode.PDFLicenseMode_NoPDF,
                        GALDEVIO.Zaldavex.WPFControlLib.FileSelectOptions.None, true, false);
                if (dlg.ShowDialog() == true)
                {
                    PortDataFullTextEx = dlg.SelectedFileAndExtension;
                    PortDataTextEx =
                        System.IO.Path.GetFileName(PortDataFullTextEx);

                    PortDataEx = int.MaxValue;
                }
                else
                {
                    PortDataTextEx = "";
                }
            }
            catch (Exception ex)
            {
                ZaldavexTextMgr.ShowErrorDlg(ZaldavexExceptions.ExceptionToSPAException(ex));
            }
        }

        /// <summary>
        ///     ReadPort command implementation.
        /// </summary>
        private void ReadPort()
        {
            // Reads PortTries words from one address in a single managed call, then either logs
            // them to the file or shows the last one.
            UInt16[] u16ausData = null;
            int inAddress = PortAddress;
            uint uiNumTries = (uint)PortTries;
            if (uiNumTries > 0)
            {
                u16ausData = new UInt16[uiNumTries];
            }

            if (u16ausData != null)
            {
                m_pCAMDeviceCtrl.ReadPort_Managed((ushort)inAddress, u16ausData);
                // File mode needs a path with a dot after its first character and PortData still
                // at its int.MaxValue marker.
                if (0 < PortDataFullText.IndexOf(".")
                    && PortData == int.MaxValue)
                {
                    if (System.IO.File.Exists(PortDataFullText))
                    {
                        // Deleted first because File.OpenWrite does not truncate, so a shorter new
                        // log would keep old bytes at its end; each poll therefore replaces the
                        // whole file.
                        System.IO.File.Delete(PortDataFullText);
                    }
                    using (System.IO.FileStream sw = System.IO.File.OpenWrite(PortDataFullText))
                    {
                        for (uint i = 0; i < uiNumTries; i++)
                        {
                            // One lowercase 4-digit hex value per line, e.g. 26 becomes 0x001a.
                            string strDataLine = String.Format("0x{0:x4}" + Environment.NewLine, u16ausData[i]);
                            // All characters are ASCII, so the byte count equals the string
                            // length.
                            sw.Write(Encoding.ASCII.GetBytes(strDataLine), 0, strDataLine.Length);
                        }
                        // Closing separator line; WritePort drops the last line of a file, which
                        // is this one in a log written here.
                        string strLine = "------" + Environment.NewLine;
                        sw.Write(Encoding.ASCII.GetBytes(strLine), 0, strLine.Length);
                    }
                }
                else
                {
                    // Shows only the final word of the burst.
                    PortData = u16ausData[uiNumTries - 1];
                }
            }
        }

        /// <summary>
        ///     ReadPortEx command implementation.
        /// </summary>
        private void ReadPortEx()
        {
            int inAddress = PortAddressEx;
            uint uiNumTries = (uint)PortTriesEx;
            // Taken before the loop because the loop overwrites PortDataEx, which would clear the
            // int.MaxValue marker this test depends on.
            bool writeFile = (PortDataFullTextEx.IndexOf(".") > 0 && PortDataEx == int.MaxValue);

            if (uiNumTries > 0)
            {
                uint[] u32ausData = new uint[uiNumTries];

                if (u32ausData != null)
                {
                    for (uint i = 0; i < uiNumTries; i++)
                    {
                        CurrentEx = (int)i + 1;
                        // Stops when PortTriesEx no longer equals the count taken at the start;
                        // the file below is still written with the full count, unread entries left
                        // at 0.
                        if (uiNumTries != PortTriesEx)
                        {
                            break;
                        }

                        uint u32Data = 0;
                        // The three type flags go over as 0 or 1, and SelectedSlave as a byte.
                        m_pCAMDeviceCtrl.ReadPortExtended(Convert.ToSByte(this.NIOSSystemAddress), Convert.ToSByte(SPISlave),
                            Convert.ToSByte(I2CSlave), Convert.ToByte(this.SelectedSlave),
                            (uint)inAddress, ref u32Data);
                        u32ausData[i] = u32Data;

                        // PortDataEx shows only the low byte, e.g. 0x12345678 gives 0x78, while
                        // PortData2Ex keeps the whole value.
                        PortDataEx = ((int)u32Data & 0xFF);
                        PortData2Ex = (int)u32Data;
                        m_ServiceToolVM.DoIdle(0);
                    }

                    if (writeFile)
                    {
                        // Restores the file-mode marker so the next read again goes to the file.
                        PortDataEx = int.MaxValue;
                        if (System.IO.File.Exists(PortDataFullTextEx))
                        {
                            System.IO.File.Delete(PortDataFullTextEx);
                        }
                        using (System.IO.FileStream sw = System.IO.File.OpenWrite(PortDataFullTextEx))
                        {
                            for (uint i = 0; i < uiNumTries; i++)
                            {
                                // Same log format as ReadPort but with 8 hex digits, e.g.
                                // 0x0000abcd.
                                string strDataLine = String.Format("0x{0:x8}" + Environment.NewLine, u32ausData[i]);
                                sw.Write(Encoding.ASCII.GetBytes(strDataLine), 0, strDataLine.Length);
                            }
                            string strLine = "------" + Environment.NewLine;
                            sw.Write(Encoding.ASCII.GetBytes(strLine), 0, strLine.Length);
                        }
                    }
                }
            }
        }

        /// <summary>
        ///     ReadPortI2C command implementation.
        /// </summary>
        private void ReadPortI2C()
        {
            // Also sets the shared flags itself, so the same handling applies when it is reached
            // through GetCmd.
            Successful = false;
            GetSetAllowed = false;
            try
            {
                bool boReturn = false;

                UInt16 u16Data = 0;
                SByte sbSuccess = 0;
                m_pCAMDeviceCtrl.ReadSPItoI2CData((uint)this.I2CModule, (uint)this.I2CRegisterAddress,
                    ref u16Data, out sbSuccess);
                // A zero success byte leaves I2CData at its previous value.
                if (Convert.ToBoolean(sbSuccess))
                {
                    I2CData = (int)u16Data;
                }
                m_ServiceToolVM.DoIdle(0);

                boReturn = true;
                Successful = boReturn;
                GetSetAllowed = true;
            }
            catch (System.Exception ex)
            {
                GetSetAllowed = true;
                ZaldavexTextMgr.ShowErrorDlg(ZaldavexExceptions.ExceptionToSPAException(ex));
            }
        }

        /// <summary>
        ///     WritePort command implementation.
        /// </summary>
        private void WritePort()
        {
            Successful = false;
            GetSetAllowed = false;
            try
            {
                UInt16[] u16ausData = null;
                bool boReturn = false;
                int inAddress = PortAddress;
                uint uiNumTries = (uint)PortTries;

                // File mode reads words from the file; otherwise PortTries copies of PortData are
                // written.
                if (0 < PortDataFullText.IndexOf(".")
                    && PortData == int.MaxValue)
                {
                    // Read data from File
                    uiNumTries = 0;
                    using (System.IO.FileStream sr = System.IO.File.OpenRead(PortDataFullText))
                    {
                        int inFileLength = (int)sr.Length;
                        byte[] bAFileContents = new byte[inFileLength];

                        sr.Read(bAFileContents, 0, inFileLength);
                        // Splitting on both CR and LF with empty entries removed gives one entry
                        // per line for either line ending.
                        string[] strAFileContents = Encoding.ASCII.GetString(bAFileContents)
                                .Split(Environment.NewLine.ToCharArray(), StringSplitOptions.RemoveEmptyEntries);
                        // The last entry is dropped, as it is the separator line in a log from
                        // ReadPort; example: 0x001a, 0x00ff, ------ gives two words, 0x1A and
                        // 0xFF; a file with no lines fails here and lands in the catch.
                        u16ausData = new UInt16[strAFileContents.Length - 1];
                        for (int i = 0; i < strAFileContents.Length - 1; i++)
                        {
                            // Substring(2) skips the 0x prefix; a value above 0xFFFF makes
                            // Convert.ToUInt16 throw, and the catch shows it.
                            u16ausData[i] = Convert.ToUInt16(int.Parse(strAFileContents[i].Substring(2),
                                System.Globalization.NumberStyles.HexNumber));
                            uiNumTries++;
                        }
                    }
                }
                else if (uiNumTries > 0)
                {
                    u16ausData = new UInt16[uiNumTries];
                    if (u16ausData != null)
                    {
                        for (uint i = 0; i < uiNumTries; i++)
                        {
                            // Keeps the low 16 bits of PortData; the int.MaxValue marker without a
                            // file becomes 0xFFFF.
                            u16ausData[i] = (UInt16)PortData;
                        }
                    }
                }
                if (uiNumTries > 0 && u16ausData != null)
                {
                    // All words go to the same address in one call.
                    m_pCAMDeviceCtrl.WritePort_Managed((ushort)inAddress, u16ausData);
                    boReturn = true;
                }

                Successful = boReturn;
                GetSetAllowed = true;
            }
            catch (System.Exception ex)
            {
                GetSetAllowed = true;
                ZaldavexTextMgr.ShowErrorDlg(ZaldavexExceptions.ExceptionToSPAException(ex));
            }
        }

        /// <summary>
        ///     WritePortEx command implementation.
        /// </summary>
        private void WritePortEx()
        {
            Successful = false;
            GetSetAllowed = false;
            try
            {
                uint[] u32ausData = null;
                bool boReturn = false;
                int inAddress = PortAddressEx;
                uint uiNumTries = (uint)PortTriesEx;

                // Same file format as WritePort, parsed into 32-bit values.
                if (0 < PortDataFullTextEx.IndexOf(".")
                    && PortDataEx == int.MaxValue)
                {
                    // Read data from File
                    uiNumTries = 0;
                    using (System.IO.FileStream sr = System.IO.File.OpenRead(PortDataFullTextEx))
                    {
                        byte[] bAFileContents = new byte[sr.Length];

                        sr.Read(bAFileContents, 0, (int)sr.Length);
                        string[] strAFileContents = Encoding.ASCII.GetString(bAFileContents)
                                .Split(Environment.NewLine.ToCharArray(), StringSplitOptions.RemoveEmptyEntries);
                        // The last entry, the separator line, is again left out.
                        u32ausData = new uint[strAFileContents.Length - 1];
                        for (int i = 0; i < strAFileContents.Length - 1; i++)
                        {
                            u32ausData[i] = Convert.ToUInt32(int.Parse(strAFileContents[i].Substring(2),
                                System.Globalization.NumberStyles.HexNumber));
                            uiNumTries++;
                        }
                    }
                }
                else if (uiNumTries > 0)
                {
                    u32ausData = new uint[uiNumTries];
                    if (u32ausData != null)
                    {
                        for (uint i = 0; i < uiNumTries; i++)
                        {
                            u32ausData[i] = (uint)PortDataEx;
                        }
                    }
                }
                // One extended write per value, each followed by DoIdle.
                if (uiNumTries > 0 && u32ausData != null)
                {
                    for (uint i = 0; i < uiNumTries; i++)
                    {
                        CurrentEx = (int)i + 1;
                        // Stops when PortTriesEx no longer equals the count taken at the start;
                        // Successful is still set afterwards.
                        if (uiNumTries != PortTriesEx)
                        {
                            break;
                        }
                        // Only the low byte of each value is sent, e.g. 0x1234 goes out as 0x34;
                        // the address is read from PortAddressEx on every pass.
                        m_pCAMDeviceCtrl.WritePortExtended(Convert.ToSByte(NIOSSystemAddress), Convert.ToSByte(SPISlave),
                            Convert.ToSByte(I2CSlave), Convert.ToByte(this.SelectedSlave),
                            (uint)PortAddressEx, u32ausData[i] & 0xFF);
                        m_ServiceToolVM.DoIdle(0);
                    }
                    boReturn = true;
                }

                Successful = boReturn;
                GetSetAllowed = true;
            }
            catch (System.Exception ex)
            {
                GetSetAllowed = true;
                ZaldavexTextMgr.ShowErrorDlg(ZaldavexExceptions.ExceptionToSPAException(ex));
            }
        }

        /// <summary>
        ///     WritePortI2C command implementation.
        /// </summary>
        private void WritePortI2C(bool u_boStop)
        {
            Successful = false;
            GetSetAllowed = false;
            try
            {
                bool boReturn = false;

                // Simple mode sends one raw word and shows the device's answer; otherwise module,
                // register, data and the flash flag are sent.
                if (SetSimpleCommand)
                {
                    if (u_boStop)
                    {
                        UInt16 u16Data = 0;
                        // The stop variant sends a fixed word instead of I2CData.
                        m_pCAMDeviceCtrl.WriteSPItoI2CDataSimple(0x1000, ref u16Data);
                        I2CDataReturn = u16Data;
                    }
                    else
                    {
                        UInt16 u16Data = 0;
                        m_pCAMDeviceCtrl.WriteSPItoI2CDataSimple((UInt16)I2CData, ref u16Data);
                        I2CDataReturn = u16Data;
                    }
                }
                else
                {
                    SByte sbSuccess = 0;
                    // Unlike ReadPortI2C, nothing here depends on the returned success byte.
                    m_pCAMDeviceCtrl.WriteSPItoI2CData((uint)this.I2CModule, (uint)this.I2CRegisterAddress, 
                        (UInt16)this.I2CData, Convert.ToSByte(SaveToFlash), out sbSuccess);
                }
                m_ServiceToolVM.DoIdle(0);

                boReturn = true;
                Successful = boReturn;
                GetSetAllowed = true;
            }
            catch (System.Exception ex)
            {
                GetSetAllowed = true;
                ZaldavexTextMgr.ShowErrorDlg(ZaldavexExceptions.ExceptionToSPAException(ex));
            }
        }

        /// <summary>
        ///     UCXTestWrite command implementation.
        /// </summary>
        private void UCXTestWrite()
        {
            // A size of 0 returns before the flags are touched, so nothing is sent and no text
            // changes.
            if (UCXDataSize == 0) return;

            Successful = false;
            GetSetAllowed = false;

            bool boReturn = false;
            try
            {
                // KB to bytes, e.g. 10 gives 10240; a negative size wraps to a huge unsigned value
                // and is clamped to 2 MB below.
                uint u32TotalSize = (uint)(UCXDataSize * 1024);
                // Marshalled size of the trigger header at the start of the buffer; the test
                // pattern starts after it.
                uint u32HeaderSize = (uint)Marshal.SizeOf(new DeviceCtrlSvrLib._TriggerParams());

                // Validate Input
                if (u32TotalSize <= u32HeaderSize)
                {
                    // A size not larger than the header falls back to 1 MB and the field shows
                    // 1024 again.
                    u32TotalSize = 1048576;
                    UCXDataSize = 1024;
                }
                else if (u32TotalSize > 0x200000)
                {
                    // Upper limit 2 MB, written back as 2048 KB.
                    u32TotalSize = 0x200000;
                    UCXDataSize = 2048;
                }

                // Allocate buffer
                uint u32DataSize = u32TotalSize;
                // With the total clamped to at most 2 MB this minimum always equals it, so the
                // whole transfer fits one buffer and the loop below sends it once.
                uint u32Size = Math.Min(u32DataSize, u32HeaderSize + 0x200000);
                byte[] data = new byte[u32Size];
                if (data == null)
                {
                    UCXTestCurrent = "Insufficient memory!";
                }
                else
                {
                    // Fill buffer
                    for (uint i = u32HeaderSize; i < u32Size; i += 2)
                    {
                        data[i] = (byte)((UInt16)(i % 0xFFFF) & 0xFF);
                        data[i + 1] = (byte)((UInt16)(i % 0xFFFF) >> 8);
                    }

                    // Run measurement
                    var testWatch = System.Diagnostics.Stopwatch.StartNew();
                    while (u32TotalSize > 0)
                    {
                        m_pCAMDeviceCtrl.UCXTest_Managed(DeviceCtrlSvrLib._EUCXTestFkt.Test_Download, data);

                        // Shrinks the buffer for a last partial chunk so no more than the
                        // requested total is sent.
                        if (u32TotalSize < u32Size)
                        {
                            System.Array.Resize(ref data, (int)u32TotalSize);
                            u32Size = u32TotalSize;
                        }
                        u32TotalSize -= u32Size;
                    }
                    testWatch.Stop();

                    // Format Output
                    double dbTotalSize = u32DataSize / (1024.0 * 1024.0);
                    // ElapsedMilliseconds is a whole number, so the test below catches exactly the
                    // runs measured as 0 ms.
                    double dbTestTime = testWatch.ElapsedMilliseconds;
                    string text = null;
                    if (dbTestTime < 0.001)
                    {
                        text = "0 ms";
                    }
                    else
                    {
                        // Only timed runs enter the totals, so 0 ms runs neither add data nor skew
                        // min and max.
                        m_dbUCXTransferedMB += dbTotalSize;
                        m_dbUCXTransferedMBSec += dbTestTime / 1000;

                        {
                            // MB per second from milliseconds, e.g. 2 MB in 40 ms gives 2 * 1000 /
                            // 40 = 50 MB/s.
                            double dbSpeedMBSec = dbTotalSize * 1000 / dbTestTime;
                            // 0 marks an unset minimum, so the first timed run sets it directly.
                            if (m_dbUCXMin == 0)
                            {
                                m_dbUCXMin = dbSpeedMBSec;
                            }
                            else if (dbSpeedMBSec < m_dbUCXMin)
                            {
                                m_dbUCXMin = dbSpeedMBSec;
                            }
                            if (dbSpeedMBSec > m_dbUCXMax)
                            {
                                m_dbUCXMax = dbSpeedMBSec;
                            }
                        }

                        text = string.Format("{0:0.000} MB/s", (dbTotalSize * 1000 / dbTestTime));
                    }
                    UCXTestCurrent = text;

                    // Format Output
                    if (m_dbUCXTransferedMBSec >= 0.001
                        && m_dbUCXTransferedMB > 0)
                    {
                        text = string.Format("{0:0.0} MB/s, min {1:0.0} MB/s, max {2:0.0} MB/s", 
                            (m_dbUCXTransferedMB / m_dbUCXTransferedMBSec), m_dbUCXMin, m_dbUCXMax);
                    }
                    else
                    {
                        text = "0 ms";
                    }
                    UCXTestAll = text;
                }

                boReturn = true;
                Successful = boReturn;
                GetSetAllowed = true;
            }
            catch (System.Exception ex)
            {
                // Besides the usual flag reset, clears TimerActivated on error.
                TimerActivated = false;
                GetSetAllowed = true;
                ZaldavexTextMgr.ShowErrorDlg(ZaldavexExceptions.ExceptionToSPAException(ex));
            }
        }

        /// <summary>
        ///     UCXTestClear command implementation.
        /// </summary>
        private void UCXTestClear()
        {
            // Resets the totals and the min and max that UCXTestAll is built from; the last
            // single-run text in UCXTestCurrent is kept.
            m_dbUCXTransferedMB = m_dbUCXTransferedMBSec = 0;
            m_dbUCXMin = m_dbUCXMax = 0;
            UCXTestAll = "";
        }
        #endregion

        #region UART COM access

        /// <summary>
        /// PInvoke
        /// </summary>

        private const uint DIGCF_PRESENT = 0x00000002;
        /// <summary>
        /// Passed to SetupDiGetClassDevs: only present devices that expose the COM port device
        /// interface.
        /// </summary>
        private const uint DIGCF_DEVICEINTERFACE = 0x00000010;
        private const uint SPDRP_DEVICEDESC = 0x00000000;
        /// <summary>
        /// Property code for the friendly name read by GetDeviceDescription.
        /// </summary>
        private const uint SPDRP_FRIENDLYNAME = 0X0000000C;
        /// <summary>
        /// Scope, key type and access used by GetDeviceName to open each device's hardware key for
        /// reading.
        /// </summary>
        private const uint DICS_FLAG_GLOBAL = 0x00000001;
        private const uint DIREG_DEV = 0x00000001;
        private const uint KEY_QUERY_VALUE = 0x00000001;
        private const string GUID_DEVINTERFACE_COMPORT = @"86E0D1E0-8089-11D0-9CE4-08003E301F73";

        [DllImport("setupapi.dll")]
        private static extern int SetupDiDestroyDeviceInfoList(IntPtr DeviceInfoSet);

        /// <summary>
        /// Sequential layout so it marshals like the native structure; cbSize must match its
        /// marshalled size.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        private struct SP_DEVINFO_DATA
        {
            public Int32 cbSize;
            public Guid ClassGuid;
            public Int32 DevInst;
            public UIntPtr Reserved;
        }

        [DllImport("setupapi.dll")]
        private static extern bool SetupDiEnumDeviceInfo(IntPtr DeviceInfoSet, Int32 MemberIndex,
            ref SP_DEVINFO_DATA DeviceInterfaceData);

        [DllImport("setupapi.dll", CharSet = CharSet.Auto, SetLastError = true)]
        private static extern bool SetupDiGetDeviceRegistryProperty(IntPtr deviceInfoSet,
            ref SP_DEVINFO_DATA deviceInfoData, uint property, out UInt32 propertyRegDataType,
            System.Text.StringBuilder propertyBuffer, uint propertyBufferSize, out UInt32 requiredSize);

        [DllImport("setupapi.dll", SetLastError = true)]
        private static extern IntPtr SetupDiGetClassDevs(ref Guid gClass, uint iEnumerator,
            IntPtr hParent, uint nFlags);

        [DllImport("Setupapi", CharSet = CharSet.Auto, SetLastError = true)]
        private static extern IntPtr SetupDiOpenDevRegKey(IntPtr hDeviceInfoSet, ref SP_DEVINFO_DATA deviceInfoData,
            uint scope, uint hwProfile, uint parameterRegistryValueKind, uint samDesired);

        [DllImport("advapi32.dll", EntryPoint = "RegQueryValueExW", CharSet = CharSet.Unicode, SetLastError = true)]
        private static extern int RegQueryValueEx(IntPtr hKey, string lpValueName, int lpReserved,
            out uint lpType, System.Text.StringBuilder lpData, ref uint lpcbData);

        [DllImport("advapi32.dll", ExactSpelling = true, SetLastError = true)]
        private static extern int RegCloseKey(IntPtr hKey);

        [DllImport("kernel32.dll")]
        private static extern int GetLastError();


        /// <summary>
        /// Lists the present COM port devices with their PortName and friendly name and takes the
        /// port number from either, then stores the list and selects its first entry.
        /// </summary>
        private void InitUARTList()
        {
            List<UARTComboListItem> uartList = new List<UARTComboListItem>();
            UARTComboListItem uartItem = new UARTComboListItem();

            /*
             * Use the SetupDi API to get registry information about all the COM ports on the system
             * go setupapi.dll for PInvokes
             */
            Guid guid = new Guid(GUID_DEVINTERFACE_COMPORT);
            IntPtr hDeviceInfoSet = SetupDiGetClassDevs(ref guid,
                (uint)0, IntPtr.Zero, DIGCF_PRESENT | DIGCF_DEVICEINTERFACE);
            // Without a device info set there is nothing to enumerate, so the constructor fails
            // with this exception.
            if (hDeviceInfoSet == IntPtr.Zero)
            {
                throw new Exception("Failed to get device information set for the COM ports");
            }

            try
            {
                Int32 memberIndex = 0;
                SP_DEVINFO_DATA devInfo = new SP_DEVINFO_DATA();
                while (true)
                {
                    // cbSize is set before every call because SetupDiEnumDeviceInfo checks it
                    // against the structure size it expects.
                    devInfo.cbSize = Marshal.SizeOf(typeof(SP_DEVINFO_DATA));
                    // A false result marks the end of the list.
                    if (!SetupDiEnumDeviceInfo(hDeviceInfoSet, memberIndex, ref devInfo))
                    {
                        // no more ports
                        break;
                    }

                    UARTComboListItem newComPort = new UARTComboListItem();

                    // Both helpers throw when their registry value cannot be read; the finally
                    // below still frees the device info set.
                    newComPort.Name = GetDeviceName(hDeviceInfoSet, devInfo);
                    newComPort.Description = GetDeviceDescription(hDeviceInfoSet, devInfo);
                    // -1 marks a port whose number could not be read.
                    newComPort.COMPortNr = -1;

                    int indexOfCOM = newComPort.Name.IndexOf("COM");
                    if (indexOfCOM != -1)
                    {
                        int number = 0;

                        // Digits directly after COM are taken, e.g. COM12 gives 12 and COM3x gives
                        // 3; no digits leaves 0, which keeps -1.
                        int.TryParse(new string(newComPort.Name.Substring(indexOfCOM + 3).TakeWhile(char.IsDigit).ToArray()), out number);
                        if (0 < number)
                        {
                            newComPort.COMPortNr = number;
                        }
                    }
                    else
                    {
                        // When PortName has no COM, the friendly name is searched for (COM
                        // followed by digits, e.g. Port (COM7) gives 7.
                        indexOfCOM = newComPort.Description.IndexOf("(COM");
                        if (indexOfCOM != -1)
                        {
                            int number = 0;

                            int.TryParse(new string(newComPort.Description.Substring(indexOfCOM + 4).TakeWhile(char.IsDigit).ToArray()), out number);
                            if (0 < number)
                            {
                                newComPort.COMPortNr = number;
                            }
                        }
                        else
                        {
                            // The port is still added to the list, with number -1.
                            ArionGlobals.LOGFORBASE(
                                string.Format("COM port number is not parseable from {0}!", newComPort.Description));
                        }
                    }
                    uartList.Add(newComPort);
                    memberIndex++;
                }
            }
            finally
            {
                // Cleanup once you are finished
                SetupDiDestroyDeviceInfoList(hDeviceInfoSet);
            }

            UARTComboList = uartList;
            // The view starts with the first port, or none when no port was found.
            SelectedMAX10UART = (UARTComboList.Count > 0) ? UARTComboList[0] : null;
        }

        /// <summary>
        /// GetDeviceName
        /// </summary> 
        private static string GetDeviceName(IntPtr pDevInfoSet, SP_DEVINFO_DATA deviceInfoData)
        {
            IntPtr hDeviceRegistryKey = SetupDiOpenDevRegKey(pDevInfoSet, ref deviceInfoData,
                DICS_FLAG_GLOBAL, 0, DIREG_DEV, KEY_QUERY_VALUE);

            if (hDeviceRegistryKey == IntPtr.Zero)
            {
                throw new Exception("Failed to open a registry key for device-specific configuration information");
            }

            System.Text.StringBuilder rvalue = new System.Text.StringBuilder(256);

            try
            {
                UInt32 lpRegKeyType;
                // The buffer holds up to 256 characters; the capacity is passed as the size limit
                // of the value read.
                UInt32 length = (UInt32)rvalue.Capacity;
                if (RegQueryValueEx(hDeviceRegistryKey, "PortName", 0, out lpRegKeyType, rvalue, ref length) != 0)
                {
                    throw new Exception("Can not read registry value PortName for device " + deviceInfoData.ClassGuid);
                }
            }
            finally
            {
                // Closed even when the read throws.
                RegCloseKey(hDeviceRegistryKey);
            }

            return rvalue.ToString();
        }

        /// <summary>
        /// GetDeviceDescription
        /// </summary> 
        private static string GetDeviceDescription(IntPtr hDeviceInfoSet, SP_DEVINFO_DATA deviceInfoData)
        {
            System.Text.StringBuilder rvalue = new System.Text.StringBuilder(256);

            UInt32 lpRegKeyType;
            UInt32 length = (UInt32)rvalue.Capacity;

            if (!SetupDiGetDeviceRegistryProperty(hDeviceInfoSet, ref deviceInfoData, SPDRP_FRIENDLYNAME, out lpRegKeyType, rvalue, length, out length))
            {
                throw new Exception("Can not read registry value PortName for device " + deviceInfoData.ClassGuid);
            }

            return rvalue.ToString();
        }

        /// <summary>
        /// Releases the device control interface.
        /// </summary>
        public void ReleaseAllInterfaces()
        {
            // After this, methods that use m_pCAMDeviceCtrl throw and land in their catch blocks;
            // an existing UHX_IO object keeps its own device reference.
            m_pCAMDeviceCtrl = null;
        }

        #endregion

        #region Update

        /// <summary>
        /// Polls only while m_boUpdateTimerActivated is set; otherwise it returns without touching
        /// the flags.
        /// </summary>
        public override void Update(ref Byte[] u_deviceStatusBits)
        {
            if (m_boUpdateTimerActivated)
            {
                Successful = false;
                GetSetAllowed = false;
                try
                {
                    // Non-UCX machines read both port views; UCX machines read the extended port
                    // and refresh the UHX rows and IO bits.
                    if (!m_ServiceToolVM.IsUCX)
                    {
                        ReadPort();
                        ReadPortEx();
                    }
                    else
                    {
                        ReadPortEx();
                        UpdateUHXValues();
                    }

                    Successful = true;
                    GetSetAllowed = true;
                }
                catch (System.Exception ex)
                {
                    // On error TimerActivated is cleared before the dialog is shown.
                    TimerActivated = false;
                    GetSetAllowed = true;
                    ZaldavexTextMgr.ShowErrorDlg(ZaldavexExceptions.ExceptionToSPAException(ex));
                }
            }
        }

        /// <summary>
        /// Fetches one snapshot of all UHX values and pushes them into the row list by index and
        /// into the IO bit object.
        /// </summary>
        public void UpdateUHXValues()
        {
            DeviceCtrlSvrLib._SUHXPeriphValues pValues;
            (m_pCAMDeviceCtrl as DeviceCtrlSvrLib.IUCXDeviceControl).GetUHXPeripheralValues(out pValues);
            // The list exists only after the view has read UHXPeripherals; until then the readings
            // are skipped, while the IO bits are still updated.
            if (m_UHXPeripherals != null)
            {
                // Millivolt and milliampere fields are divided by 1000, e.g. 5012 mV shows as
                // 5.012 V.
                m_UHXPeripherals[0].Update(
                    u_dbValue: pValues.s5V_PSU_mV.wValue / 1000.0,
                    u_dbMin: pValues.s5V_PSU_mV.wMinValue / 1000.0,
                    u_dbMax: pValues.s5V_PSU_mV.wMaxValue / 1000.0,
                    u_byState: pValues.s5V_PSU_mV.bStatus);
                m_UHXPeripherals[1].Update(
                    u_dbValue: pValues.s5V_Voltage_mV.wValue / 1000.0,
                    u_dbMin: pValues.s5V_Voltage_mV.wMinValue / 1000.0,
                    u_dbMax: pValues.s5V_Voltage_mV.wMaxValue / 1000.0,
                    u_byState: pValues.s5V_Voltage_mV.bStatus);
                m_UHXPeripherals[2].Update(
                    u_dbValue: pValues.s5V_Current_mA.wValue / 1000.0,
                    u_dbMin: pValues.s5V_Current_mA.wMinValue / 1000.0,
                    u_dbMax: pValues.s5V_Current_mA.wMaxValue / 1000.0,
                    u_byState: pValues.s5V_Current_mA.bStatus);
                m_UHXPeripherals[3].Update(
                    u_dbValue: pValues.s12V_Voltage_mV.wValue / 1000.0,
                    u_dbMin: pValues.s12V_Voltage_mV.wMinValue / 1000.0,
                    u_dbMax: pValues.s12V_Voltage_mV.wMaxValue / 1000.0,
                    u_byState: pValues.s12V_Voltage_mV.bStatus);
                m_UHXPeripherals[4].Update(
                    u_dbValue: pValues.s12V_Current_mA.wValue / 1000.0,
                    u_dbMin: pValues.s12V_Current_mA.wMinValue / 1000.0,
                    u_dbMax: pValues.s12V_Current_mA.wMaxValue / 1000.0,
                    u_byState: pValues.s12V_Current_mA.bStatus);
                m_UHXPeripherals[5].Update(
                    u_dbValue: pValues.s15V_Voltage_mV.wValue / 1000.0,
                    u_dbMin: pValues.s15V_Voltage_mV.wMinValue / 1000.0,
                    u_dbMax: pValues.s15V_Voltage_mV.wMaxValue / 1000.0,
                    u_byState: pValues.s15V_Voltage_mV.bStatus);
                m_UHXPeripherals[6].Update(
                    u_dbValue: pValues.s24V_Voltage_mV.wValue / 1000.0,
                    u_dbMin: pValues.s24V_Voltage_mV.wMinValue / 1000.0,
                    u_dbMax: pValues.s24V_Voltage_mV.wMaxValue / 1000.0,
                    u_byState: pValues.s24V_Voltage_mV.bStatus);
                m_UHXPeripherals[7].Update(
                    u_dbValue: pValues.s24V_Current_mA.wValue / 1000.0,
                    u_dbMin: pValues.s24V_Current_mA.wMinValue / 1000.0,
                    u_dbMax: pValues.s24V_Current_mA.wMaxValue / 1000.0,
                    u_byState: pValues.s24V_Current_mA.bStatus);
                // Humidity and temperatures arrive in hundredths, e.g. 2350 shows as 23.50.
                m_UHXPeripherals[8].Update(
                    u_dbValue: pValues.sHumidity_RH.wValue / 100.0,
                    u_dbMin: pValues.sHumidity_RH.wMinValue / 100.0,
                    u_dbMax: pValues.sHumidity_RH.wMaxValue / 100.0,
                    u_byState: pValues.sHumidity_RH.bStatus);
                m_UHXPeripherals[9].Update(
                    u_dbValue: pValues.sTemperature_C.wValue / 100.0,
                    u_dbMin: pValues.sTemperature_C.wMinValue / 100.0,
                    u_dbMax: pValues.sTemperature_C.wMaxValue / 100.0,
                    u_byState: pValues.sTemperature_C.bStatus);
                m_UHXPeripherals[10].Update(
                    u_dbValue: pValues.sFan_Temp1_C.wValue / 100.0,
                    u_dbMin: pValues.sFan_Temp1_C.wMinValue / 100.0,
                    u_dbMax: pValues.sFan_Temp1_C.wMaxValue / 100.0,
                    u_byState: pValues.sFan_Temp1_C.bStatus);
                m_UHXPeripherals[11].Update(
                    u_dbValue: pValues.sFan_Temp2_C.wValue / 100.0,
                    u_dbMin: pValues.sFan_Temp2_C.wMinValue / 100.0,
                    u_dbMax: pValues.sFan_Temp2_C.wMaxValue / 100.0,
                    u_byState: pValues.sFan_Temp2_C.bStatus);
                // Fan speeds are passed in rpm without scaling.
                m_UHXPeripherals[12].Update(
                    u_dbValue: pValues.sFan1_rpm.wValue,
                    u_dbMin: pValues.sFan1_rpm.wMinValue,
                    u_dbMax: pValues.sFan1_rpm.wMaxValue,
                    u_byState: pValues.sFan1_rpm.bStatus);
                m_UHXPeripherals[13].Update(
                    u_dbValue: pValues.sFan2_rpm.wValue,
                    u_dbMin: pValues.sFan2_rpm.wMinValue,
                    u_dbMax: pValues.sFan2_rpm.wMaxValue,
                    u_byState: pValues.sFan2_rpm.bStatus);
                m_UHXPeripherals[14].Update(
                    u_dbValue: pValues.sFan3_rpm.wValue,
                    u_dbMin: pValues.sFan3_rpm.wMinValue,
                    u_dbMax: pValues.sFan3_rpm.wMaxValue,
                    u_byState: pValues.sFan3_rpm.bStatus);
                m_UHXPeripherals[15].Update(
                    u_dbValue: pValues.sFan4_rpm.wValue,
                    u_dbMin: pValues.sFan4_rpm.wMinValue,
                    u_dbMax: pValues.sFan4_rpm.wMaxValue,
                    u_byState: pValues.sFan4_rpm.bStatus);
                m_UHXPeripherals[16].Update(
                    u_dbValue: pValues.sX605_Temp_C.wValue / 100.0,
                    u_dbMin: pValues.sX605_Temp_C.wMinValue / 100.0,
                    u_dbMax: pValues.sX605_Temp_C.wMaxValue / 100.0,
                    u_byState: pValues.sX605_Temp_C.bStatus);
                m_UHXPeripherals[17].Update(
                    u_dbValue: pValues.sX606_Temp_C.wValue / 100.0,
                    u_dbMin: pValues.sX606_Temp_C.wMinValue / 100.0,
                    u_dbMax: pValues.sX606_Temp_C.wMaxValue / 100.0,
                    u_byState: pValues.sX606_Temp_C.bStatus);
                m_UHXPeripherals[18].Update(
                    u_dbValue: pValues.sX705_Temp_C.wValue / 100.0,
                    u_dbMin: pValues.sX705_Temp_C.wMinValue / 100.0,
                    u_dbMax: pValues.sX705_Temp_C.wMaxValue / 100.0,
                    u_byState: pValues.sX705_Temp_C.bStatus);
                m_UHXPeripherals[19].Update(
                    u_dbValue: pValues.sX706_Temp_C.wValue / 100.0,
                    u_dbMin: pValues.sX706_Temp_C.wMinValue / 100.0,
                    u_dbMax: pValues.sX706_Temp_C.wMaxValue / 100.0,
                    u_byState: pValues.sX706_Temp_C.bStatus);
            }
            // m_UHX_IO is created lazily by the UHX_IO getter. Going through the getter creates
            // it here if the view has not read that property yet.
            UHX_IO.Update(pValues.wIOPorts);
        }
        #endregion

        #region UHX IO Sub classes

        /// <summary>
        /// One row of the UHX table: fixed connector, component and unit text, plus the value, min,
        /// max and state set by Update.
        /// </summary>
        public class UHXPeripheral : ViewModelBase
        {
            #region constructor
            public UHXPeripheral(string u_strBusConn, string u_strComp, string u_strName, string u_strUnit)
            {   
                BusConn = u_strBusConn;
                // Component and quantity are joined for display, e.g. INA220, 5V (I).
                Comp = u_strComp + ", " + u_strName;
                Unit = u_strUnit;
                m_dbValue = m_dbMinValue = m_dbMaxValue = 0.0;
                m_byState = 0;
            }
            #endregion

            #region private members
            private double m_dbValue;
            private double m_dbMinValue;
            private double m_dbMaxValue;
            private byte m_byState;
            #endregion

            #region public members

            /// <summary>
            /// Any nonzero state counts as available; Value depends on this.
            /// </summary>
            public bool IsAvailable
            {
                get { return (m_byState != 0); }
            }
            public bool HasAlarm
            {
                // Bit 1 of the state marks an alarm, e.g. state 3 or 2 shows an alarm, 1 does not.
                get { return ((m_byState & 2) == 2); }
            }

            public string BusConn
            {
                get;
                private set;
            }
            public string Comp
            {
                get;
                private set;
            }
            public string Unit
            {
                get;
                private set;
            }

            public string Value
            {
                // An unavailable row shows 0.000 whatever value was stored; Min and Max are always
                // shown as stored.
                get { return string.Format("{0:0.000}", ((IsAvailable) ? m_dbValue : 0.0)); }
            }
            public string Min
            {
                get { return string.Format("{0:0.000}", m_dbMinValue); }
            }
            public string Max
            {
                get { return string.Format("{0:0.000}", m_dbMaxValue); }
            }
            #endregion

            /// <summary>
            /// Raises change events only for the parts that changed.
            /// </summary>
            public void Update(double u_dbValue, double u_dbMin, double u_dbMax, byte u_byState)
            {
                if (u_dbValue != m_dbValue)
                {
                    m_dbValue = u_dbValue;
                    OnPropertyChanged("Value");
                }
                if (u_dbMin != m_dbMinValue)
                {
                    m_dbMinValue = u_dbMin;
                    OnPropertyChanged("Min");
                }
                if (u_dbMax != m_dbMaxValue)
                {
                    m_dbMaxValue = u_dbMax;
                    OnPropertyChanged("Max");
                }
                if (u_byState != m_byState)
                {
                    m_byState = u_byState;
                    OnPropertyChanged("IsAvailable");
                    OnPropertyChanged("HasAlarm");
                    // Value is raised again on a state change because its text depends on
                    // IsAvailable.
                    OnPropertyChanged("Value");
                }
            }

            protected override void DisposeManagedResources()
            {
            }

            protected override void DisposeUnmanagedResources()
            {
            }
        }

        /// <summary>
        /// Holds 16 UHX output bits as one word: P0 is the low byte and P1 the high byte.
        /// </summary>
        public class UHXPeripheralIO : ViewModelBase
        {
            #region constructor
            public UHXPeripheralIO(DeviceCtrlSvrLib.IUCXDeviceControl u_Device)
            {
                m_pDevice = u_Device;
            }
            #endregion

            #region private members
            private ushort m_wPortBits;
            private DeviceCtrlSvrLib.IUCXDeviceControl m_pDevice;
            #endregion

            #region public members

            public bool P0_BIT0
            {
                // Every getter tests one bit of the cached word; every setter goes through SetBit.
                get { return ((m_wPortBits & 1) == 1); }
                set { SetBit(0, value); }
            }
            public bool P0_BIT1
            {
                get { return (((m_wPortBits >> 1) & 1) == 1); }
                set { SetBit(1, value); }
            }
            public bool P0_BIT2
            {
                get { return (((m_wPortBits >> 2) & 1) == 1); }
                set { SetBit(2, value); }
            }
            public bool P0_BIT3
            {
                get { return (((m_wPortBits >> 3) & 1) == 1); }
                set { SetBit(3, value); }
            }
            public bool P0_BIT4
            {
                get { return (((m_wPortBits >> 4) & 1) == 1); }
                set { SetBit(4, value); }
            }
            public bool P0_BIT5
            {
                get { return (((m_wPortBits >> 5) & 1) == 1); }
                set { SetBit(5, value); }
            }
            public bool P0_BIT6
            {
                get { return (((m_wPortBits >> 6) & 1) == 1); }
                set { SetBit(6, value); }
            }
            public bool P0_BIT7
            {
                get { return (((m_wPortBits >> 7) & 1) == 1); }
                set { SetBit(7, value); }
            }

            public bool P1_BIT0
            {
                get { return (((m_wPortBits >> 8) & 1) == 1); }
                set { SetBit(8, value); }
            }
            public bool P1_BIT1
            {
                get { return (((m_wPortBits >> 9) & 1) == 1); }
                set { SetBit(9, value); }
            }
            public bool P1_BIT2
            {
                get { return (((m_wPortBits >> 10) & 1) == 1); }
                set { SetBit(10, value); }
            }
            public bool P1_BIT3
            {
                get { return (((m_wPortBits >> 11) & 1) == 1); }
                set { SetBit(11, value); }
            }
            public bool P1_BIT4
            {
                get { return (((m_wPortBits >> 12) & 1) == 1); }
                set { SetBit(12, value); }
            }
            public bool P1_BIT5
            {
                get { return (((m_wPortBits >> 13) & 1) == 1); }
                set { SetBit(13, value); }
            }
            public bool P1_BIT6
            {
                get { return (((m_wPortBits >> 14) & 1) == 1); }
                set { SetBit(14, value); }
            }
            public bool P1_BIT7
            {
                get { return (((m_wPortBits >> 15) & 1) == 1); }
                set { SetBit(15, value); }
            }
            #endregion

            /// <summary>
            /// CallerMemberName fills in the calling property's name, e.g. P1_BIT2 for bit 10, so
            /// only that property is raised.
            /// </summary>
            private void SetBit(int u_inBitNr, bool u_boSet, 
                [System.Runtime.CompilerServices.CallerMemberName] string u_strPropName = "")
            {
                try
                {
                    // Acts only when the bit differs from the requested state, so setting the same
                    // value sends nothing to the device.
                    if (((m_wPortBits & (1 << u_inBitNr)) == (1 << u_inBitNr)) != u_boSet)
                    {
                        if (u_boSet)
                        {
                            m_wPortBits |= (ushort)(1 << u_inBitNr);
                        }
                        else
                        {
                            // Clearing bit 3, for example, masks with 0xFFF7.
                            m_wPortBits &= (ushort)(~(1 << u_inBitNr));
                        }
                        if (!string.IsNullOrEmpty(u_strPropName))
                        {
                            OnPropertyChanged(u_strPropName);
                        }
                        if (m_pDevice != null)
                        {
                            // The whole 16-bit word is sent each time, not the single bit.
                            m_pDevice.SetUHXOutputs(m_wPortBits);
                        }
                    }
                }
                catch (Exception ex)
                {
                    ZaldavexTextMgr.ShowErrorDlg(ZaldavexExceptions.ExceptionToSPAException(ex));
                }
            }

            /// <summary>
            /// Takes the word read from the device without sending it back, so polling never echoes
            /// outputs; all 16 properties are raised, since any bit may have changed.
            /// </summary>
            public void Update(ushort u_wPortBits)
            {
                if (u_wPortBits != m_wPortBits)
                {
                    m_wPortBits = u_wPortBits;

                    OnPropertyChanged("P0_BIT0");
                    OnPropertyChanged("P0_BIT1");
                    OnPropertyChanged("P0_BIT2");
                    OnPropertyChanged("P0_BIT3");
                    OnPropertyChanged("P0_BIT4");
                    OnPropertyChanged("P0_BIT5");
                    OnPropertyChanged("P0_BIT6");
                    OnPropertyChanged("P0_BIT7");

                    OnPropertyChanged("P1_BIT0");
                    OnPropertyChanged("P1_BIT1");
                    OnPropertyChanged("P1_BIT2");
                    OnPropertyChanged("P1_BIT3");
                    OnPropertyChanged("P1_BIT4");
                    OnPropertyChanged("P1_BIT5");
                    OnPropertyChanged("P1_BIT6");
                    OnPropertyChanged("P1_BIT7");
                }
            }

            protected override void DisposeManagedResources()
            {
            }

            protected override void DisposeUnmanagedResources()
            {
            }
        }
        #endregion
    }
}
