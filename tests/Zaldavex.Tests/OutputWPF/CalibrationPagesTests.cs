using System;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using CAMHost;
using CAMInterOpLib;
using GALDEVIO.Zaldavex.OutputWPF.ViewModel;
using GALDEVIO.Zaldavex.OutputWPF.ViewModel.ProductionCalib;
using Xunit;

namespace Zaldavex.Tests.OutputWPF
{
    /// <summary>
    /// The calibrations as their pages start them: the AOM calibration wizard of the
    /// settings page (on the CAMHost device stand-in) and the production calibration window (on
    /// the CAMHost calibrator stand-in).
    /// </summary>
    public class CalibrationPagesTests
    {
        private static void SetField(Type u_Type, object u_Obj, string u_strName, object u_Value)
        {
            u_Type.GetField(u_strName, BindingFlags.NonPublic | BindingFlags.Instance).SetValue(u_Obj, u_Value);
        }

        // AOM calibration page (AOMCalibrationSettingsPage) - opening the page opens the
        // wizard on the channel chosen there, ready to measure (the curves StartMeasure fills
        // exist); a channel chosen while it is open reaches the wizard. The wizard draws its
        // curves with WPF brushes, so this runs only where WPF has a run time (Windows).
        [DeviceVMTests.WpfRuntimeFact]
        public void AOMWizard_OpensReadyOnTheChosenChannel()
        {
            DeviceSettingsVM vm = new DeviceSettingsVM();
            SetField(typeof(DeviceSettingsVM), vm, "m_pOutputModule", new HostOutputModule());
            SetField(typeof(DeviceSettingsVM), vm, "m_pCAMDevice", new HostCAMDevice());
            vm.AOMChannelNr = 2;

            vm.OpenAOMCalibrationWizard();

            CalibrateAOMVM wizard = vm.AOMCalibrationVM;
            Assert.True(wizard.IsCurrentPage);
            Assert.Equal(2u, wizard.ChannelNr);
            Assert.Equal(3, wizard.SensorGraphData.Count);

            vm.AOMChannelNr = 3;
            Assert.Equal(3u, wizard.ChannelNr);
            vm.CloseAOMCalibrationWizard();
        }

        /// <summary>
        /// The constructor takes the calibrator from the native globals library, which a test
        /// cannot reach: the window's view model is given the values its field initialisers and
        /// constructor store.
        /// </summary>
        private static ProductionCalibVM NewProductionCalibVM(HostCalibrator u_Calibrator)
        {
            ProductionCalibVM vm = (ProductionCalibVM)RuntimeHelpers.GetUninitializedObject(typeof(ProductionCalibVM));
            GC.SuppressFinalize(vm);
            SetField(typeof(ProductionCalibVM), vm, "m_pICalibrator", u_Calibrator);
            SetField(typeof(ProductionCalibVM), vm, "m_CustomerCalibrationList", new System.Collections.ObjectModel.ObservableCollection<TreeViewItemVM>());
            SetField(typeof(ProductionCalibVM), vm, "m_RasterParameter", new CPCPRasterParameterProperties());
            SetField(typeof(ProductionCalibVM), vm, "m_OutputParameter", new CPCPOutputParameterProperties());
            typeof(ProductionCalibVM).GetMethod("LoadTree", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(vm, null);
            return vm;
        }

        // Production calibration window (ProductionCalibWPFDlg) - a calibration selected in
        // the customer tree shows its raster data on the raster and output pages; the customer of
        // the node decides which of two same-named calibrations it is.
        [Fact]
        public void SelectedCalibration_ShowsItsParameters()
        {
            HostCalibrator calibrator = new HostCalibrator();
            calibrator.DataSets.Add(new HostDataSet { Customer = "Acme", Calibration = "Fine", Raster = new _SimpleRasterParameterStruct
                { eScreenType = _EScreenType.ScreenType_Galvano, usMesh = 165, dbHRes = 100, dbVRes = 120, eRasterMode = _ERasterMode.RasterMode_Hexagon } });
            calibrator.DataSets.Add(new HostDataSet { Customer = "Beta", Calibration = "Fine", Raster = new _SimpleRasterParameterStruct
                { eScreenType = _EScreenType.ScreenType_Lack, usMesh = 60, dbHRes = 40, dbVRes = 40, eRasterMode = _ERasterMode.RasterMode_2Level } });

            ProductionCalibVM vm = NewProductionCalibVM(calibrator);

            vm.CurrentSelectedCalibration = vm.CustomerCalibrationList.Single(c => c.Name == "Acme").Nodes.Single();

            Assert.Equal(100, vm.RasterParameter.ResX);
            Assert.Equal(120, vm.RasterParameter.ResY);
            Assert.Equal(165, vm.RasterParameter.Lines);
            Assert.Equal(3, vm.RasterParameter.RasterMode);
            Assert.Equal((int)_EScreenType.ScreenType_Galvano, vm.OutputParameter.ScreenType);
            Assert.Equal(165, vm.OutputParameter.Mesh);

            vm.CurrentSelectedCalibration = vm.CustomerCalibrationList.Single(c => c.Name == "Beta").Nodes.Single();

            Assert.Equal(40, vm.RasterParameter.ResX);
            Assert.Equal(0, vm.RasterParameter.RasterMode);
            Assert.Equal(60, vm.OutputParameter.Mesh);
        }

        // Production calibration window (ProductionCalibWPFDlg) - a filter switched after the
        // customer tree is shown rebuilds the tree, and the tree view, which listens through
        // INotifyCollectionChanged, is told of the new customers and calibrations.
        [Fact]
        public void CustomerTreeFilter_TellsTheViewOfTheNewTree()
        {
            HostCalibrator calibrator = new HostCalibrator();
            calibrator.DataSets.Add(new HostDataSet { Customer = "Acme", Calibration = "Fine" });
            calibrator.DataSets.Add(new HostDataSet { Customer = "Acme", Calibration = "Export|Fine" });
            ProductionCalibVM vm = NewProductionCalibVM(calibrator);
            INotifyCollectionChanged shown = vm.CustomerCalibrationList as INotifyCollectionChanged;
            Assert.NotNull(shown);
            int inChanges = 0;
            shown.CollectionChanged += (s, e) => inChanges++;

            vm.HideDefaultCustomer = true;

            Assert.NotEqual(0, inChanges);
            Assert.Equal(new[] { "Fine" }, vm.CustomerCalibrationList.Single().Nodes.Select(n => n.Name));
        }

        // Production calibration window (ProductionCalibWPFDlg) - expanding a calibration in
        // the customer tree expands its customer too; the tree view, which listens through
        // INotifyPropertyChanged, is told of it.
        [Fact]
        public void CustomerTree_TellsTheViewOfExpansion()
        {
            TreeNodeItem customer = new TreeNodeItem("Acme");
            customer.Nodes.Add(new TreeNodeItem("Fine"));
            TreeViewItemVM item = new TreeViewItemVM(customer);
            INotifyPropertyChanged notifier = item as INotifyPropertyChanged;
            Assert.NotNull(notifier);
            System.Collections.Generic.List<string> changed = new System.Collections.Generic.List<string>();
            notifier.PropertyChanged += (s, e) => changed.Add(e.PropertyName);

            item.Nodes.Single().IsExpanded = true;

            Assert.True(item.IsExpanded);
            Assert.Equal(new[] { "IsExpanded" }, changed);
        }
    }
}
