/*
 * A modal dialog bound to a template-save view model. On OK it renders the objects canvas into a
 * bitmap, stores it on the view model as the whole preview and closes with true. Cancel closes
 * with false and stores nothing.
 */
using GALDEVIO.Zaldavex.OutputWPF.ViewModel;
using GALDEVIO.ModernUI.Windows;
using GALDEVIO.ModernUI.Windows.Controls;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace GALDEVIO.Zaldavex.OutputWPF.View
{
    /// <summary>
    /// Interaction logic for SmartTemplateSaveDlg.xaml
    /// </summary>
    public partial class SmartTemplateSaveDlg : ModernDialog
    {
        private SmartTemplateSaveVM m_SmartTemplateSaveVM;
     
        public SmartTemplateSaveDlg(SmartTemplateSaveVM u_SmartTemplateSaveVM) 
        {
            m_SmartTemplateSaveVM = u_SmartTemplateSaveVM;
            InitializeComponent();
            this.DataContext = m_SmartTemplateSaveVM;
            // Clears the list selection so the dialog opens with no raster preselected.
            ListView_RasterList.SelectedItem = null;
        }

        private void OnBtnOK(object sender, RoutedEventArgs e)
        {
            Description_Label.Visibility = Visibility.Collapsed;
            double dbLogicalCanvasRenderBitmapWidth = Objects_Canvas.ActualWidth;
            double dbLogicalCanvasRenderBitmapHeight = Objects_Canvas.ActualHeight;
            Visual canvasVisual = Objects_Canvas;

            // Sizes are rounded up so a fractional canvas, such as 500.4 wide, gets 501 pixels and
            // is not clipped. At 96 DPI one unit is one pixel.
            RenderTargetBitmap renderTargetBitmap = new RenderTargetBitmap(
                (int)Math.Ceiling(dbLogicalCanvasRenderBitmapWidth),
                (int)Math.Ceiling(dbLogicalCanvasRenderBitmapHeight),
                96, // WPF (Avalon) units are px at 96/inch
                96, // WPF (Avalon) units are px at 96/inch
                PixelFormats.Pbgra32);
            renderTargetBitmap.Render(canvasVisual);
            m_SmartTemplateSaveVM.WholePreview = renderTargetBitmap;            
            // Setting DialogResult closes the dialog and returns true to ShowDialog.
            DialogResult = true;
        }

        private void OnBtnCancel(object sender, RoutedEventArgs e)
        {
            DialogResult = false;
        }
    }

    public class Constants
    {
        public const UInt16 c_usFixedSmartBitmapSizeX = 500;
        public const UInt16 c_usFixedSmartBitmapSizeY = 300;
    };
}
