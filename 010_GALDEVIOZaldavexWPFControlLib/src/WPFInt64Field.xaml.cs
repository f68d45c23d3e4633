/*
 * A numeric entry control that edits a nullable 64-bit integer in a text box, with an optional
 * label shown beside it. Every dependency property change goes through one static callback. That
 * callback copies the new value into private fields or onto the child elements, then raises
 * PropertyChanged. While the user types, OnTextChanged keeps only parseable text and holds the
 * parsed number in m_inValue without touching Value. Pressing Return or Tab, or losing focus after
 * an edit, commits that number through SetValueClipped, which clamps it to m_inMin..m_inMax.
 * SetMin and SetMax keep the range ordered and pull the value inside it.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;

namespace GALDEVIO.Zaldavex.WPFControlLib
{
  /// <summary>
  /// Interaction logic for WPFInt64Field.xaml
  /// </summary>
  public partial class WPFInt64Field : UserControl, INotifyPropertyChanged
  {
    /// <summary>
    /// Raised by OnPropertyChanged with the dependency property's name after the static callback
    /// has applied each change.
    /// </summary>
    public event PropertyChangedEventHandler PropertyChanged;

    /// <summary>
    /// Defaults to 0. A null value is allowed: the callback then sets m_inValue to 0, while
    /// Redisplay shows an empty box because a null nullable formats as an empty string.
    /// </summary>
    public static readonly DependencyProperty ValueProperty = DependencyProperty.Register
      (
        "Value",
        typeof(long?),
        typeof(WPFInt64Field),
        new UIPropertyMetadata(0L, new PropertyChangedCallback(OnDependencyPropertyChanged))
      );

    /// <summary>
    /// The default of 0 does not run the callback, so m_inMin starts at the same 0 to agree with
    /// it; later changes go through SetMin.
    /// </summary>
    public static readonly DependencyProperty MinProperty = DependencyProperty.Register
      (
        "Min",
        typeof(long?),
        typeof(WPFInt64Field),
        new UIPropertyMetadata(0L, new PropertyChangedCallback(OnDependencyPropertyChanged))
      );


    /// <summary>
    /// The default of 1000000 does not run the callback, so m_inMax is initialised to the same
    /// number; later changes go through SetMax.
    /// </summary>
    public static readonly DependencyProperty MaxProperty = DependencyProperty.Register
      (
        "Max",
        typeof(long?),
        typeof(WPFInt64Field),
        new UIPropertyMetadata(1000000L, new PropertyChangedCallback(OnDependencyPropertyChanged))
      );

    /// <summary>
    /// Copied onto the text box by the callback; SetValueClipped also refuses to write Value while
    /// this is true.
    /// </summary>
    public static readonly DependencyProperty IsReadOnlyProperty = DependencyProperty.Register
      (
        "IsReadOnly",
        typeof(bool),
        typeof(WPFInt64Field),
        new UIPropertyMetadata(false, new PropertyChangedCallback(OnDependencyPropertyChanged))
      );

    public static readonly DependencyProperty TextBoxMinWidthProperty = DependencyProperty.Register
      (
        "TextBoxMinWidth",
        typeof(double),
        typeof(WPFInt64Field),
        new UIPropertyMetadata(25.0, new PropertyChangedCallback(OnDependencyPropertyChanged))
      );

    /// <summary>
    /// The callback lowers the text box MinWidth when it exceeds the new width, so the width can
    /// actually take effect.
    /// </summary>
    public static readonly DependencyProperty TextBoxWidthProperty = DependencyProperty.Register
      (
        "TextBoxWidth",
        typeof(double),
        typeof(WPFInt64Field),
        new UIPropertyMetadata(90.0, new PropertyChangedCallback(OnDependencyPropertyChanged))
      );

    public static readonly DependencyProperty ExtensionWidthProperty = DependencyProperty.Register
      (
        "ExtensionWidth",
        typeof(double),
        typeof(WPFInt64Field),
        new UIPropertyMetadata(60.0, new PropertyChangedCallback(OnDependencyPropertyChanged))
      );

    /// <summary>
    /// No default; the callback stores the brush in m_BGBrush so TextBox_IsEnabledChanged can
    /// restore it after the box is re-enabled.
    /// </summary>
    public static readonly DependencyProperty TextBoxBackgroundProperty = DependencyProperty.Register
      (
        "TextBoxBackground",
        typeof(Brush),
        typeof(WPFInt64Field),
        new UIPropertyMetadata(new PropertyChangedCallback(OnDependencyPropertyChanged))
      );

    public static readonly DependencyProperty TextBoxForegroundProperty = DependencyProperty.Register
      (
        "TextBoxForeground",
        typeof(Brush),
        typeof(WPFInt64Field),
        new UIPropertyMetadata(new PropertyChangedCallback(OnDependencyPropertyChanged))
      );

    /// <summary>
    /// Text for the label beside the box; also drives ExtensionVisibility.
    /// </summary>
    public static readonly DependencyProperty ExtensionProperty = DependencyProperty.Register
      (
        "Extension",
        typeof(string),
        typeof(WPFInt64Field),
        new UIPropertyMetadata(null, new PropertyChangedCallback(OnDependencyPropertyChanged))
      );

    /// <summary>
    /// The callback fixes the width of grid column 1 to this number of pixels, and a value of 0
    /// hides the label.
    /// </summary>
    public static readonly DependencyProperty ExtensionLengthProperty = DependencyProperty.Register
      (
        "ExtensionLength",
        typeof(int),
        typeof(WPFInt64Field),
        new UIPropertyMetadata(60, new PropertyChangedCallback(OnDependencyPropertyChanged))
      );

    /// <summary>
    /// The callback runs only when the stored bool actually changes, so each toggle focuses the box
    /// and selects all; writing the same value twice does nothing.
    /// </summary>
    public static readonly DependencyProperty SetFocusAndSelectAllProperty = DependencyProperty.Register
      (
        "SetFocusAndSelectAll",
        typeof(bool),
        typeof(WPFInt64Field),
        new FrameworkPropertyMetadata(new PropertyChangedCallback(OnDependencyPropertyChanged))
      );

    /// <summary>
    /// Mirrored into m_strText, which OnTextChanged uses as the text to put back when the box
    /// parses to Int64.MaxValue.
    /// </summary>
    public static readonly DependencyProperty TextProperty = DependencyProperty.Register
      (
        "Text",
        typeof(string),
        typeof(WPFInt64Field),
        new UIPropertyMetadata("", new PropertyChangedCallback(OnDependencyPropertyChanged))
      );

    private string m_strExtension;
    /// <summary>
    /// Last text that parsed, or a lone sign, or empty; a failed parse puts this text back into the
    /// box.
    /// </summary>
    private string m_strPreviousText;
    /// <summary>
    /// Pending number parsed from the box, or the last Value; it is what a commit passes to
    /// SetValueClipped.
    /// </summary>
    private long m_inValue;
    private long m_inMin;
    /// <summary>
    /// Must match the Max default because defaults never run the callback.
    /// </summary>
    private long m_inMax = 1000000;
    private string m_strText;
    /// <summary>
    /// Set when Int64.MaxValue text was replaced by m_strText; while set, a failed parse is left in
    /// the box instead of being reverted.
    /// </summary>
    private bool m_bIsNaN;
    /// <summary>
    /// True when keys or text have arrived since the last commit, so OnFocusLost knows whether to
    /// commit m_inValue.
    /// </summary>
    private bool m_boInputValue;

    /// <summary>
    /// Brushes set through TextBoxBackground and TextBoxForeground, kept so they can be restored
    /// after the disabled colours.
    /// </summary>
    private Brush m_BGBrush;
    private Brush m_FGBrush;

    /*=====================================================================================*/
    /*=== Constructor =====================================================================*/
    /*=====================================================================================*/
    public WPFInt64Field()
    {
      // The named child elements exist only after InitializeComponent, so it must come before any
      // use of them.
      InitializeComponent();
      // Bindings on the label resolve against this control's own properties.
      NumericExtension_IntField.DataContext = this;

      if (!DesignerProperties.GetIsInDesignMode(this))
      {
        // Shows the current Value at start-up, because the defaults never ran the callback that
        // would otherwise do it.
        Redisplay();

        UpdateTooltip();
      }
      // Forwards later changes of this control's ToolTip to the text box while the control is loaded.
      Loaded += (s, e) =>
      {
        DependencyPropertyDescriptor desc = DependencyPropertyDescriptor.FromProperty(ToolTipProperty, typeof(ToolTip));
        if (desc != null)
        {
          // Removing before adding stops repeated Loaded events from registering ToolTipChanged
          // more than once.
          desc.RemoveValueChanged(ZaldavexWPInt64Field, new EventHandler(ToolTipChanged));
          desc.AddValueChanged(ZaldavexWPInt64Field, new EventHandler(ToolTipChanged));
          UpdateTooltip();
        }
      };
      Unloaded += (s, e) =>
      {
        DependencyPropertyDescriptor desc = DependencyPropertyDescriptor.FromProperty(ToolTipProperty, typeof(ToolTip));
        if (desc != null)
        {
          // Detached on unload so tooltip changes on an unloaded control no longer reach
          // ToolTipChanged.
          desc.RemoveValueChanged(ZaldavexWPInt64Field, new EventHandler(ToolTipChanged));
        }
      };
    }

    ~WPFInt64Field()
    {
    }

    /*=====================================================================================*/
    /*=== Properties ======================================================================*/
    /*=====================================================================================*/
    public long? Value
    {
      set { SetValue(ValueProperty, value); }
      get { return (long?)GetValue(ValueProperty); }
    }

    public long? Min
    {
      set { SetValue(MinProperty, value); }
      get { return (long?)GetValue(MinProperty); }
    }

    public long? Max
    {
      set { SetValue(MaxProperty, value); }
      get { return (long?)GetValue(MaxProperty); }
    }

    public bool IsReadOnly
    {
      set { SetValue(IsReadOnlyProperty, value); }
      get { return (bool)GetValue(IsReadOnlyProperty); }
    }

    public double TextBoxMinWidth
    {
      set { SetValue(TextBoxMinWidthProperty, value); }
      get { return (double)GetValue(TextBoxMinWidthProperty); }
    }

    public double TextBoxWidth
    {
      set { SetValue(TextBoxWidthProperty, value); }
      get { return (double)GetValue(TextBoxWidthProperty); }
    }

    public Brush TextBoxBackground
    {
      set { SetValue(TextBoxBackgroundProperty, value); }
      get { return (Brush)GetValue(TextBoxBackgroundProperty); }
    }

    public Brush TextBoxForeground
    {
      set { SetValue(TextBoxForegroundProperty, value); }
      get { return (Brush)GetValue(TextBoxForegroundProperty); }
    }

    public string Extension
    {
      set { SetValue(ExtensionProperty, value); }
      get { return (string)GetValue(ExtensionProperty); }
    }

    public int ExtensionLength
    {
      set { SetValue(ExtensionLengthProperty, value); }
      get { return (int)GetValue(ExtensionLengthProperty); }
    }

    public bool SetFocusAndSelectAll
    {
      // Write-only: it only triggers the focus action in the callback.
      set { SetValue(SetFocusAndSelectAllProperty, value); }
    }

    public string Text
    {
      set { SetValue(TextProperty, value); }
      get { return (string)GetValue(TextProperty); }
    }

    public Visibility ExtensionVisibility
    {
      get
      {
        // Visible for any non-empty Extension, Collapsed for null or empty.
        if (!string.IsNullOrEmpty(this.Extension))
        {
          return Visibility.Visible;
        }
        else
        {
          return Visibility.Collapsed;
        }
      }
    }

    /*=====================================================================================*/
    /*=== SetValueClipped =================================================================*/
    /*=====================================================================================*/
    private void SetValueClipped(long u_inVal)
    {
      if(!IsReadOnly)
      {
        // Clamps to the field range. With Min 0 and Max 100, 250 becomes Min(250,100)=100, then
        // Max(100,0)=100; -5 becomes Min(-5,100)=-5, then Max(-5,0)=0. Writing Value runs the
        // callback, which redisplays the text.
        SetValue(ValueProperty, Math.Max(Math.Min(u_inVal, m_inMax), m_inMin));
      }
    }

    /*=====================================================================================*/
    /*=== UpdateTooltip ===================================================================*/
    /*=====================================================================================*/
    private void UpdateTooltip()
    {
      // With no tooltip on the control itself, the box shows the allowed range, e.g. "0 ...
      // 1000000".
      if (ZaldavexWPInt64Field.ToolTip == null)
      {
        NumericTextBox_IntField.ToolTip = m_inMin.ToString() + " ... " + m_inMax.ToString();
      }
      else
      {
        NumericTextBox_IntField.ToolTip = ZaldavexWPInt64Field.ToolTip;
      }
    }

    /*=====================================================================================*/
    /*=== Redisplay =======================================================================*/
    /*=====================================================================================*/
    private void Redisplay()
    {
      // A null Value gives an empty box. A null extension leaves the label's previous content
      // unchanged.
      NumericTextBox_IntField.Text = Value.ToString();
      if (m_strExtension != null)
      {
        NumericExtension_IntField.Content = m_strExtension;
      }
    }

    /*=====================================================================================*/
    /*=== ToolTipChanged ==================================================================*/
    /*=====================================================================================*/
    void ToolTipChanged(object u_sender, EventArgs u_e)
    {
      // Called by the ToolTip value-changed subscription made in Loaded.
      if (u_sender != null)
      {
        UpdateTooltip();
      }
    }

    /*=====================================================================================*/
    /*=== SetMin ==========================================================================*/
    /*=====================================================================================*/
    public void SetMin(long u_inMin)
    {
      // The minimum can never exceed the maximum: with Max 100, SetMin(150) stores 100. A pending
      // number below the new minimum is raised by setting Value, which runs the callback.
      m_inMin = Math.Min(u_inMin, m_inMax);
      if (m_inValue < m_inMin)
      {
        Value = m_inMin;
      }
      UpdateTooltip();
    }

    /*=====================================================================================*/
    /*=== SetMax ==========================================================================*/
    /*=====================================================================================*/
    public void SetMax(long u_inMax)
    {
      // The maximum can never fall below the minimum: with Min 10, SetMax(5) stores 10. A pending
      // number above it is lowered through Value.
      m_inMax = Math.Max(u_inMax, m_inMin);
      if (m_inValue > m_inMax)
      {
        Value = m_inMax;
      }
      UpdateTooltip();
    }

    /*=====================================================================================*/
    /*=== SetFocusToTextBox ===============================================================*/
    /*=====================================================================================*/
    public void SetFocusToTextBox(bool u_boSelectAll = false)
    {
      NumericTextBox_IntField.Focus();
      if (u_boSelectAll)
      {
        NumericTextBox_IntField.SelectAll();
      }
      else
      {
        // Without select-all, the caret goes to the end of the text.
        NumericTextBox_IntField.SelectionStart = NumericTextBox_IntField.Text.Length;
      }
    }

    /*=====================================================================================*/
    /*=== OnTextChanged ===================================================================*/
    /*=====================================================================================*/
    private void OnTextChanged(Object sender, TextChangedEventArgs e)
    {
      // An empty box clears the remembered text but keeps m_inValue, so committing an empty box
      // writes the last parsed number.
      if(string.IsNullOrEmpty(((TextBox)sender).Text))
      {
        m_strPreviousText = "";
      }
      else
      {
        bool boParsed = false;
        long inValue = 0;

        var strText = ((TextBox)sender).Text;

        // A lone sign is accepted as unfinished input; inValue stays 0, so m_inValue becomes 0 if
        // it is committed as is.
        if (strText == "-" || strText == "+")
        {
          boParsed = true;
        }
        else
        {
          // Parses with the current culture's sign symbols; text that overflows long, such as
          // "9999999999999999999", fails and is treated like any other bad input.
          boParsed = long.TryParse(strText, NumberStyles.Integer, CultureInfo.CurrentCulture, out inValue);
        }
        if (boParsed)
        {
          // Text equal to Int64.MaxValue is replaced by the Text property when that is non-empty.
          // Assigning Text raises this handler again with the new text.
          if (inValue == Int64.MaxValue && !string.IsNullOrEmpty(m_strText))
          {
            m_bIsNaN = true;

            // reset the text to original.
            ((TextBox)sender).Text = m_strText;
          }
          else
          {
            m_bIsNaN = false;

            // remember the previous text.
            m_strPreviousText = ((TextBox)sender).Text;

            m_inValue = inValue;
          }
        }
        else
        {
          // Typing "12a" after "12" fails to parse, so "12" is put back; that assignment re-enters
          // this handler and parses "12" again.
          if (!m_bIsNaN)
          {
            // get back to the previous numeric text.
            ((TextBox)sender).Text = m_strPreviousText;

            // Set the cursor to the end.
            ((TextBox)sender).SelectionStart = ((TextBox)sender).Text.Length;
          }
        }
      }
    }

    /*=====================================================================================*/
    /*=== OnPreviewTextInput ==============================================================*/
    /*=====================================================================================*/
    private void OnPreviewTextInput(object sender, TextCompositionEventArgs e)
    {
      // Any typed character marks an uncommitted edit for OnFocusLost.
      m_boInputValue = true;
    }

    /*=====================================================================================*/
    /*=== OnPreviewKeyDown ================================================================*/
    /*=====================================================================================*/
    private void OnPreviewKeyDown(object sender, System.Windows.Input.KeyEventArgs e)
    {
      // Return and Tab commit the pending number.
      if(e.Key == Key.Return || e.Key == Key.Tab)
      {
        m_boInputValue = false;
        SetValueClipped(m_inValue);
        // Needed even when Value does not change. With Value 100 and Max 100, typing 250 clamps
        // back to 100, so no property change fires and the box would otherwise still show 250.
        Redisplay();
        NumericTextBox_IntField.Select(NumericTextBox_IntField.Text.Length, 0);
        if (e.Key == Key.Return)
        {
          // Return is consumed here, while Tab is left unhandled so focus still moves on.
          e.Handled = true;
        }
      }
      else
      {
        // Every other key, arrows included, marks an edit as pending.
        m_boInputValue = true;
      }
    }

    /*=====================================================================================*/
    /*=== OnMouseDblClick =================================================================*/
    /*=====================================================================================*/
    private void OnMouseDblClick(object sender, MouseButtonEventArgs e)
    {
      NumericTextBox_IntField.SelectAll();
    }

    /*=====================================================================================*/
    /*=== OnFocusLost =====================================================================*/
    /*=====================================================================================*/
    private void OnFocusLost(object sender, RoutedEventArgs e)
    {
      // Commits only when input arrived since the last commit; either way, Redisplay makes the box
      // show Value again.
      if (m_boInputValue)
      {
        m_boInputValue = false;
        SetValueClipped(m_inValue);
      }
      Redisplay();
      NumericTextBox_IntField.Select(NumericTextBox_IntField.Text.Length, 0);
    }

    private void OnGotKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
    {
      TextBox textBox = e.OriginalSource as TextBox;
      // Select-all happens only when focus arrived while the Tab key was down, not on mouse
      // clicks.
      if (textBox != null && e.KeyboardDevice.IsKeyDown(Key.Tab))
      {
        textBox.SelectAll();
      }
    }

    private void TextBox_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
    {
      // Marks the routed event handled so it stops travelling further.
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
      // Colours are swapped only for brushes set through the properties; otherwise the box keeps
      // its own styling. The disabled colours come from application-level resources.
      if (m_FGBrush != null)
      {
        if ((bool)e.NewValue)
        {
          NumericTextBox_IntField.Foreground = m_FGBrush;
        }
        else
        {
          NumericTextBox_IntField.Foreground = (SolidColorBrush)Application.Current.Resources["InputTextDisabled"];
        }
      }
      if (m_BGBrush != null)
      {
        if ((bool)e.NewValue)
        {
          NumericTextBox_IntField.Background = m_BGBrush;
        }
        else
        {
          NumericTextBox_IntField.Background = (SolidColorBrush)Application.Current.Resources["InputBackgroundDisabled"];
        }
      }
    }

    protected void OnPropertyChanged(string property)
    {
      // Copying the delegate first means a handler removed after the null check cannot leave a
      // null to invoke.
      PropertyChangedEventHandler handler = PropertyChanged;
      if (handler != null)
      {
        handler(this, new PropertyChangedEventArgs(property));
      }
    }

    private static void OnDependencyPropertyChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
    {
      // Runs for every dependency property of this control and dispatches on the property's name.
      if (obj != null && obj is WPFInt64Field)
      {
        WPFInt64Field ZaldavexField = (obj as WPFInt64Field);

        if (e.Property.Name == "Value")
        {
          if (e.NewValue != null)
          {
            // Overwrites any pending typed number with the new Value.
            ZaldavexField.m_inValue = (long)e.NewValue;
          }
          else
          {
            ZaldavexField.m_inValue = 0;
          }
          ZaldavexField.Redisplay();
          ZaldavexField.OnPropertyChanged("Value");
        }
        else if (e.Property.Name == "Min")
        {
          if (e.NewValue != null)
          {
            // SetMin may change Value itself, so the following Redisplay shows the result.
            ZaldavexField.SetMin((long)e.NewValue);
          }
          else
          {
            ZaldavexField.SetMin(0);
          }
          ZaldavexField.Redisplay();
          ZaldavexField.OnPropertyChanged("Min");
        }
        else if (e.Property.Name == "Max")
        {
          if (e.NewValue != null)
          {
            ZaldavexField.SetMax((long)e.NewValue);
          }
          else
          {
            // A null maximum becomes 0, which SetMax then raises to at least the current minimum.
            ZaldavexField.SetMax(0);
          }
          ZaldavexField.Redisplay();
          ZaldavexField.OnPropertyChanged("Max");
        }
        else if (e.Property.Name == "IsReadOnly")
        {
          ZaldavexField.NumericTextBox_IntField.IsReadOnly = (bool)e.NewValue;
          ZaldavexField.OnPropertyChanged("IsReadOnly");
        }
        else if (e.Property.Name == "TextBoxMinWidth")
        {
          ZaldavexField.NumericTextBox_IntField.MinWidth = (double)e.NewValue;
          ZaldavexField.OnPropertyChanged("TextBoxMinWidth");
        }
        else if (e.Property.Name == "TextBoxWidth")
        {
          // With MinWidth 25, a width of 20 first lowers MinWidth to 20; otherwise layout would
          // keep the box at 25.
          double dValue = (double)e.NewValue;
          if (ZaldavexField.NumericTextBox_IntField.MinWidth > dValue)
          {
            ZaldavexField.NumericTextBox_IntField.MinWidth = dValue; // just set the TextBox Minimum width smaller than the Width.
          }
          ZaldavexField.NumericTextBox_IntField.Width = dValue;
          ZaldavexField.OnPropertyChanged("TextBoxWidth");
        }
        else if(e.Property.Name == "TextBoxBackground")
        {
          ZaldavexField.m_BGBrush = (Brush)e.NewValue;
          ZaldavexField.NumericTextBox_IntField.Background = (Brush)e.NewValue;
          ZaldavexField.OnPropertyChanged("TextBoxBackground");
        }
        else if (e.Property.Name == "TextBoxForeground")
        {
          ZaldavexField.m_FGBrush = (Brush)e.NewValue;
          ZaldavexField.NumericTextBox_IntField.Foreground = (Brush)e.NewValue;
          ZaldavexField.OnPropertyChanged("TextBoxForeground");
        }
        else if (e.Property.Name == "Extension")
        {
          ZaldavexField.m_strExtension = (string)e.NewValue;
          ZaldavexField.Redisplay();
          ZaldavexField.OnPropertyChanged("Extension");
        }
        else if (e.Property.Name == "ExtensionLength")
        {
          // Setting MinWidth and MaxWidth to the same number fixes the column width; this expects
          // the grid to have at least two columns.
          int inLength = (int) e.NewValue;
          if (inLength == 0)
          {
            ZaldavexField.NumericExtension_IntField.Visibility = Visibility.Hidden;
          }
          ZaldavexField.Grid_IntField.ColumnDefinitions[1].MinWidth = inLength;
          ZaldavexField.Grid_IntField.ColumnDefinitions[1].MaxWidth = inLength;

          ZaldavexField.OnPropertyChanged("ExtensionLength");
        }
        else if (e.Property.Name == "SetFocusAndSelectAll")
        {
          // Focus and select-all happen on every change, whether the new value is true or false.
          ZaldavexField.NumericTextBox_IntField.Focus();
          ZaldavexField.NumericTextBox_IntField.SelectAll();
          ZaldavexField.OnPropertyChanged("SetFocusAndSelectAll");
        }
        else if (e.Property.Name == "Text")
        {
          // Only stored here; the text box content is not changed.
          ZaldavexField.m_strText = (string)e.NewValue;
          ZaldavexField.OnPropertyChanged("Text");
        }
      }
    }
  }
}
