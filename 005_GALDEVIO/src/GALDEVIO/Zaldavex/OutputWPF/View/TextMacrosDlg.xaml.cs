/*
 * A modal dialog for text macros that shows only the option groups matching the production
 * pre-processing mode and printing method passed in. Its macro grid is bound to the arranger view
 * model of the main window.
 */
using System.Windows;
using GALDEVIO.Zaldavex.OutputWPF.ViewModel;

namespace GALDEVIO.Zaldavex.OutputWPF.View
{
    /// <summary>
    /// Interaktionslogik für TextMacrosDlg.xaml
    /// </summary>
    public partial class TextMacrosDlg : ModernUI.Windows.Controls.ModernDialog
    {
        private CAMInterOpLib._EProductionPreProcessing m_eProductionPreProcessingMode;
        private CAMInterOpLib._EPrintingMethod m_ePrintingMethod;

        public TextMacrosDlg(CAMInterOpLib._EProductionPreProcessing u_eMode, CAMInterOpLib._EPrintingMethod u_eMethod)
        {
            m_eProductionPreProcessingMode = u_eMode;
            m_ePrintingMethod = u_eMethod;
            // The main window must be an OutputWPFDlg; otherwise the as-cast gives null and the
            // GetArrangerVM call throws.
            ArrangerVM ArrgVM = (System.Windows.Application.Current.MainWindow as OutputWPFDlg).GetArrangerVM();

            InitializeComponent();

            // The raster group is shown for either rasterizing mode.
            Raster_Group.Visibility = ((m_eProductionPreProcessingMode == CAMInterOpLib._EProductionPreProcessing.ProductionPreProcessing_Rasterize)
                                    || (m_eProductionPreProcessingMode == CAMInterOpLib._EProductionPreProcessing.ProductionPreProcessing_Rasterize_DotGenerate))
                                    ? Visibility.Visible : Visibility.Collapsed;

            // The relief and screen-or-gravure groups need a dot-generating mode and are split by
            // printing method, so at most one of them is visible.
            Relief3D_Group.Visibility = ((m_ePrintingMethod == CAMInterOpLib._EPrintingMethod.PrintingMethod_Relief)
                                      && ((m_eProductionPreProcessingMode == CAMInterOpLib._EProductionPreProcessing.ProductionPreProcessing_DotGenerate)
                                       || (m_eProductionPreProcessingMode == CAMInterOpLib._EProductionPreProcessing.ProductionPreProcessing_Rasterize_DotGenerate)))
                                      ? Visibility.Visible : Visibility.Collapsed;

            ScreenORGravure_Group.Visibility = ((m_ePrintingMethod != CAMInterOpLib._EPrintingMethod.PrintingMethod_Relief)
                                      && ((m_eProductionPreProcessingMode == CAMInterOpLib._EProductionPreProcessing.ProductionPreProcessing_DotGenerate)
                                       || (m_eProductionPreProcessingMode == CAMInterOpLib._EProductionPreProcessing.ProductionPreProcessing_Rasterize_DotGenerate)))
                                      ? Visibility.Visible : Visibility.Collapsed;

            Grid_Macros.DataContext = ArrgVM;
        }

        private void OnOK(object sender, RoutedEventArgs e)
        {
            // Setting DialogResult closes the dialog, and ShowDialog returns this value.
            DialogResult = true;
        }

        private void OnCancel(object sender, RoutedEventArgs e)
        {
            DialogResult = false;
        }
    }
}
