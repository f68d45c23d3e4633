namespace GALDEVIO.ModernUI.Presentation
{
    /// <summary>
    /// The font sizes AppearanceManager offers. Normal and Medium are one size.
    /// </summary>
    public enum FontSize
    {
        Small,
        Normal,
        Medium = Normal,
        Large,
        Huge
    }
}
