/*
 * Lets the user pick a customer and one of its calibrations for an output device from a two-level
 * tree, and reports the choice through Customer and Calibration once OK closes the dialog with a
 * true result. The constructor stores the caller's device, type and current choice, reads the
 * saved "only this device" flag from the current user's registry, and fills the tree through
 * LoadTree, which queries a COM calibrator. Toggling OnlyForThisDevice reloads the tree, and tree
 * selection sets the two properties, each of which rechecks the OK button. OK writes the flag back
 * to the registry.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Diagnostics;
using System.Windows;
using System.Windows.Controls;
using System.Runtime.InteropServices;
using Microsoft.Win32;
using GALDEVIO.ModernUI.Windows.Controls;
using GALDEVIO.Zaldavex.BasicCLRLib;
using CAMInterOpLib;
using TextMgrLib;


namespace GALDEVIO.Zaldavex.OutputWPF.View
{
    /// <summary>
    /// Interaction logic for CalibrationSelectDlg.xaml
    /// </summary>
    public partial class CalibrationSelectDlg : ModernDialog, INotifyPropertyChanged
    {
        /// <summary>
        /// Device whose calibrations are listed when OnlyForThisDevice is set; the constructor also
        /// compares it with the A-side device name.
        /// </summary>
        private string m_strDeviceName;
        /// <summary>
        /// When false, LoadTree hides every calibration whose name contains a '|' character.
        /// </summary>
        private bool m_boShowAllCalibrations;
        /// <summary>
        /// The customer and calibration the caller passed in, used only to seed Customer and
        /// Calibration.
        /// </summary>
        private string m_strCurrentCustomer;
        private string m_strCurrentCalibration;

        /// <summary>
        /// Device type passed to every calibrator query and used to choose the caption text.
        /// </summary>
        private _ETypeOfOutputDevice m_eTypeOfDevice;

        private string m_strCustomer;
        private string m_strCalibration;
        /// <summary>
        /// Backing field for OnlyForThisDevice. The constructor writes it directly so that the
        /// setter's LoadTree call cannot run before the tree control exists.
        /// </summary>
        private bool m_boOnlyForThisDevice;

        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;


        public CalibrationSelectDlg(string u_strDeviceName, bool u_boShowAllCalibrations,
            _ETypeOfOutputDevice u_eType, string u_strCustomer, string u_strCalibration)
        {
            Modal = true;
            m_strDeviceName = u_strDeviceName;
            m_boShowAllCalibrations = u_boShowAllCalibrations;
            m_strCurrentCustomer = u_strCustomer;
            m_strCurrentCalibration = u_strCalibration;
            m_eTypeOfDevice = u_eType;
            Customer = m_strCurrentCustomer;
            Calibration = m_strCurrentCalibration;

            // Gets the module manager only to read the name of the device installed on the A side,
            // then releases the COM object.
            IModuleMgr_InterOp ModuleMgr_InterOp = null;
            ArionGlobals.DllGetModuleMgr_InterOp(ref ModuleMgr_InterOp);
            string strDeviceName;
            ModuleMgr_InterOp.GetDeviceName_InterOp((int)_EInstallation.eDeviceASide, out strDeviceName);
            if (ModuleMgr_InterOp != null)
                Marshal.ReleaseComObject(ModuleMgr_InterOp);

            // A missing key or a value that is not an int leaves the flag false, and any nonzero
            // DWORD counts as true. The key is closed on both paths.
            RegistryKey Key = Registry.CurrentUser.OpenSubKey(@"Software\VeldeVia\bestIMAGE\General Settings");
            object obj = (Key != null) ? Key.GetValue("Show only PP for current device") : null;
            if ((obj != null) && (obj is int))
            {
                m_boOnlyForThisDevice = ((int)obj == 0) ? false : true;
                Key.Close();
            }
            else
            {
                if (Key != null)
                    Key.Close();
            }

            // when the current device is selected or where no device is given, we should visualize the whole kits regardless of our settings.
            if (u_strDeviceName == strDeviceName || string.IsNullOrEmpty(u_strDeviceName))
            {
                m_boOnlyForThisDevice = false;
            }

            // Caption text is the eDevice text for traveling-label output and the eLabeler text
            // for every other device type.
            GetDeviceTypeString = ZaldavexTextMgr.GetSingleText(m_eTypeOfDevice == _ETypeOfOutputDevice.eOutputTravelingLabels ? ETextNr.eDevice : ETextNr.eLabeler);

            // The handlers and LoadTree use the named controls, so they run only after
            // InitializeComponent. Setting DataContext to this makes the dialog's own properties
            // the binding source.
            InitializeComponent();
            OkButton.Click += OnOK;
            CancelButton.Click += OnCancel;
            DataContext = this;
            LoadTree();
            // OK is enabled only when both a customer and a calibration are set. The Customer and
            // Calibration setters repeat this check on every change.
            OkButton.IsEnabled = !(string.IsNullOrEmpty(Customer) || string.IsNullOrEmpty(Calibration));
        }


        /// <summary>
        /// Selected customer. The notification and the OK check run only when the new value differs
        /// from the old one.
        /// </summary>
        public string Customer
        {
            get { return m_strCustomer; }
            set
            {
                if (m_strCustomer != value)
                {
                    m_strCustomer = value;
                    OnPropertyChanged("Customer");
                    OkButton.IsEnabled = !(string.IsNullOrEmpty(Customer) || string.IsNullOrEmpty(Calibration));
                }
            }
        }


        public string Calibration
        {
            get { return m_strCalibration; }
            set
            {
                if (m_strCalibration != value)
                {
                    m_strCalibration = value;
                    OnPropertyChanged("Calibration");
                    OkButton.IsEnabled = !(string.IsNullOrEmpty(Customer) || string.IsNullOrEmpty(Calibration));
                }
            }
        }


        /// <summary>
        /// Changing the filter rebuilds the whole tree, so the tree's selected node is lost, while
        /// Customer and Calibration keep their values. The new value is saved to the registry only
        /// on OK.
        /// </summary>
        public bool OnlyForThisDevice
        {
            get { return m_boOnlyForThisDevice; }
            set
            {
                if (m_boOnlyForThisDevice != value)
                {
                    m_boOnlyForThisDevice = value;
                    OnPropertyChanged("OnlyForThisDevice");
                    LoadTree();
                }
            }
        }


        /// <summary>
        /// Localized device-type caption, set once in the constructor.
        /// </summary>
        public string GetDeviceTypeString
        {
            get;
            private set;
        }


        /// <summary>
        /// Builds one ProductionCalibrations node per customer, holding its Calibration leaves.
        /// Customers and calibrations are each sorted with Array.Sort, and a customer left with no
        /// calibrations is dropped, so an empty result gives an empty tree. The calibrator COM
        /// object is released in finally even if a call throws.
        /// </summary>
        private void LoadTree()
        {
            ICalibrator Calibrator_InterOp = null;

            try
            {
                ObservableCollection<ProductionCalibrations> Calibrations = new ObservableCollection<ProductionCalibrations>();
                ProductionCalibrations productionCalibrations = null;

                ArionGlobals.DllGetCalibrator(ref Calibrator_InterOp, false);
                UInt32 Length;

                string[] strArCustomers = null;
                // With the filter on, only customers with production processes on m_strDeviceName
                // are requested. Both customer queries pass the released filter eReleaseREL.
                if (OnlyForThisDevice)
                    Calibrator_InterOp.GetAllCustomersWithProdProcessesAndDeviceSafeArray(m_strDeviceName, m_eTypeOfDevice, out strArCustomers, out Length, (int)_EReleaseFilter.eReleaseREL, 0);
                else
                    Calibrator_InterOp.GetAllCustomersWithProdProcessesSafeArray(m_eTypeOfDevice, out strArCustomers, out Length, (int)_EReleaseFilter.eReleaseREL, 0);
                if (strArCustomers != null)
                {
                    Array.Sort(strArCustomers);
                    foreach (string strCustomer in strArCustomers)
                    {
                        productionCalibrations = new ProductionCalibrations();
                        productionCalibrations.Name = strCustomer;

                        string[] strArCalibrations = null;
                        if (OnlyForThisDevice)
                            Calibrator_InterOp.GetAllCalibrationsOfCustomerAndDeviceSafeArray(m_strDeviceName, strCustomer, m_eTypeOfDevice, out strArCalibrations, out Length);
                        else
                            Calibrator_InterOp.GetAllCalibrationsOfCustomerSafeArray(strCustomer, m_eTypeOfDevice, out strArCalibrations, out Length);
                        if (strArCalibrations != null)
                        {
                            Array.Sort(strArCalibrations);
                            foreach (string strCalibration in strArCalibrations)
                            {
                                // A name containing '|' sets boHasName and is skipped, so "X|Y" is
                                // hidden while "XY" is listed. The inner search restarts at the
                                // index already found, returns that same bar, and the loop ends on
                                // its first pass.
                                if (!m_boShowAllCalibrations)
                                {
                                    bool boHasName = false;
                                    int inIndex = strCalibration.IndexOf('|');
                                    while (inIndex != -1)
                                    {
                                        inIndex = strCalibration.IndexOf('|', inIndex);
                                        if (inIndex != -1)
                                        {
                                            boHasName = true;
                                            break;
                                        }
                                    }
                                    if (boHasName)
                                        continue;
                                }
                                productionCalibrations.Calibrations.Add(new Calibration(strCustomer, strCalibration));
                            }
                            if (productionCalibrations.Calibrations.Count > 0)
                            {
                                Calibrations.Add(productionCalibrations);
                            }
                        }
                    }
                }
                // Assigning a new collection replaces the whole tree instead of editing the old
                // one.
                TreeView_Calibrations.ItemsSource = Calibrations;
            }
            finally
            {
                if (Calibrator_InterOp != null)
                    Marshal.ReleaseComObject(Calibrator_InterOp);
            }
        }


        /// <summary>
        /// Saves the filter as DWORD 1 or 0 under the same value the constructor reads, creating
        /// the key if needed. Cancel leaves the stored value as it was.
        /// </summary>
        private void OnOK(object sender, RoutedEventArgs e)
        {
            RegistryKey Key = Registry.CurrentUser.CreateSubKey(@"Software\VeldeVia\bestIMAGE\General Settings");
            Key.SetValue("Show only PP for current device", m_boOnlyForThisDevice ? 1 : 0, RegistryValueKind.DWord);
            Key.Close();
            DialogResult = true;
        }


        private void OnCancel(object sender, RoutedEventArgs e)
        {
            DialogResult = false;
        }


        /// <summary>
        /// Copies the delegate to a local first, so a handler removed between the null check and
        /// the call cannot cause a call on null.
        /// </summary>
        protected virtual void OnPropertyChanged(string propertyName)
        {
            System.ComponentModel.PropertyChangedEventHandler handler = this.PropertyChanged;
            if (handler != null)
            {
                var e = new PropertyChangedEventArgs(propertyName);
                handler(this, e);
            }
        }


        /// <summary>
        /// Because of the Conditional attribute, calls to this method are left out of builds
        /// without DEBUG. An unknown name throws only when ThrowOnInvalidPropertyName is true;
        /// otherwise Debug.Fail reports it.
        /// </summary>
        [System.Diagnostics.Conditional("DEBUG"), System.Diagnostics.DebuggerStepThrough]
        public void VerifyPropertyName(string propertyName)
        {
            // Verify that the property name matches a real,  
            // public, instance property on this object.
            if (TypeDescriptor.GetProperties(this)[propertyName] == null)
            {
                string msg = "Invalid property name: " + propertyName;

                if (this.ThrowOnInvalidPropertyName)
                    throw new Exception(msg);
                else
                    Debug.Fail(msg);
            }
        }


        /// <summary>
        /// Has a private setter that nothing here sets, so it stays false unless a derived class
        /// overrides it.
        /// </summary>
        protected virtual bool ThrowOnInvalidPropertyName { get; private set; }


        /// <summary>
        /// A calibration leaf sets both properties. A customer node sets the customer and clears
        /// the calibration, which disables OK until a leaf is picked. Any other selection, such as
        /// null after a reload, leaves both unchanged.
        /// </summary>
        private void TreeViewCalibrations_SelectedItemChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
        {
            if (TreeView_Calibrations.SelectedItem is Calibration)
            {
                Customer = (TreeView_Calibrations.SelectedItem as Calibration).CustomerName;
                Calibration = (TreeView_Calibrations.SelectedItem as Calibration).CalibrationName;
            }
            else if (TreeView_Calibrations.SelectedItem is ProductionCalibrations)
            {
                Customer = (TreeView_Calibrations.SelectedItem as ProductionCalibrations).Name;
                Calibration = string.Empty;
            }
        }
    }


    /// <summary>
    /// Customer node of the tree: Name holds the customer and Calibrations its leaves.
    /// </summary>
    public class ProductionCalibrations
    {
        private ObservableCollection<Calibration> _Calibrations;
        private string _name = "";


        public ProductionCalibrations()
        {
        }


        public ProductionCalibrations(string name)
            : this(name, null)
        {
        }


        public ProductionCalibrations(string name, ObservableCollection<Calibration> Calibrations)
        {
            _name = name;
            _Calibrations = Calibrations;
        }


        public string Name
        {
            get { return _name; }
            set { _name = value; }
        }


        public FontWeight FontWeight
        {
            get { return FontWeights.Bold; }
        }


        /// <summary>
        /// The getter creates the collection on first read, so it never returns null, even after
        /// null was passed to the constructor or the setter.
        /// </summary>
        public ObservableCollection<Calibration> Calibrations
        {
            get
            {
                if (_Calibrations == null)
                    _Calibrations = new ObservableCollection<Calibration>();
                return _Calibrations;
            }
            set { _Calibrations = value; }
        }


        public override string ToString()
        {
            return base.ToString();
        }
    }


    /// <summary>
    /// Leaf node for one calibration of one customer. Name and CalibrationName start with the same
    /// value but are separate properties.
    /// </summary>
    public class Calibration
    {
        public Calibration()
            : this("", "")
        {
        }


        public Calibration(string customer, string calibration)
        {
            CustomerName = customer;
            CalibrationName = Name = calibration;
        }


        public string Name { get; set; }


        public FontWeight FontWeight
        {
            get { return FontWeights.SemiBold; }
        }


        /// <summary>
        /// Always null, because a calibration has no child nodes. This gives leaves the same member
        /// shape as ProductionCalibrations.
        /// </summary>
        public ObservableCollection<Calibration> Calibrations
        {
            get { return null; }
        }


        public string CustomerName { get; set; }


        public string CalibrationName { get; set; }
    }
}
