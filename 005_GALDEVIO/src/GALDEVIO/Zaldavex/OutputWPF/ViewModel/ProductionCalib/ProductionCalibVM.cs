/*
 * Builds a tree of customers and their calibrations from a COM calibrator and keeps the raster and
 * output parameter pages in step with the chosen node. The constructor fetches the calibrator and
 * fills the tree. The device and hiding flags rebuild the tree whenever they change. Setting
 * CurrentSelectedCalibration reads that calibration's raster data into both parameter objects.
 * Copy and paste run through one string command: copy remembers the selected customer and
 * calibration, and paste copies that calibration under the selected customer with a free name.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Runtime.InteropServices;

using System.Windows.Input;
using System.Windows.Shell;

using CAMInterOpLib;
using GALDEVIO.ModernUI.Presentation;

using GALDEVIO.Zaldavex.BasicCLRLib;
using GALDEVIO.Zaldavex.OutputWPF.Controls.TreeView;

namespace GALDEVIO.Zaldavex.OutputWPF.ViewModel.ProductionCalib
{
    public class ProductionCalibVM : ViewModelBase
    {
        /// <summary>
        /// COM calibrator behind every tree query, parameter read and copy; it is obtained in the
        /// constructor and released when unmanaged resources are disposed.
        /// </summary>
        private ICalibrator m_pICalibrator = null;
        private bool m_boIsOutputSelected = true;
        private bool m_boOnlyForThisDevice = false;
        private ObservableCollection<TreeViewItemVM> m_CustomerCalibrationList = new ObservableCollection<TreeViewItemVM>();
        private TreeViewItemVM m_CurrentSelectedCalibration = null;
        private string m_strSelectedCustomer = "";
        private string m_strSelectedCalibration = "";
        /// <summary>
        /// Source customer and calibration remembered by the copy command until paste uses and
        /// clears them.
        /// </summary>
        private string m_strTmpCustomer = "";
        private string m_strTmpCalibration = "";
        private bool m_boHideDefaultCustomer = true;
        private bool m_boHideCustomersWithoutCalibrations = true;

        /// <summary>
        /// SetTreeViewCmd switches these three flags together: copy disables copy and enables
        /// paste, and paste does the reverse.
        /// </summary>
        private bool m_boIsCopyMode = false;
        private bool m_boTVMICopyEnabled = true;
        private bool m_boTVMIPasteEnabled = true;

        private RelayCommand<string> m_SetTreeViewCommand = null;

        /// <summary>
        /// Links supplied by the view through SetPCPLinksByView; VisiblePCPLinks is derived from
        /// them.
        /// </summary>
        private LinkCollection m_AvailableLinksOfView = null;
        private LinkCollection m_VisibleLinks = new LinkCollection();

        private CPCPRasterParameterProperties m_RasterParameter = new CPCPRasterParameterProperties();
        private CPCPOutputParameterProperties m_OutputParameter = new CPCPOutputParameterProperties();

        public ProductionCalibVM()
        {
            // The field is always null at this point, so the calibrator is fetched on each
            // construction; it must be set before LoadTree runs, because LoadTree calls it.
            if (m_pICalibrator == null)
            {
                ArionGlobals.DllGetCalibrator(ref m_pICalibrator, false);
            }

            LoadTree();
        }

        protected override void DisposeManagedResources()
        {

        }

        protected override void DisposeUnmanagedResources()
        {
            if (m_pICalibrator != null)
            {
                // Drops this object's reference to the COM calibrator.
                Marshal.ReleaseComObject(m_pICalibrator);
            }
        }

        public bool IsOutputSelected
        {
            get { return m_boIsOutputSelected; }

            set
            {
                if (m_boIsOutputSelected != value)
                {
                    m_boIsOutputSelected = value;
                    OnPropertyChanged("IsOutputSelected");
                }
            }
        }

        public bool OnlyForThisDevice
        {
            get { return m_boOnlyForThisDevice; }

            set
            {
                if (m_boOnlyForThisDevice != value)
                {
                    m_boOnlyForThisDevice = value;
                    OnPropertyChanged("OnlyForThisDevice");

                    // Changing the scope makes LoadTree use the device-specific calibrator
                    // queries, so the tree is rebuilt.
                    LoadTree();
                }
            }
        }

        public ObservableCollection<TreeViewItemVM> CustomerCalibrationList
        {
            get { return m_CustomerCalibrationList; }
        }

        public TreeViewItemVM CurrentSelectedCalibration
        {
            get { return m_CurrentSelectedCalibration; }

            set
            {
                if (m_CurrentSelectedCalibration != value)
                {
                    m_CurrentSelectedCalibration = value;
                    OnPropertyChanged("CurrentSelectedCalibration");

                    // Selecting a node reads its parameters at once.
                    LoadSelectedCalibrationParameters();
                }
            }
        }

        /// <summary>
        /// These names are set from outside this class; the copy and paste commands read them.
        /// </summary>
        public string SelectedCustomerName
        {
            get { return m_strSelectedCustomer; }

            set
            {
                if (m_strSelectedCustomer != value)
                {
                    m_strSelectedCustomer = value;
                    OnPropertyChanged("SelectedCustomerName");
                }
            }
        }

        public string SelectedCalibrationName
        {
            get { return m_strSelectedCalibration; }

            set
            {
                if (m_strSelectedCalibration != value)
                {
                    m_strSelectedCalibration = value;
                    OnPropertyChanged("SelectedCalibrationName");
                }
            }
        }

        public string TmpCustomer
        {
            get { return m_strTmpCustomer; }

            set
            {
                if (m_strTmpCustomer != value)
                {
                    m_strTmpCustomer = value;
                    OnPropertyChanged("TmpCustomer");
                }
            }
        }

        public string TmpCalibration
        {
            get { return m_strTmpCalibration; }

            set
            {
                if (m_strTmpCalibration != value)
                {
                    m_strTmpCalibration = value;
                    OnPropertyChanged("TmpCalibration");
                }
            }
        }

        public bool HideDefaultCustomer
        {
            get { return m_boHideDefaultCustomer; }

            set
            {
                if (m_boHideDefaultCustomer != value)
                {
                    m_boHideDefaultCustomer = value;
                    OnPropertyChanged("HideDefaultCustomer");

                    // Both hiding flags go to the calibrator's customer query, and this one also
                    // filters calibration names in LoadTree.
                    LoadTree();
                }
            }
        }

        public bool HideCustomersWithoutCalibrations
        {
            get { return m_boHideCustomersWithoutCalibrations; }

            set
            {
                if (m_boHideCustomersWithoutCalibrations != value)
                {
                    m_boHideCustomersWithoutCalibrations = value;
                    OnPropertyChanged("HideCustomersWithoutCalibrations");

                    LoadTree();
                }
            }
        }

        public bool IsCopyMode
        {
            get
            {
                return m_boIsCopyMode;
            }
            set
            {
                if (value != m_boIsCopyMode)
                {
                    m_boIsCopyMode = value;
                    OnPropertyChanged("IsCopyMode");
                }
            }
        }

        public bool TVMICopyEnabled
        {
            get { return m_boTVMICopyEnabled; }
            set
            {
                if (m_boTVMICopyEnabled != value)
                {
                    m_boTVMICopyEnabled = value;
                    OnPropertyChanged("TVMICopyEnabled");
                }
            }
        }

        public bool TVMIPasteEnabled
        {
            get { return m_boTVMIPasteEnabled; }
            set
            {
                if (m_boTVMIPasteEnabled != value)
                {
                    m_boTVMIPasteEnabled = value;
                    OnPropertyChanged("TVMIPasteEnabled");
                }
            }
        }

        /// <summary>
        /// Rebuilds CustomerCalibrationList from scratch. The list is an ObservableCollection, so the
        /// view is told of each customer cleared and added.
        /// </summary>
        private void LoadTree()
        {
            if (CustomerCalibrationList.Count > 0)
            {
                CustomerCalibrationList.Clear();
            }

            // A fresh host is made for each customer; its Nodes collect the calibrations shown
            // beneath it.
            TreeNodeItem host = null;

            uint celtFetched = 0;
            string[] pVarCustomers = null;

            if (OnlyForThisDevice)
            {
                // Flags cross the COM boundary as sbyte, with Convert.ToSByte mapping true to 1
                // and false to 0.
                m_pICalibrator.GetAllCustomersWithProdProcessesAndDeviceSafeArray("", _ETypeOfOutputDevice.TypeOfOutputDevice_Both, out pVarCustomers, out celtFetched, Convert.ToSByte(HideCustomersWithoutCalibrations), Convert.ToSByte(HideDefaultCustomer));
            }
            else
            {
                m_pICalibrator.GetAllCustomersWithProdProcessesSafeArray(_ETypeOfOutputDevice.TypeOfOutputDevice_Both, out pVarCustomers, out celtFetched, Convert.ToSByte(HideCustomersWithoutCalibrations), Convert.ToSByte(HideDefaultCustomer));
            }

            if (pVarCustomers != null)
            {
                // Customers, and each customer's calibrations, appear in the order Array.Sort
                // gives with the default string comparer.
                Array.Sort(pVarCustomers);

                foreach (string customer in pVarCustomers)
                {
                    host = new TreeNodeItem();
                    host.Name = customer;

                    uint celtFetchedCalib = 0;
                    string[] pVarCalibs = null;

                    if (OnlyForThisDevice)
                    {
                        m_pICalibrator.GetAllCalibrationsOfCustomerAndDeviceSafeArray("", customer, _ETypeOfOutputDevice.TypeOfOutputDevice_Both, out pVarCalibs, out celtFetchedCalib);
                    }
                    else
                    {
                        m_pICalibrator.GetAllCalibrationsOfCustomerSafeArray(customer, _ETypeOfOutputDevice.TypeOfOutputDevice_Both, out pVarCalibs, out celtFetchedCalib);
                    }

                    if (pVarCalibs != null)
                    {
                        Array.Sort(pVarCalibs);
                        foreach (string calib in pVarCalibs)
                        {
                            // The second IndexOf starts at the '|' already found, so it finds the
                            // same one again and the loop ends on its first pass. Any calibration
                            // name containing '|' is therefore skipped: 'A|B' is hidden while 'AB'
                            // is kept.
                            if (m_boHideDefaultCustomer)
                            {
                                bool boExport = false;
                                int liIndex = calib.IndexOf('|');
                                while (liIndex != -1)
                                {
                                    liIndex = calib.IndexOf('|', liIndex);
                                    if (liIndex != -1)
                                    {
                                        boExport = true;
                                        break;
                                    }
                                }
                                if (boExport)
                                {
                                    continue;
                                }
                            }

                            host.Nodes.Add(new TreeNodeItem(calib));
                        }
                        // A customer whose calibrations were all filtered out is left out of the
                        // tree.
                        if (host.Nodes.Count > 0)
                        {
                            CustomerCalibrationList.Add(new TreeViewItemVM(host));
                        }
                    }
                    else
                    {
                        // When the calibrator returns no array, the customer is still added, as a
                        // node without children.
                        CustomerCalibrationList.Add(new TreeViewItemVM(host));
                    }
                }
            }
        }

        /// <summary>
        /// A calibration node (child of a customer) shows its raster data on the parameter pages;
        /// a customer node leaves the pages as they are.
        /// </summary>
        private void LoadSelectedCalibrationParameters()
        {
            if (m_CurrentSelectedCalibration == null || m_CurrentSelectedCalibration.Parent == null)
            {
                return;
            }

            try
            {
                _SimpleRasterParameterStruct sRaster = new _SimpleRasterParameterStruct();
                // The parent node's name is the customer and the node's own name is the
                // calibration; one raster struct feeds both the raster and the output parameter
                // objects.
                m_pICalibrator.GetRasterStructOfCalibration(m_CurrentSelectedCalibration.Parent.Name, m_CurrentSelectedCalibration.Name, ref sRaster);
                RasterParameter.SetParameter(sRaster);
                OutputParameter.SetParameter(sRaster);
            }
            catch (Exception ex)
            {
                // Failures from the COM call or from SetParameter are shown in an error dialog
                // instead of reaching the selection setter.
                ZaldavexTextMgr.ShowErrorDlg(ZaldavexExceptions.ExceptionToSPAException(ex));
            }
        }

        public ICommand SetTreeViewCommand
        {
            get
            {
                // The command is created on first access and then reused, so bindings always get
                // the same instance.
                if (m_SetTreeViewCommand == null)
                {
                    m_SetTreeViewCommand = new RelayCommand<string>(SetTreeViewCmd);
                }

                return m_SetTreeViewCommand;
            }
        }

        public void SetTreeViewCmd(string u_strCmd)
        {
            switch (u_strCmd)
            {
                case "tree_copy_cmd":
                    {
                        // Copy only records the names; nothing is copied until paste.
                        TmpCustomer = SelectedCustomerName;
                        TmpCalibration = SelectedCalibrationName;
                        IsCopyMode = true;
                        TVMICopyEnabled = false;
                        TVMIPasteEnabled = true;
                    }
                    break;
                case "tree_paste_cmd":
                    {
                        // Paste needs both a target customer and a remembered source; otherwise it
                        // only resets the copy state below.
                        if (SelectedCustomerName != "" && TmpCustomer != "")
                        {
                            bool boRepeat = true;
                            string strTmpCalib = TmpCalibration;
                            // Appends '_Copy' until the name is free under the target customer: if
                            // 'Cal' and 'Cal_Copy' both exist there, the copy is named
                            // 'Cal_Copy_Copy'.
                            while (boRepeat)
                            {
                                sbyte boExists = new sbyte();
                                m_pICalibrator.CalibrationExists(SelectedCustomerName, strTmpCalib, out boExists);
                                if (boExists == 1)
                                {
                                    strTmpCalib += "_Copy";
                                }
                                else
                                {
                                    boRepeat = false;
                                }
                            }
                            // The source is read under its original name; only the target gets the
                            // adjusted name.
                            m_pICalibrator.CopyCalibration(TmpCustomer, TmpCalibration, SelectedCustomerName, strTmpCalib);
                        }

                        // The reset runs whether or not a copy happened, and it leaves paste
                        // disabled until the next copy.
                        TmpCustomer = "";
                        TmpCalibration = "";
                        IsCopyMode = false;
                        TVMICopyEnabled = true;
                        TVMIPasteEnabled = false;
                    }
                    break;
                case "tree_rename_cmd":
                case "tree_delete_cmd":
                default:
                    break;
            }
        }

        public bool MenuItemEnabled(string u_strCmd)
        {
            switch (u_strCmd)
            {
                case "add_customer_cmd":
                    {
                        return true;
                    }
                case "add_calibration_cmd":
                    {
                        return true;
                    }
                case "TVMICopyEnabled":
                    {
                        return true;
                    }
                case "TVMIPasteEnabled":
                    {
                        return true;
                    }
                case "tree_rename_cmd":
                    {
                        return true;
                    }
                case "tree_delete_cmd":
                    {
                        return true;
                    }
                default:
                    {
                        return true;
                    }
            }
        }

        #region Properties

        /// <summary>
        /// Stores the view's links and recomputes the visible ones at once; until this is called,
        /// VisiblePCPLinks keeps its initial collection.
        /// </summary>
        public void SetPCPLinksByView(LinkCollection u_AvailableLinksOfView)
        {
            m_AvailableLinksOfView = u_AvailableLinksOfView;

            UpdateVisiblePCPLinks();
        }

        public LinkCollection VisiblePCPLinks
        {
            get => m_VisibleLinks;
            set
            {
                if (m_VisibleLinks != value)
                {
                    m_VisibleLinks = value;
                    OnPropertyChanged(nameof(VisiblePCPLinks));
                }
            }
        }

        private void UpdateVisiblePCPLinks()
        {
            // With no links from the view, the current visible list is kept.
            if (m_AvailableLinksOfView == null)
            {
                return;
            }

            Func<Link, bool> getVisibleLinks = link =>
            {
                switch (link.SubPage)
                {
                    case ESubPage.RasterParams:
                        return true;
                    case ESubPage.CalibrationOutputParams:
                        return true;
                    default:
                        return true;
                }
            };
            var visibleLinks = m_AvailableLinksOfView.AsQueryable().Where(getVisibleLinks);
            // A new collection instance is assigned instead of editing the old one, so bindings
            // see the whole list replaced.
            VisiblePCPLinks = new LinkCollection(visibleLinks);

        }

        public CPCPRasterParameterProperties RasterParameter
        {
            get => m_RasterParameter;
            set
            {
                try
                {
                    // Null and the current instance are ignored, so given the field initializer
                    // the getter never returns null.
                    if (m_RasterParameter != value
                        && value != null)
                    {
                        m_RasterParameter = value;
                    }
                }
                catch (Exception ex)
                {
                    ZaldavexTextMgr.ShowErrorDlg(ZaldavexExceptions.ExceptionToSPAException(ex));
                }
            }
        }

        public CPCPOutputParameterProperties OutputParameter
        {
            get => m_OutputParameter;
            set
            {
                try
                {
                    // Same rule as RasterParameter: null is never stored.
                    if (m_OutputParameter != value
                        && value != null)
                    {
                        m_OutputParameter = value;
                    }
                }
                catch (Exception ex)
                {
                    ZaldavexTextMgr.ShowErrorDlg(ZaldavexExceptions.ExceptionToSPAException(ex));
                }
            }
        }
        #endregion
    }
}
