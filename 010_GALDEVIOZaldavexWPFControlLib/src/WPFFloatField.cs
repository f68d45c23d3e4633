/*
 * Implements a WPF user control for entering a double that stays within a minimum and maximum. It
 * shows the value in a text box using the current culture, with a number of fractional digits that
 * comes either from a unit manager or from a forced override, and it can show an optional
 * extension label. Every dependency property goes through one static callback, which copies the
 * new value into private fields or child controls and raises PropertyChanged. While the user
 * types, OnTextChanged parses the text into m_dbValue and rolls back input it cannot parse. The
 * value is committed, clipped to the range, only on Return, Tab or loss of focus. The unit manager
 * is obtained at construction or on load, registered as a sink, and released on unload.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using GALDEVIO.Zaldavex.BasicCLRLib;

namespace GALDEVIO.Zaldavex.WPFControlLib
{
    public partial class WPFFloatField : UserControl, UnitMgrLib.IUnitSinkObj, INotifyPropertyChanged
    {
        /// <summary>
        /// All properties share OnDependencyPropertyChanged. The defaults for Value (0), Min (0)
        /// and Max (1000000) match the initial values of m_dbValue, m_dbMin and m_dbMax, so the
        /// fields agree with the properties before anything is set.
        /// </summary>
        public static readonly DependencyProperty ValueProperty = DependencyProperty.Register("Value", typeof(double), typeof(WPFFloatField),
                                                                                              new UIPropertyMetadata(defaultValue: 0.0d, propertyChangedCallback: OnDependencyPropertyChanged));
        public static readonly DependencyProperty MinProperty = DependencyProperty.Register("Min", typeof(double), typeof(WPFFloatField),
                                                                                            new UIPropertyMetadata(defaultValue: 0.0d, propertyChangedCallback: OnDependencyPropertyChanged));
        public static readonly DependencyProperty MaxProperty = DependencyProperty.Register("Max", typeof(double), typeof(WPFFloatField),
                                                                                            new UIPropertyMetadata(defaultValue: 1000000.0d, propertyChangedCallback: OnDependencyPropertyChanged));
        public static readonly DependencyProperty IsReadOnlyProperty =
            DependencyProperty.Register("IsReadOnly", typeof(bool), typeof(WPFFloatField),
                                        new UIPropertyMetadata(false, OnDependencyPropertyChanged));

        public static readonly DependencyProperty TextBoxMinWidthProperty = DependencyProperty.Register("TextBoxMinWidth", typeof(double), typeof(WPFFloatField),
                                                                                                       new UIPropertyMetadata(defaultValue: 60.0d, propertyChangedCallback: OnDependencyPropertyChanged));
        public static readonly DependencyProperty TextBoxWidthProperty = DependencyProperty.Register("TextBoxWidth", typeof(double), typeof(WPFFloatField),
                                                                                                     new UIPropertyMetadata(defaultValue: 90.0d, propertyChangedCallback: OnDependencyPropertyChanged));
        public static readonly DependencyProperty TextBoxBackgroundProperty = DependencyProperty.Register("TextBoxBackground", typeof(Brush), typeof(WPFFloatField),
                                                                                                          new UIPropertyMetadata(propertyChangedCallback: OnDependencyPropertyChanged));
        public static readonly DependencyProperty TextBoxForegroundProperty = DependencyProperty.Register("TextBoxForeground", typeof(Brush), typeof(WPFFloatField),
                                                                                                          new UIPropertyMetadata(propertyChangedCallback: OnDependencyPropertyChanged));
        /// <summary>
        /// The default is the sentinel ForcedFractalDigitsOff, which makes ValueToString fall back
        /// to the unit manager's digit count.
        /// </summary>
        public static readonly DependencyProperty ForcedFractalDigitsProperty =
            DependencyProperty.Register("ForcedFractalDigits", typeof(ushort), typeof(WPFFloatField),
                                        new UIPropertyMetadata(ForcedFractalDigitsOff, OnDependencyPropertyChanged));
        public static readonly DependencyProperty ExtensionProperty = DependencyProperty.Register("Extension", typeof(string), typeof(WPFFloatField),
                                                                                                  new UIPropertyMetadata(defaultValue: null, propertyChangedCallback: OnDependencyPropertyChanged));
        /// <summary>
        /// The value is used as both the minimum and maximum width of grid column 1, so the
        /// extension column gets a fixed width.
        /// </summary>
        public static readonly DependencyProperty ExtensionLengthProperty = DependencyProperty.Register("ExtensionLength", typeof(int), typeof(WPFFloatField),
                                                                                                        new UIPropertyMetadata(defaultValue: 60, propertyChangedCallback: OnDependencyPropertyChanged));
        /// <summary>
        /// WPF runs the callback only when the effective value changes, so focusing happens on each
        /// toggle: true to false focuses again, while setting true twice focuses once.
        /// </summary>
        public static readonly DependencyProperty SetFocusAndSelectAllProperty = DependencyProperty.Register("SetFocusAndSelectAll", typeof(bool), typeof(WPFFloatField),
                                                                                                             new FrameworkPropertyMetadata(propertyChangedCallback: OnDependencyPropertyChanged));
        /// <summary>
        /// The Text value is copied into m_strText, which OnTextChanged uses as the text to restore
        /// when NaN is typed.
        /// </summary>
        public static readonly DependencyProperty TextProperty = DependencyProperty.Register("Text", typeof(string), typeof(WPFFloatField),
                                                                                            new UIPropertyMetadata("", propertyChangedCallback: OnDependencyPropertyChanged));

        /// <summary>
        /// Dispatches on the property name. Min and Max go through SetMin/SetMax, which may assign
        /// Value and so re-enter this callback for Value before Redisplay runs here.
        /// </summary>
        private static void OnDependencyPropertyChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            if (obj == null || !(obj is WPFFloatField)) return;

            WPFFloatField wpfFloatField = obj as WPFFloatField;

            if (e.Property.Name == "Value")
            {
                // Other code reads m_dbValue rather than the property, so the field must follow
                // every committed value.
                wpfFloatField.m_dbValue = (double)e.NewValue;
                wpfFloatField.Redisplay();
                wpfFloatField.OnPropertyChanged("Value");
            }
            else if (e.Property.Name == "Min")
            {
                // SetMin limits the private bound to the current max. For example, with Max 10,
                // setting Min to 20 gives m_dbMin 10 while the Min property still reads 20.
                wpfFloatField.SetMin((double)e.NewValue);
                wpfFloatField.Redisplay();
                wpfFloatField.OnPropertyChanged("Min");
            }
            else if (e.Property.Name == "Max")
            {
                wpfFloatField.SetMax((double)e.NewValue);
                wpfFloatField.Redisplay();
                wpfFloatField.OnPropertyChanged("Max");
            }
            else if (e.Property.Name == "IsReadOnly")
            {
                // SetValueClipped also checks IsReadOnly, so a read-only field commits nothing
                // even if its text changes.
                wpfFloatField.NumericTextBox_FloatField.IsReadOnly = (bool)e.NewValue;
                wpfFloatField.OnPropertyChanged("IsReadOnly");
            }
            else if (e.Property.Name == "TextBoxMinWidth")
            {
                double dbMinWidth = (double)e.NewValue;

                if (wpfFloatField.NumericTextBox_FloatField.MinWidth != dbMinWidth)
                {
                    wpfFloatField.NumericTextBox_FloatField.MinWidth = dbMinWidth;
                }

                // The Width value stored in TextBoxWidth is applied to the text box again after
                // MinWidth changes.
                wpfFloatField.NumericTextBox_FloatField.Width = wpfFloatField.TextBoxWidth;
                wpfFloatField.OnPropertyChanged("TextBoxMinWidth");
            }
            else if (e.Property.Name == "TextBoxWidth")
            {
                wpfFloatField.NumericTextBox_FloatField.Width = (double)e.NewValue;
                wpfFloatField.OnPropertyChanged("TextBoxWidth");
            }
            else if (e.Property.Name == "TextBoxBackground")
            {
                // The brushes are kept so TextBox_IsEnabledChanged can put them back when the
                // control is enabled again.
                wpfFloatField.m_BGBrush = (Brush)e.NewValue;
                wpfFloatField.NumericTextBox_FloatField.Background = (Brush)e.NewValue;
                wpfFloatField.OnPropertyChanged("TextBoxBackground");
            }
            else if (e.Property.Name == "TextBoxForeground")
            {
                wpfFloatField.m_FGBrush = (Brush)e.NewValue;
                wpfFloatField.NumericTextBox_FloatField.Foreground = (Brush)e.NewValue;
                wpfFloatField.OnPropertyChanged("TextBoxForeground");
            }
            else if (e.Property.Name == "ForcedFractalDigits")
            {
                wpfFloatField.m_usForcedFractalDigits = (ushort)e.NewValue;
                wpfFloatField.Redisplay();
                wpfFloatField.OnPropertyChanged("ForcedFractalDigits");
            }
            else if (e.Property.Name == "Extension")
            {
                // Redisplay writes the label only when m_strExtension is non-null.
                wpfFloatField.m_strExtension = (string)e.NewValue;
                wpfFloatField.Redisplay();
                wpfFloatField.OnPropertyChanged("Extension");
            }
            else if (e.Property.Name == "ExtensionLength")
            {
                int iLength = (int)e.NewValue;
                // A length of 0 collapses the label, and this branch never makes it visible again.
                if (iLength == 0)
                {
                    wpfFloatField.NumericExtension_FloatField.Visibility = Visibility.Collapsed;
                }
                wpfFloatField.Grid_FloatField.ColumnDefinitions[1].MinWidth = iLength;
                wpfFloatField.Grid_FloatField.ColumnDefinitions[1].MaxWidth = iLength;
                wpfFloatField.OnPropertyChanged("ExtensionLength");
            }
            else if (e.Property.Name == "SetFocusAndSelectAll")
            {
                wpfFloatField.NumericTextBox_FloatField.Focus();
                wpfFloatField.NumericTextBox_FloatField.SelectAll();
                wpfFloatField.OnPropertyChanged("SetFocusAndSelectAll");
            }
            else if (e.Property.Name == "Text")
            {
                // The control's own Text change does not alter what the text box shows.
                wpfFloatField.m_strText = (string)e.NewValue;
                wpfFloatField.OnPropertyChanged("Text");
            }
        }

        public WPFFloatField()
        {
            InitializeComponent();
            // Bindings on the extension label resolve against this control's properties.
            NumericExtension_FloatField.DataContext = this;

            // In the designer no unit manager is fetched, and the default of 2 digits stays in
            // use.
            if (!DesignerProperties.GetIsInDesignMode(this))
            {
                // DllGetUnitMgr fills m_UnitMgr by reference. If it stays null, formatting keeps
                // m_usFractalDigits at 2.
                ArionGlobals.DllGetUnitMgr(ref m_UnitMgr);
                if (m_UnitMgr != null)
                {
                    m_UnitMgr.GetFractalDigits(out m_usFractalDigits);
                    m_UnitMgr.AddUnitSinkObjToList(this);
                }

                Redisplay();
                UpdateTooltip();
            }

            // Follows ToolTip changes on ZaldavexWPFloatField so that the text box tooltip is
            // updated to match.
            DependencyPropertyDescriptor descriptor = DependencyPropertyDescriptor.FromProperty(FrameworkElement.ToolTipProperty, typeof(ToolTip));
            if (descriptor != null)
            {
                descriptor.AddValueChanged(ZaldavexWPFloatField, ToolTipChanged);
            }
        }

        /// <summary>
        /// Runs only if the control was never unloaded, because OnUnloadControl sets m_UnitMgr to
        /// null after releasing it.
        /// </summary>
        ~WPFFloatField()
        {
            if (m_UnitMgr != null)
            {
                m_UnitMgr.RemoveUnitSinkObjFromList(this);
                Marshal.ReleaseComObject(m_UnitMgr);
            }
        }

        public double Value
        {
            get { return (double)GetValue(ValueProperty); }
            set { SetValue(ValueProperty, value); }
        }

        public double Min
        {
            get { return (double)GetValue(MinProperty); }
            set { SetValue(MinProperty, value); }
        }

        public double Max
        {
            get { return (double)GetValue(MaxProperty); }
            set { SetValue(MaxProperty, value); }
        }

        public bool IsReadOnly
        {
            get { return (bool)GetValue(IsReadOnlyProperty); }
            set { SetValue(IsReadOnlyProperty, value); }
        }

        public double TextBoxMinWidth
        {
            get { return (double)GetValue(TextBoxMinWidthProperty); }
            set { SetValue(TextBoxMinWidthProperty, value); }
        }

        public double TextBoxWidth
        {
            get { return (double)GetValue(TextBoxWidthProperty); }
            set { SetValue(TextBoxWidthProperty, value); }
        }

        public Brush TextBoxBackground
        {
            get { return (Brush)GetValue(TextBoxBackgroundProperty); }
            set { SetValue(TextBoxBackgroundProperty, value); }
        }

        public Brush TextBoxForeground
        {
            get { return (Brush)GetValue(TextBoxForegroundProperty); }
            set { SetValue(TextBoxForegroundProperty, value); }
        }

        public ushort ForcedFractalDigits
        {
            get { return (ushort)GetValue(ForcedFractalDigitsProperty); }
            set { SetValue(ForcedFractalDigitsProperty, value); }
        }

        public string Extension
        {
            get { return (string)GetValue(ExtensionProperty); }
            set { SetValue(ExtensionProperty, value); }
        }

        public int ExtensionLength
        {
            get { return (int)GetValue(ExtensionLengthProperty); }
            set { SetValue(ExtensionLengthProperty, value); }
        }

        /// <summary>
        /// The property is write-only; reading the value back would need GetValue on
        /// SetFocusAndSelectAllProperty.
        /// </summary>
        public bool SetFocusAndSelectAll
        {
            set { SetValue(SetFocusAndSelectAllProperty, value); }
        }

        public string Text
        {
            get { return (string)GetValue(TextProperty); }
            set { SetValue(TextProperty, value); }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// The handler is copied to a local so that the null check and the call use the same
        /// delegate.
        /// </summary>
        protected void OnPropertyChanged(string property)
        {
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(property));
            }
        }

        /// <summary>
        /// Collapsed for both null and empty Extension. Changing Extension raises PropertyChanged
        /// only for "Extension", not for this property.
        /// </summary>
        public Visibility ExtensionVisibility
        {
            get
            {
                if (!string.IsNullOrEmpty(Extension))
                    return Visibility.Visible;
                else
                    return Visibility.Collapsed;
            }
        }

        /// <summary>
        /// An unload sets m_UnitMgr to null, so a later load gets the manager again here.
        /// UnitChanged then refreshes the digits, the text and the tooltip.
        /// </summary>
        private void OnLoadControl(object sender, RoutedEventArgs e)
        {
            if (!DesignerProperties.GetIsInDesignMode(this))
            {
                if (m_UnitMgr == null)
                {
                    ArionGlobals.DllGetUnitMgr(ref m_UnitMgr);
                    if (m_UnitMgr != null)
                    {
                        m_UnitMgr.GetFractalDigits(out m_usFractalDigits);
                        m_UnitMgr.AddUnitSinkObjToList(this);
                    }
                }

                UnitChanged();
            }

            DependencyPropertyDescriptor descriptor = DependencyPropertyDescriptor.FromProperty(FrameworkElement.ToolTipProperty, typeof(ToolTip));
            if (descriptor != null)
            {
                // The handler is removed before it is added, so a load after the constructor's
                // subscription does not attach it twice.
                descriptor.RemoveValueChanged(ZaldavexWPFloatField, ToolTipChanged);
                descriptor.AddValueChanged(ZaldavexWPFloatField, ToolTipChanged);
            }
        }

        /// <summary>
        /// Detaches the tooltip watcher, unregisters the sink and releases the COM reference.
        /// Setting the field to null stops the finalizer from releasing it a second time.
        /// </summary>
        private void OnUnloadControl(object sender, RoutedEventArgs e)
        {
            DependencyPropertyDescriptor descriptor = DependencyPropertyDescriptor.FromProperty(FrameworkElement.ToolTipProperty, typeof(ToolTip));
            if (descriptor != null)
            {
                descriptor.RemoveValueChanged(ZaldavexWPFloatField, ToolTipChanged);
            }

            if (m_UnitMgr != null)
            {
                m_UnitMgr.RemoveUnitSinkObjFromList(this);
                Marshal.ReleaseComObject(m_UnitMgr);
                m_UnitMgr = null;
            }
        }

        /// <summary>
        /// Clamps into [m_dbMin, m_dbMax]. For example, with the range 0..100, 150 becomes 100 and
        /// -5 becomes 0. When IsReadOnly is set, the call does nothing.
        /// </summary>
        private void SetValueClipped(double u_dbVal)
        {
            if (!IsReadOnly)
            {
                SetValue(ValueProperty, Math.Max(Math.Min(u_dbVal, m_dbMax), m_dbMin));
            }
        }

        /// <summary>
        /// If ZaldavexWPFloatField has no tooltip, the text box shows the range, for example "0.00
        /// ... 100.00" with 2 digits. Otherwise the text box shows that tooltip.
        /// </summary>
        private void UpdateTooltip()
        {
            if (ZaldavexWPFloatField.ToolTip == null)
            {
                NumericTextBox_FloatField.ToolTip = ValueToString(m_dbMin) + " ... " + ValueToString(m_dbMax);
            }
            else
            {
                NumericTextBox_FloatField.ToolTip = ZaldavexWPFloatField.ToolTip;
            }
        }

        /// <summary>
        /// Formats the Value property, not m_dbValue, so uncommitted typing is replaced. Callers
        /// invoke it explicitly because SetValue raises no callback when the clipped value equals
        /// the current one.
        /// </summary>
        private void Redisplay()
        {
            NumericTextBox_FloatField.Text = ValueToString(Value);
            if (m_strExtension != null)
                NumericExtension_FloatField.Content = m_strExtension;
        }

        /// <summary>
        /// Builds a fixed-point format string. For example, 2 digits gives "{0:F2}", and 3.14159
        /// becomes "3.14" using the current culture's separator.
        /// </summary>
        private string ValueToString(double u_dbValue)
        {
            ushort fractalDigits;
            if (m_usForcedFractalDigits == ForcedFractalDigitsOff)
            {
                fractalDigits = m_usFractalDigits;
            }
            else
            {
                fractalDigits = m_usForcedFractalDigits;
            }

            string strDigits = string.Format("{0}", fractalDigits);
            return string.Format("{0:F" + strDigits + "}", u_dbValue);
        }

        /// <summary>
        /// Called by the ToolTip value-changed subscription.
        /// </summary>
        private void ToolTipChanged(object u_sender, EventArgs u_e)
        {
            if (u_sender != null)
            {
                UpdateTooltip();
            }
        }

        /// <summary>
        /// Releases the manager without removing this control from its sink list. UnitChanged then
        /// does nothing until OnLoadControl gets the manager again.
        /// </summary>
        public void Unbind()
        {
            if (m_UnitMgr != null)
            {
                Marshal.ReleaseComObject(m_UnitMgr);
                m_UnitMgr = null;
            }
        }

        /// <summary>
        /// Takes the digit count from the manager again and reformats. Nothing changes when no
        /// manager is held.
        /// </summary>
        public void UnitChanged()
        {
            if (m_UnitMgr != null)
            {
                m_UnitMgr.GetFractalDigits(out m_usFractalDigits);
                Redisplay();
                UpdateTooltip();
            }
        }

        /// <summary>
        /// The new minimum is capped at the current maximum. If the pending value falls below it,
        /// assigning Value raises the Value callback, which redisplays the text.
        /// </summary>
        public void SetMin(double u_dbMin)
        {
            m_dbMin = Math.Min(u_dbMin, m_dbMax);

            if (m_dbValue < m_dbMin)
            {
                Value = m_dbMin;
            }

            UpdateTooltip();
        }

        /// <summary>
        /// This mirrors SetMin: the new maximum is never allowed below the current minimum, and a
        /// value above it is pulled down.
        /// </summary>
        public void SetMax(double u_dbMax)
        {
            m_dbMax = Math.Max(u_dbMax, m_dbMin);

            if (m_dbValue > m_dbMax)
            {
                Value = m_dbMax;
            }

            UpdateTooltip();
        }

        /// <summary>
        /// Without select-all, the caret is placed after the last character.
        /// </summary>
        public void SetFocusToTextBox(bool u_boSelectAll = false)
        {
            NumericTextBox_FloatField.Focus();
            if (u_boSelectAll)
            {
                NumericTextBox_FloatField.SelectAll();
            }
            else
            {
                NumericTextBox_FloatField.SelectionStart = NumericTextBox_FloatField.Text.Length;
            }
        }

        public bool IsEditFieldFocused()
        {
            return NumericTextBox_FloatField.IsFocused;
        }

        /// <summary>
        /// Runs on every text change, including changes this method makes itself. It keeps
        /// m_dbValue as the pending parsed value and rolls back text that will not parse.
        /// </summary>
        private void OnTextChanged(object sender, TextChangedEventArgs e)
        {
            // An empty box is accepted, and m_dbValue keeps its last parsed value.
            if (string.IsNullOrEmpty(((TextBox)sender).Text))
            {
                m_strPreviousText = "";
                return;
            }

            // The decimal separator comes from a clone of the current culture's NumberFormat, with
            // spaces trimmed.
            string decimalSeparator = ((NumberFormatInfo)CultureInfo.CurrentCulture.NumberFormat.Clone()).NumberDecimalSeparator.Trim(' ');
            string sText = ((TextBox)sender).Text;
            string sTargetText = sText;
            // Compares against NaN as formatted in the current culture.
            bool boIsNaN = (sText == double.NaN.ToString());

            // Maps the separator the user typed to the culture's separator. With ".", "1,5"
            // becomes "1.5"; with ",", "1.5" becomes "1,5".
            if (decimalSeparator != ",")
            {
                if (!boIsNaN)
                    sTargetText = sText.Replace(",", decimalSeparator);
            }
            if (decimalSeparator != ".")
            {
                if (!boIsNaN)
                    sTargetText = sText.Replace(".", decimalSeparator);
            }

            bool boIsDouble = false;
            double dbValue = 0.0;
            // A lone sign counts as valid so a signed number can be started. dbValue stays 0.0 and
            // becomes the pending value.
            if (sTargetText == "-" || sTargetText == "+")
            {
                boIsDouble = true;
            }
            else
            {
                // NumberStyles.Any also accepts thousands separators, exponents, currency symbols
                // and parentheses.
                boIsDouble = double.TryParse(sTargetText, NumberStyles.Any, CultureInfo.CurrentCulture, out dbValue);
            }

            if (boIsDouble)
            {
                // When NaN is parsed, the text returns to the Text property's value. That
                // assignment re-enters this handler, and m_bIsNaN suppresses the rollback there.
                if (double.IsNaN(dbValue) && !string.IsNullOrEmpty(m_strText))
                {
                    m_bIsNaN = true;
                    ((TextBox)sender).Text = m_strText;
                    return;
                }
                else
                {
                    m_bIsNaN = false;

                    (((TextBox)sender)).Text.Trim();

                    // Records the last accepted text for rollback. m_dbValue is committed later by
                    // SetValueClipped.
                    m_strPreviousText = ((TextBox)sender).Text;
                    m_dbValue = dbValue;
                }
            }
            else
            {
                // Unparsable text such as "12a" is replaced with the last accepted "12", and the
                // caret moves to the end.
                if (!m_bIsNaN)
                {
                    ((TextBox)sender).Text = m_strPreviousText;
                    ((TextBox)sender).SelectionStart = ((TextBox)sender).Text.Length;
                }
            }
        }

        /// <summary>
        /// Any text composition marks an edit as pending commit.
        /// </summary>
        private void OnPreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            m_boInputValue = true;
        }

        /// <summary>
        /// Return and Tab commit the pending value and reformat. Only Return is marked handled, so
        /// Tab still moves focus.
        /// </summary>
        private void OnPreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return || e.Key == Key.Tab)
            {
                if (m_boInputValue)
                    SetValueClipped(m_dbValue);
                m_boInputValue = false;
                Redisplay();
                NumericTextBox_FloatField.Select(NumericTextBox_FloatField.Text.Length, 0);
                if (e.Key == Key.Return)
                {
                    e.Handled = true;
                }
            }
            else
            {
                // Any other key, including the arrow keys, also marks an edit as pending.
                m_boInputValue = true;
            }
        }

        private void OnMouseDblClick(object sender, MouseButtonEventArgs e)
        {
            NumericTextBox_FloatField.SelectAll();
        }

        /// <summary>
        /// Losing focus commits a pending edit. The text is always reformatted, and the caret is
        /// moved to the end.
        /// </summary>
        private void OnFocusLost(object sender, RoutedEventArgs e)
        {
            if (m_boInputValue)
            {
                m_boInputValue = false;
                SetValueClipped(m_dbValue);
            }
            Redisplay();
            NumericTextBox_FloatField.Select(NumericTextBox_FloatField.Text.Length, 0);
        }

        /// <summary>
        /// Selects all only when focus arrives while Tab is held down. Focus from the mouse keeps
        /// the caret where it is.
        /// </summary>
        private void OnGotKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            TextBox tbFocus = e.OriginalSource as TextBox;

            if (tbFocus != null && e.KeyboardDevice.IsKeyDown(Key.Tab))
                tbFocus.SelectAll();
        }

        /// <summary>
        /// Marks the event handled, so it goes no further along its route.
        /// </summary>
        private void TextBox_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            e.Handled = true;
        }

        private void TextBox_MouseMove(object sender, MouseEventArgs e)
        {
            e.Handled = true;
        }

        private void TextBox_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            e.Handled = true;
        }

        /// <summary>
        /// When the control is disabled, brushes set through TextBoxForeground or TextBoxBackground
        /// are swapped for application resources, and they are restored when it is enabled. Colours
        /// that were never set are left as they are.
        /// </summary>
        private void TextBox_IsEnabledChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if (m_FGBrush != null)
            {
                if ((bool)e.NewValue)
                {
                    NumericTextBox_FloatField.Foreground = m_FGBrush;
                }
                else
                {
                    NumericTextBox_FloatField.Foreground = (SolidColorBrush)Application.Current.Resources["InputTextDisabled"];
                }
            }
            if (m_BGBrush != null)
            {
                if ((bool)e.NewValue)
                {
                    NumericTextBox_FloatField.Background = m_BGBrush;
                }
                else
                {
                    NumericTextBox_FloatField.Background = (SolidColorBrush)Application.Current.Resources["InputBackgroundDisabled"];
                }
            }
        }


        private string m_strExtension;
        /// <summary>
        /// The text last accepted by OnTextChanged, used to roll back invalid input.
        /// </summary>
        private string m_strPreviousText;
        /// <summary>
        /// Holds the committed value or the value parsed from the text but not yet committed.
        /// </summary>
        private double m_dbValue;
        /// <summary>
        /// The effective bounds. SetMin and SetMax keep m_dbMin no greater than m_dbMax.
        /// </summary>
        private double m_dbMin;
        private double m_dbMax = 1000000.0;
        private ushort m_usForcedFractalDigits = ForcedFractalDigitsOff;
        /// <summary>
        /// A sentinel meaning no forced digit count. ValueToString then uses m_usFractalDigits.
        /// </summary>
        private const ushort ForcedFractalDigitsOff = 65535;
        /// <summary>
        /// A copy of the Text property, used as the text to restore after NaN input.
        /// </summary>
        private string m_strText;

        /// <summary>
        /// Set while NaN text is being replaced, so the rollback branch in OnTextChanged is
        /// skipped.
        /// </summary>
        private bool m_bIsNaN;
        /// <summary>
        /// True while there is typed input that Return, Tab or focus loss has not yet committed.
        /// </summary>
        private bool m_boInputValue;

        private UnitMgrLib.IUnitManager m_UnitMgr;
        /// <summary>
        /// Digit count from the unit manager, or 2 when no manager is available.
        /// </summary>
        private ushort m_usFractalDigits = 2;
        private Brush m_BGBrush = null;
        private Brush m_FGBrush = null;

    }
}
