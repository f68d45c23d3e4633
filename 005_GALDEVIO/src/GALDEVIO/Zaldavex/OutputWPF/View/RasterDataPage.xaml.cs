/*
 * Code-behind for the raster data page, plus a multi-value converter used by its bindings. The
 * page binds to the main window's arranger view model. It keeps the raster graph's height tied to
 * its width when the page loads, resizes or FullGraphSize changes. It also hands touch panning
 * between the outer scroll viewer and the graph, depending on whether the graph currently allows
 * manipulation.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.ComponentModel;

namespace GALDEVIO.Zaldavex.OutputWPF.View
{
    /// <summary>
    /// Picks the fixed maximum depth given as the converter parameter when the first bound value, a
    /// deactivated flag, is true. Otherwise it returns the current maximum depth bound as the
    /// second value.
    /// </summary>
    public class MaxEngravingDepthConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (parameter == null || !(parameter is string))
            {
                throw new System.Exception("MaxEngravingDepthConverter: invalid converter parameter (must be string value)!");
            }
            if (values == null || values.Length < 2)
            {
                throw new System.Exception("MaxEngravingDepthConverter: invalid number of converter parameters (must be 2)!");
            }

            // Convert invalid data to zero
            if (!(values[0] is bool) || !(values[1] is double))
            {
                // Unset or wrongly typed bound values, such as DependencyProperty.UnsetValue, map
                // to 0.0 instead of throwing.
                return 0.0;
            }

            // Example: values true and 0.3 with parameter "1.2" yield 1.2, while values false and
            // 0.3 yield 0.3. The parameter is parsed with the binding culture, so its decimal
            // separator must match that culture.
            bool boIsDeactivated = (bool)values[0];
            double dMaxEngravingDepth = Double.Parse(parameter as string, culture);
            double dCurMaxEngravingDepth = (double)values[1];

            return boIsDeactivated ? dMaxEngravingDepth : dCurMaxEngravingDepth;    // deactivated means "off" => maximum tickness, otherwise the current max egraving depth
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }

    /// <summary>
    /// Interaktionslogik für RasterDataPage.xaml
    /// </summary>
    public partial class RasterDataPage : UserControl, INotifyPropertyChanged
    {
        public RasterDataPage()
        {
            InitializeComponent();
            OutputWPFDlg outputWPFDlg = Application.Current.MainWindow as OutputWPFDlg;
            this.DataContext = outputWPFDlg.GetArrangerVM();

            // e.g. TabControls hide inactive children therefore we need to 
            // make sure that all validations needed are updated
            GALDEVIO.Zaldavex.BasicCLRLib.TreeHelper.UpdateAllChildBindingsUsingExceptionValidations(this);
        }

        private bool m_boPageLoaded;
        private bool m_boFullGraphSize;

        public bool FullGraphSize
        {
            get { return m_boFullGraphSize; }
            set
            {
                if (m_boFullGraphSize != value)
                {
                    m_boFullGraphSize = value;
                    OnPropertyChanged("FullGraphSize");
                    SetGraphSize();
                }
            }
        }

        private void RasterGraph_MouseEnter(object sender, MouseEventArgs e)
        {
            // While the graph allows manipulation, the scroll viewer's touch manipulation and
            // panning are switched off so gestures reach the graph; otherwise the viewer keeps
            // vertical panning.
            RasterData_ScrollViewer.IsManipulationEnabled = !RasterGraph.IsManipulationAllowed;
            RasterData_ScrollViewer.PanningMode = RasterGraph.IsManipulationAllowed ? PanningMode.None : PanningMode.VerticalOnly;
        }

        private void RasterGraph_MouseLeave(object sender, MouseEventArgs e)
        {
            // Leaving the graph always restores vertical touch panning for the page.
            this.RasterData_ScrollViewer.IsManipulationEnabled = true;
            this.RasterData_ScrollViewer.PanningMode = PanningMode.VerticalOnly;
        }

        private void RasterGraph_PreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            // Re-evaluated on each press, so the viewer follows the graph's current setting rather
            // than the one seen on enter.
            RasterData_ScrollViewer.IsManipulationEnabled = !RasterGraph.IsManipulationAllowed;
            RasterData_ScrollViewer.PanningMode = RasterGraph.IsManipulationAllowed ? PanningMode.None : PanningMode.VerticalOnly;
        }

        private void UserControl_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            // Resizes are ignored before Loaded has run and after Unloaded, so layout passes
            // outside the visual tree leave the graph alone.
            if (m_boPageLoaded && e.NewSize != Size.Empty && this.RasterData_ScrollViewer != null)
            {
                SetGraphSize();
            }
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            if (DesignerProperties.GetIsInDesignMode(this))
                return;

            this.m_boPageLoaded = true;
            SetGraphSize();
        }

        private void UserControl_Unloaded(object sender, RoutedEventArgs e)
        {
            if (DesignerProperties.GetIsInDesignMode(this))
                return;

            this.m_boPageLoaded = false;
        }

        private void SetGraphSize()
        {
            // Skips the resize until layout has given the graph a width. The width is clipped to
            // the graph's MinWidth and MaxWidth before scaling; for example, an ActualWidth of 900
            // inside the limits gives a height of about 500.
            if (this.Graph_Grid != null && this.RasterGraph.ActualWidth != 0)
            {
                this.RasterGraph.Height = GALDEVIO.Zaldavex.BasicCLRLib.MathUtils.Clip(this.RasterGraph.ActualWidth, this.RasterGraph.MinWidth, this.RasterGraph.MaxWidth) * 0.5555555;
            }
        }

        #region INotifyPropertyChanged Members

        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged(string property)
        {
            if (this.PropertyChanged != null)
                this.PropertyChanged(this, new PropertyChangedEventArgs(property));
        }

        #endregion
    }
}
