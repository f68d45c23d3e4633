using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Media;

namespace GALDEVIO.ModernUI.Presentation
{
    /// <summary>
    /// Theme, accent colour and font size of the application. The theme is a resource dictionary
    /// merged into the application's resources; accent colour and font size are set as
    /// application resources, so they win over the theme's defaults.
    /// </summary>
    public class AppearanceManager : INotifyPropertyChanged
    {
        public static readonly Uri DarkThemeSource = new Uri("/GALDEVIOModernUI;component/Themes/ModernUI.Dark.xaml", UriKind.Relative);
        public static readonly Uri LightThemeSource = new Uri("/GALDEVIOModernUI;component/Themes/ModernUI.Light.xaml", UriKind.Relative);

        private static AppearanceManager m_Current = null;

        private Uri m_uriThemeSource = LightThemeSource;
        private ResourceDictionary m_ThemeDictionary = null;
        private Color m_AccentColor = Color.FromRgb(0x1b, 0xa1, 0xe2);
        private bool m_boAccentColorSet = false;
        private FontSize m_eFontSize = FontSize.Normal;
        private bool m_boFontSizeSet = false;

        public event PropertyChangedEventHandler PropertyChanged;

        private AppearanceManager()
        {
        }

        public static AppearanceManager Current
        {
            get
            {
                if(m_Current == null)
                    m_Current = new AppearanceManager();
                return m_Current;
            }
        }

        /// <summary>
        /// The theme dictionary in the application's resources. Setting it replaces the former
        /// theme.
        /// </summary>
        public Uri ThemeSource
        {
            get { return m_uriThemeSource; }
            set
            {
                m_uriThemeSource = value;
                ApplyTheme();
                OnPropertyChanged("ThemeSource");
            }
        }

        public Color AccentColor
        {
            get { return m_AccentColor; }
            set
            {
                m_AccentColor = value;
                m_boAccentColorSet = true;
                ApplyValues();
                OnPropertyChanged("AccentColor");
            }
        }

        public FontSize FontSize
        {
            get { return m_eFontSize; }
            set
            {
                if(m_eFontSize == value)
                    return;
                m_eFontSize = value;
                m_boFontSizeSet = true;
                ApplyValues();
                OnPropertyChanged("FontSize");
            }
        }

        /// <summary>
        /// Merges the theme at ThemeSource into the resources of the running application, unless
        /// it is there already, and puts the accent colour and font size set so far beside it.
        /// Without an application (not started yet) this waits for the next call.
        /// </summary>
        internal void ApplyTheme()
        {
            Application app = Application.Current;
            if(app == null)
                return;
            if(m_ThemeDictionary != null && m_uriThemeSource.Equals(m_ThemeDictionary.Source) && app.Resources.MergedDictionaries.Contains(m_ThemeDictionary))
                return;

            ResourceDictionary newTheme = new ResourceDictionary { Source = m_uriThemeSource };
            if(m_ThemeDictionary != null)
                app.Resources.MergedDictionaries.Remove(m_ThemeDictionary);
            app.Resources.MergedDictionaries.Add(newTheme);
            m_ThemeDictionary = newTheme;
            ApplyValues();
        }

        private void ApplyValues()
        {
            Application app = Application.Current;
            if(app == null)
                return;
            if(m_boAccentColorSet)
            {
                app.Resources["AccentColor"] = m_AccentColor;
                app.Resources["Accent"] = new SolidColorBrush(m_AccentColor);
            }
            if(m_boFontSizeSet)
                app.Resources["DefaultFontSize"] = FontSizeToPoints(m_eFontSize);
        }

        private static double FontSizeToPoints(FontSize u_eFontSize)
        {
            switch(u_eFontSize)
            {
                case FontSize.Small: return 11.0;
                case FontSize.Large: return 16.0;
                case FontSize.Huge: return 20.0;
                default: return 13.0;
            }
        }

        protected void OnPropertyChanged(string u_strPropertyName)
        {
            PropertyChangedEventHandler handler = PropertyChanged;
            if(handler != null)
                handler(this, new PropertyChangedEventArgs(u_strPropertyName));
        }
    }
}
