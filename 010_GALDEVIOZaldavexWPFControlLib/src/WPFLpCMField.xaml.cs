/*
 * Provides a numeric input field for a line density held in lines per centimetre, shown either in
 * that unit or, in inch mode, multiplied by 2.54. Every dependency property change goes through
 * one static callback that copies the value into private fields or the inner text box and raises
 * PropertyChanged. A unit manager COM object, obtained in the constructor or on load and released
 * on unload, supplies unit mode, default fraction digits and the unit label. Typed text is checked
 * on each change, kept as a pending number, and only converted, clamped and written to ValueLperCM
 * on Return, Tab, focus loss or a unit switch.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.ComponentModel;
using System.Runtime.InteropServices;
using System.Windows.Threading;
using System.Security.Cryptography;
using System.Windows.Controls.Primitives;

using GALDEVIO.Zaldavex.BasicCLRLib;
using UnitMgrLib;
using System.Globalization;

namespace GALDEVIO.Zaldavex.WPFControlLib
{
    public partial class WPFLpCMField : UserControl, IUnitSinkObj, INotifyPropertyChanged
    {
        /// <summary>
        /// The default of 1.0 matches m_dbValueLperCM and m_dbMin; every property here shares the
        /// one change callback below.
        /// </summary>
        public static readonly DependencyProperty ValueLperCMProperty = DependencyProperty.Register(
           "ValueLperCM",
           typeof(double),
           typeof(WPFLpCMField),
           new UIPropertyMetadata(1.0, new PropertyChangedCallback(OnDependencyPropertyChanged)));

        /// <summary>
        /// Min and Max are also held in m_dbMin and m_dbMax through SetMin and SetMax, which keep
        /// the minimum no greater than the maximum.
        /// </summary>
        public static readonly DependencyProperty MinProperty = DependencyProperty.Register(
          "Min",
          typeof(double),
          typeof(WPFLpCMField),
          new UIPropertyMetadata(1.0, new PropertyChangedCallback(OnDependencyPropertyChanged)));

        public static readonly DependencyProperty MaxProperty = DependencyProperty.Register(
          "Max",
          typeof(double),
          typeof(WPFLpCMField),
          new UIPropertyMetadata(200.0, new PropertyChangedCallback(OnDependencyPropertyChanged)));

        public static readonly DependencyProperty IsReadOnlyProperty = DependencyProperty.Register(
          "IsReadOnly",
          typeof(bool),
          typeof(WPFLpCMField),
          new UIPropertyMetadata(false, new PropertyChangedCallback(OnDependencyPropertyChanged)));

        public static readonly DependencyProperty TextBoxMinWidthProperty = DependencyProperty.Register(
          "TextBoxMinWidth",
          typeof(double),
          typeof(WPFLpCMField),
          new UIPropertyMetadata(60.0, new PropertyChangedCallback(OnDependencyPropertyChanged)));

        public static readonly DependencyProperty TextBoxWidthProperty = DependencyProperty.Register(
          "TextBoxWidth",
          typeof(double),
          typeof(WPFLpCMField),
          new UIPropertyMetadata(90.0, new PropertyChangedCallback(OnDependencyPropertyChanged)));

        public static readonly DependencyProperty TextBoxBackgroundProperty = DependencyProperty.Register(
          "TextBoxBackground",
          typeof(System.Windows.Media.Brush),
          typeof(WPFLpCMField),
          new UIPropertyMetadata(new PropertyChangedCallback(OnDependencyPropertyChanged)));

        public static readonly DependencyProperty TextBoxForegroundProperty = DependencyProperty.Register(
          "TextBoxForeground",
          typeof(System.Windows.Media.Brush),
          typeof(WPFLpCMField),
          new UIPropertyMetadata(new PropertyChangedCallback(OnDependencyPropertyChanged)));

        /// <summary>
        /// Zero means no forced count: ValueToString then falls back to the unit manager's fraction
        /// digits.
        /// </summary>
        public static readonly DependencyProperty ForcedFractalDigitsProperty = DependencyProperty.Register(
          "ForcedFractalDigits",
          typeof(ushort),
          typeof(WPFLpCMField),
          new UIPropertyMetadata((ushort)0, new PropertyChangedCallback(OnDependencyPropertyChanged)));

        /// <summary>
        /// Acts as a trigger: any change of value, true or false, focuses the text box and selects
        /// all, while setting the same value again fires nothing.
        /// </summary>
        public static readonly DependencyProperty SetFocusAndSelectAllProperty = DependencyProperty.Register(
         "SetFocusAndSelectAll",
         typeof(bool),
         typeof(WPFLpCMField),
         new FrameworkPropertyMetadata(new PropertyChangedCallback(OnDependencyPropertyChanged)));

        /// <summary>
        /// A string set here replaces a typed NaN in OnTextChanged; it is not shown anywhere else.
        /// </summary>
        public static readonly DependencyProperty TextProperty = DependencyProperty.Register(
         "Text",
         typeof(string),
         typeof(WPFLpCMField), new UIPropertyMetadata("", new PropertyChangedCallback(OnDependencyPropertyChanged)));

        /// <summary>
        /// True becomes 1 in m_sbyTranslateExtension, which is passed to the unit manager when the
        /// unit label is fetched.
        /// </summary>
        public static readonly DependencyProperty TranslateExtensionProperty = DependencyProperty.Register(
          "TranslateExtension",
          typeof(bool),
          typeof(WPFLpCMField),
          new UIPropertyMetadata(true, new PropertyChangedCallback(OnDependencyPropertyChanged)));

        #region Constructors && Destructors
        /// <summary>
        /// Dispatches on the property name, mirrors the new value into the matching private field
        /// or text box setting, redisplays where the shown number depends on it, then raises
        /// PropertyChanged with the same name.
        /// </summary>
        private static void OnDependencyPropertyChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            if (obj == null || !(obj is WPFLpCMField))
                return;

            WPFLpCMField field = obj as WPFLpCMField;

            if (e.Property.Name == "ValueLperCM")
            {
                // Keeps the field equal to the property, since SetMin, SetMax, the ValueLperCM
                // setter and the edit handlers compare and clamp against the field.
                field.m_dbValueLperCM = (double)e.NewValue;
                field.Redisplay();

                field.OnPropertyChanged("ValueLperCM");
            }
            else if (e.Property.Name == "Min")
            {
                // SetMin may raise ValueLperCM into range, which re-enters this callback for
                // ValueLperCM before Min's own notification is raised.
                field.SetMin((double)e.NewValue);
                field.Redisplay();

                field.OnPropertyChanged("Min");
            }
            else if (e.Property.Name == "Max")
            {
                field.SetMax((double)e.NewValue);
                field.Redisplay();

                field.OnPropertyChanged("Max");
            }
            else if (e.Property.Name == "IsReadOnly")
            {
                field.NumericTextBox.IsReadOnly = (bool)e.NewValue;

                field.OnPropertyChanged("IsReadOnly");
            }
            else if (e.Property.Name == "TextBoxMinWidth")
            {
                field.NumericTextBox.MinWidth = (double)e.NewValue;

                field.OnPropertyChanged("TextBoxMinWidth");
            }
            else if (e.Property.Name == "TextBoxWidth")
            {
                // A MinWidth above Width would override it, so MinWidth is lowered first; for
                // example width 50 with MinWidth 60 leaves both at 50.
                double value = (double)e.NewValue;
                if (field.NumericTextBox.MinWidth > value)
                    field.NumericTextBox.MinWidth = value;

                field.NumericTextBox.Width = value;

                field.OnPropertyChanged("TextBoxWidth");
            }
            else if (e.Property.Name == "TextBoxBackground")
            {
                // The brushes are kept so TextBox_IsEnabledChanged can restore them after the box
                // was disabled.
                field.m_BGBrush = (System.Windows.Media.Brush)e.NewValue;
                field.NumericTextBox.Background = (System.Windows.Media.Brush)e.NewValue;

                field.OnPropertyChanged("TextBoxBackground");
            }
            else if (e.Property.Name == "TextBoxForeground")
            {
                field.m_FGBrush = (System.Windows.Media.Brush)e.NewValue;
                field.NumericTextBox.Foreground = (System.Windows.Media.Brush)e.NewValue;

                field.OnPropertyChanged("TextBoxForeground");
            }
            else if (e.Property.Name == "ForcedFractalDigits")
            {
                field.m_usForcedFractalDigits = (ushort)e.NewValue;
                field.Redisplay();

                field.OnPropertyChanged("ForcedFractalDigits");
            }
            else if (e.Property.Name == "SetFocusAndSelectAll")
            {
                field.NumericTextBox.Focus();
                field.NumericTextBox.SelectAll();

                field.OnPropertyChanged("SetFocusAndSelectAll");
            }
            else if (e.Property.Name == "Text")
            {
                field.m_strText = (string)e.NewValue;

                field.OnPropertyChanged("Text");
            }
            else if (e.Property.Name == "TranslateExtension")
            {
                field.SetTranslateExtension((bool)e.NewValue);

                field.OnPropertyChanged("TranslateExtension");
            }
        }

        /// <summary>
        /// Outside the designer, fetches the unit manager, reads unit mode and fraction digits,
        /// registers this control as a unit sink and shows the initial value; in the designer the
        /// manager stays null, so Redisplay and the range tooltip do nothing.
        /// </summary>
        public WPFLpCMField()
        {
            InitializeComponent();

            if (!DesignerProperties.GetIsInDesignMode(this))
            {
                ArionGlobals.DllGetUnitMgr(ref m_UnitMgr, false);
                m_UnitMgr.GetUnitMode(out m_eUnitMode);
                m_UnitMgr.GetFractalDigits(out m_usFractalDigits);

                m_UnitMgr.AddUnitSinkObjToList(this);

                Redisplay();
                UpdateTooltip();
            }

            // Watches the control's ToolTip so a tooltip set on the control replaces the generated
            // range text on the inner text box.
            DependencyPropertyDescriptor dpd = DependencyPropertyDescriptor.FromProperty(ToolTipProperty, typeof(ToolTip));
            if (dpd != null)
            {
                dpd.AddValueChanged(ZaldavexWPFLpCMField, ToolTipChanged);
            }

        }

        /// <summary>
        /// Covers controls that were never unloaded; OnUnloadControl and Unbind null m_UnitMgr, so
        /// the release here is skipped after either of them.
        /// </summary>
        ~WPFLpCMField()
        {
            if (m_UnitMgr != null)
            {
                m_UnitMgr.RemoveUnitSinkObjFromList(this);

                Marshal.ReleaseComObject(m_UnitMgr);
            }
        }
        #endregion

        #region Properties
        /// <summary>
        /// Reads come from the dependency property; the setter only writes when the new value
        /// differs from the field, so assigning the current value raises no notification.
        /// </summary>
        public System.Double ValueLperCM
        {
            get { return (System.Double)GetValue(ValueLperCMProperty); }
            set
            {
                if (m_dbValueLperCM != value)
                {
                    m_dbValueLperCM = value;
                    SetValue(ValueLperCMProperty, m_dbValueLperCM);
                }
            }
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

        public System.UInt16 ForcedFractalDigits
        {
            get { return (System.UInt16)GetValue(ForcedFractalDigitsProperty); }
            set { SetValue(ForcedFractalDigitsProperty, value); }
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

        /// <summary>
        /// Write-only trigger; see its registration above.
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
        /// Lines per inch derived from lines per centimetre, e.g. 40 L/cm gives 101.6, and setting
        /// 101.6 stores 40 through ValueLperCMProperty; no Min or Max clamp is applied on this
        /// path.
        /// </summary>
        public double ValueDPI
        {
            get
            {
                return ValueLperCM * 2.54;
            }
            set
            {
                double dbVal = value / 2.54;

                if (m_dbValueLperCM != dbVal)
                {
                    m_dbValueLperCM = dbVal;
                    SetValue(ValueLperCMProperty, m_dbValueLperCM);
                }
            }
        }
        #endregion

        #region Event Handlers
        /// <summary>
        /// Removing before adding keeps a single ToolTip subscription whether or not the
        /// constructor or an earlier load already attached one.
        /// </summary>
        private void OnLoadControl(object sender, RoutedEventArgs e)
        {
            DependencyPropertyDescriptor dpd = DependencyPropertyDescriptor.FromProperty(ToolTipProperty, typeof(ToolTip));
            if (dpd != null)
            {
                dpd.RemoveValueChanged(ZaldavexWPFLpCMField, ToolTipChanged);
                dpd.AddValueChanged(ZaldavexWPFLpCMField, ToolTipChanged);
            }

            if (!DesignerProperties.GetIsInDesignMode(this))
            {
                // After an unload released the manager, a reload acquires and registers it again;
                // UnitChanged then picks up any unit mode change made meanwhile.
                if (m_UnitMgr == null)
                {
                    ArionGlobals.DllGetUnitMgr(ref m_UnitMgr, false);
                    m_UnitMgr.GetUnitMode(out m_eUnitMode);
                    m_UnitMgr.GetFractalDigits(out m_usFractalDigits);

                    m_UnitMgr.AddUnitSinkObjToList(this);
                }

                UnitChanged();
            }
        }

        /// <summary>
        /// Unregisters and releases the COM manager, then nulls it so the finalizer and later calls
        /// skip it.
        /// </summary>
        private void OnUnloadControl(object sender, RoutedEventArgs e)
        {
            DependencyPropertyDescriptor dpd = DependencyPropertyDescriptor.FromProperty(ToolTipProperty, typeof(ToolTip));
            if (dpd != null)
                dpd.RemoveValueChanged(ZaldavexWPFLpCMField, ToolTipChanged);

            if (m_UnitMgr != null)
            {
                m_UnitMgr.RemoveUnitSinkObjFromList(this);

                Marshal.ReleaseComObject(m_UnitMgr);

                m_UnitMgr = null;
            }
        }

        /// <summary>
        /// With u_boIsLperCM the number is stored unchanged; otherwise it is taken in the displayed
        /// unit, divided by 2.54 in inch mode and clamped to [m_dbMin, m_dbMax]. In inch mode with
        /// max 200, 300 gives 118.11, while 600 gives 236.2 and is cut to 200. Only the field is
        /// set; callers push it to ValueLperCMProperty.
        /// </summary>
        private void SetValue(double u_dbVal, bool u_boIsLperCM)
        {
            if (u_boIsLperCM)
            {
                m_dbValueLperCM = u_dbVal;
            }
            else
            {
                m_dbValueLperCM = Math.Max(Math.Min(m_eUnitMode == _EUnitMode.UnitMode_Inch ? u_dbVal / 2.54 : u_dbVal, m_dbMax), m_dbMin);
            }
        }
        #endregion

        #region Methods
        /// <summary>
        /// With no ToolTip on the control, shows the allowed range in the current unit, e.g. "2.54
        /// ... 508.00" for 1 to 200 L/cm in inch mode with two digits; otherwise copies the
        /// control's own ToolTip to the text box.
        /// </summary>
        private void UpdateTooltip()
        {
            if (ZaldavexWPFLpCMField.ToolTip == null)
            {
                if (m_UnitMgr != null)
                {
                    double dbMin = m_eUnitMode == _EUnitMode.UnitMode_Inch ? m_dbMin * 2.54 : m_dbMin;
                    double dbMax = m_eUnitMode == _EUnitMode.UnitMode_Inch ? m_dbMax * 2.54 : m_dbMax;

                    NumericTextBox.ToolTip = ValueToString(dbMin) + " ... " + ValueToString(dbMax);
                }
            }
            else
            {
                NumericTextBox.ToolTip = ZaldavexWPFLpCMField.ToolTip;
            }
        }

        /// <summary>
        /// Needs the unit manager both for the unit of the number and for the label text, so it
        /// does nothing while the manager is null.
        /// </summary>
        private void Redisplay()
        {
            if (m_UnitMgr != null)
            {
                NumericTextBox.Text = ValueToString(m_eUnitMode == _EUnitMode.UnitMode_Inch ? ValueDPI : ValueLperCM);
                string strExtension;
                m_UnitMgr.GetLpCMUnitText(m_eUnitMode, out strExtension, m_sbyTranslateExtension);
                NumericExtension.Content = strExtension;
            }
        }

        /// <summary>
        /// Builds a fixed-point format from the digit count, e.g. two digits turn 12.3456 into
        /// "12.35" in the current culture; a nonzero forced count overrides the manager's digits.
        /// </summary>
        private string ValueToString(double u_dbValue)
        {
            UInt16 usFractalDigits = m_usForcedFractalDigits;
            if (m_usForcedFractalDigits == 0)
                usFractalDigits = m_usFractalDigits;

            string strDigits = string.Format("{0}", usFractalDigits);

            return string.Format("{0:F" + strDigits + "}", u_dbValue);
        }

        /// <summary>
        /// Runs when the control's ToolTip changes and rebuilds or copies the text box tooltip.
        /// </summary>
        private void ToolTipChanged(object u_sender, EventArgs u_e)
        {
            if (u_sender != null)
            {
                UpdateTooltip();
            }
        }

        /// <summary>
        /// Releases the manager without removing this control from its sink list; Redisplay and
        /// UnitChanged then do nothing until OnLoadControl acquires it again.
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
        /// Rereads unit mode and fraction digits from the manager and refreshes number, label and
        /// range tooltip; the stored L/cm value is not touched.
        /// </summary>
        public void UnitChanged()
        {
            if (m_UnitMgr != null)
            {
                m_UnitMgr.GetUnitMode(out m_eUnitMode);
                m_UnitMgr.GetFractalDigits(out m_usFractalDigits);

                Redisplay();
                UpdateTooltip();
            }
        }

        /// <summary>
        /// Limits the minimum to the current maximum, e.g. SetMin(250) with max 200 stores 200, and
        /// raises the value to the new minimum if it lies below.
        /// </summary>
        public void SetMin(double u_dbMin)
        {
            m_dbMin = Math.Min(u_dbMin, m_dbMax);

            if (m_dbValueLperCM < m_dbMin)
            {
                ValueLperCM = m_dbMin;
            }

            UpdateTooltip();
        }

        /// <summary>
        /// Mirrors SetMin: the maximum cannot fall below the minimum, and a larger value is lowered
        /// to it.
        /// </summary>
        public void SetMax(double u_dbMax)
        {
            m_dbMax = Math.Max(u_dbMax, m_dbMin);

            if (m_dbValueLperCM > m_dbMax)
            {
                ValueLperCM = m_dbMax;
            }

            UpdateTooltip();
        }

        /// <summary>
        /// Stores the flag as 1 or 0 for the unit manager and redraws the unit label.
        /// </summary>
        public void SetTranslateExtension(bool u_boTranslate)
        {
            m_sbyTranslateExtension = (sbyte)(u_boTranslate ? 1 : 0);
            Redisplay();
        }

        /// <summary>
        /// Without select-all the caret is placed at the end of the text.
        /// </summary>
        public void SetFocusToTextBox(bool u_boSelectAll = false)
        {
            NumericTextBox.Focus();
            if (u_boSelectAll == true)
                NumericTextBox.SelectAll();
            else
                NumericTextBox.SelectionStart = NumericTextBox.Text.Length;
        }

        #endregion

        #region TextBox specific handler

        /// <summary>
        /// Last text that parsed, restored when invalid text is typed.
        /// </summary>
        private string m_strPreviousText;
        /// <summary>
        /// Pending number parsed from the text box in the displayed unit; it reaches
        /// m_dbValueLperCM only on commit.
        /// </summary>
        private double m_dbValue = 1.0;
        private double m_dbValueLperCM = 1.0;
        private double m_dbMin = 1.0;
        private double m_dbMax = 200.0;
        /// <summary>
        /// Set by typing and cleared on commit; focus loss and unit clicks commit only while it is
        /// set.
        /// </summary>
        private bool m_boInputValue = false;
        private sbyte m_sbyTranslateExtension = 1;
        private UInt16 m_usForcedFractalDigits = 0;
        string m_strText;
        /// <summary>
        /// True while the box shows the substitute Text for a NaN entry; invalid text is then not
        /// reverted.
        /// </summary>
        bool m_bIsNaN = false;

        /// <summary>
        /// Runs on every text change, including changes made here, which re-enter it. Valid text
        /// becomes m_strPreviousText and m_dbValue, invalid text is replaced by the previous valid
        /// text with the caret at the end, and empty text clears the saved text.
        /// </summary>
        private void OnTextChanged(object sender, TextChangedEventArgs e)
        {
            if (!string.IsNullOrEmpty(((TextBox)sender).Text))
            {
                // The culture's decimal separator, trimmed of spaces; with a comma culture a typed
                // point becomes a comma, and with a point culture a typed comma becomes a point.
                string strDecimalSep = ((NumberFormatInfo)CultureInfo.CurrentCulture.NumberFormat.Clone()).NumberDecimalSeparator.Trim(new char[] { ' ' });
                string strText = ((TextBox)sender).Text;
                string strWorkValue = strText;

                // Text equal to the culture's NaN string skips the separator mapping.
                bool IsNaN = strText == Double.NaN.ToString();

                if (strDecimalSep != "," && !IsNaN)
                {
                    strWorkValue = strText.Replace(",", strDecimalSep);
                }
                if (strDecimalSep != "." && !IsNaN)
                {
                    strWorkValue = strText.Replace(".", strDecimalSep);
                }

                bool boInputIsValid = false;
                double dbValue = 0.0;

                // A lone sign is accepted so a signed number can be typed; m_dbValue then becomes
                // 0.
                if (strWorkValue == "-" || strWorkValue == "+")
                {
                    boInputIsValid = true;
                }
                else
                {
                    // NumberStyles.Any also admits currency symbols, thousands separators,
                    // exponents and surrounding white space.
                    boInputIsValid = Double.TryParse(strWorkValue, System.Globalization.NumberStyles.Any, System.Globalization.CultureInfo.CurrentCulture, out dbValue);
                }

                if (boInputIsValid)
                {
                    // A NaN entry is swapped for the Text property's string when one is set;
                    // without one the NaN becomes the pending value.
                    if (Double.IsNaN(dbValue) && !String.IsNullOrEmpty(m_strText))
                    {
                        m_bIsNaN = true;
                        ((TextBox)sender).Text = m_strText;
                    }
                    else
                    {
                        m_bIsNaN = false;
                        ((TextBox)sender).Text.Trim();
                        m_strPreviousText = ((TextBox)sender).Text;
                        m_dbValue = dbValue;
                    }
                }
                else
                {
                    // Reverting assigns Text, which re-enters this handler with the earlier valid
                    // string.
                    if (!m_bIsNaN)
                    {
                        ((TextBox)sender).Text = m_strPreviousText;
                        ((TextBox)sender).SelectionStart = ((TextBox)sender).Text.Length;
                    }
                }
            }
            else
            {
                m_strPreviousText = "";
            }
        }

        private void OnPreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            m_boInputValue = true;
        }

        /// <summary>
        /// Return and Tab commit: the pending number is converted and clamped, written to
        /// ValueLperCM unless read-only, and the box is redrawn in formatted form with the caret at
        /// the end. Only Return is marked handled, so Tab still moves focus; any other key marks an
        /// edit as pending.
        /// </summary>
        private void OnPreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return || e.Key == Key.Tab)
            {
                m_boInputValue = false;
                SetValue(m_dbValue, false);
                if (!IsReadOnly)
                    SetValue(ValueLperCMProperty, m_dbValueLperCM);

                Redisplay();

                NumericTextBox.Select(NumericTextBox.Text.Length, 0);

                if (e.Key == Key.Return)
                    e.Handled = true;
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
        /// Clicking the unit label first commits a pending edit in the old unit, then asks the
        /// manager to switch between metric and inch.
        /// </summary>
        private void OnChangeUnit(object sender, MouseButtonEventArgs e)
        {
            if (m_boInputValue)
            {
                m_boInputValue = false;
                SetValue(m_dbValue, false);
                if (!IsReadOnly)
                    SetValue(ValueLperCMProperty, m_dbValueLperCM);

                Redisplay();

                NumericTextBox.Select(NumericTextBox.Text.Length, 0);
            }

            if (m_UnitMgr != null)
            {
                if (m_eUnitMode == _EUnitMode.UnitMode_Metric)
                {
                    m_UnitMgr.SetUnitMode(_EUnitMode.UnitMode_Inch, 1);
                }
                else
                {
                    m_UnitMgr.SetUnitMode(_EUnitMode.UnitMode_Metric, 1);
                }
            }
        }

        /// <summary>
        /// Always redraws in formatted form, but commits only when an edit is pending, so focus
        /// moving away without typing keeps the value.
        /// </summary>
        private void OnFocusLost(object sender, RoutedEventArgs e)
        {
            if (m_boInputValue)
            {
                m_boInputValue = false;
                SetValue(m_dbValue, false);
                if (!IsReadOnly)
                    SetValue(ValueLperCMProperty, m_dbValueLperCM);
            }

            Redisplay();
            NumericTextBox.Select(NumericTextBox.Text.Length, 0);
        }


        /// <summary>
        /// Selects all only when focus arrived with Tab held; other focus changes leave the
        /// selection as it is.
        /// </summary>
        private void OnGotKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            TextBox txtbox = e.OriginalSource as TextBox; // get keyboard focused UI element
            if (txtbox != null && e.KeyboardDevice.IsKeyDown(Key.Tab))
                txtbox.SelectAll(); // select content of a TextBox
        }

        /// <summary>
        /// Disabled boxes take the application's InputTextDisabled and InputBackgroundDisabled
        /// brushes; only brushes set through TextBoxForeground or TextBoxBackground are swapped and
        /// later restored.
        /// </summary>
        private void TextBox_IsEnabledChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if (m_FGBrush != null)
            {
                if ((bool)e.NewValue == true)
                {
                    NumericTextBox.Foreground = m_FGBrush;
                }
                else
                {
                    NumericTextBox.Foreground = (System.Windows.Media.SolidColorBrush)System.Windows.Application.Current.Resources["InputTextDisabled"];
                }
            }

            if (m_BGBrush != null)
            {
                if ((bool)e.NewValue == true)
                {
                    NumericTextBox.Background = m_BGBrush;
                }
                else
                {
                    NumericTextBox.Background = (System.Windows.Media.SolidColorBrush)System.Windows.Application.Current.Resources["InputBackgroundDisabled"];
                }
            }
        }


        #endregion

        #region Notify Property Changed
        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged(String property)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(property));
            }
        }
        #endregion

        /// <summary>
        /// COM unit manager; null in the designer and after unload or Unbind, and the methods that
        /// only read it skip their work when it is null.
        /// </summary>
        private IUnitManager m_UnitMgr;
        private _EUnitMode m_eUnitMode;
        /// <summary>
        /// Default fraction digits until the manager supplies its own.
        /// </summary>
        private UInt16 m_usFractalDigits = 2;

        private System.Windows.Media.Brush m_BGBrush = null;
        private System.Windows.Media.Brush m_FGBrush = null;
    }
}
