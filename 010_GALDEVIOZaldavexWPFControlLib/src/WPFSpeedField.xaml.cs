/*
 * Shows and edits one speed value in a text box with a unit label; the value is always stored in
 * MPS and converted to and from the display unit through a COM unit manager obtained from
 * ArionGlobals. Dependency properties feed a single static callback that copies each new value
 * into a private field, reapplies limits and calls Redisplay, which converts m_dbValueMPS, formats
 * it and refreshes the unit label. Typed text is only parsed into m_dbValue by OnTextChanged; it
 * becomes the stored value when Return, Tab, focus loss or a click on the unit label commits it.
 * The manager is taken in the constructor or on load, released on unload, and only while it is
 * held do Redisplay, UpdateTooltip and UnitChanged do anything.
 */
using GALDEVIO.Zaldavex.BasicCLRLib;
using System;
using System.ComponentModel;
using System.Globalization;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace GALDEVIO.Zaldavex.WPFControlLib
{
  /// <summary>
  /// Interaction logic for WPFSpeedField.xaml
  /// </summary>
  public partial class WPFSpeedField : UserControl, UnitMgrLib.IUnitSinkObj, INotifyPropertyChanged
  {
    /// <summary>
    /// Last text that parsed, or was the lone sign "-" or "+"; invalid input is reverted to it.
    /// </summary>
    private string m_strPreviousText;
    /// <summary>
    /// Value parsed from the text box in the display unit, kept until a commit converts it into
    /// m_dbValueMPS.
    /// </summary>
    private double m_dbValue;
    /// <summary>
    /// Stored value in MPS; Redisplay reads it, and the ValueMPS setter compares against it.
    /// </summary>
    private double m_dbValueMPS;
    private double m_dbMinMPS;
    private double m_dbMaxMPS = 1000.0;
    private double m_dbCircumference = 640.0;
    /// <summary>
    /// Passed as 1 or 0 to the unit text getters in Redisplay; set from TranslateExtension.
    /// </summary>
    private sbyte m_sbyTranslateExtension = 1;
    /// <summary>
    /// When non-zero, overrides m_usFractalDigits in ValueToString.
    /// </summary>
    private ushort m_usForcedFractalDigits;
    /// <summary>
    /// True once keys or text were entered and not yet committed; focus loss and the unit click
    /// only commit when it is set.
    /// </summary>
    private bool m_boInputValue;
    /// <summary>
    /// Copy of the Text property, shown instead of the number when the typed text parses as NaN.
    /// </summary>
    private string m_strText;
    private bool m_bIsNaN;
    private UnitMgrLib.IUnitManager m_UnitMgr;
    private UnitMgrLib._ESpeedUnit m_eSpeedUnit = UnitMgrLib._ESpeedUnit.SpeedUnit_RperMin;
    private UnitMgrLib._EUnitMode m_eUnitMode;
    /// <summary>
    /// Digit count read from the unit manager, used unless ForcedFractalDigits is non-zero.
    /// </summary>
    private ushort m_usFractalDigits = 2;
    /// <summary>
    /// Custom brushes kept so TextBox_IsEnabledChanged can restore them after the box is
    /// re-enabled.
    /// </summary>
    private System.Windows.Media.Brush m_BGBrush;
    private System.Windows.Media.Brush m_FGBrush;
    private bool m_boUseAsCMperSec;

    /// <summary>
    /// The callback only runs when a value changes, so the metadata defaults (0, 1000, 640, true)
    /// match the field initializers to keep both in step from the start.
    /// </summary>
    public static readonly DependencyProperty ValueMPSProperty   = 
      DependencyProperty.Register("ValueMPS", typeof(double), typeof(WPFSpeedField), 
      new UIPropertyMetadata(0.00, new PropertyChangedCallback(OnDependencyPropertyChanged)));

    public static readonly DependencyProperty IsReadOnlyProperty =
      DependencyProperty.Register("IsReadOnly", typeof(bool), typeof(WPFSpeedField),
      new UIPropertyMetadata(false, new PropertyChangedCallback(OnDependencyPropertyChanged)));

    public static readonly DependencyProperty TextBoxMinWidthProperty =
      DependencyProperty.Register("TextBoxMinWidth", typeof(double), typeof(WPFSpeedField),
      new UIPropertyMetadata(60.0, new PropertyChangedCallback(OnDependencyPropertyChanged)));

    public static readonly DependencyProperty TextBoxWidthProperty =
      DependencyProperty.Register("TextBoxWidth", typeof(double), typeof(WPFSpeedField),
      new UIPropertyMetadata(90.0, new PropertyChangedCallback(OnDependencyPropertyChanged)));

    public static readonly DependencyProperty TextBoxBackgroundProperty = 
      DependencyProperty.Register("TextBoxBackground", typeof(System.Windows.Media.Brush), typeof(WPFSpeedField),
      new UIPropertyMetadata(new PropertyChangedCallback(OnDependencyPropertyChanged)));

    public static readonly DependencyProperty TextBoxForegroundProperty =
      DependencyProperty.Register("TextBoxForeground", typeof(System.Windows.Media.Brush), typeof(WPFSpeedField),
      new UIPropertyMetadata(new PropertyChangedCallback(OnDependencyPropertyChanged)));

    public static readonly DependencyProperty ForcedFractalDigitsProperty =
      DependencyProperty.Register("ForcedFractalDigits", typeof(ushort), typeof(WPFSpeedField),
      new UIPropertyMetadata((ushort)0, new PropertyChangedCallback(OnDependencyPropertyChanged)));

    public static readonly DependencyProperty MinMPSProperty =
    	DependencyProperty.Register("MinMPS", typeof(Double), typeof(WPFSpeedField), 
      new UIPropertyMetadata(0.0, new PropertyChangedCallback(OnDependencyPropertyChanged)));

    public static readonly DependencyProperty MaxMPSProperty =
    	DependencyProperty.Register("MaxMPS", typeof(Double), typeof(WPFSpeedField), 
      new UIPropertyMetadata(1000.0, new PropertyChangedCallback(OnDependencyPropertyChanged)));

    public static readonly DependencyProperty CircumferenceProperty =
    	DependencyProperty.Register("Circumference", typeof(Double), typeof(WPFSpeedField), 
      new UIPropertyMetadata(640.0, new PropertyChangedCallback(OnDependencyPropertyChanged)));

    public static readonly DependencyProperty SetFocusAndSelectAllProperty =
      DependencyProperty.Register("SetFocusAndSelectAll", typeof(Boolean), typeof(WPFSpeedField),
      new FrameworkPropertyMetadata(new PropertyChangedCallback(OnDependencyPropertyChanged)));

    public static readonly DependencyProperty TextProperty =
      DependencyProperty.Register("Text", typeof(string), typeof(WPFSpeedField),
      new UIPropertyMetadata("", new PropertyChangedCallback(OnDependencyPropertyChanged)));

    public static readonly DependencyProperty TranslateExtensionProperty =
      DependencyProperty.Register("TranslateExtension", typeof(bool), typeof(WPFSpeedField),
      new UIPropertyMetadata(true, new PropertyChangedCallback(OnDependencyPropertyChanged)));

    /// <summary>
    /// Single change callback for every property below: dispatches on the property name, pushes the
    /// new value into the matching field or into NumericTextBox, redisplays where the shown number
    /// depends on it, and raises PropertyChanged with the same name.
    /// </summary>
    static void OnDependencyPropertyChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
    {
      if (null != obj)
      {
        if (null != obj as WPFSpeedField)
        {
          WPFSpeedField cTheControl = obj as WPFSpeedField;

          if (e.Property.Name == "ValueMPS")
          {
            // This also runs when SetMinMPS or SetMaxMPS clamps the value through the ValueMPS
            // setter, so the clamped value gets displayed.
            cTheControl.m_dbValueMPS = (double)e.NewValue; //NewValue is from type Real.
            cTheControl.Redisplay();
            cTheControl.OnPropertyChanged("ValueMPS");
          }
          else if (e.Property.Name == "IsReadOnly")
          {
            cTheControl.NumericTextBox.IsReadOnly = (bool)e.NewValue;
            cTheControl.OnPropertyChanged("IsReadOnly");
          }
          else if (e.Property.Name == "TextBoxMinWidth")
          {
            cTheControl.NumericTextBox.MinWidth = (double)e.NewValue;
            cTheControl.OnPropertyChanged("TextBoxMinWidth");
          }
          else if (e.Property.Name == "TextBoxWidth")
          {
            // checking in order to prevent exception
            double dbNewWidth = (double)e.NewValue;
            // In WPF layout MinWidth wins over Width, so it is lowered first; for example MinWidth
            // 60 with a new width of 40 becomes 40 so the box really shrinks.
            if (cTheControl.NumericTextBox.MinWidth > dbNewWidth)
            {
              cTheControl.NumericTextBox.MinWidth = dbNewWidth;
            }
            cTheControl.NumericTextBox.Width = dbNewWidth;
            cTheControl.OnPropertyChanged("TextBoxWidth");
          }
          else if (e.Property.Name == "TextBoxBackground")
          {
            // The brush is also stored so it can be restored after the box has been disabled and
            // enabled again.
            cTheControl.m_BGBrush = (System.Windows.Media.Brush)e.NewValue;
            cTheControl.NumericTextBox.Background = (System.Windows.Media.Brush)e.NewValue;
            cTheControl.OnPropertyChanged("TextBoxBackground");
          }
          else if (e.Property.Name == "TextBoxForeground")
          {
            cTheControl.m_FGBrush = (System.Windows.Media.Brush)e.NewValue;
            cTheControl.NumericTextBox.Foreground = (System.Windows.Media.Brush)e.NewValue;
            cTheControl.OnPropertyChanged("TextBoxForeground");
          }
          else if (e.Property.Name == "ForcedFractalDigits")
          {
            cTheControl.m_usForcedFractalDigits = (ushort)e.NewValue;
            cTheControl.Redisplay();
            cTheControl.OnPropertyChanged("ForcedFractalDigits");
          }
          else if (e.Property.Name == "MinMPS")
          {
            // SetMinMPS may raise the stored value to the new minimum before the redisplay.
            cTheControl.SetMinMPS((double)e.NewValue);
            cTheControl.Redisplay();
            cTheControl.OnPropertyChanged("MinMPS");
          }
          else if (e.Property.Name == "MaxMPS")
          {
            cTheControl.SetMaxMPS((double)e.NewValue);
            cTheControl.Redisplay();
            cTheControl.OnPropertyChanged("MaxMPS");
          }
          else if (e.Property.Name == "Circumference")
          {
            cTheControl.SetCircumference((double)e.NewValue);
            cTheControl.Redisplay();
            cTheControl.OnPropertyChanged("Circumference");
          }
          else if (e.Property.Name == "SetFocusAndSelectAll")
          {
            // Since the callback fires only on a change, assigning the same boolean twice focuses
            // only once; each toggle, true or false, focuses and selects again.
            cTheControl.NumericTextBox.Focus();
            cTheControl.NumericTextBox.SelectAll();
            cTheControl.OnPropertyChanged("SetFocusAndSelectAll");
          }
          else if (e.Property.Name == "Text")
          {
            cTheControl.m_strText = (string)e.NewValue;
            cTheControl.OnPropertyChanged("Text");
          }
          else if (e.Property.Name == "TranslateExtension")
          {
            cTheControl.SetTranslateExtension((bool)e.NewValue);
            cTheControl.OnPropertyChanged("TranslateExtension");
          }
        }
      }
    }

    /// <summary>
    /// Outside the designer the constructor takes the unit manager, reads the unit, mode and digit
    /// count, registers itself as a unit sink and draws the first value and tooltip.
    /// </summary>
    public WPFSpeedField()
    {
      InitializeComponent();
      if (!DesignerProperties.GetIsInDesignMode(this))
      {
        ArionGlobals.DllGetUnitMgr(ref m_UnitMgr, false);
        m_UnitMgr.GetSpeedUnit(out m_eSpeedUnit);
        m_UnitMgr.GetUnitMode(out m_eUnitMode);
        m_UnitMgr.GetFractalDigits(out m_usFractalDigits);
        m_UnitMgr.AddUnitSinkObjToList(this);
        Redisplay();
        UpdateTooltip();
      }
      // Watches the ToolTip of the element named ZaldavexWPFSpeedField so an outer tooltip is
      // copied onto the text box by ToolTipChanged.
      DependencyPropertyDescriptor cToolTipDescriptor = DependencyPropertyDescriptor.FromProperty(FrameworkElement.ToolTipProperty, typeof(ToolTip));
      if (null != cToolTipDescriptor)
      {
        cToolTipDescriptor.AddValueChanged(ZaldavexWPFSpeedField, new EventHandler(ToolTipChanged));
      }
    }

    /// <summary>
    /// Finalizer: unregisters from the unit manager and releases the COM reference if
    /// OnUnloadControl or Unbind has not already cleared it.
    /// </summary>
    ~WPFSpeedField()
    {
      if (null != m_UnitMgr)
      {
        m_UnitMgr.RemoveUnitSinkObjFromList(this);
        Marshal.ReleaseComObject(m_UnitMgr);
      }
    }

    public double ValueMPS
    {
      get { return (double)GetValue(ValueMPSProperty); }
      // Writes through only when the value differs from m_dbValueMPS, so code that has already
      // stored the new value in the field must call SetValue(ValueMPSProperty, ...) directly.
      set { if (m_dbValueMPS != value) { m_dbValueMPS = value; SetValue(ValueMPSProperty, m_dbValueMPS); } }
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

    public System.Windows.Media.Brush TextBoxBackground
    {
      get { return (System.Windows.Media.Brush)GetValue(TextBoxBackgroundProperty); }
      set { SetValue(TextBoxBackgroundProperty, value); }
    }

    public System.Windows.Media.Brush TextBoxForeground
    {
      get { return (System.Windows.Media.Brush)GetValue(TextBoxForegroundProperty); }
      set { SetValue(TextBoxForegroundProperty, value); }
    }

    public ushort ForcedFractalDigits
    {
      get { return (ushort)GetValue(ForcedFractalDigitsProperty); }
      set { SetValue(ForcedFractalDigitsProperty, value); }
    }

    public double MinMPS
    {
    	get { return (double)GetValue(MinMPSProperty); }
    	set { SetValue(MinMPSProperty, value); }
    }

    public double MaxMPS
    {
    	get { return (double)GetValue(MaxMPSProperty); }
    	set { SetValue(MaxMPSProperty, value); }
    }

    public double Circumference
    {
    	get { return (double)GetValue(CircumferenceProperty); }
    	set { SetValue(CircumferenceProperty, value); }
    }

    /// <summary>
    /// Write-only trigger; see the callback for when it actually refocuses.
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

    public bool TranslateExtension
    {
      get { return (bool)GetValue(TranslateExtensionProperty); }
      set { SetValue(TranslateExtensionProperty, value); }
    }

    /// <summary>
    /// Plain CLR property, not a dependency property: it raises PropertyChanged but does not
    /// redisplay, so the switch to the CMperSec conversions shows at the next Redisplay.
    /// </summary>
    public bool UseAsCMperSec
    {
      get { return m_boUseAsCMperSec; }
      set { m_boUseAsCMperSec = value; OnPropertyChanged("UseAsCMperSec"); }
    }

    /// <summary>
    /// Removing before adding keeps a single ToolTipChanged registration when the control is loaded
    /// more than once.
    /// </summary>
    private void OnLoadControl(object sender, RoutedEventArgs e)
    {
      DependencyPropertyDescriptor cToolTipDescriptor = DependencyPropertyDescriptor.FromProperty(FrameworkElement.ToolTipProperty, typeof(ToolTip));
      if (null != cToolTipDescriptor)
      {
        cToolTipDescriptor.RemoveValueChanged(ZaldavexWPFSpeedField, new EventHandler(ToolTipChanged));
        cToolTipDescriptor.AddValueChanged(ZaldavexWPFSpeedField, new EventHandler(ToolTipChanged));
      }
      if (!DesignerProperties.GetIsInDesignMode(this))
      {
        // Takes the manager again when an earlier unload or Unbind released it.
        if (null == m_UnitMgr)
        {
          ArionGlobals.DllGetUnitMgr(ref m_UnitMgr, false);
          m_UnitMgr.GetSpeedUnit(out m_eSpeedUnit);
          m_UnitMgr.GetUnitMode(out m_eUnitMode);
          m_UnitMgr.GetFractalDigits(out m_usFractalDigits);
          m_UnitMgr.AddUnitSinkObjToList(this);
        }
        // Re-reads the unit settings, which may have changed while the control was unloaded.
        UnitChanged();
      }
    }

    /// <summary>
    /// Mirrors OnLoadControl: detaches the tooltip handler, unregisters and releases the manager,
    /// and nulls the field so a later load takes a fresh one.
    /// </summary>
    private void OnUnloadControl(object sender, RoutedEventArgs e)
    {
      DependencyPropertyDescriptor cToolTipDescriptor = DependencyPropertyDescriptor.FromProperty(FrameworkElement.ToolTipProperty, typeof(ToolTip));
      if (null != cToolTipDescriptor)
      {
        cToolTipDescriptor.RemoveValueChanged(ZaldavexWPFSpeedField, new EventHandler(ToolTipChanged));
      }
      if (null != m_UnitMgr)
      {
        m_UnitMgr.RemoveUnitSinkObjFromList(this);
        Marshal.ReleaseComObject(m_UnitMgr);
        m_UnitMgr = null;
      }
    }

    /// <summary>
    /// Stores a value into m_dbValueMPS; an MPS value is taken as is, a display value is converted
    /// with final argument 0 (the reverse of Redisplay, which passes 1) and clamped to the limits.
    /// </summary>
    private void SetValue(double u_dbVal, bool u_boIsMPS)
    {
      double dbConvertedMPS;
      if (u_boIsMPS)
      {
        m_dbValueMPS = u_dbVal;
      }
      else
      {
        if (m_boUseAsCMperSec)
        {
          m_UnitMgr.ConvertSpeedUnitAsCMperSec(out dbConvertedMPS, u_dbVal, UnitMgrLib._ESpeedUnit.SpeedUnit_UnitsperSec, UnitMgrLib._EUnitMode.UnitMode_Metric, m_dbCircumference, 0);
        }
        else
        {
          m_UnitMgr.ConvertSpeedUnit(out dbConvertedMPS, u_dbVal, UnitMgrLib._ESpeedUnit.SpeedUnit_UnitsperSec, UnitMgrLib._EUnitMode.UnitMode_Metric, m_dbCircumference, 0);
        }
        // Clamp to [m_dbMinMPS, m_dbMaxMPS]; with 0 and 1000, a converted 1200 gives Min(1200,
        // 1000) = 1000 and then Max(1000, 0) = 1000.
        m_dbValueMPS = Math.Max(Math.Min(dbConvertedMPS, m_dbMaxMPS), m_dbMinMPS);
      }
    }

    /// <summary>
    /// An outer tooltip takes precedence; otherwise the tooltip shows the allowed range converted
    /// to the display unit, for example "0.00 ... 1000.00" followed by the unit text when two
    /// digits apply.
    /// </summary>
    private void UpdateTooltip()
    {
      if (null == ZaldavexWPFSpeedField.ToolTip)
      {
        if (null != m_UnitMgr)
        {
          double dbMin = 0.0;
          double dbMax = 0.0;
          if (m_boUseAsCMperSec)
          {
            m_UnitMgr.ConvertSpeedUnitAsCMperSec(out dbMin, m_dbMinMPS, UnitMgrLib._ESpeedUnit.SpeedUnit_UnitsperSec, UnitMgrLib._EUnitMode.UnitMode_Metric, m_dbCircumference, 1);
            m_UnitMgr.ConvertSpeedUnitAsCMperSec(out dbMax, m_dbMaxMPS, UnitMgrLib._ESpeedUnit.SpeedUnit_UnitsperSec, UnitMgrLib._EUnitMode.UnitMode_Metric, m_dbCircumference, 1);
          }
          else
          {
            m_UnitMgr.ConvertSpeedUnit(out dbMin, m_dbMinMPS, UnitMgrLib._ESpeedUnit.SpeedUnit_UnitsperSec, UnitMgrLib._EUnitMode.UnitMode_Metric, m_dbCircumference, 1);
            m_UnitMgr.ConvertSpeedUnit(out dbMax, m_dbMaxMPS, UnitMgrLib._ESpeedUnit.SpeedUnit_UnitsperSec, UnitMgrLib._EUnitMode.UnitMode_Metric, m_dbCircumference, 1);
          }
          string strUnitText;
          if (m_boUseAsCMperSec)
          {
            // The unit text here always passes 1, unlike Redisplay, which uses
            // m_sbyTranslateExtension.
            m_UnitMgr.GetCurrentSpeedUnitAsCMperSecText(out strUnitText, 1);
          }
          else
          {
            m_UnitMgr.GetCurrentSpeedUnitText(out strUnitText, 1);
          }

          NumericTextBox.ToolTip = ValueToString(dbMin) + " ... " + ValueToString(dbMax) + strUnitText;
        }
      }
      else
      {
        NumericTextBox.ToolTip = ZaldavexWPFSpeedField.ToolTip;
      }
    }

    /// <summary>
    /// Converts the stored MPS value to the display unit with final argument 1, writes the
    /// formatted number into the text box and refreshes the unit label.
    /// </summary>
    private void Redisplay()
    {
      if (null != m_UnitMgr)
      {
        double dbValueShown;
        if (m_boUseAsCMperSec)
        {
          m_UnitMgr.ConvertSpeedUnitAsCMperSec(out dbValueShown, m_dbValueMPS, UnitMgrLib._ESpeedUnit.SpeedUnit_UnitsperSec, UnitMgrLib._EUnitMode.UnitMode_Metric, m_dbCircumference, 1);
        }
        else
        {
          m_UnitMgr.ConvertSpeedUnit(out dbValueShown, m_dbValueMPS, UnitMgrLib._ESpeedUnit.SpeedUnit_UnitsperSec, UnitMgrLib._EUnitMode.UnitMode_Metric, m_dbCircumference, 1);
        }
        // Setting the text raises OnTextChanged, which parses it back into m_dbValue and
        // m_strPreviousText.
        NumericTextBox.Text = ValueToString(dbValueShown);

        string strUnitText;
        if (m_boUseAsCMperSec)
        {
          m_UnitMgr.GetCurrentSpeedUnitAsCMperSecText(out strUnitText, m_sbyTranslateExtension);
        }
        else
        {
          m_UnitMgr.GetCurrentSpeedUnitText(out strUnitText, m_sbyTranslateExtension);
        }
        NumericExtension.Content = strUnitText;
      }
    }

    /// <summary>
    /// Builds a fixed-point format such as "F2" from the digit count; with ForcedFractalDigits 0
    /// and manager digits 2, 3.14159 becomes "3.14" with the current culture's separator.
    /// </summary>
    private string ValueToString(double u_dbValue)
    {
      ushort usFractaldigits = m_usForcedFractalDigits;
      if (0 == m_usForcedFractalDigits)
      {
        usFractaldigits = m_usFractalDigits;
      }
      string strDigits = String.Format("{0}", usFractaldigits);
      return String.Format("{0:F" + strDigits + "}", u_dbValue);
    }

    /// <summary>
    /// Raised when the outer element's ToolTip changes.
    /// </summary>
    private void ToolTipChanged(object u_sender, EventArgs u_e)
    {
      if (null != u_sender)
      {
        UpdateTooltip();
      }
    }

    /// <summary>
    /// Releases the manager without unregistering; the null field turns Redisplay, UpdateTooltip
    /// and UnitChanged into no-ops until OnLoadControl takes a new one.
    /// </summary>
    public void Unbind()
    {
      if (null != m_UnitMgr)
      {
        Marshal.ReleaseComObject(m_UnitMgr);
        m_UnitMgr = null;
      }
    }

    /// <summary>
    /// Re-reads unit, mode and digit count from the manager, then refreshes number and tooltip;
    /// OnLoadControl calls it as well.
    /// </summary>
    public void UnitChanged()
    {
      if (null != m_UnitMgr)
      {
        m_UnitMgr.GetSpeedUnit(out m_eSpeedUnit);
        m_UnitMgr.GetUnitMode(out m_eUnitMode);
        m_UnitMgr.GetFractalDigits(out m_usFractalDigits);
        Redisplay();
        UpdateTooltip();
      }
    }

    public void SetMinMPS(double u_dbMin)
    {
      // The minimum never exceeds the current maximum: with max 40, a requested 50 becomes 40, and
      // a stored value below the new minimum is raised to it through ValueMPS.
      m_dbMinMPS = Math.Min(u_dbMin, m_dbMaxMPS);
      if (m_dbValueMPS < m_dbMinMPS) ValueMPS = m_dbMinMPS;
      UpdateTooltip();
    }

    public void SetMaxMPS(double u_dbMax)
    {
      // The maximum never falls below the current minimum; a stored value above it is lowered
      // through ValueMPS.
      m_dbMaxMPS = Math.Max(u_dbMax, m_dbMinMPS);
      if (m_dbValueMPS > m_dbMaxMPS) ValueMPS = m_dbMaxMPS;
      UpdateTooltip();
    }

    /// <summary>
    /// Only stores the value, which is passed to every conversion; the property callback redisplays
    /// after it.
    /// </summary>
    public void SetCircumference(double u_dbCircumference)
    {
      m_dbCircumference = u_dbCircumference;
    }

    public void SetTranslateExtension(bool u_boTranslate)
    {
      m_sbyTranslateExtension = (sbyte)(u_boTranslate ? 1 : 0);
      Redisplay();
    }

    /// <summary>
    /// Without select-all the caret goes to the end of the text.
    /// </summary>
    public void SetFocusToTextBox(bool u_boSelectAll = false)
    {
      NumericTextBox.Focus();
      if (u_boSelectAll)
      {
        NumericTextBox.SelectAll();
      }
      else
      {
        NumericTextBox.SelectionStart = NumericTextBox.Text.Length;
      }
    }

    /// <summary>
    /// Validates each edit: an empty box is allowed, the lone signs "-" and "+" are accepted as
    /// unfinished input, parseable text updates m_dbValue, and anything else is rolled back to the
    /// last accepted text.
    /// </summary>
    private void OnTextChanged(object sender, TextChangedEventArgs e)
    {
      if (string.IsNullOrEmpty(((TextBox)sender).Text))
      {
        m_strPreviousText = "";
        return;
      }
      // The current culture decides which separator double.TryParse expects.
      string decimalSeparator = ((NumberFormatInfo)CultureInfo.CurrentCulture.NumberFormat.Clone()).NumberDecimalSeparator.Trim(new char[] { ' ' });

      string currentText = ((TextBox)sender).Text;
      string transformedText = currentText;
      // The culture's NaN text is matched so separator replacement does not alter it.
      bool isNaNValue = currentText == double.NaN.ToString();

      if (decimalSeparator != "," && !isNaNValue)
      {
        transformedText = currentText.Replace(",", decimalSeparator);
      }

      if (decimalSeparator != "." && !isNaNValue)
      {
        transformedText = currentText.Replace(".", decimalSeparator);
      }

      bool isValidInput = false;
      double dbValue = 0.0;
      if (transformedText == "-" || transformedText == "+")
      {
        // dbValue stays 0 here, so committing a lone sign stores the display value 0.
        isValidInput = true;
      }
      else
      {
        isValidInput = double.TryParse(transformedText, NumberStyles.Any, CultureInfo.CurrentCulture, out dbValue);
      }

      if (isValidInput)
      {
        // A NaN with Text set swaps in that text; assigning Text raises this handler again, and
        // m_bIsNaN stops that text from being rolled back.
        if (double.IsNaN(dbValue) && !string.IsNullOrEmpty(m_strText))
        {
          m_bIsNaN = true;
          ((TextBox)sender).Text = m_strText;
        }
        else
        {
          m_bIsNaN = false;
          ((TextBox)sender).Text.Trim();
          m_strPreviousText = ((TextBox)sender).Text;
          // Only kept here; the commit handlers convert and store it.
          m_dbValue = dbValue;
        }
      }
      else
      {
        // While in the NaN state, text that does not parse is left as it is.
        if (m_bIsNaN == false)
        {
          ((TextBox)sender).Text = m_strPreviousText;
          ((TextBox)sender).SelectionStart = ((TextBox)sender).Text.Length;
        }
      }
    }

    /// <summary>
    /// Any typed text marks uncommitted input.
    /// </summary>
    private void OnPreviewTextInput(object sender, TextCompositionEventArgs e)
    {
      m_boInputValue = true;
    }

    /// <summary>
    /// Return and Tab commit the parsed value; any other key marks uncommitted input.
    /// </summary>
    private void OnPreviewKeyDown(object sender, KeyEventArgs e)
    {
      if (e.Key == Key.Return || e.Key == Key.Tab)
      {
        m_boInputValue = false;
        // Converts and clamps into m_dbValueMPS; the ValueMPS setter would then see no difference,
        // so the property is written directly.
        SetValue(m_dbValue, false);
        if (!IsReadOnly)
        {
          SetValue(ValueMPSProperty, m_dbValueMPS);
        }
        Redisplay();
        NumericTextBox.Select(NumericTextBox.Text.Length, 0);
        if (e.Key == Key.Return)
        {
          // Return is marked handled, while Tab is left unhandled so focus can still move on.
          e.Handled = true;
        }
      }
      else
      {
        m_boInputValue = true;
      }
    }

    private void OnMouseDblClick(object sender, MouseButtonEventArgs e)
    {
      NumericTextBox.SelectAll();
    }

    /// <summary>
    /// Commits pending input first so it is converted with the unit it was typed in, then asks the
    /// manager to toggle the unit.
    /// </summary>
    private void OnChangeSpeedUnit(object sender, MouseButtonEventArgs e)
    {
      if (m_boInputValue)
      {
        m_boInputValue = false;
        SetValue(m_dbValue, false);
        if (!IsReadOnly)
        {
          SetValue(ValueMPSProperty, m_dbValueMPS);
        }
        Redisplay();
        NumericTextBox.Select(NumericTextBox.Text.Length, 0);
      }
      if (null != m_UnitMgr)
      {
        m_UnitMgr.ToggleSpeedUnit();
      }
    }

    /// <summary>
    /// Commits pending input only, but always redisplays, which also restores formatting of text
    /// that was never committed.
    /// </summary>
    private void OnFocusLost(object sender, RoutedEventArgs e)
    {
      if (m_boInputValue)
      {
        m_boInputValue = false;
        SetValue(m_dbValue, false);
        if (!IsReadOnly)
        {
          SetValue(ValueMPSProperty, m_dbValueMPS);
        }
      }
      Redisplay();
      NumericTextBox.Select(NumericTextBox.Text.Length, 0);
    }

    /// <summary>
    /// Selects everything when focus arrives by Tab, so typing replaces the old value.
    /// </summary>
    void OnGotKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
    {
      if (e.OriginalSource is TextBox textBox)
      {
        // If the Tab key is pressed
        if (e.KeyboardDevice.IsKeyDown(Key.Tab))
        {
          textBox.SelectAll();
        }
      }
    }

    public event PropertyChangedEventHandler PropertyChanged;

    /// <summary>
    /// Raised for the CLR property UseAsCMperSec and for every dependency property from the
    /// callback.
    /// </summary>
    protected void OnPropertyChanged(string property)
    {
      PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(property));
    }

    /// <summary>
    /// Brushes are swapped only when a custom brush was set; disabled boxes take the application
    /// resources InputTextDisabled and InputBackgroundDisabled, which must exist as SolidColorBrush
    /// values for the cast to succeed.
    /// </summary>
    private void TextBox_IsEnabledChanged(object sender, DependencyPropertyChangedEventArgs e)
    {
      if (null != m_FGBrush)
      {
        if((bool)e.NewValue)
        {
          NumericTextBox.Foreground = m_FGBrush;
        }
        else
        {
          NumericTextBox.Foreground = (System.Windows.Media.SolidColorBrush)Application.Current.Resources["InputTextDisabled"];
        }
      }
      if (null != m_BGBrush)
      {
        if ((bool)e.NewValue)
        {
          NumericTextBox.Background = m_BGBrush;
        }
        else
        {
          NumericTextBox.Background = (System.Windows.Media.SolidColorBrush)Application.Current.Resources["InputBackgroundDisabled"];
        }
      }
    }
  }
}
