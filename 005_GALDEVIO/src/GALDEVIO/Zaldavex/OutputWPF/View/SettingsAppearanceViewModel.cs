/*
 * Backs the appearance settings view with theme, accent colour and font size choices, and writes
 * each selection straight to AppearanceManager.Current so it is previewed at once. The constructor
 * fills the theme list, maps the manager's current font size to a label, copies the current theme
 * and accent, and then subscribes to the manager's PropertyChanged. Theme or accent changes made
 * elsewhere come back through SyncThemeAndColor, which also pushes the dark-theme state into the
 * main window's DeviceVM. Font size is translated both ways between the labels and the FontSize
 * values Small, Medium, Large and Huge.
 */
using GALDEVIO.Zaldavex.OutputWPF.View;
using GALDEVIO.ModernUI.Presentation;
using System;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Media;

namespace GALDEVIO.Zaldavex.OutputWPF.View
{
    public class SettingsAppearanceViewModel : NotifyPropertyChanged
    {
        /// <summary>
        /// Labels shown to the user and compared in SelectedFontSize. "normal" stands for
        /// FontSize.Medium and "extra large" for FontSize.Huge.
        /// </summary>
        const string FontSmall = "small";
        const string FontNormal = "normal";
        const string FontLarge = "large";
        const string FontXLarge = "extra large";

        /// <summary>
        /// Fixed palette offered for the accent colour. The SelectedAccentColor setter does not
        /// restrict values to these entries.
        /// </summary>
        private System.Windows.Media.Color[] accentColors = new System.Windows.Media.Color[] {
             System.Windows.Media.Color.FromRgb(0x55, 0x2a, 0x0c),
            System.Windows.Media.Colors.Maroon,
            System.Windows.Media.Colors.Brown,
            System.Windows.Media.Colors.Sienna,
            System.Windows.Media.Colors.Chocolate,
            System.Windows.Media.Colors.Coral,
            System.Windows.Media.Colors.DarkSalmon,
            System.Windows.Media.Colors.DarkKhaki,
            System.Windows.Media.Colors.Goldenrod,
            System.Windows.Media.Colors.DarkGoldenrod,
            System.Windows.Media.Color.FromRgb(0x87, 0x79, 0x4e),
            System.Windows.Media.Colors.Olive,
            System.Windows.Media.Color.FromRgb(0xa4, 0xc4, 0x00),
            System.Windows.Media.Colors.DarkOliveGreen,
            System.Windows.Media.Color.FromRgb(0x00, 0x8a, 0x00),
            System.Windows.Media.Colors.DarkGreen,
            System.Windows.Media.Colors.DarkSlateGray,
            System.Windows.Media.Colors.Teal,
            System.Windows.Media.Colors.LightSeaGreen,
            System.Windows.Media.Colors.CadetBlue,
            System.Windows.Media.Colors.LightSlateGray,
            System.Windows.Media.Colors.SteelBlue,
            System.Windows.Media.Colors.CornflowerBlue,
            System.Windows.Media.Color.FromRgb(0x01, 0x9d, 0xe5),
            System.Windows.Media.Colors.DodgerBlue,
            System.Windows.Media.Color.FromRgb(0x00, 0x50, 0xef),
            System.Windows.Media.Colors.RoyalBlue,
            System.Windows.Media.Colors.DarkSlateBlue,
            System.Windows.Media.Colors.Indigo,
            System.Windows.Media.Colors.DarkMagenta,
            System.Windows.Media.Colors.DarkOrchid,
            System.Windows.Media.Colors.Magenta,
            System.Windows.Media.Colors.Violet,
            System.Windows.Media.Colors.MediumSlateBlue,
            System.Windows.Media.Colors.MediumPurple,
            System.Windows.Media.Color.FromRgb(0x76, 0x60, 0x8a),
            System.Windows.Media.Colors.Gray,
            System.Windows.Media.Colors.DarkGray
        };

        private Color selectedAccentColor;
        /// <summary>
        /// Gets the supported accent colors.
        /// </summary>
        public Color[] AccentColors { get { return this.accentColors; } }

        private Link selectedTheme;
        private LinkCollection themes = new LinkCollection();

        /// <summary>
        /// Initializes a new instance of the <see cref="SettingsAppearanceViewModel" /> class.
        /// </summary>
        public SettingsAppearanceViewModel()
        {
            // initialize available themes
            this.themes.Add(new Link { DisplayName = "Dark", Source = AppearanceManager.DarkThemeSource });
            // SyncThemeAndColor finds the selected link by comparing each Source with the
            // manager's ThemeSource, so these Uris have to match the manager's sources exactly.
            this.themes.Add(new Link { DisplayName = "Light", Source = AppearanceManager.LightThemeSource });
            this.themes.Add(new Link { DisplayName = "Snowflakes", Source = new Uri("/Assets/ModernUI.Snowflakes.xaml", UriKind.Relative) });
            this.themes.Add(new Link { DisplayName = "Wood", Source = new Uri("/Assets/ModernUI.Wood.xaml", UriKind.Relative) });
            this.themes.Add(new Link { DisplayName = "Green", Source = new Uri("/Assets/ModernUI.Green.xaml", UriKind.Relative) });

            // Any FontSize other than Huge, Large or Small maps to "normal". Because the field
            // starts null, this assignment always goes through the setter and writes back to the
            // manager; for example, Huge becomes "extra large", which the setter turns back into
            // Huge.
            if (AppearanceManager.Current.FontSize == FontSize.Huge)
            {
                SelectedFontSize = FontXLarge;
            }
            else if (AppearanceManager.Current.FontSize == FontSize.Large)
            {
                SelectedFontSize = FontLarge;
            }
            else if (AppearanceManager.Current.FontSize == FontSize.Small)
            {
                SelectedFontSize = FontSmall;
            }
            else
            {
                SelectedFontSize = FontNormal;
            }

            // Takes the current theme and accent before starting to listen for later changes to
            // them.
            SyncThemeAndColor();
            AppearanceManager.Current.PropertyChanged += OnAppearanceManagerPropertyChanged;
        }

        /// <summary>
        /// Uses the same mapping as the constructor, to re-read a font size changed outside this
        /// view model. Here an unchanged label is skipped by the setter's equality check.
        /// </summary>
        public void UpdateCurrentFontSize()
        {
            if (AppearanceManager.Current.FontSize == FontSize.Huge)
            {
                SelectedFontSize = FontXLarge;
            }
            else if (AppearanceManager.Current.FontSize == FontSize.Large)
            {
                SelectedFontSize = FontLarge;
            }
            else if (AppearanceManager.Current.FontSize == FontSize.Small)
            {
                SelectedFontSize = FontSmall;
            }
            else
            {
                SelectedFontSize = FontNormal;
            }
        }

        private void SyncThemeAndColor()
        {
            // FirstOrDefault returns the first link whose Source equals the manager's theme
            // source, or null if none does.
            this.SelectedTheme = this.themes.FirstOrDefault(l => l.Source.Equals(AppearanceManager.Current.ThemeSource));
            this.SelectedAccentColor = AppearanceManager.Current.AccentColor;
            // The dark-theme flag is pushed only when the main window is an OutputWPFDlg with a
            // device view model. CreateWizardPage reads DeviceVM.IsDarkTheme when it builds the
            // wizard.
            if (Application.Current.MainWindow != null && Application.Current.MainWindow is OutputWPFDlg)
            {
                OutputWPFDlg dlg = Application.Current.MainWindow as OutputWPFDlg;
                if (dlg != null && dlg.GetDeviceVM() != null)
                {
                    dlg.GetDeviceVM().IsDarkTheme = IsDarkTheme();
                }
            }
        }

        private void OnAppearanceManagerPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // Only theme and accent changes trigger a sync; font size changes on the manager are
            // not picked up here.
            if (e.PropertyName == "ThemeSource" || e.PropertyName == "AccentColor")
            {
                SyncThemeAndColor();
            }
        }
        /// <summary>
        /// Gets the available themes.
        /// </summary>
        public LinkCollection Themes
        {
            get { return this.themes; }
        }

        [SuppressMessage("Microsoft.Usage", "CA2227:CollectionPropertiesShouldBeReadOnly", Justification = "Must be a string[] for binding in settings.xaml.")]
        public string[] FontSizes
        {
            // A new array is built on each read. The fourth size appears only when the main window
            // is an OutputWPFDlg whose device view model exists and whose settings report
            // IsSmartGUI.
            get
            {
                // Avails of Smart-GUI Extra-Large font size only!
                if (Application.Current.MainWindow != null && Application.Current.MainWindow is OutputWPFDlg)
                {
                    OutputWPFDlg dlg = Application.Current.MainWindow as OutputWPFDlg;
                    if (dlg != null && dlg.GetDeviceVM() != null && dlg.GetDeviceSettingsVM().IsSmartGUI)
                    {
                        return new string[] { FontSmall, FontNormal, FontLarge, FontXLarge };
                    }
                }

                return new string[] { FontSmall, FontNormal, FontLarge };
            }
        }



        /// <summary>
        /// Gets or sets the selected theme.
        /// </summary>
        public Link SelectedTheme
        {
            get { return this.selectedTheme; }
            set
            {
                if (this.selectedTheme != value)
                {
                    // The field is set before the manager is updated. If the manager's change
                    // event calls SyncThemeAndColor again, the same link compares equal and the
                    // setter stops there.
                    this.selectedTheme = value;
                    OnPropertyChanged("SelectedTheme");

                    // alter the app's appearance so the selection is previewed
                    AppearanceManager.Current.ThemeSource = value.Source;
                }
            }
        }

        private string selectedFontSize;
        /// <summary>
        /// gets or sets the selected font size.
        /// </summary>
        public string SelectedFontSize
        {
            get { return this.selectedFontSize; }
            set
            {
                if (this.selectedFontSize != value)
                {
                    this.selectedFontSize = value;
                    OnPropertyChanged("SelectedFontSize");
                    // Maps the label back to FontSize: "extra large" to Huge, "large" to Large,
                    // "small" to Small, and any other string, including "normal", to Medium.
                    AppearanceManager.Current.FontSize = value == FontXLarge ? FontSize.Huge : value == FontLarge ? FontSize.Large : value == FontSmall ? FontSize.Small : FontSize.Medium;
                }
            }
        }
        /// <summary>
        /// Gets or sets the selected accent color.
        /// </summary>
        public Color SelectedAccentColor
        {
            get { return this.selectedAccentColor; }
            set
            {
                if (this.selectedAccentColor != value)
                {
                    // As with SelectedTheme, the field is updated before the manager, so a
                    // re-entrant sync finds the colour unchanged.
                    this.selectedAccentColor = value;
                    OnPropertyChanged("SelectedAccentColor");

                    // alter the app's appearance so the selection is previewed
                    AppearanceManager.Current.AccentColor = value;
                }
            }
        }

        public bool IsDarkTheme()
        {
            // Uri's == operator compares by value, so a theme counts as dark only when its Source
            // equals DarkThemeSource.
            return (this.SelectedTheme.Source == AppearanceManager.DarkThemeSource);
        }

    }
}
