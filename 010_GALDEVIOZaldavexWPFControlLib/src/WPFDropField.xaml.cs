/*
 * Implements a length input control that keeps its value in millimetres and shows it in
 * millimetres or inches, as a shared unit manager dictates. The value is edited through an
 * editable combo box. Its first six entries stand for zero and for one half through one sixth of
 * ReferenceValue. Typed text is parsed on Return or Tab, and focus loss commits the current
 * selection or stored value. List selection, typed text and focus loss each stage a value through
 * the private SetValue overload, write ValueMM and call Redisplay, with m_dbValueMM as the shadow
 * copy used for change checks. The unit manager is acquired in the constructor or on load,
 * released on unload, and unit changes are applied through UnitChanged.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Shapes;
using GALDEVIO.Zaldavex.BasicCLRLib;
using UnitMgrLib;

namespace GALDEVIO.Zaldavex.WPFControlLib
{
	public partial class WPFDropField : UserControl, IUnitSinkObj, INotifyPropertyChanged
	{
		/// <summary>
		/// Holds the value in millimetres; its callback redisplays only when the new value differs
		/// from m_dbValueMM.
		/// </summary>
		public static readonly DependencyProperty ValueMMProperty = DependencyProperty.Register("ValueMM", typeof(double), typeof(WPFDropField), new FrameworkPropertyMetadata(double.NaN, OnDependencyPropertyChanged));

		/// <summary>
		/// MinMM defaults to 0 and MaxMM to 1,000,000 mm; both feed the clamp in the private
		/// SetValue and the tooltip range.
		/// </summary>
		public static readonly DependencyProperty MinMMProperty = DependencyProperty.Register("MinMM", typeof(double), typeof(WPFDropField), new FrameworkPropertyMetadata(0.0, OnDependencyPropertyChanged));

		public static readonly DependencyProperty MaxMMProperty = DependencyProperty.Register("MaxMM", typeof(double), typeof(WPFDropField), new FrameworkPropertyMetadata(1000000.0, OnDependencyPropertyChanged));

		/// <summary>
		/// Base length in millimetres: list entries 1 to 5 take it divided by 2 to 6, and typed "*"
		/// and "/" expressions scale it.
		/// </summary>
		public static readonly DependencyProperty ReferenceValueProperty = DependencyProperty.Register("ReferenceValue", typeof(double), typeof(WPFDropField), new UIPropertyMetadata(0.0, OnDependencyPropertyChanged));

		public static readonly DependencyProperty IsReadOnlyProperty = DependencyProperty.Register("IsReadOnly", typeof(bool), typeof(WPFDropField), new UIPropertyMetadata(false, OnDependencyPropertyChanged));

		public static readonly DependencyProperty TextBoxMinWidthProperty = DependencyProperty.Register("TextBoxMinWidth", typeof(double), typeof(WPFDropField), new UIPropertyMetadata(60.0, OnDependencyPropertyChanged));

		public static readonly DependencyProperty TextBoxWidthProperty = DependencyProperty.Register("TextBoxWidth", typeof(double), typeof(WPFDropField), new UIPropertyMetadata(90.0, OnDependencyPropertyChanged));

		public static readonly DependencyProperty TextBoxBackgroundProperty = DependencyProperty.Register("TextBoxBackground", typeof(Brush), typeof(WPFDropField), new UIPropertyMetadata(OnDependencyPropertyChanged));

		public static readonly DependencyProperty TextBoxForegroundProperty = DependencyProperty.Register("TextBoxForeground", typeof(Brush), typeof(WPFDropField), new UIPropertyMetadata(OnDependencyPropertyChanged));

		/// <summary>
		/// Zero means use the unit manager's digit count; any other number overrides it in
		/// ValueToString.
		/// </summary>
		public static readonly DependencyProperty ForcedFractalDigitsProperty = DependencyProperty.Register("ForcedFractalDigits", typeof(ushort), typeof(WPFDropField), new UIPropertyMetadata((ushort)0, OnDependencyPropertyChanged));

		/// <summary>
		/// Write-only trigger. WPF calls the callback only when the value changes, so from the
		/// default false, setting true focuses the combo once, and the property must go back to
		/// false before it can fire again.
		/// </summary>
		public static readonly DependencyProperty SetFocusAndSelectAllProperty = DependencyProperty.Register("SetFocusAndSelectAll", typeof(bool), typeof(WPFDropField), new FrameworkPropertyMetadata(OnDependencyPropertyChanged));

		public static readonly DependencyProperty UseLargeStyleProperty = DependencyProperty.Register("UseLargeStyle", typeof(bool), typeof(WPFDropField), new UIPropertyMetadata(true, OnDependencyPropertyChanged));

		/// <summary>
		/// Passed on as 1 or 0 to the unit manager when the unit label text is fetched.
		/// </summary>
		public static readonly DependencyProperty TranslateExtensionProperty = DependencyProperty.Register("TranslateExtension", typeof(bool), typeof(WPFDropField), new UIPropertyMetadata(true, OnDependencyPropertyChanged));

		/// <summary>
		/// Shadow of ValueMM: the callback and setters compare against it, and the input handlers
		/// stage clamped values here before writing the property.
		/// </summary>
		private double m_dbValueMM;

		private double m_dbMinMM = 0.0;

		private double m_dbMaxMM = 1000000.0;

		/// <summary>
		/// Text of the last committed value, put back when typed text cannot be parsed.
		/// </summary>
		private string m_strPreviousText;

		private double m_dbReferenceValue = 0.0;

		private sbyte m_sbyTranslateExtension = 1;

		private ushort m_usForcedFractalDigits;

		private IUnitManager m_UnitMgr = null;

		/// <summary>
		/// Display unit read from the unit manager; LengthUnit_unknown is replaced by inch or mm
		/// according to the unit mode.
		/// </summary>
		private _ELengthUnit m_eLengthUnit = _ELengthUnit.LengthUnit_mm;

		private _EUnitMode m_eUnitMode;

		private ushort m_usFractalDigits = 2;

		/// <summary>
		/// Custom brushes remembered so TextBox_IsEnabledChanged can restore them after showing the
		/// disabled resources.
		/// </summary>
		private Brush m_BGBrush;

		private Brush m_FGBrush;

		public event PropertyChangedEventHandler PropertyChanged;

		public double ValueMM
		{
			get
			{
				return (double)GetValue(ValueMMProperty);
			}
			set
			{
				// The field is updated before SetValue, so the property callback then finds no
				// difference and skips its Redisplay and PropertyChanged; the MinMM and MaxMM
				// callbacks therefore call Redisplay after SetMinMM or SetMaxMM.
				if (m_dbValueMM != value)
				{
					m_dbValueMM = value;
					SetValue(ValueMMProperty, m_dbValueMM);
				}
			}
		}

		public double MinMM
		{
			get
			{
				return (double)GetValue(MinMMProperty);
			}
			set
			{
				SetValue(MinMMProperty, value);
			}
		}

		public double MaxMM
		{
			get
			{
				return (double)GetValue(MaxMMProperty);
			}
			set
			{
				SetValue(MaxMMProperty, value);
			}
		}

		public double ReferenceValue
		{
			get
			{
				return (double)GetValue(ReferenceValueProperty);
			}
			set
			{
				// Unlike ValueMM, the callback here sets the field and redisplays unconditionally,
				// so updating the field first does not suppress the refresh.
				if (m_dbReferenceValue != value)
				{
					m_dbReferenceValue = value;
					SetValue(ReferenceValueProperty, m_dbReferenceValue);
				}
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

		public ushort ForcedFractalDigits
		{
			get
			{
				return (ushort)GetValue(ForcedFractalDigitsProperty);
			}
			set
			{
				SetValue(ForcedFractalDigitsProperty, value);
			}
		}

		public bool SetFocusAndSelectAll
		{
			set
			{
				SetValue(SetFocusAndSelectAllProperty, value);
			}
		}

		public bool UseLargeStyle
		{
			get
			{
				return (bool)GetValue(UseLargeStyleProperty);
			}
			set
			{
				SetValue(UseLargeStyleProperty, value);
			}
		}

		public bool TranslateExtension
		{
			get
			{
				return (bool)GetValue(TranslateExtensionProperty);
			}
			set
			{
				SetValue(TranslateExtensionProperty, value);
			}
		}

		/// <summary>
		/// Inch view of ValueMM at 25.4 mm per inch, so 2 in is stored as 50.8 mm; the setter
		/// follows the same field-first pattern as ValueMM.
		/// </summary>
		public double ValueINCH
		{
			get
			{
				return ValueMM / 25.4;
			}
			set
			{
				if (m_dbValueMM != value * 25.4)
				{
					m_dbValueMM = value * 25.4;
					SetValue(ValueMMProperty, m_dbValueMM);
				}
			}
		}

		/// <summary>
		/// Shared change callback for every property registered above. It dispatches on the
		/// property name, mirrors the new value into the matching field or combo box setting,
		/// redisplays where the shown text depends on it, and raises PropertyChanged.
		/// </summary>
		private static void OnDependencyPropertyChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
		{
			if (obj != null && obj is WPFDropField)
			{
				WPFDropField dropField = obj as WPFDropField;
				if (e.Property.Name == "ValueMM")
				{
					if (dropField.m_dbValueMM != (double)e.NewValue)
					{
						dropField.m_dbValueMM = (double)e.NewValue;
						dropField.Redisplay();
						dropField.OnPropertyChanged("ValueMM");
						// Recorded after Redisplay so the fallback text in OnPreviewKeyDown
						// matches what is now shown.
						dropField.m_strPreviousText = dropField.NumericComboBox.Text;
					}
				}
				else if (e.Property.Name == "MinMM")
				{
					// SetMinMM may cap the stored minimum at the current maximum and pull the
					// value up to it.
					dropField.SetMinMM((double)e.NewValue);
					dropField.Redisplay();
					dropField.OnPropertyChanged("MinMM");
				}
				else if (e.Property.Name == "MaxMM")
				{
					dropField.SetMaxMM((double)e.NewValue);
					dropField.Redisplay();
					dropField.OnPropertyChanged("MaxMM");
				}
				else if (e.Property.Name == "ReferenceValue")
				{
					dropField.m_dbReferenceValue = (double)e.NewValue;
					dropField.Redisplay();
					dropField.OnPropertyChanged("ReferenceValue");
				}
				else if (e.Property.Name == "IsReadOnly")
				{
					// Read-only makes the combo a non-editable list and also disables its dropdown
					// button and greys its arrow. The template parts are looked up by name and
					// skipped when not found, and OnLoadControl applies the same look again.
					dropField.NumericComboBox.IsEditable = !(bool)e.NewValue;
					dropField.NumericComboBox.IsReadOnly = (bool)e.NewValue;
					if (dropField.NumericComboBox.Template.FindName("TButton", dropField.NumericComboBox) is ToggleButton toggleButton)
					{
						toggleButton.IsEnabled = !(bool)e.NewValue;
					}
					if (dropField.NumericComboBox.Template.FindName("ArrowPath", dropField.NumericComboBox) is Path path)
					{
						path.Fill = (Brush)(((bool)e.NewValue) ? Application.Current.Resources["InputTextDisabled"] : Application.Current.Resources["InputText"]);
					}
					dropField.Redisplay();
					dropField.OnPropertyChanged("IsReadOnly");
				}
				else if (e.Property.Name == "TextBoxMinWidth")
				{
					dropField.NumericComboBox.MinWidth = (double)e.NewValue;
					dropField.OnPropertyChanged("TextBoxMinWidth");
				}
				else if (e.Property.Name == "TextBoxWidth")
				{
					var dbWidth = (double)e.NewValue;
					// A MinWidth above the new width would override Width, so it is lowered first;
					// MinWidth 60 with width 40 leaves both at 40.
					if (dropField.NumericComboBox.MinWidth > dbWidth)
					{
						dropField.NumericComboBox.MinWidth = dbWidth;
					}
					dropField.NumericComboBox.Width = dbWidth;
					dropField.OnPropertyChanged("TextBoxWidth");
				}
				else if (e.Property.Name == "TextBoxBackground")
				{
					// Kept so the enabled-state handler can switch back from the disabled brush.
					dropField.m_BGBrush = (Brush)e.NewValue;
					dropField.NumericComboBox.Background = (Brush)e.NewValue;
					dropField.OnPropertyChanged("TextBoxBackground");
				}
				else if (e.Property.Name == "TextBoxForeground")
				{
					dropField.m_FGBrush = (Brush)e.NewValue;
					dropField.NumericComboBox.Foreground = (Brush)e.NewValue;
					dropField.OnPropertyChanged("TextBoxForeground");
				}
				else if (e.Property.Name == "ForcedFractalDigits")
				{
					dropField.m_usForcedFractalDigits = (ushort)e.NewValue;
					dropField.Redisplay();
					dropField.OnPropertyChanged("ForcedFractalDigits");
				}
				else if (e.Property.Name == "SetFocusAndSelectAll")
				{
					dropField.NumericComboBox.Focus();
					dropField.OnPropertyChanged("SetFocusAndSelectAll");
				}
				else if (e.Property.Name == "UseLargeStyle")
				{
					dropField.OnPropertyChanged("UseLargeStyle");
				}
				else if (e.Property.Name == "ListEditable")
				{
					dropField.NumericComboBox.IsEditable = (bool)e.NewValue;
					dropField.OnPropertyChanged("ListEditable");
				}
				else if (e.Property.Name == "TranslateExtension")
				{
					dropField.SetTranslateExtension((bool)e.NewValue);
					dropField.OnPropertyChanged("TranslateExtension");
				}
			}
		}

		/// <summary>
		/// Outside the designer, it obtains the unit manager, loads the unit, mode and digit count,
		/// registers to receive unit changes, and shows the initial value and range tooltip.
		/// </summary>
		public WPFDropField()
		{
			InitializeComponent();
			// Lets the combo box's bindings resolve against this control's properties.
			NumericComboBox.DataContext = this;
			if (!DesignerProperties.GetIsInDesignMode(this))
			{
				ArionGlobals.DllGetUnitMgr(ref m_UnitMgr, false);
				m_UnitMgr.GetLengthUnit(out m_eLengthUnit);
				if (m_eLengthUnit == _ELengthUnit.LengthUnit_unknown)
				{
					m_eLengthUnit = ((m_eUnitMode != 0) ? _ELengthUnit.LengthUnit_inch : _ELengthUnit.LengthUnit_mm);
				}
				m_UnitMgr.GetUnitMode(out m_eUnitMode);
				m_UnitMgr.GetFractalDigits(out m_usFractalDigits);
				m_UnitMgr.AddUnitSinkObjToList(this);
				Redisplay();
				UpdateTooltip();
			}
			// Watches the control's ToolTip so that a tooltip set by the host replaces the
			// generated min/max range on the combo box.
			PropertyDescriptor descriptor = DependencyPropertyDescriptor.FromProperty(ToolTipProperty, typeof(ToolTip));
			if (descriptor != null)
			{
				descriptor.AddValueChanged(ArionWPFDropField, ToolTipChanged);
			}
		}

		/// <summary>
		/// Acts only if OnUnloadControl or Unbind has not already released the unit manager and
		/// cleared the field.
		/// </summary>
		~WPFDropField()
		{
			IUnitManager uM = m_UnitMgr;
			if (uM != null)
			{
				uM.RemoveUnitSinkObjFromList(this);
				Marshal.ReleaseComObject(m_UnitMgr);
			}
		}

		/// <summary>
		/// Runs on each load. Removing before adding keeps a single ToolTip handler even though the
		/// constructor already added one. A unit manager released by OnUnloadControl is acquired
		/// again before UnitChanged refreshes the display.
		/// </summary>
		private void OnLoadControl(object sender, RoutedEventArgs e)
		{
			PropertyDescriptor descriptor = DependencyPropertyDescriptor.FromProperty(ToolTipProperty, typeof(ToolTip));
			if (descriptor != null)
			{
				descriptor.RemoveValueChanged(ArionWPFDropField, ToolTipChanged);
				descriptor.AddValueChanged(ArionWPFDropField, ToolTipChanged);
			}
			if (!DesignerProperties.GetIsInDesignMode(this))
			{
				if (m_UnitMgr == null)
				{
					ArionGlobals.DllGetUnitMgr(ref m_UnitMgr, false);
					m_UnitMgr.GetLengthUnit(out m_eLengthUnit);
					if (m_eLengthUnit == _ELengthUnit.LengthUnit_unknown)
					{
						m_eLengthUnit = ((m_eUnitMode != 0) ? _ELengthUnit.LengthUnit_inch : _ELengthUnit.LengthUnit_mm);
					}
					m_UnitMgr.GetUnitMode(out m_eUnitMode);
					m_UnitMgr.GetFractalDigits(out m_usFractalDigits);
					m_UnitMgr.AddUnitSinkObjToList(this);
				}
				UnitChanged();
				// The read-only look is set again here in case the property callback ran before
				// these template parts existed.
				if (NumericComboBox.Template.FindName("TButton", NumericComboBox) is ToggleButton toggleButton)
				{
					toggleButton.IsEnabled = !IsReadOnly;
				}
				if (NumericComboBox.Template.FindName("ArrowPath", NumericComboBox) is Path path)
				{
					path.Fill = (Brush)(IsReadOnly ? Application.Current.Resources["InputTextDisabled"] : Application.Current.Resources["InputText"]);
				}
			}
		}

		/// <summary>
		/// Unregisters, releases and clears the unit manager, so Redisplay and the generated
		/// tooltip do nothing until the next load.
		/// </summary>
		private void OnUnloadControl(object sender, RoutedEventArgs e)
		{
			PropertyDescriptor descriptor = DependencyPropertyDescriptor.FromProperty(ToolTipProperty, typeof(ToolTip));
			if (descriptor != null)
			{
				descriptor.RemoveValueChanged(ArionWPFDropField, ToolTipChanged);
			}
			IUnitManager uM = m_UnitMgr;
			if (uM != null)
			{
				uM.RemoveUnitSinkObjFromList(this);
				Marshal.ReleaseComObject(m_UnitMgr);
				m_UnitMgr = null;
			}
		}

		/// <summary>
		/// Compares strings by numeric value. Null sorts before any string, text that does not
		/// parse sorts before text that does, and two unparsable strings compare equal. Example:
		/// "2,5" against "10" in a culture using '.' compares 2.5 with 10 and returns -1.
		/// </summary>
		private static int SortByValue(string u_strFirst, string u_strSecond)
		{
			if (u_strFirst == null)
			{
				if (u_strSecond == null)
				{
					return 0;
				}
				return -1;
			}
			if (u_strSecond == null)
			{
				return 1;
			}
			string numberDecimalSeparator = ((NumberFormatInfo)CultureInfo.CurrentCulture.NumberFormat.Clone()).NumberDecimalSeparator;
			string strDecimalSep = numberDecimalSeparator.Trim(' ');
			string strFirst = u_strFirst;
			string strFirstWork = strFirst;
			string strSecond = u_strSecond;
			string strSecondWork = strSecond;
			// Maps the other separator onto the culture's: with '.' commas become periods, and
			// with ',' periods become commas.
			if (strDecimalSep != ",")
			{
				strFirstWork = strFirst.Replace(",", strDecimalSep);
				strSecondWork = strSecond.Replace(",", strDecimalSep);
			}
			if (strDecimalSep != ".")
			{
				strFirstWork = strFirst.Replace(".", strDecimalSep);
				strSecondWork = strSecond.Replace(".", strDecimalSep);
			}
			bool boFirstValid = double.TryParse(strFirstWork, NumberStyles.Any, CultureInfo.CurrentCulture, out var dbFirst);
			bool boSecondValid = double.TryParse(strSecondWork, NumberStyles.Any, CultureInfo.CurrentCulture, out var dbSecond);
			if (boFirstValid && boSecondValid)
			{
				if (dbFirst < dbSecond)
				{
					return -1;
				}
				if (dbFirst > dbSecond)
				{
					return 1;
				}
				return 0;
			}
			if (boFirstValid)
			{
				return 1;
			}
			if (boSecondValid)
			{
				return -1;
			}
			return 0;
		}

		/// <summary>
		/// Stages a value in m_dbValueMM without touching the dependency property. Millimetre input
		/// is taken as is. Typed input is converted from inches when the display unit is not mm and
		/// is clamped to the min/max range; 2 in with range 0 to 1000 gives 50.8 mm.
		/// </summary>
		private void SetValue(double u_dbVal, bool u_boIsMM)
		{
			if (u_boIsMM)
			{
				m_dbValueMM = u_dbVal;
			}
			else
			{
				m_dbValueMM = Math.Max(Math.Min((m_eLengthUnit == _ELengthUnit.LengthUnit_mm) ? u_dbVal : (u_dbVal * 25.4), m_dbMaxMM), m_dbMinMM);
			}
			// Any staged result at or above the reference value becomes 0.0; with reference 100, a
			// staged 120 becomes 0, the value of list entry 0.
			if (m_dbValueMM >= m_dbReferenceValue)
			{
				m_dbValueMM = 0.0;
			}
		}

		/// <summary>
		/// With no tooltip on the control itself, the combo shows the min to max range in the
		/// display unit, for example "0.00 ... 39.37" for 0 to 1000 mm in inches with two digits;
		/// once the host sets a tooltip, it is copied to the combo instead.
		/// </summary>
		private void UpdateTooltip()
		{
			if (ArionWPFDropField.ToolTip == null)
			{
				IUnitManager uM = m_UnitMgr;
				if (uM != null)
				{
					double dbMin = ((m_eLengthUnit == _ELengthUnit.LengthUnit_inch) ? (m_dbMinMM / 25.4) : m_dbMinMM);
					double dbMax = ((m_eLengthUnit == _ELengthUnit.LengthUnit_inch) ? (m_dbMaxMM / 25.4) : m_dbMaxMM);
					NumericComboBox.ToolTip = ValueToString(dbMin) + " ... " + ValueToString(dbMax);
				}
			}
			else
			{
				NumericComboBox.ToolTip = ArionWPFDropField.ToolTip;
			}
		}

		/// <summary>
		/// Shows ValueMM as a list selection or as text, then refreshes the unit label. Returns
		/// early without a unit manager, which covers design mode and the time after unload or
		/// Unbind.
		/// </summary>
		private void Redisplay()
		{
			if (m_UnitMgr == null)
			{
				return;
			}
			double dbValueMM = ValueMM;
			double dbValueShown = ValueMM;
			if (m_eLengthUnit == _ELengthUnit.LengthUnit_inch)
			{
				dbValueShown = dbValueMM / 25.4;
			}
			// Zero, or the reference divided by 2 to 6 within 0.001 mm, selects list entry 0 to 5
			// instead of showing a number, so the combo must hold at least six items; reference 90
			// with value 30 selects entry 2.
			if (dbValueMM == 0.0)
			{
				NumericComboBox.SelectedItem = NumericComboBox.Items[0];
			}
			else if (Math.Abs(dbValueMM - m_dbReferenceValue / 2.0) < 0.001)
			{
				NumericComboBox.SelectedItem = NumericComboBox.Items[1];
			}
			else if (Math.Abs(dbValueMM - m_dbReferenceValue / 3.0) < 0.001)
			{
				NumericComboBox.SelectedItem = NumericComboBox.Items[2];
			}
			else if (Math.Abs(dbValueMM - m_dbReferenceValue / 4.0) < 0.001)
			{
				NumericComboBox.SelectedItem = NumericComboBox.Items[3];
			}
			else if (Math.Abs(dbValueMM - m_dbReferenceValue / 5.0) < 0.001)
			{
				NumericComboBox.SelectedItem = NumericComboBox.Items[4];
			}
			else if (Math.Abs(dbValueMM - m_dbReferenceValue / 6.0) < 0.001)
			{
				NumericComboBox.SelectedItem = NumericComboBox.Items[5];
			}
			else
			{
				// Otherwise the selection is cleared and the formatted number goes straight into
				// the template's edit box, with the caret after the last character.
				string strText = ValueToString(dbValueShown);
				NumericComboBox.SelectedItem = null;
				if (NumericComboBox.Template.FindName("PART_EditableTextBox", NumericComboBox) is TextBox textBox)
				{
					textBox.Text = strText;
					textBox.SelectionStart = textBox.Text.Length;
				}
			}
			// The unit label comes from the unit manager, translated or not according to
			// m_sbyTranslateExtension.
			m_UnitMgr.GetLengthUnitText(m_eLengthUnit, out var strUnitText, m_sbyTranslateExtension);
			NumericExtension.Content = strUnitText;
		}

		/// <summary>
		/// Fixed-point format in the current culture: two digits turn 12.3456 into "12.35", and a
		/// forced count of 3 gives "12.346".
		/// </summary>
		private string ValueToString(double u_dbValue)
		{
			ushort usFractalDigits = m_usForcedFractalDigits;
			if (m_usForcedFractalDigits == 0)
			{
				usFractalDigits = m_usFractalDigits;
			}
			string strDigits = $"{usFractalDigits}";
			return string.Format("{0:F" + strDigits + "}", u_dbValue);
		}

		/// <summary>
		/// Raised when the control's ToolTip changes; copies it onto the combo through
		/// UpdateTooltip.
		/// </summary>
		private void ToolTipChanged(object u_sender, EventArgs u_e)
		{
			if (u_sender != null)
			{
				UpdateTooltip();
			}
		}

		/// <summary>
		/// Releases and clears the unit manager; Redisplay then returns early until OnLoadControl
		/// acquires a new one.
		/// </summary>
		public void Unbind()
		{
			IUnitManager uM = m_UnitMgr;
			if (uM != null)
			{
				Marshal.ReleaseComObject(m_UnitMgr);
				m_UnitMgr = null;
			}
		}

		/// <summary>
		/// Rereads unit, mode and digit count, resolves an unknown unit from the freshly read mode,
		/// and refreshes text and tooltip; does nothing without a unit manager.
		/// </summary>
		public void UnitChanged()
		{
			if (m_UnitMgr != null)
			{
				m_UnitMgr.GetLengthUnit(out m_eLengthUnit);
				m_UnitMgr.GetUnitMode(out m_eUnitMode);
				m_UnitMgr.GetFractalDigits(out m_usFractalDigits);
				if (m_eLengthUnit == _ELengthUnit.LengthUnit_unknown)
				{
					m_eLengthUnit = ((m_eUnitMode != 0) ? _ELengthUnit.LengthUnit_inch : _ELengthUnit.LengthUnit_mm);
				}
				Redisplay();
				UpdateTooltip();
			}
		}

		/// <summary>
		/// The minimum never exceeds the current maximum: with max 500, SetMinMM(600) stores 500. A
		/// value below the new minimum is raised through ValueMM, whose setter does not redisplay.
		/// </summary>
		public void SetMinMM(double u_dbMin)
		{
			m_dbMinMM = Math.Min(u_dbMin, m_dbMaxMM);
			if (m_dbValueMM < m_dbMinMM)
			{
				ValueMM = m_dbMinMM;
			}
			UpdateTooltip();
		}

		/// <summary>
		/// The maximum never drops below the current minimum: with min 10, SetMaxMM(5) stores 10. A
		/// value above it is lowered through ValueMM.
		/// </summary>
		public void SetMaxMM(double u_dbMax)
		{
			m_dbMaxMM = Math.Max(u_dbMax, m_dbMinMM);
			if (m_dbValueMM > m_dbMaxMM)
			{
				ValueMM = m_dbMaxMM;
			}
			UpdateTooltip();
		}

		/// <summary>
		/// Stores the flag as 1 or 0 for GetLengthUnitText and redraws the unit label.
		/// </summary>
		public void SetTranslateExtension(bool u_boTranslate)
		{
			m_sbyTranslateExtension = (sbyte)(u_boTranslate ? 1 : 0);
			Redisplay();
		}

		/// <summary>
		/// Entry 0 stores zero, and entries 1 to 5 store the reference divided by 2 to 6; any other
		/// index also leaves zero. Reference 120 with entry 3 stores 30 mm. A null selection, as
		/// Redisplay sets for a typed value, changes nothing, and Handled stops the event from
		/// bubbling to parents.
		/// </summary>
		private void OnSelectionChanged(object sender, SelectionChangedEventArgs e)
		{
			if (NumericComboBox.SelectedItem != null)
			{
				int selectedIndex = NumericComboBox.SelectedIndex;
				double dbValue = 0.0;
				switch (selectedIndex)
				{
				case 1:
					dbValue = m_dbReferenceValue / 2.0;
					break;
				case 2:
					dbValue = m_dbReferenceValue / 3.0;
					break;
				case 3:
					dbValue = m_dbReferenceValue / 4.0;
					break;
				case 4:
					dbValue = m_dbReferenceValue / 5.0;
					break;
				case 5:
					dbValue = m_dbReferenceValue / 6.0;
					break;
				case 0:
					break;
				}
				SetValue(dbValue, u_boIsMM: true);
				double dbValueMM = m_dbValueMM;
				// Recorded in the display unit so it can go back into the edit box as is.
				m_strPreviousText = ValueToString((m_eLengthUnit == _ELengthUnit.LengthUnit_inch) ? (dbValueMM / 25.4) : dbValueMM);
				// This is DependencyObject.SetValue, not the private overload. The field already
				// holds dbValueMM, so the property callback skips Redisplay, hence the explicit call
				// below.
				SetValue(ValueMMProperty, dbValueMM);
				Redisplay();
			}
			e.Handled = true;
		}

		/// <summary>
		/// Double-click selects the whole text in the edit box.
		/// </summary>
		private void OnMouseDblClick(object sender, MouseButtonEventArgs e)
		{
			if (NumericComboBox.Template.FindName("PART_EditableTextBox", NumericComboBox) is TextBox textBox)
			{
				textBox.SelectAll();
				e.Handled = true;
			}
		}

		/// <summary>
		/// Commits typed text on Return or Tab. Plain numbers are read in the display unit. "a*b"
		/// gives reference times a times b, and "a/b" gives reference times a divided by b. The
		/// reference is first converted to inches when shown in inches, and each missing,
		/// unparsable or zero operand counts as 1. Reference 254 mm in inches with "1/2" gives 5
		/// in, stored as 127 mm.
		/// </summary>
		private void OnPreviewKeyDown(object sender, KeyEventArgs e)
		{
			if (e.Key != Key.Return && e.Key != Key.Tab)
			{
				return;
			}
			string numberDecimalSeparator = ((NumberFormatInfo)CultureInfo.CurrentCulture.NumberFormat.Clone()).NumberDecimalSeparator;
			string strDecimalSep = numberDecimalSeparator.Trim(' ');
			if (!(NumericComboBox.Template.FindName("PART_EditableTextBox", NumericComboBox) is TextBox textBox))
			{
				return;
			}
			string strText = textBox.Text;
			string strWorkValue = strText;
			// Text equal to NaN's string form skips separator mapping.
			bool boIsNaN = strText == double.NaN.ToString();
			if (strDecimalSep != "," && !boIsNaN)
			{
				strWorkValue = strText.Replace(",", strDecimalSep);
			}
			if (strDecimalSep != "." && !boIsNaN)
			{
				strWorkValue = strText.Replace(".", strDecimalSep);
			}
			double dbValue = 0.0;
			double dbReference = m_dbReferenceValue;
			int inPos = -1;
			if (m_eLengthUnit == _ELengthUnit.LengthUnit_inch)
			{
				dbReference = m_dbReferenceValue / 25.4;
			}
			if ((inPos = strWorkValue.IndexOf("*")) >= 0)
			{
				string strA = strWorkValue.Substring(0, inPos);
				string strB = strWorkValue.Substring(inPos + 1, strWorkValue.Length - inPos - 1);
				double dbA = 0.0;
				double.TryParse(strA, NumberStyles.Any, CultureInfo.CurrentCulture, out dbA);
				double dbB = 0.0;
				double.TryParse(strB, NumberStyles.Any, CultureInfo.CurrentCulture, out dbB);
				if (dbA == 0.0)
				{
					dbA = 1.0;
				}
				if (dbB == 0.0)
				{
					dbB = 1.0;
				}
				dbValue = dbReference * dbA * dbB;
			}
			else if ((inPos = strWorkValue.IndexOf("/")) >= 0)
			{
				string strA = strWorkValue.Substring(0, inPos);
				string strB = strWorkValue.Substring(inPos + 1, strWorkValue.Length - inPos - 1);
				double dbA = 0.0;
				double.TryParse(strA, NumberStyles.Any, CultureInfo.CurrentCulture, out dbA);
				double dbB = 0.0;
				double.TryParse(strB, NumberStyles.Any, CultureInfo.CurrentCulture, out dbB);
				if (dbA == 0.0)
				{
					dbA = 1.0;
				}
				if (dbB == 0.0)
				{
					dbB = 1.0;
				}
				dbValue = dbReference * dbA / dbB;
			}
			else if (!double.TryParse(strWorkValue, NumberStyles.Any, CultureInfo.CurrentCulture, out dbValue))
			{
				// Unparsable text is replaced by the last committed text, which is then parsed the
				// same way.
				textBox.Text = m_strPreviousText;
				textBox.SelectionStart = textBox.Text.Length;
				strText = textBox.Text;
				strWorkValue = strText;
				boIsNaN = strText == double.NaN.ToString();
				if (strDecimalSep != "," && !boIsNaN)
				{
					strWorkValue = strText.Replace(",", strDecimalSep);
				}
				if (strDecimalSep != "." && !boIsNaN)
				{
					strWorkValue = strText.Replace(".", strDecimalSep);
				}
				double.TryParse(strWorkValue, NumberStyles.Any, CultureInfo.CurrentCulture, out dbValue);
			}
			// Typed values pass through the inch conversion, range clamp and reference rule of the
			// private SetValue.
			SetValue(dbValue, u_boIsMM: false);
			double dbValueMM = m_dbValueMM;
			m_strPreviousText = ValueToString((m_eLengthUnit == _ELengthUnit.LengthUnit_inch) ? (dbValueMM / 25.4) : dbValueMM);
			// When read-only, the property keeps its old value, and Redisplay, which reads
			// ValueMM, shows that value again in place of the typed text.
			if (!IsReadOnly)
			{
				SetValue(ValueMMProperty, dbValueMM);
			}
			Redisplay();
			// Only Return is marked handled; Tab stays unhandled so focus still moves on.
			if (e.Key == Key.Return)
			{
				e.Handled = true;
			}
		}

		/// <summary>
		/// Toggles the unit manager's unit mode between 0 and 1; this handler itself does not
		/// redisplay.
		/// </summary>
		private void OnChangeUnit(object sender, MouseButtonEventArgs e)
		{
			if (m_UnitMgr != null)
			{
				IUnitManager uM = m_UnitMgr;
				int inNewUnitMode;
				if ((int)m_eUnitMode != 0)
				{
					inNewUnitMode = 0;
				}
				else
				{
					inNewUnitMode = 1;
				}
				uM.SetUnitMode((_EUnitMode)inNewUnitMode, 1);
			}
		}

		/// <summary>
		/// Commits the current selection or stored value through Finish; typed text is not parsed
		/// here.
		/// </summary>
		private void OnFocusLost(object sender, RoutedEventArgs e)
		{
			Finish();
		}

		/// <summary>
		/// Entries 1 to 5 recompute from the reference, while entry 0 or no selection (index -1)
		/// keeps the current m_dbValueMM, which then passes the reference rule of the private
		/// SetValue. Returns early when the template has no edit box.
		/// </summary>
		private void Finish()
		{
			if (!(NumericComboBox.Template.FindName("PART_EditableTextBox", NumericComboBox) is TextBox))
			{
				return;
			}
			int selectedIndex = NumericComboBox.SelectedIndex;
			double value = m_dbValueMM;
			switch (selectedIndex)
			{
			case 1:
				value = m_dbReferenceValue / 2.0;
				break;
			case 2:
				value = m_dbReferenceValue / 3.0;
				break;
			case 3:
				value = m_dbReferenceValue / 4.0;
				break;
			case 4:
				value = m_dbReferenceValue / 5.0;
				break;
			case 5:
				value = m_dbReferenceValue / 6.0;
				break;
			case 0:
				break;
			}
			SetValue(value, u_boIsMM: true);
			double dbValueMM = m_dbValueMM;
			m_strPreviousText = ValueToString((m_eLengthUnit == _ELengthUnit.LengthUnit_inch) ? (dbValueMM / 25.4) : dbValueMM);
			if (!IsReadOnly)
			{
				SetValue(ValueMMProperty, dbValueMM);
			}
			Redisplay();
		}

		/// <summary>
		/// Only brushes set through TextBoxForeground or TextBoxBackground are swapped. The
		/// disabled state uses the InputTextDisabled and InputBackgroundDisabled application
		/// resources, and enabling restores the custom brush.
		/// </summary>
		private void TextBox_IsEnabledChanged(object sender, DependencyPropertyChangedEventArgs e)
		{
			if (m_FGBrush != null)
			{
				if ((bool)e.NewValue)
				{
					NumericComboBox.Foreground = m_FGBrush;
				}
				else
				{
					NumericComboBox.Foreground = (Brush)Application.Current.Resources["InputTextDisabled"];
				}
			}
			if (m_BGBrush != null)
			{
				if ((bool)e.NewValue)
				{
					NumericComboBox.Background = m_BGBrush;
				}
				else
				{
					NumericComboBox.Background = (Brush)Application.Current.Resources["InputBackgroundDisabled"];
				}
			}
		}

		/// <summary>
		/// Raises INotifyPropertyChanged for the named property; the dependency property callback
		/// calls it after each change it handles.
		/// </summary>
		protected void OnPropertyChanged(string property)
		{
			this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(property));
		}
	}
}
