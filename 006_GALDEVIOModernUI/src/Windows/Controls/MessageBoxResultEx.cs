namespace GALDEVIO.ModernUI.Windows.Controls
{
    /// <summary>
    /// Result of a message box with four or five buttons: MessageBoxResult's values, plus the
    /// fourth and fifth button.
    /// </summary>
    public enum MessageBoxResultEx
    {
        None = 0,
        OK = 1,
        Cancel = 2,
        Yes = 6,
        No = 7,
        Button4 = 8,
        Button5 = 9
    }
}
