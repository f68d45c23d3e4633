using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

using GALDEVIO.ModernUI.Windows;
using GALDEVIO.ModernUI.Windows.Navigation;

using GALDEVIO.Zaldavex.WPFControlLib;

namespace GALDEVIO.Zaldavex.OutputWPF.View.ProductionCalib
{
  /// <summary>
  /// Interaktionslogik für PCPRasterPage.xaml
  /// </summary>
  public partial class PCPRasterPage : UserControl
  {
    public PCPRasterPage( )
    {
      InitializeComponent( );
    }

    /// <summary>
    /// 'Internal' Pan in graph has to be disabled (and Scrollviewer Pan enabled), so that Scrollviewer Pan can overtake if mouse moved out of graph window during pan i.e. for small zoom factors.
    /// If already the pan started outside of graph window then graph pan is enabled (at least if graph pan is allowed; see also OnGraphMouseWheel() and GraphControl.cs).
    /// </summary>
    private void RasterGraph_MouseEnter( object sender , MouseEventArgs e )
    {
      // When the graph handles manipulation itself, the scroll viewer's own manipulation and
      // panning are turned off, so the two do not both react to one drag.
      RasterData_ScrollViewer.IsManipulationEnabled = !RasterGraph.IsManipulationAllowed;
      RasterData_ScrollViewer.PanningMode = (RasterGraph.IsManipulationAllowed) ? PanningMode.None : PanningMode.VerticalOnly;
    }

    /// <summary>
    /// Outside the graph the scroll viewer always takes over vertical panning.
    /// </summary>
    private void RasterGraph_MouseLeave( object sender , MouseEventArgs e )
    {
      RasterData_ScrollViewer.IsManipulationEnabled = true;
      RasterData_ScrollViewer.PanningMode = PanningMode.VerticalOnly;
    }

    /// <summary>
    /// Pressing inside the graph applies the same split again, in case the allowed state of the
    /// graph changed since the mouse entered.
    /// </summary>
    private void RasterGraph_PreviewMouseDown( object sender , System.Windows.Input.MouseButtonEventArgs e )
    {
      RasterData_ScrollViewer.IsManipulationEnabled = !RasterGraph.IsManipulationAllowed;
      RasterData_ScrollViewer.PanningMode = (RasterGraph.IsManipulationAllowed) ? PanningMode.None : PanningMode.VerticalOnly;
    }
  }
}
