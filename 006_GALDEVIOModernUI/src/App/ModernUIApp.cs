using System.Windows;
using GALDEVIO.ModernUI.Presentation;

namespace GALDEVIO.ModernUI.App
{
    /// <summary>
    /// The WPF application a native host creates to show ModernUI windows: it carries the
    /// ModernUI theme from the start.
    /// </summary>
    public class ModernUIApp : Application
    {
        public ModernUIApp()
        {
            AppearanceManager.Current.ApplyTheme();
        }
    }
}
