using System;
using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Globalization;
using System.Resources;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Automation;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Controls.Primitives;
using System.Windows.Automation.Peers;

namespace GALDEVIO.Zaldavex.WPFControlLib
{
    /// <summary>
    /// Interaction logic for WPFHexField.xaml
    /// </summary>
    public partial class WPFHexField : UserControl, INotifyPropertyChanged
    {
        #region Dependency Property Definitions

        public static readonly DependencyProperty ValueProperty =
            DependencyProperty.Register("Value", typeof(int), typeof(WPFHexField), new UIPropertyMetadata(0, OnDependencyPropertyChanged));

        /// <summary>
        /// -1 means hex is shown with as few digits as the value needs.
        /// </summary>
        public static readonly DependencyProperty HEXDigitsProperty =
            DependencyProperty.Register("HEXDigits", typeof(int), typeof(WPFHexField), new UIPropertyMetadata(-1, OnDependencyPropertyChanged));

        public static readonly DependencyProperty IsReadOnlyProperty =
            DependencyProperty.Register("IsReadOnly", typeof(bool), typeof(WPFHexField), new UIPropertyMetadata(false, OnDependencyPropertyChanged));

        public static readonly DependencyProperty TextBoxMinWidthProperty =
            DependencyProperty.Register("TextBoxMinWidth", typeof(double), typeof(WPFHexField), new UIPropertyMetadata(25.0, OnDependencyPropertyChanged));

        public static readonly DependencyProperty TextBoxWidthProperty =
            DependencyProperty.Register("TextBoxWidth", typeof(double), typeof(WPFHexField), new UIPropertyMetadata(90.0, OnDependencyPropertyChanged));

        public static readonly DependencyProperty ExtensionLengthProperty =
            DependencyProperty.Register("ExtensionLength", typeof(int), typeof(WPFHexField), new UIPropertyMetadata(60, OnDependencyPropertyChanged));

        public static readonly DependencyProperty TextBoxBackgroundProperty =
            DependencyProperty.Register("TextBoxBackground", typeof(Brush), typeof(WPFHexField), new UIPropertyMetadata(null, OnDependencyPropertyChanged));

        public static readonly DependencyProperty TextBoxForegroundProperty =
            DependencyProperty.Register("TextBoxForeground", typeof(Brush), typeof(WPFHexField), new UIPropertyMetadata(null, OnDependencyPropertyChanged));

        public static readonly DependencyProperty SetFocusAndSelectAllProperty =
            DependencyProperty.Register("SetFocusAndSelectAll", typeof(bool), typeof(WPFHexField), new FrameworkPropertyMetadata(OnDependencyPropertyChanged));

        /// <summary>
        /// Only mirrored into m_strText, which serves as the replacement text in OnTextChanged.
        /// </summary>
        public static readonly DependencyProperty TextProperty =
            DependencyProperty.Register("Text", typeof(string), typeof(WPFHexField), new UIPropertyMetadata("", OnDependencyPropertyChanged));

        #endregion

        #region Properties

        public int Value
        {
            get
            {
                return (int)GetValue(ValueProperty);
            }

            set
            {
                // m_inValue also tracks each parsed keystroke, so it can differ from Value while
                // input is unconfirmed.
                if (m_inValue != value)
                {
                    m_inValue = value;
                    SetValue(ValueProperty, m_inValue);
                }
            }
        }

        private int m_inValue;

        public int HEXDigits
        {
            get
            {
                return (int)this.GetValue(HEXDigitsProperty); ;
            }

            set
            {
                SetValue(HEXDigitsProperty, value);
            }
        }

        public bool IsReadOnly
        {
            get
            {
                return (bool)GetValue(IsReadOnlyProperty);
            }

            set
            {
                SetValue(IsReadOnlyProperty, value);
            }
        }

        public double TextBoxMinWidth
        {
            get
            {
                return (double)GetValue(TextBoxMinWidthProperty);
            }

            set
            {
                SetValue(TextBoxMinWidthProperty, value);
            }
        }

        public double TextBoxWidth
        {
            get
            {
                return (double)GetValue(TextBoxWidthProperty);
            }

            set
            {
                SetValue(TextBoxWidthProperty, value);
            }
        }

        public int ExtensionLength
        {
            get
            {
                return (int)GetValue(ExtensionLengthProperty);
            }

            set
            {
                SetValue(ExtensionLengthProperty, value);
            }
        }

        public Brush TextBoxBackground
        {
            get
            {
                return (Brush)GetValue(TextBoxBackgroundProperty);
            }

            set
            {
                SetValue(TextBoxBackgroundProperty, value);
            }
        }

        public Brush TextBoxForeground
        {
            get
            {
                return (Brush)GetValue(TextBoxForegroundProperty);
            }

            set
            {
                SetValue(TextBoxForegroundProperty, value);
            }
        }

        public bool SetFocusAndSelectAll
        {
            set
            {
                SetValue(SetFocusAndSelectAllProperty, value);
            }
        }

        public string Text
        {
            get
            {
                return (string)GetValue(TextProperty);
            }

            set
            {
                SetValue(TextProperty, value);
            }
        }

        public bool IsHexInput
        {
            get
            {
                return m_boHexInput;
            }
        }

        /// <summary>
        /// Affects only the TextBox. The hex/decimal label stays clickable.
        /// </summary>
        public bool IsTextBoxEnabled
        {
            get
            {
                return NumericTextBox_HexField.IsEnabled;
            }

            set
            {
                NumericTextBox_HexField.IsEnabled = value;
            }
        }

        #endregion

        #region Internal Properties

        private string m_strPreviousText;
        private string m_strText;
        private bool m_bIsNaN = false;

        /// <summary>
        /// Set by typing or keys; focus loss confirms m_inValue only while this is true.
        /// </summary>
        private bool m_boInputValue = false;
        /// <summary>
        /// The field starts in hex mode, so the constructor shows "0x0".
        /// </summary>
        private bool m_boHexInput = true;

        private Brush m_FGBrush;
        private Brush m_BGBrush;

        #endregion

        #region Methods

        /// <summary>
        /// Constructor to use when XAML loaded
        /// </summary>
        public WPFHexField()
        {
            this.InitializeComponent();

            this.NumericTextBox_HexField.DataContext = this;
            // Skipped in the designer so no text handling runs there.
            if (!DesignerProperties.GetIsInDesignMode(this))
                Redisplay();
        }

        ~WPFHexField()
        {
        }

        /// <summary>
        /// Mix-in method to combine dependency properties and set their associated variables
        /// </summary>
        /// <param name="obj">Dependency Object: which Dependency Property</param>
        /// <param name="e">Dependency Property Changed Event Arguments: Changed Property</param>
        private static void OnDependencyPropertyChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            if (obj != null && obj is WPFHexField)
            {
                WPFHexField numericFld = obj as WPFHexField;

                // Dispatch is by the registered name strings, so these must match the names passed
                // to Register.
                if (e.Property.Name == "Value")
                {
                    // Keeps m_inValue in step when Value is set by binding or SetValue, which
                    // bypass the CLR setter.
                    numericFld.m_inValue = (int)e.NewValue;
                    numericFld.Redisplay();
                    numericFld.OnPropertyChanged("Value");
                }
                else if (e.Property.Name == "HEXDigits")
                {
                    numericFld.Redisplay();
                }
                else if (e.Property.Name == "IsReadOnly")
                {
                    numericFld.NumericTextBox_HexField.IsReadOnly = (bool)e.NewValue;
                    numericFld.OnPropertyChanged("IsReadOnly");
                }
                else if (e.Property.Name == "TextBoxMinWidth")
                {
                    numericFld.NumericTextBox_HexField.MinWidth = (double)e.NewValue;
                    numericFld.OnPropertyChanged("TextBoxMinWidth");
                }
                else if (e.Property.Name == "TextBoxWidth")
                {
                    double newWidth = (double)e.NewValue;
                    // MinWidth wins over Width in WPF layout, so it is lowered first or a smaller
                    // width would not take effect.
                    if (numericFld.NumericTextBox_HexField.MinWidth > newWidth)
                        numericFld.NumericTextBox_HexField.MinWidth = newWidth;

                    numericFld.NumericTextBox_HexField.Width = newWidth;
                    numericFld.OnPropertyChanged("TextBoxWidth");
                }
                else if (e.Property.Name == "ExtensionLength")
                {
                    int newExtensionLength = (int)e.NewValue;
                    if (newExtensionLength == 0)
                        numericFld.NumericExtension_HexField.Visibility = Visibility.Hidden;

                    // Equal min and max pin the label column to exactly this width. 0 also
                    // collapses the column.
                    numericFld.Grid_IntField.ColumnDefinitions[1].MinWidth = newExtensionLength;
                    numericFld.Grid_IntField.ColumnDefinitions[1].MaxWidth = newExtensionLength;
                    numericFld.OnPropertyChanged("ExtensionLength");
                }
                else if (e.Property.Name == "TextBoxBackground")
                {
                    // Kept so TextBox_IsEnabledChanged can restore the custom brush after a
                    // disabled spell.
                    numericFld.m_BGBrush = (Brush)e.NewValue;
                    numericFld.NumericTextBox_HexField.Background = (Brush)e.NewValue;
                    numericFld.OnPropertyChanged("TextBoxBackground");
                }
                else if (e.Property.Name == "TextBoxForeground")
                {
                    numericFld.m_FGBrush = (Brush)e.NewValue;
                    numericFld.NumericTextBox_HexField.Foreground = (Brush)e.NewValue;
                    numericFld.OnPropertyChanged("TextBoxForeground");
                }
                else if (e.Property.Name == "SetFocusAndSelectAll")
                {
                    // Any change of the value, true to false as well, focuses and selects all.
                    // Setting the same value twice fires only once.
                    numericFld.NumericTextBox_HexField.Focus();
                    numericFld.NumericTextBox_HexField.SelectAll();
                    numericFld.OnPropertyChanged("SetFocusAndSelectAll");
                }
                else if (e.Property.Name == "Text")
                {
                    numericFld.m_strText = (string)e.NewValue;
                    numericFld.OnPropertyChanged("Text");
                }
            }
        }

        /// <summary>
        /// Confirms the given value into the Value property, unless the field is read-only
        /// </summary>
        /// <param name="u_inVal">Int: value to confirm</param>
        /// <param name="u_boIsHex">Bool: whether or not the input was HEX</param>
        private void SetValue(int u_inVal, bool u_boIsHex)
        {
            // A read-only field ignores the confirm. The following Redisplay puts the stored value
            // back in the box.
            if (!IsReadOnly)
                SetValue(ValueProperty, u_inVal);
        }

        /// <summary>
        /// Writes the current value into the textbox in HEX or integer format
        /// </summary>
        private void Redisplay()
        {
            if (IsHexInput)
            {
                string strFormat = "X";
                // -1 means no padding. A digit count smaller than the value needs does not
                // truncate: X2 of 0x1234 still gives "1234".
                if (HEXDigits != -1)
                    strFormat = string.Format("X{0}", HEXDigits);

                // Assigning Text re-enters OnTextChanged, which parses the new text and resets
                // m_inValue and m_strPreviousText to match Value. Example: Value 255 gives "0xFF"
                // with HEXDigits -1 and "0x00FF" with HEXDigits 4. Value -1 gives "0xFFFFFFFF",
                // which parses back to -1.
                NumericTextBox_HexField.Text = "0x" + Value.ToString(strFormat);
            }
            else
            {
                NumericTextBox_HexField.Text = Value.ToString();
            }
        }
        #endregion

        #region Public Methods
        /// <summary>
        /// Method to set the focus to the user's input box
        /// </summary>
        /// <param name="u_boSelectAll">Bool: whether or not to select all content in the box</param>
        public void SetFocusToTextBox(bool u_boSelectAll = false)
        {
            this.NumericTextBox_HexField.Focus();
            if (u_boSelectAll)
                this.NumericTextBox_HexField.SelectAll();
            else
                this.NumericTextBox_HexField.SelectionStart = this.NumericTextBox_HexField.Text.Length;
        }
        #endregion

        #region Event Callbacks
        #region Textbox Callbacks

        /// <summary>
        /// Callback to handle TextChanged events within the textbox - determines validity of input and sets preconditions for when the input is confirmed
        /// </summary>
        /// <param name="sender">Object: sender of the event - TextBox</param>
        /// <param name="e">TextChanged Event Arguments</param>
        private void OnTextChanged(object sender, TextChangedEventArgs e)
        {
            // Textbox is empty
            if (string.IsNullOrEmpty(((TextBox)sender).Text))
            {
                // m_inValue keeps the last parsed value. Example: deleting "12" down to "" leaves
                // 1 pending, so confirming an emptied box stores 1 and Redisplay refills the text.
                m_strPreviousText = "";
                return;
            }

            // Parse the number
            bool boCheck = false;
            int inCheck = 0;
            string strCheck = ((TextBox)sender).Text;

            // Special cases for starting typing a negative/positive number ('-' first key)
            if (strCheck == "-" || strCheck == "+")
                boCheck = true;

            // Hex
            else if (m_boHexInput)
            {
                string strConvertCheck = CheckFormat(strCheck, m_boHexInput);
                if (!string.IsNullOrEmpty(strConvertCheck))
                    boCheck = Int32.TryParse(strConvertCheck, NumberStyles.HexNumber, CultureInfo.CurrentCulture, out inCheck);
                else
                    boCheck = true;
            }

            // Int
            else
            {
                // Integer style allows surrounding whitespace and a leading sign. Overflow beyond
                // the int range fails and reverts the text.
                boCheck = Int32.TryParse(strCheck, NumberStyles.Integer, CultureInfo.CurrentCulture, out inCheck);
            }

            // Parsed successfully - set appropriately
            if (boCheck)
            {
                // Ignore NaNs
                if ((inCheck == int.MaxValue) && !(string.IsNullOrEmpty(m_strText)))
                {
                    // Assigning Text re-enters this handler. The flag stops that nested call from
                    // reverting to m_strPreviousText if Text itself does not parse.
                    m_bIsNaN = true;
                    ((TextBox)sender).Text = m_strText;
                    return;
                }

                m_bIsNaN = false;

                ((TextBox)sender).Text.Trim();
                // This is the last good text, used when a later edit fails to parse.
                m_strPreviousText = ((TextBox)sender).Text;
                m_inValue = inCheck;
            }

                // Can't parse
            else
            {
                // Reverts to the last good text and puts the caret at the end. The assignment
                // re-enters this handler with that text.
                if (!m_bIsNaN)
                {
                    ((TextBox)sender).Text = m_strPreviousText;
                    ((TextBox)sender).SelectionStart = ((TextBox)sender).Text.Length;
                }
            }

        }

        /// <summary>
        /// Callback for actions on the textbox that will enter text
        /// </summary>
        /// <param name="sender">Object: sender of the event - TextBox</param>
        /// <param name="e">PreviewTextInput Event Arguments</param>
        private void OnPreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            m_boInputValue = true;
        }

        /// <summary>
        /// Callback for any actions on the textbox that will confirm/finalize text
        /// </summary>
        /// <param name="sender">Object: sender of the event - TextBox</param>
        /// <param name="e">PreviewKeyDown Event Arguments</param>
        private void OnPreviewKeyDown(object sender, KeyEventArgs e)
        {
            // Enter/Return key confirms the input
            if (e.Key == Key.Return || e.Key == Key.Tab)
            {
                // Return and Tab store the pending value and rewrite the text in canonical form.
                // Clearing the flag means the focus loss that Tab causes only redisplays.
                m_boInputValue = false;
                SetValue(m_inValue, IsHexInput);
                Redisplay();
                NumericTextBox_HexField.Select(NumericTextBox_HexField.Text.Length, 0);
                // Return is consumed here. Tab is left unhandled so focus still moves on.
                if(e.Key == Key.Return)
                    e.Handled = true;
            }
            else
            {
                // Every other key, including arrows and modifiers, marks input pending. Leaving
                // the box afterwards confirms m_inValue.
                m_boInputValue = true;
            }
        }

        /// <summary>
        /// Callback for double-click on textbox to highlight the value quickly
        /// </summary>
        /// <param name="sender">Object: sender of the event - TextBox</param>
        /// <param name="e">MouseDoubleClick Event Arguments</param>
        private void OnMouseDblClick(object sender, MouseButtonEventArgs e)
        {
            NumericTextBox_HexField.SelectAll();
        }

        /// <summary>
        /// Callback for when the textbox loses focus - confirms the input as last known valid content
        /// </summary>
        /// <param name="sender">Object: sender of the event - TextBox</param>
        /// <param name="e">LostFocus Event Arguments</param>
        private void OnFocusLost(object sender, RoutedEventArgs e)
        {
            // Without pending input the stored Value is left alone. The text is still rebuilt from
            // it.
            if (m_boInputValue)
            {
                m_boInputValue = false;
                SetValue(m_inValue, IsHexInput);
            }
            // Normalises the shown text, e.g. "ff" becomes "0xFF".
            Redisplay();
            NumericTextBox_HexField.Select(NumericTextBox_HexField.Text.Length, 0);
        }

        /// <summary>
        /// Callback for when the textbox gains keyboard focus - select all if gaining focus via shift+tab
        /// </summary>
        /// <param name="sender">Object: sender of the event - (default: UIElement)</param>
        /// <param name="e">GotKeyboardFocus Event Arguments</param>
        private void OnGotKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            TextBox tbFocus = e.OriginalSource as TextBox;
            if (tbFocus != null)
            {
                // Tab, with or without Shift, entering the box selects all. Focus gained by other
                // means leaves the selection alone.
                if (e.KeyboardDevice.IsKeyDown(Key.Tab))
                {
                    tbFocus.SelectAll();
                }
            }
        }
        #endregion

        /// <summary>
        /// Callback to ignore left click down on Textbox
        /// </summary>
        /// <param name="sender">Objects: sender of the event</param>
        /// <param name="e">MouseLeftButtonDown - ignored</param>
        private void TextBox_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Marks the bubbling mouse event handled so it travels no further up to parent
            // elements.
            e.Handled = true;
        }

        /// <summary>
        /// Callback to ignore mouse drag on Textbox
        /// </summary>
        /// <param name="sender">Objects: sender of the event</param>
        /// <param name="e">MouseMove - ignored</param>
        private void TextBox_MouseMove(object sender, MouseEventArgs e)
        {
            e.Handled = true;
        }

        /// <summary>
        /// Callback to ignore left click up on Textbox
        /// </summary>
        /// <param name="sender">Objects: sender of the event</param>
        /// <param name="e">MouseLeftButtonUp - ignored</param>
        private void TextBox_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            e.Handled = true;
        }

        /// <summary>
        /// Callback to handle toggle between HEX/Integer display - re-sets the display accordingly and confirms the value
        /// </summary>
        /// <param name="sender">Objects: sender of the event</param>
        /// <param name="e">MouseLeftButtonUp - ignored</param>
        private void OnToggleHex(object sender, MouseButtonEventArgs e)
        {
            // Only the display mode changes. Redisplay rebuilds the text from Value and the
            // re-parse resets m_inValue, so unconfirmed typing is dropped.
            m_boHexInput = !m_boHexInput;
            Redisplay();
            NumericTextBox_HexField.Select(NumericTextBox_HexField.Text.Length, 0);
            OnPropertyChanged("IsHexInput");
        }

        private void TextBox_IsEnabledChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // FG Color
            if (m_FGBrush != null)
            {
                // Swapped only when a custom brush was set. Otherwise the TextBox keeps its own
                // disabled look. The resource must be a SolidColorBrush or absent.
                if ((bool)e.NewValue)
                    NumericTextBox_HexField.Foreground = m_FGBrush;
                else
                    NumericTextBox_HexField.Foreground = (SolidColorBrush)Application.Current.Resources["InputTextDisabled"];
            }

            // BG Color
            if (m_BGBrush != null)
            {
                if ((bool)e.NewValue)
                    NumericTextBox_HexField.Background = m_BGBrush;
                else
                    NumericTextBox_HexField.Background = (SolidColorBrush)Application.Current.Resources["InputBackgroundDisabled"];
            }
        }
        #endregion
        #region Specific Utilities
        /// <summary>
        /// Checks the input to be sure there aren't any oddities in the string - HEX input, strips off '0x' before parsing
        /// </summary>
        /// <param name="u_strCheck">String: input to check for proper format</param>
        /// <param name="u_boHexInput">Boolean: whether or not the format is HEX</param>
        /// <returns>String: corrected input string</returns>
        private string CheckFormat(string u_strCheck, bool u_boHexInput)
        {
            string strReturn = u_strCheck;

            // HEX input - strip off the beginning '0x', if it exists, return result
            if (u_boHexInput)
            {
                // Only a lowercase "0x" is stripped. "0X" then fails to parse and is reverted.
                // Text without any prefix parses as plain hex digits.
                if (!String.IsNullOrEmpty(strReturn) && strReturn.StartsWith("0x"))
                {
                    return strReturn.Substring(2);
                }
            }
            return strReturn;
        }

        #endregion
        #region Callbacks

        #region PropertyChangedEventHandler Callback
        public event PropertyChangedEventHandler PropertyChanged;
        protected void OnPropertyChanged(string property)
        {
            // Copied to a local so a handler removed between check and call cannot cause a null
            // call.
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(property));
            }
        }
        #endregion

        #endregion
    }
}
