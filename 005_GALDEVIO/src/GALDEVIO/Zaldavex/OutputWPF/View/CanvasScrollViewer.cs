using System.Windows.Controls;

namespace GALDEVIO.Zaldavex.OutputWPF.View
{
    /// <summary>
    /// The scroll viewer of the job layout (PositioningControlView.ScrollView_JobLayout). Its template
    /// (PositioningControlView.xaml) names the parts the view looks up: PART_HorizontalScrollBar,
    /// PART_VerticalScrollBar and PART_ZoomValueCombo.
    /// </summary>
    public class CanvasScrollViewer : ScrollViewer
    {
    }

    /// <summary>
    /// An editable list of values (the zoom factors of the job layout); the typed or chosen text is the value.
    /// </summary>
    public class WPFValueList : ComboBox
    {
        public WPFValueList()
        {
            IsEditable = true;
        }
    }
}
