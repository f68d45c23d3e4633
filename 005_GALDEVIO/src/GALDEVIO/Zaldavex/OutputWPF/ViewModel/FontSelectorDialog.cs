/*
 * Builds a modal font picker entirely in code: a sorted list of system font families, plus an
 * optional row of size and style controls and an optional preview line. The caller sets the
 * Selected properties before ShowDialog and reads them back after it returns true. The getters
 * read the controls directly, so every returned value reflects the current control state. Every
 * family, checkbox or size change re-renders the preview through those same getters. Weight and
 * stretch are also stored in fields, because the dialog has no control for them.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace GALDEVIO.Zaldavex.OutputWPF.ViewModel
{
    /// <summary>
    /// Font selection dialog (family, and with u_boShowFontProperties also size, weight, style,
    /// stretch and decorations), built in code. FontSize is in device independent pixels.
    /// </summary>
    public class FontSelectorDialog : Window
    {
        private readonly ListBox m_FamilyList = new ListBox();
        private readonly TextBox m_SizeBox = new TextBox();
        private readonly CheckBox m_Bold = new CheckBox();
        private readonly CheckBox m_Italic = new CheckBox();
        private readonly CheckBox m_Underline = new CheckBox();
        private readonly CheckBox m_Strikethrough = new CheckBox();
        private readonly TextBlock m_Preview = new TextBlock();

        /// <summary>
        /// Remembers the weight the caller passed in, so that a heavier-than-bold weight survives
        /// while Bold stays checked.
        /// </summary>
        private FontWeight m_SelectedFontWeight = FontWeights.Normal;
        /// <summary>
        /// Has no control, so it is handed back exactly as the caller set it.
        /// </summary>
        private FontStretch m_SelectedFontStretch = FontStretches.Normal;

        public FontSelectorDialog(bool u_boShowPreview, bool u_boShowFontProperties)
        {
            Title = "Font";
            Width = 420;
            Height = 480;
            WindowStartupLocation = WindowStartupLocation.CenterOwner;
            // Sets the main window as owner only when one exists and is not this dialog, because a
            // window cannot own itself; without an owner, CenterOwner has nothing to center on.
            if (Application.Current != null && Application.Current.MainWindow != null && Application.Current.MainWindow != this)
            {
                Owner = Application.Current.MainWindow;
            }

            // Sorting by Source gives an alphabetical list, and Source is also the key that the
            // SelectedFontFamily setter matches on.
            m_FamilyList.ItemsSource = Fonts.SystemFontFamilies.OrderBy(f => f.Source).ToList();
            m_FamilyList.DisplayMemberPath = "Source";
            m_FamilyList.SelectionChanged += (s, e) => UpdatePreview();

            m_Bold.Content = "Bold";
            m_Italic.Content = "Italic";
            m_Underline.Content = "Underline";
            m_Strikethrough.Content = "Strikethrough";
            m_SizeBox.Text = "12";
            foreach (CheckBox box in new CheckBox[] { m_Bold, m_Italic, m_Underline, m_Strikethrough })
            {
                box.Click += (s, e) => UpdatePreview();
            }
            m_SizeBox.TextChanged += (s, e) => UpdatePreview();

            StackPanel properties = new StackPanel { Orientation = Orientation.Horizontal, Margin = new Thickness(0, 4, 0, 4) };
            properties.Children.Add(m_SizeBox);
            properties.Children.Add(m_Bold);
            properties.Children.Add(m_Italic);
            properties.Children.Add(m_Underline);
            properties.Children.Add(m_Strikethrough);
            // Collapsing this row only hides the controls; the getters still return their defaults
            // (12 and unchecked).
            properties.Visibility = u_boShowFontProperties ? Visibility.Visible : Visibility.Collapsed;
            m_SizeBox.Width = 50;

            m_Preview.Text = "AaBbYyZz 0123";
            m_Preview.Margin = new Thickness(0, 4, 0, 4);
            m_Preview.Visibility = u_boShowPreview ? Visibility.Visible : Visibility.Collapsed;

            Button ok = new Button { Content = "OK", IsDefault = true, Width = 80, Margin = new Thickness(0, 0, 8, 0) };
            // Setting DialogResult closes the modal dialog with true; Cancel, as the IsCancel
            // button, closes it with false.
            ok.Click += (s, e) => { DialogResult = true; };
            Button cancel = new Button { Content = "Cancel", IsCancel = true, Width = 80 };
            StackPanel buttons = new StackPanel { Orientation = Orientation.Horizontal, HorizontalAlignment = HorizontalAlignment.Right };
            buttons.Children.Add(ok);
            buttons.Children.Add(cancel);

            DockPanel root = new DockPanel { Margin = new Thickness(8) };
            // Bottom-docked children stack upward in the order they are added: the buttons at the
            // very bottom, then the preview, then the properties. The family list is added last,
            // so it fills the remaining space.
            DockPanel.SetDock(buttons, Dock.Bottom);
            DockPanel.SetDock(m_Preview, Dock.Bottom);
            DockPanel.SetDock(properties, Dock.Bottom);
            root.Children.Add(buttons);
            root.Children.Add(m_Preview);
            root.Children.Add(properties);
            root.Children.Add(m_FamilyList);
            Content = root;
        }

        public FontFamily SelectedFontFamily
        {
            // With no selection, this returns a default FontFamily rather than null.
            get { return m_FamilyList.SelectedItem as FontFamily ?? new FontFamily(); }
            set
            {
                // The match is by name, so an unknown family clears the selection instead of
                // adding an entry.
                m_FamilyList.SelectedItem = m_FamilyList.Items.Cast<FontFamily>().FirstOrDefault(f => f.Source == value.Source);
                if (m_FamilyList.SelectedItem != null)
                    m_FamilyList.ScrollIntoView(m_FamilyList.SelectedItem);
            }
        }

        public void SelectNoFontFamily()
        {
            m_FamilyList.SelectedItem = null;
        }

        public FontWeight SelectedFontWeight
        {
            // Example: when Black (900) was set, it stays Black while Bold is checked. When Light
            // (300) was set, Bold is unchecked and the getter returns Normal (400). Checking Bold
            // by hand gives Bold (700).
            get { return (m_Bold.IsChecked == true) ? ((m_SelectedFontWeight.ToOpenTypeWeight() > FontWeights.Normal.ToOpenTypeWeight()) ? m_SelectedFontWeight : FontWeights.Bold) : FontWeights.Normal; }
            set { m_SelectedFontWeight = value; m_Bold.IsChecked = value.ToOpenTypeWeight() > FontWeights.Normal.ToOpenTypeWeight(); }
        }

        public FontStyle SelectedFontStyle
        {
            get { return (m_Italic.IsChecked == true) ? FontStyles.Italic : FontStyles.Normal; }
            set { m_Italic.IsChecked = (value == FontStyles.Italic); }
        }

        public FontStretch SelectedFontStretch
        {
            get { return m_SelectedFontStretch; }
            set { m_SelectedFontStretch = value; }
        }

        public double SelectedFontSize
        {
            get
            {
                double dbSize;
                // Text that does not parse, or a size of zero or less, yields 12.
                return (double.TryParse(m_SizeBox.Text, out dbSize) && dbSize > 0) ? dbSize : 12.0;
            }
            set { m_SizeBox.Text = value.ToString(); }
        }

        public TextDecorationCollection SelectedTextDecorations
        {
            get
            {
                // The collection is frozen so that it can be shared with the preview and the
                // caller without further changes.
                TextDecorationCollection tdc = new TextDecorationCollection();
                if (m_Underline.IsChecked == true) tdc.Add(TextDecorations.Underline[0]);
                if (m_Strikethrough.IsChecked == true) tdc.Add(TextDecorations.Strikethrough[0]);
                tdc.Freeze();
                return tdc;
            }
            set
            {
                // Only the location of each decoration is checked; its pen and offset are ignored.
                m_Underline.IsChecked = value.Any(d => d.Location == TextDecorationLocation.Underline);
                m_Strikethrough.IsChecked = value.Any(d => d.Location == TextDecorationLocation.Strikethrough);
            }
        }

        /// <summary>
        /// The size in points (72 per inch; the font size has 96 pixels per inch).
        /// </summary>
        public int GetSelectedPointSize()
        {
            // Math.Round rounds halves to even. For example, 16 DIP gives exactly 12 pt, and 14
            // DIP gives 10.5, which rounds to 10.
            return (int)Math.Round(SelectedFontSize * 72.0 / 96.0);
        }

        private void UpdatePreview()
        {
            // Stretch is not applied here, so the preview never reflects it.
            m_Preview.FontFamily = SelectedFontFamily;
            m_Preview.FontSize = SelectedFontSize;
            m_Preview.FontWeight = SelectedFontWeight;
            m_Preview.FontStyle = SelectedFontStyle;
            m_Preview.TextDecorations = SelectedTextDecorations;
        }
    }
}
