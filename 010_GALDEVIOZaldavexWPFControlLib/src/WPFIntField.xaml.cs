using System;
using System.ComponentModel;
using System.Globalization;
using System.Windows.Input;
using System.Windows.Controls;
using System.Windows;
using System.Windows.Media;

namespace GALDEVIO.Zaldavex.WPFControlLib
{
    public partial class WPFIntField : UserControl, INotifyPropertyChanged
    {
        #region Member Variables

        /// <summary>
        /// Last extension displayed in the NumericUpDown control
        /// </summary>
        string m_strExtension = null ;


        /// <summary>
        /// PropertyChanged is required to allow two-way bindings in the parent
        /// dialog box to work correctly. PropertyChanged will be raised every
        /// time the value of this object changes.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;


        /// <summary>
        /// Represents the text displayed in the textbox when the value of this control is changed
        /// </summary> 
        string m_strPreviousText;


        /// <summary>
        /// Current Value
        /// </summary>
        int m_inValue = 0;


        /// <summary>
        /// Represents the Minimum Value allowed for this control
        /// </summary>
        int m_inMin=0 ;


        /// <summary>
        /// Represents the Maximum Value allowed for this control
        /// </summary>
        int m_inMax=1000000 ; 

        /// <summary>
        /// Mirror of the Text dependency property, kept in the callback. A non-empty value replaces
        /// a parsed Int32.MaxValue in the box.
        /// </summary>
        string m_strText="";

        /// <summary>
        /// Set while the textbox shows the text given by Text instead of a number
        /// </summary>
        bool m_bIsNaN = false;

        /// <summary>
        /// Set while the user is entering a value
        /// </summary>
        bool m_boInputValue = false;

        /// <summary>
        /// Foreground brush of the textbox while enabled
        /// </summary>
        Brush m_FGBrush = null;

        /// <summary>
        /// Background brush of the textbox while enabled
        /// </summary>
        Brush m_BGBrush = null;

        #endregion Member Variables

        #region Member Attributes 
        
        /// <summary>
        /// Text property for this control.
        /// </summary>
        /// <returns>
        /// System.String
        /// </returns>
        public string Text {
            get { return (string) GetValue (TextProperty); }
            set { SetValue (TextProperty, value); }
        }

        /// <summary>
        /// Message that is displayed in the WPFField TextBox control.
        /// </summary>
        /// <returns>
        /// Integer
        /// </returns>
        public int Value {
            // While the user types, this can differ from the number in the box. Value changes only
            // when input is committed or set from outside.
            get { return (int) GetValue (ValueProperty); }
            // Values set here are not clamped to Min and Max. Only typed input and SetMin/SetMax
            // clamp.
            set { SetValue (ValueProperty, value); }
        }

        /// <summary>
        /// Specifies the minimum value which be can be represented.
        /// </summary>
        /// <returns>
        /// Integer
        /// </returns>
        public int Min {
            // The getter returns the dependency property, while clamping uses m_inMin. They differ
            // when SetMin limits the value or is called directly, for example Min 150 but m_inMin
            // 100.
            get { return (int) GetValue (MinProperty); }
            set { SetValue (MinProperty, value); }
        }

        /// <summary>
        /// Specifies the maximum value which be can be represented.
        /// </summary>
        /// <returns>
        /// Integer
        /// </returns>
        public int Max {
            get { return (int) GetValue (MaxProperty); }
            set { SetValue (MaxProperty, value); }
        }

        /// <summary>
        /// Get/set if the WPFIntField is read-only or not
        /// </summary>
        /// <returns>
        /// Boolean
        /// </returns>
        public bool IsReadOnly {
            get { return (bool) GetValue (IsReadOnlyProperty); }
            set { SetValue (IsReadOnlyProperty, value); }
        }

        /// <summary>
        /// Gets or sets the minimum width of the numeric text box part
        /// </summary>
        /// <returns>
        /// double
        /// </returns>
        public double TextBoxMinWidth {
            get { return (double) GetValue (TextBoxMinWidthProperty); }
            set { SetValue (TextBoxMinWidthProperty, value); }
        }

        /// <summary>
        /// Gets or sets the width of the numeric text box part
        /// </summary>
        /// <returns>
        /// double
        /// </returns>
        public double TextBoxWidth {
            get { return (double) GetValue (TextBoxWidthProperty); }
            set { SetValue (TextBoxWidthProperty, value); }
        }

        /// <summary>
        /// Gets or sets the background brush for the numeric text box part
        /// </summary>
        /// <returns>
        /// Brush
        /// </returns>
        public Brush TextBoxBackground {
            get { return (Brush) GetValue (TextBoxBackgroundProperty); }
            set { SetValue (TextBoxBackgroundProperty, value); }
        }

        /// <summary>
        /// Gets or sets the foreground brush for the numeric text box part
        /// </summary>
        /// <returns>
        /// Brush
        /// </returns>
        public Brush TextBoxForeground {
            get { return (Brush) GetValue (TextBoxForegroundProperty); }
            set { SetValue (TextBoxForegroundProperty, value); }
        }

        /// <summary>
        /// Gets or sets the measurement unit for the numeric text box part
        /// </summary>
        /// <returns>
        /// string
        /// </returns>
        public string Extension {
            get { return (string) GetValue (ExtensionProperty); }
            set { SetValue (ExtensionProperty, value); }
        }

        /// <summary>
        /// Gets or sets the placeholder for the measurement unit for the numeric text box part
        /// </summary>
        /// <returns>
        /// int
        /// </returns>
        public int ExtensionLength {
            get { return (int) GetValue (ExtensionLengthProperty); }
            set { SetValue (ExtensionLengthProperty, value); }
        }

        /// <summary>
        /// Sets the focus to the textbox and selects its whole content
        /// </summary>
        /// <returns>
        /// bool
        /// </returns>
        public bool SetFocusAndSelectAll {
            // There is no getter, so this can be set or bound one-way only.
            set { SetValue (SetFocusAndSelectAllProperty, value); }
        }

        /// <summary>
        /// Hide "Extension"-part of the WPFNumbericField dependant 
        /// on if it is set or not.
        /// </summary>
        /// <returns>
        /// Visibility
        /// </returns>
        public Visibility ExtensionVisibility {
            get { 
                if (!string.IsNullOrEmpty(Extension)) {
                    // Visible only when the unit text is non-empty.
                    return Visibility.Visible;
                } else {
                    return Visibility.Collapsed;
                }
            }
        }

        /// <summary>
        /// set/get horizontal align of value display
        /// </summary>
        /// <returns>
        /// HorizontalAlignment
        /// </returns>
        public HorizontalAlignment TextAlignment
        {
            // This writes straight into the textbox. It is a plain property, so it cannot be the
            // target of a binding.
            set { NumericTextBox_IntField.HorizontalContentAlignment = value; }
        }

        #endregion Member Attributes

        #region Dependency Property Callback 

        /// <summary>
        /// Handles changes that had been done to a dependency property. In case of a property change
        /// the internal representation should be updated here
        /// </summary>
        /// <param name="obj">
        /// DependencyObject
        /// </param>
        /// <param name="e">
        /// DependencyPropertyChangedEventArgs
        /// </param>
        private static void OnDependencyPropertyChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            if (obj != null)
            {
                // All properties share this callback and are told apart by name. A new property
                // needs its own branch here.
                if (obj is GALDEVIO.Zaldavex.WPFControlLib.WPFIntField)
                {
                    GALDEVIO.Zaldavex.WPFControlLib.WPFIntField userControl = obj as GALDEVIO.Zaldavex.WPFControlLib.WPFIntField;

                    if (e.Property.Name == "Value")
                    {
                        // m_inValue is synced before Redisplay. Writing the text then re-parses it
                        // through OnTextChanged, which also refreshes the revert text.
                        userControl.m_inValue = (int)e.NewValue;
                        userControl.Redisplay();
                        userControl.OnPropertyChanged("Value");
                    }
                    else if (e.Property.Name == "Min")
                    {
                        // The callback fires only on change, so the m_inMin and m_inMax fields
                        // must start equal to the dependency property defaults of 0 and 1000000.
                        userControl.SetMin((int)e.NewValue);
                        userControl.Redisplay();
                        userControl.OnPropertyChanged("Min");
                    }
                    else if (e.Property.Name == "Max")
                    {
                        userControl.SetMax((int)e.NewValue);
                        userControl.Redisplay();
                        userControl.OnPropertyChanged("Max");
                    }
                    else if (e.Property.Name == "IsReadOnly")
                    {
                        userControl.NumericTextBox_IntField.IsReadOnly = (bool)e.NewValue;
                        userControl.OnPropertyChanged("IsReadOnly");
                    }
                    else if (e.Property.Name == "TextBoxMinWidth")
                    {
                        userControl.NumericTextBox_IntField.MinWidth = (double)e.NewValue;
                        userControl.OnPropertyChanged("TextBoxMinWidth");
                    }
                    else if (e.Property.Name == "TextBoxWidth")
                    {
                        double dbNewValue = (double)e.NewValue;

                        // MinWidth takes precedence over Width in WPF layout. For example, with
                        // TextBoxMinWidth 50, a TextBoxWidth of 40 lowers MinWidth to 40.
                        if (userControl.NumericTextBox_IntField.MinWidth > dbNewValue)
                        {
                            userControl.NumericTextBox_IntField.MinWidth = dbNewValue;
                        }

                        userControl.NumericTextBox_IntField.Width = dbNewValue;
                        userControl.OnPropertyChanged("TextBoxWidth");
                    }
                    else if (e.Property.Name == "TextBoxBackground")
                    {
                        userControl.m_BGBrush = (Brush)e.NewValue;
                        userControl.NumericTextBox_IntField.Background = (Brush)e.NewValue;
                        userControl.OnPropertyChanged("TextBoxBackground");
                    }
                    else if (e.Property.Name == "TextBoxForeground")
                    {
                        userControl.m_FGBrush = (Brush)e.NewValue;
                        userControl.NumericTextBox_IntField.Foreground = (Brush)e.NewValue;
                        userControl.OnPropertyChanged("TextBoxForeground");
                    }
                    else if (e.Property.Name == "Extension")
                    {
                        userControl.m_strExtension = (string)e.NewValue;
                        userControl.Redisplay();
                        userControl.OnPropertyChanged("Extension");
                    }
                    else if (e.Property.Name == "ExtensionLength")
                    {
                        int inNewLength = (int)e.NewValue;

                        // A length of 0 hides the label while the column shrinks to zero width.
                        if (inNewLength == 0)
                        {
                            userControl.NumericExtension_IntField.Visibility = Visibility.Hidden;
                        }

                        // Equal MinWidth and MaxWidth pin the unit column. For example, 60 makes
                        // it exactly 60 wide whatever the label holds. Until this property is set,
                        // the column stays Auto, because the default does not raise the callback.
                        userControl.Grid_IntField.ColumnDefinitions[1].MinWidth = inNewLength;
                        userControl.Grid_IntField.ColumnDefinitions[1].MaxWidth = inNewLength;

                        userControl.OnPropertyChanged("ExtensionLength");
                    }
                    else if (e.Property.Name == "SetFocusAndSelectAll")
                    {
                        // The callback fires only when the value changes, so the property must
                        // toggle to move the focus again.
                        userControl.NumericTextBox_IntField.Focus();
                        userControl.NumericTextBox_IntField.SelectAll();

                        userControl.OnPropertyChanged("SetFocusAndSelectAll");
                    }
                    else if (e.Property.Name == "Text")
                    {
                        // Text is only stored here. It appears in the box the next time the box
                        // text parses to Int32.MaxValue.
                        userControl.m_strText = (string)e.NewValue;
                        userControl.OnPropertyChanged("Text");
                    }
                }
            }

        }

        #endregion Dependency Property Callback 

        #region Dependency Properties

        /// <summary>
        /// Identifies the Value dependency property.
        /// </summary>
        public static readonly DependencyProperty ValueProperty = DependencyProperty.Register (
                    "Value", typeof (int), typeof (GALDEVIO.Zaldavex.WPFControlLib.WPFIntField), new UIPropertyMetadata(0, new PropertyChangedCallback(OnDependencyPropertyChanged)
                    )
                );

        /// <summary>
        /// Identifies the Minimum dependency property.
        /// </summary>
        public static readonly DependencyProperty MinProperty = DependencyProperty.Register (
                    "Min", typeof (int), typeof (GALDEVIO.Zaldavex.WPFControlLib.WPFIntField), new UIPropertyMetadata(0, new PropertyChangedCallback(OnDependencyPropertyChanged))
                );

        /// <summary>
        /// Identifies the Maximum dependency property.
        /// </summary>
        public static readonly DependencyProperty MaxProperty = DependencyProperty.Register (
                    "Max", typeof (int), typeof (GALDEVIO.Zaldavex.WPFControlLib.WPFIntField), new UIPropertyMetadata(1000000, new PropertyChangedCallback(OnDependencyPropertyChanged))
                );

        /// <summary>
        /// Identifies the IsReadOnly dependency property.
        /// </summary>
        public static readonly DependencyProperty IsReadOnlyProperty = DependencyProperty.Register (
                    "IsReadOnly", typeof (bool), typeof (GALDEVIO.Zaldavex.WPFControlLib.WPFIntField), new UIPropertyMetadata(false, new PropertyChangedCallback(OnDependencyPropertyChanged))
                );

        /// <summary>
        /// Identifies the TextboxMinWidth dependency property.
        /// </summary>
        public static readonly DependencyProperty TextBoxMinWidthProperty = DependencyProperty.Register (
                    "TextBoxMinWidth", typeof (double), typeof (GALDEVIO.Zaldavex.WPFControlLib.WPFIntField), 
                    new UIPropertyMetadata(25.0, new PropertyChangedCallback(OnDependencyPropertyChanged))
                    );

        /// <summary>
        /// Identifies the TextBoxWidth dependency property.
        /// </summary>
        public static readonly DependencyProperty TextBoxWidthProperty = DependencyProperty.Register (
                    "TextBoxWidth", typeof (double), typeof (GALDEVIO.Zaldavex.WPFControlLib.WPFIntField), 
                    new UIPropertyMetadata(90.0, new PropertyChangedCallback(OnDependencyPropertyChanged))
                    );

        /// <summary>
        /// Identifies the ExtensionWidth dependency property.
        /// </summary>
        public static readonly DependencyProperty ExtensionWidthProperty = DependencyProperty.Register (
                    "ExtensionWidth", typeof (double), typeof (GALDEVIO.Zaldavex.WPFControlLib.WPFIntField), 
                    new UIPropertyMetadata(60.0, new PropertyChangedCallback(OnDependencyPropertyChanged))
                    );

        /// <summary>
        /// Identifies the TextBoxBackground dependency property.
        /// </summary>
        public static readonly DependencyProperty TextBoxBackgroundProperty = DependencyProperty.Register (
                    "TextBoxBackground", typeof(Brush), typeof(GALDEVIO.Zaldavex.WPFControlLib.WPFIntField), 
                    new UIPropertyMetadata(new PropertyChangedCallback(OnDependencyPropertyChanged))
                    );

        /// <summary>
        /// Identifies the TextBoxForeground dependency property.
        /// </summary>
        public static readonly DependencyProperty TextBoxForegroundProperty = DependencyProperty.Register (
                    "TextBoxForeground", typeof(Brush), typeof(GALDEVIO.Zaldavex.WPFControlLib.WPFIntField), 
                    new UIPropertyMetadata(new PropertyChangedCallback(OnDependencyPropertyChanged))
                    );

        /// <summary>
        /// Identifies the Extension dependency property.
        /// </summary>
        public static readonly DependencyProperty ExtensionProperty = DependencyProperty.Register (
                    "Extension", typeof(string), typeof(GALDEVIO.Zaldavex.WPFControlLib.WPFIntField), 
                    new UIPropertyMetadata(null, new PropertyChangedCallback(OnDependencyPropertyChanged))
                    );

        /// <summary>
        /// Identifies the ExtensionLength dependency property.
        /// </summary>
        public static readonly DependencyProperty ExtensionLengthProperty = DependencyProperty.Register (
                    "ExtensionLength", typeof (int), typeof (GALDEVIO.Zaldavex.WPFControlLib.WPFIntField), 
                    new UIPropertyMetadata(60, new PropertyChangedCallback(OnDependencyPropertyChanged))
                    );

        /// <summary>
        /// Identifies the SetFocusAndSelectAll dependency property.
        /// </summary>
        public static readonly DependencyProperty SetFocusAndSelectAllProperty = DependencyProperty.Register (
                    "SetFocusAndSelectAll", typeof (bool), typeof (GALDEVIO.Zaldavex.WPFControlLib.WPFIntField), 
                    new FrameworkPropertyMetadata(new PropertyChangedCallback(OnDependencyPropertyChanged))
                    );

        /// <summary>
        /// Identifies the Text dependency property.
        /// </summary>
        public static readonly DependencyProperty TextProperty = DependencyProperty.Register (
                    "Text", typeof (string), typeof (GALDEVIO.Zaldavex.WPFControlLib.WPFIntField), 
                    new UIPropertyMetadata("", new PropertyChangedCallback(OnDependencyPropertyChanged))
                    );

        #endregion Dependency Properties

        #region Member Methods

        /// <summary>
        /// Constructor to initialize the values of the DependencyProperties to their default values
        /// </summary>
        public WPFIntField()
        {
            // InitializeComponent() - Call is required for initializing XAML objects.
            InitializeComponent();

            // Setting up DataContext
            NumericExtension_IntField.DataContext = this;

            // Redisplay and the tooltip are skipped in the designer.
            if (!DesignerProperties.GetIsInDesignMode(this))
            {
                // Redisplay Content
                Redisplay();

                // Updating Tooltip of TextBox
                UpdateTooltip();
            }

            // Addding Eventhandler to handle further tooltip change,
            // Unfortunately there is no PropertyChanged-Event for Tooltips
            DependencyPropertyDescriptor Dpd = DependencyPropertyDescriptor.FromProperty(
                GALDEVIO.Zaldavex.WPFControlLib.WPFIntField.ToolTipProperty, typeof(System.Windows.Controls.ToolTip));
            if (Dpd != null)
            {
                // The handler copies a later tooltip change on the control onto the textbox.
                Dpd.AddValueChanged(ArionWPIntField, ToolTipChanged);
                // The handler is detached while the control is unloaded and attached again when it is loaded.
                Unloaded += (s, e) => Dpd.RemoveValueChanged(ArionWPIntField, ToolTipChanged);
                Loaded += (s, e) =>
                {
                    Dpd.RemoveValueChanged(ArionWPIntField, ToolTipChanged);
                    Dpd.AddValueChanged(ArionWPIntField, ToolTipChanged);
                    UpdateTooltip();
                };
            }
        }

        /// <summary>
        /// Destructor of Userinterface Element
        /// </summary>
        ~WPFIntField()
        {

        }

        /// <summary>
        /// Method to Set Textbox position to the beginning or select and highlight the text.
        /// </summary>
        public void SetFocusToTextBox(bool u_boSelectAll=false)
        {
            NumericTextBox_IntField.Focus();

            //Select all of the content if wanted
            if (u_boSelectAll) 
            {
                NumericTextBox_IntField.SelectAll();
            } 
            else 
            {
                // This places the caret after the last character instead of selecting the text.
                NumericTextBox_IntField.SelectionStart = NumericTextBox_IntField.Text.Length;
            }
        }

        /// <summary>
        /// Sets the current value, limited to the minimum and maximum values.
        /// Nothing is set if the control is read-only.
        /// </summary>
        /// <param name="u_inVal">New value</param>
        private void SetValueClipped(int u_inVal)
        {
            if (!IsReadOnly)
            {
                // For example, with Min 10 and Max 100, 250 becomes 100 and -5 becomes 10. If the
                // result equals the current Value, no change callback fires.
                SetValue(ValueProperty, Math.Max(
                    Math.Min(u_inVal, m_inMax),
                    m_inMin));
            }
        }

        /// <summary>
        /// Updates the tooltip of of the textbox according to Min and Max
        /// </summary>
        private void UpdateTooltip()
        {
            if (ArionWPIntField.ToolTip == null)
            {
                // With the defaults, this shows "0 ... 1000000". It is rebuilt by SetMin and
                // SetMax whenever the range changes.
                NumericTextBox_IntField.ToolTip = m_inMin.ToString() + " ... " + m_inMax.ToString();
            }
            else
            {
                // A tooltip set on the control itself replaces the range tooltip on the textbox.
                NumericTextBox_IntField.ToolTip = ArionWPIntField.ToolTip;
            }
        }

        /// <summary>
        /// Updates Textbox and Label
        /// </summary>
        private void Redisplay()
        {
            // Redisplay Textbox
            NumericTextBox_IntField.Text = Value.ToString();

            // Redisplay Label if content is set
            if (m_strExtension != null)
            {
                NumericExtension_IntField.Content = m_strExtension ;
            }
        }

        /// <summary>Event handler for when the tooltip changes</summary>
        /// <param name="u_sender">Event sender</param>
        /// <param name="u_e">Event args</param>
        private void ToolTipChanged(object u_sender, EventArgs u_e)
        {
            if (u_sender != null)
            {
                UpdateTooltip();
            }
        }

        #endregion Member Methods

        #region Setter

        /// <summary>
        /// Specifies the minimum value which be can be represented.
        /// </summary>
        /// <param name="u_inMin">New minimum</param>
        public void SetMin(int u_inMin)
        {
            // Min can never exceed the current Max. For example, with Max 100, SetMin(150) stores
            // 100. In XAML, Max must therefore be set before a Min above 1000000, or Min is cut to
            // the old Max.
            m_inMin = Math.Min(u_inMin, m_inMax);
            if (m_inValue < m_inMin)
            {
                // Assigning Value re-enters the Value callback, which updates m_inValue and
                // redisplays before the caller redisplays again.
                Value = m_inMin;
            }
            UpdateTooltip();
        }

        /// <summary>
        /// Specifies the maximum value which be can be represented.
        /// </summary>
        /// <param name="u_inMax">New maximum</param>
        public void SetMax(int u_inMax)
        {
            // Max is never below the current Min. For example, with Min 10, SetMax(5) stores 10.
            m_inMax = Math.Max(u_inMax, m_inMin);
            if (m_inValue > m_inMax)
            {
                Value = m_inMax;
            }
           UpdateTooltip();
        }

        #endregion Setter

        #region Private Event Methods

        #region OnTextChanged()

        /// <summary>
        /// Update Variable m_intValue
        /// </summary>
        /// <param name="sender">
        /// Object
        /// </param>
        /// <param name="e">
        /// TextChangedEventArgs
        /// </param>
        private void OnTextChanged(object sender, TextChangedEventArgs e)
        {
            bool boSuccess = false;

            // An empty box leaves m_inValue unchanged. Committing then re-applies the last parsed
            // value. For example, with Value 42, clearing the box and pressing Enter shows 42
            // again.
            if (string.IsNullOrEmpty(NumericTextBox_IntField.Text))
            {
                m_strPreviousText = "";
                return;
            }

            int inEntry = 0;
            string strText = NumericTextBox_IntField.Text;

            // Allow setting up "-" and "+" as text value
            if (strText == "-" || strText == "+")
            {
                // A lone sign is accepted so a negative number can be typed. inEntry stays 0, so
                // committing "-" stores 0 clamped to the range, for example 5 when Min is 5.
                boSuccess = true;
            }
            else
            {
                // NumberStyles.Integer allows surrounding white space and a leading sign, but not
                // thousands separators or decimals. For example, "1,000" and "12.5" are rejected.
                // Input beyond the int range also fails to parse and is reverted.
                boSuccess = Int32.TryParse(strText, NumberStyles.Integer, CultureInfo.CurrentCulture, out inEntry);
            }

            if (boSuccess)
            {
                // A parsed value of Int32.MaxValue is shown as the Text string, but only while
                // Text is non-empty; m_inValue keeps its last value. Setting the text re-enters
                // this handler, and m_bIsNaN keeps that text from being reverted when it does not
                // parse.
                if (inEntry == Int32.MaxValue && !String.IsNullOrEmpty(m_strText))
                {
                    m_bIsNaN = true;
                    NumericTextBox_IntField.Text = m_strText;
                    return;
                }
                m_bIsNaN = false;
                NumericTextBox_IntField.Text.Trim();
                // This text is restored when the next edit does not parse.
                m_strPreviousText = NumericTextBox_IntField.Text;

                // The typed value is kept unclamped until Enter, Tab or focus loss commits it
                // through SetValueClipped. Until then Value and m_inValue can differ.
                m_inValue = inEntry;

                return;
            }
            else
            {
                if (!m_bIsNaN)
                {
                    // Reverting re-enters this handler with text that parsed before (or is empty),
                    // so the recursion stops after one step. Setting the text moves the caret to
                    // the start, hence the move to the end.
                    NumericTextBox_IntField.Text = m_strPreviousText;
                    NumericTextBox_IntField.SelectionStart = NumericTextBox_IntField.Text.Length;
                }
            }
        }

        #endregion OnTextChanged()

        #region OnPreviewTextInput()
        /// <summary>
        /// Recognizes if the user types text into the textbox.
        /// </summary>
        /// <param name="sender">
        /// Object
        /// </param>
        /// <param name="e">
        /// TextCompositionEventArgs
        /// </param>
        private void OnPreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            m_boInputValue = true;
        }

        #endregion OnPreviewTextInput()

        #region OnPreviewKeyDown()

        /// <summary>
        /// User clicked a key, on Enter finish input
        /// </summary>
        /// <param name="sender">
        /// Object
        /// </param>
        /// <param name="e">
        /// KeyEventArgs
        /// </param>
        private void OnPreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return || e.Key == Key.Tab)
            {
                m_boInputValue = false;
                SetValueClipped(m_inValue);
                // Redisplay is needed even when Value did not change. For example, with Value
                // already 100 and Max 100, typing 250 clamps to 100 and raises no callback, so the
                // box would still show 250.
                Redisplay();

                // The caret goes after the last character with nothing selected.
                NumericTextBox_IntField.Select(NumericTextBox_IntField.Text.Length, 0);
                if (e.Key == Key.Return)
                {
                    // Marking Enter handled keeps it from also activating a default button. Tab
                    // stays unhandled so focus still moves on.
                    e.Handled = true; // prevent the event from triggering the default button too, but don't do it for the tab key 
                }
            }
            else
            {
                // Any other key, including arrow keys, marks input as pending so that focus loss
                // commits it.
                m_boInputValue = true;
            }
        }

        #endregion OnPreviewKeyDown()

        #region OnMouseDblClick()

        /// <summary>
        /// User did a double-click into the textbox part of the control, if will select the whole content of the textbox.
        /// </summary>
        /// <param name="sender">
        /// Object
        /// </param>
        /// <param name="e">
        /// MouseButtonEventArgs
        /// </param>
        private void OnMouseDblClick(object sender, MouseButtonEventArgs e)
        {
            NumericTextBox_IntField.SelectAll();
        }

        #endregion OnMouseDblClick()

        #region OnFocusLost()

        /// <summary>
        /// Focus on WPFIntField, left is left again after using it.
        /// </summary>
        /// <param name="sender">
        /// Object
        /// </param>
        /// <param name="e">
        /// RoutedEventArgs
        /// </param>
        private void OnFocusLost(object sender, RoutedEventArgs e)
        {
            //Only set the value if the user has input it.

            if (m_boInputValue)
            {
                m_boInputValue = false;
                // Without pending input, only the stored Value is redisplayed, so an empty box or
                // a lone sign falls back to it.
                SetValueClipped(m_inValue);
            }

            // Redisplay reads Value, not m_inValue, so text rejected by a read-only control is
            // replaced by the stored value.
            Redisplay();
            NumericTextBox_IntField.Select(NumericTextBox_IntField.Text.Length, 0);
        }

        #endregion OnFocusLost()

        #region OnGotKeyboardFocus()

        /// <summary>
        /// If component is beeing selected by tabs, select all items
        /// </summary>
        /// <param name="sender">
        /// Object
        /// </param>
        /// <param name="e">
        /// KeyboardFocusChangedEventArgs
        /// </param>
        private void OnGotKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            // The handler sits on the control, so the original source is checked to react only
            // when focus lands in the textbox.
            TextBox textBox = e.OriginalSource as TextBox;

            if (textBox != null) 
            {
                // Tab held down means focus arrived by keyboard navigation. Only then is all text
                // selected, so a click keeps its caret position.
                if (e.KeyboardDevice.IsKeyDown(Key.Tab)) 
                {
                    textBox.SelectAll();
                }
            }
            
        }
        #endregion OnGotKeyboardFocus()

        #region OnMouseEvents()
        private void TextBox_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Marking the event handled stops it from reaching handlers on enclosing elements that
            // do not ask for handled events.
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

        private void TextBox_IsEnabledChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // Brushes are swapped only when a custom brush was given. Otherwise the textbox keeps
            // its default styling for both states.
            if(m_FGBrush != null)
            {
                if((bool)e.NewValue)
                {
                    NumericTextBox_IntField.Foreground = m_FGBrush;

                }
                else
                {
                    // Application resources must define InputTextDisabled and
                    // InputBackgroundDisabled as SolidColorBrush, or the cast fails.
                    NumericTextBox_IntField.Foreground = (SolidColorBrush)Application.Current.Resources["InputTextDisabled"];
                }
            }
            if(m_BGBrush != null)
            {
                if((bool)e.NewValue)
                {
                    NumericTextBox_IntField.Background = m_BGBrush;
                }
                else
                {
                    NumericTextBox_IntField.Background = (SolidColorBrush)Application.Current.Resources["InputBackgroundDisabled"];
                }
            }
        }
        #endregion
        #endregion Private Event Methods

        #region PropertyChanged

        /// <summary>
        /// Raises PropertyChanged for the passed in property name
        /// </summary>
        /// <param name="property">
        /// Name of the changed property
        /// </param>
        protected void OnPropertyChanged(string property)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(property));
            }
        }

        #endregion PropertyChanged
        }
    }
