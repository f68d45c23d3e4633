/*
 * A WPF user control that keeps a length in millimetres and shows it in a text box in the unit
 * chosen by a shared unit manager: mm, inch, or pixels through a resolution factor. All dependency
 * properties share OnDependencyPropertyChanged, which copies each new value into private fields or
 * into NumericTextBox and then calls Redisplay or UpdateTooltip. Each edit passes through
 * OnTextChanged, which only parses the text into m_dbValue. The value is committed on Return or
 * Tab, on focus loss, or in OnChangeUnit, where SetValue(double, bool) converts it to mm and
 * clamps it before ValueMM is written. The control registers itself as a sink with the unit
 * manager on construction or load, and UnitChanged re-reads unit, mode and digits; unloading
 * unregisters it and releases the COM object.
 */
using GALDEVIO.Zaldavex.BasicCLRLib;
using System;
using System.ComponentModel;
using System.Globalization;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using UnitMgrLib;

namespace GALDEVIO.Zaldavex.WPFControlLib
{
	public partial class WPFDimensionField : UserControl, IUnitSinkObj, INotifyPropertyChanged
	{
		/// <summary>
		/// Last text that parsed; an edit that fails to parse is reverted to this.
		/// </summary>
		private string m_strPreviousText;

		/// <summary>
		/// Label shown instead of the unit manager's text while the unit is pixels and FP mode is
		/// on.
		/// </summary>
		private string m_strPixelText;

		/// <summary>
		/// Last parsed number, still in the displayed unit; SetValue(double, bool) converts it to
		/// mm when input is committed.
		/// </summary>
		private double m_dbValue;

		/// <summary>
		/// Mirror of ValueMMProperty, kept in step by the setters and by the change callback.
		/// </summary>
		private double m_dbValueMM;

		private double m_dbMinMM;

		/// <summary>
		/// Upper bound in mm; SetMinMM and SetMaxMM keep it at or above m_dbMinMM.
		/// </summary>
		private double m_dbMaxMM = 1000000.0;

		/// <summary>
		/// Pixels per millimetre: pixels = mm * m_dbRes, so with 10, 2.5 mm is 25 px.
		/// </summary>
		private double m_dbRes = 1.0;

		/// <summary>
		/// When false, UnitChanged replaces the pixel unit with mm or inch, and OnChangeUnit
		/// toggles unit mode instead of length unit.
		/// </summary>
		private bool m_boEnableFPMode = true;

		/// <summary>
		/// Set by typing and key presses to mark input that is not yet committed; each commit path
		/// clears it.
		/// </summary>
		private bool m_boInputValue;

		/// <summary>
		/// Passed as 1 or 0 to the unit manager's label-text calls.
		/// </summary>
		private sbyte m_sbyTranslateExtension = 1;

		/// <summary>
		/// When nonzero, ValueToString uses this instead of the manager's digit count.
		/// </summary>
		private ushort m_usForcedFractalDigits;

		/// <summary>
		/// Mirror of the Text property; OnTextChanged puts it in the box when the typed text parses
		/// as NaN.
		/// </summary>
		private string m_strText;

		/// <summary>
		/// Set after NaN text was replaced; while it is set, unparseable text is not reverted.
		/// </summary>
		private bool m_bIsNaN;

		/// <summary>
		/// Null in design mode, after unload and after Unbind; each method that uses it checks for
		/// null first.
		/// </summary>
		private IUnitManager m_UnitMgr;

		private _ELengthUnit m_eLengthUnit = _ELengthUnit.LengthUnit_mm;

		private _EUnitMode m_eUnitMode;

		private ushort m_usFractalDigits = 2;

		/// <summary>
		/// Kept so TextBox_IsEnabledChanged can restore the caller's brush after a disabled state.
		/// </summary>
		private Brush m_BGBrush;

		private Brush m_FGBrush;

		public static readonly DependencyProperty ValueMMProperty = DependencyProperty.Register("ValueMM", typeof(double), typeof(WPFDimensionField), new UIPropertyMetadata(0.0, OnDependencyPropertyChanged));

		public static readonly DependencyProperty MinMMProperty = DependencyProperty.Register("MinMM", typeof(double), typeof(WPFDimensionField), new UIPropertyMetadata(0.0, OnDependencyPropertyChanged));

		public static readonly DependencyProperty MaxMMProperty = DependencyProperty.Register("MaxMM", typeof(double), typeof(WPFDimensionField), new UIPropertyMetadata(1000000.0, OnDependencyPropertyChanged));

		/// <summary>
		/// The registered name "ValueRES" is the string the callback compares against, so the two
		/// must match.
		/// </summary>
		public static readonly DependencyProperty ValueResProperty = DependencyProperty.Register("ValueRES", typeof(double), typeof(WPFDimensionField), new UIPropertyMetadata(1.0, OnDependencyPropertyChanged));

		public static readonly DependencyProperty IsReadOnlyProperty = DependencyProperty.Register("IsReadOnly", typeof(bool), typeof(WPFDimensionField), new UIPropertyMetadata(false, OnDependencyPropertyChanged));

		public static readonly DependencyProperty TextBoxMinWidthProperty = DependencyProperty.Register("TextBoxMinWidth", typeof(double), typeof(WPFDimensionField), new UIPropertyMetadata(60.0, OnDependencyPropertyChanged));

		public static readonly DependencyProperty TextBoxWidthProperty = DependencyProperty.Register("TextBoxWidth", typeof(double), typeof(WPFDimensionField), new UIPropertyMetadata(90.0, OnDependencyPropertyChanged));

		public static readonly DependencyProperty TextBoxBackgroundProperty = DependencyProperty.Register("TextBoxBackground", typeof(Brush), typeof(WPFDimensionField), new UIPropertyMetadata(OnDependencyPropertyChanged));

		public static readonly DependencyProperty TextBoxForegroundProperty = DependencyProperty.Register("TextBoxForeground", typeof(Brush), typeof(WPFDimensionField), new UIPropertyMetadata(OnDependencyPropertyChanged));

		public static readonly DependencyProperty ForcedFractalDigitsProperty = DependencyProperty.Register("ForcedFractalDigits", typeof(ushort), typeof(WPFDimensionField), new UIPropertyMetadata((ushort)0, OnDependencyPropertyChanged));

		/// <summary>
		/// The callback focuses and selects all only when the value changes, so setting the same
		/// value twice acts once.
		/// </summary>
		public static readonly DependencyProperty SetFocusAndSelectAllProperty = DependencyProperty.Register("SetFocusAndSelectAll", typeof(bool), typeof(WPFDimensionField), new FrameworkPropertyMetadata(OnDependencyPropertyChanged));

		/// <summary>
		/// Stored only in m_strText; it does not set the text box.
		/// </summary>
		public static readonly DependencyProperty TextProperty = DependencyProperty.Register("Text", typeof(string), typeof(WPFDimensionField), new UIPropertyMetadata("", OnDependencyPropertyChanged));

		public static readonly DependencyProperty TranslateExtensionProperty = DependencyProperty.Register("TranslateExtension", typeof(bool), typeof(WPFDimensionField), new UIPropertyMetadata(true, OnDependencyPropertyChanged));

		public static readonly DependencyProperty ExtensionLengthProperty = DependencyProperty.Register("ExtensionLength", typeof(int), typeof(WPFDimensionField), new UIPropertyMetadata(60, OnDependencyPropertyChanged));

		public event PropertyChangedEventHandler PropertyChanged;

		/// <summary>
		/// The setter compares with the field, not the dependency property, and skips SetValue when
		/// they are equal.
		/// </summary>
		public double ValueMM
		{
			get
			{
				return (double)GetValue(ValueMMProperty);
			}
			set
			{
				if (m_dbValueMM != value)
				{
					m_dbValueMM = value;
					// This fires OnDependencyPropertyChanged, which stores the value again,
					// redisplays and raises PropertyChanged.
					SetValue(ValueMMProperty, m_dbValueMM);
				}
			}
		}

		public double ValueRES
		{
			get
			{
				return (double)GetValue(ValueResProperty);
			}
			set
			{
				if (m_dbRes != value)
				{
					m_dbRes = value;
					SetValue(ValueResProperty, m_dbRes);
					UpdateTooltip();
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

		/// <summary>
		/// 25.4 mm per inch: setting 2 stores 50.8 mm.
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
		/// The getter truncates toward zero: 2.55 mm at resolution 10 gives 25. The setter divides,
		/// so 25 at resolution 10 gives 2.5 mm.
		/// </summary>
		public int ValueFP
		{
			get
			{
				return (int)(ValueMM * m_dbRes);
			}
			set
			{
				if (m_dbValueMM != (double)value / m_dbRes)
				{
					m_dbValueMM = (double)value / m_dbRes;
					SetValue(ValueMMProperty, m_dbValueMM);
				}
			}
		}

		/// <summary>
		/// Setting this re-reads the unit settings so that a pixel unit can be swapped out at once.
		/// </summary>
		public bool EnableFPMode
		{
			get
			{
				return m_boEnableFPMode;
			}
			set
			{
				m_boEnableFPMode = value;
				UnitChanged();
			}
		}

		public string PixelText
		{
			get
			{
				return m_strPixelText;
			}
			set
			{
				m_strPixelText = value;
				Redisplay();
				OnPropertyChanged("PixelText");
			}
		}

		/// <summary>
		/// Also true for an empty box, since both lengths are zero.
		/// </summary>
		public bool IsAllSelected => NumericTextBox.SelectionLength == NumericTextBox.Text.Length;

		/// <summary>
		/// Dispatches on the registered property name. The MinMM and MaxMM branches may clamp the
		/// value and write ValueMM, which re-enters this callback before they redisplay.
		/// </summary>
		private static void OnDependencyPropertyChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
		{
			if (obj != null && obj is WPFDimensionField)
			{
				WPFDimensionField wPFDimensionField = obj as WPFDimensionField;
				if (e.Property.Name == "ValueMM")
				{
					wPFDimensionField.m_dbValueMM = (double)e.NewValue;
					wPFDimensionField.Redisplay();
					wPFDimensionField.OnPropertyChanged("ValueMM");
				}
				else if (e.Property.Name == "MinMM")
				{
					wPFDimensionField.SetMinMM((double)e.NewValue);
					wPFDimensionField.Redisplay();
					wPFDimensionField.OnPropertyChanged("MinMM");
				}
				else if (e.Property.Name == "MaxMM")
				{
					wPFDimensionField.SetMaxMM((double)e.NewValue);
					wPFDimensionField.Redisplay();
					wPFDimensionField.OnPropertyChanged("MaxMM");
				}
				else if (e.Property.Name == "ValueRES")
				{
					wPFDimensionField.m_dbRes = (double)e.NewValue;
					wPFDimensionField.UpdateTooltip();
					wPFDimensionField.Redisplay();
					wPFDimensionField.OnPropertyChanged("ValueRES");
				}
				else if (e.Property.Name == "IsReadOnly")
				{
					wPFDimensionField.NumericTextBox.IsReadOnly = (bool)e.NewValue;
					wPFDimensionField.OnPropertyChanged("IsReadOnly");
				}
				else if (e.Property.Name == "TextBoxMinWidth")
				{
					wPFDimensionField.NumericTextBox.MinWidth = (double)e.NewValue;
					wPFDimensionField.OnPropertyChanged("TextBoxMinWidth");
				}
				else if (e.Property.Name == "TextBoxWidth")
				{
					double dbWidth = (double)e.NewValue;
					// Keeps MinWidth at or below Width so the new width can take effect; MinWidth
					// 60 with width 40 becomes 40.
					if (wPFDimensionField.NumericTextBox.MinWidth > dbWidth)
					{
						wPFDimensionField.NumericTextBox.MinWidth = dbWidth;
					}
					wPFDimensionField.NumericTextBox.Width = dbWidth;
					wPFDimensionField.OnPropertyChanged("TextBoxWidth");
				}
				else if (e.Property.Name == "TextBoxBackground")
				{
					wPFDimensionField.m_BGBrush = (Brush)e.NewValue;
					wPFDimensionField.NumericTextBox.Background = (Brush)e.NewValue;
					wPFDimensionField.OnPropertyChanged("TextBoxBackground");
				}
				else if (e.Property.Name == "TextBoxForeground")
				{
					wPFDimensionField.m_FGBrush = (Brush)e.NewValue;
					wPFDimensionField.NumericTextBox.Foreground = (Brush)e.NewValue;
					wPFDimensionField.OnPropertyChanged("TextBoxForeground");
				}
				else if (e.Property.Name == "ForcedFractalDigits")
				{
					wPFDimensionField.m_usForcedFractalDigits = (ushort)e.NewValue;
					wPFDimensionField.Redisplay();
					wPFDimensionField.OnPropertyChanged("ForcedFractalDigits");
				}
				else if (e.Property.Name == "SetFocusAndSelectAll")
				{
					wPFDimensionField.NumericTextBox.Focus();
					wPFDimensionField.NumericTextBox.SelectAll();
					wPFDimensionField.OnPropertyChanged("SetFocusAndSelectAll");
				}
				else if (e.Property.Name == "Text")
				{
					wPFDimensionField.m_strText = (string)e.NewValue;
					wPFDimensionField.OnPropertyChanged("Text");
				}
				else if (e.Property.Name == "TranslateExtension")
				{
					wPFDimensionField.SetTranslateExtension((bool)e.NewValue);
					wPFDimensionField.OnPropertyChanged("TranslateExtension");
				}
				else if (e.Property.Name == "ExtensionLength")
				{
					int inLength = (int)e.NewValue;
					// Zero hides the unit label; column 1 is then pinned to exactly this width by
					// equal MinWidth and MaxWidth.
					if (inLength == 0)
					{
						wPFDimensionField.NumericExtension.Visibility = Visibility.Hidden;
					}
					wPFDimensionField.Grid_DimensionField.ColumnDefinitions[1].MinWidth = inLength;
					wPFDimensionField.Grid_DimensionField.ColumnDefinitions[1].MaxWidth = inLength;
					wPFDimensionField.OnPropertyChanged("ExtensionLength");
				}
			}
		}

		/// <summary>
		/// In design mode no manager is fetched, so Redisplay and UpdateTooltip do nothing; the
		/// tooltip watcher is attached either way.
		/// </summary>
		public WPFDimensionField()
		{
			InitializeComponent();
			if (!DesignerProperties.GetIsInDesignMode(this))
			{
				// The manager is filled in by ref, its current unit, mode and digits are read, and
				// this control is added to its sink list.
				ArionGlobals.DllGetUnitMgr(ref m_UnitMgr, false);
				m_UnitMgr.GetLengthUnit(out m_eLengthUnit);
				m_UnitMgr.GetUnitMode(out m_eUnitMode);
				m_UnitMgr.GetFractalDigits(out m_usFractalDigits);
				m_UnitMgr.AddUnitSinkObjToList(this);
				Redisplay();
				UpdateTooltip();
			}
			// Watches the ToolTip of ZaldavexWPFDimensionField so that ToolTipChanged can copy it
			// onto the text box.
			DependencyPropertyDescriptor dependencyPropertyDescriptor = DependencyPropertyDescriptor.FromProperty(ToolTipProperty, typeof(ToolTip));
			if (dependencyPropertyDescriptor != null)
			{
				dependencyPropertyDescriptor.AddValueChanged(ZaldavexWPFDimensionField, ToolTipChanged);
			}
		}

		/// <summary>
		/// Acts only if unload or Unbind has not already released and cleared the manager.
		/// </summary>
		~WPFDimensionField()
		{
			if (m_UnitMgr != null)
			{
				m_UnitMgr.RemoveUnitSinkObjFromList(this);
				Marshal.ReleaseComObject(m_UnitMgr);
			}
		}

		/// <summary>
		/// Removing before adding keeps a single tooltip handler, because the constructor already
		/// added one and Loaded can be raised more than once.
		/// </summary>
		private void OnLoadControl(object sender, RoutedEventArgs e)
		{
			DependencyPropertyDescriptor dependencyPropertyDescriptor = DependencyPropertyDescriptor.FromProperty(ToolTipProperty, typeof(ToolTip));
			if (dependencyPropertyDescriptor != null)
			{
				dependencyPropertyDescriptor.RemoveValueChanged(ZaldavexWPFDimensionField, ToolTipChanged);
				dependencyPropertyDescriptor.AddValueChanged(ZaldavexWPFDimensionField, ToolTipChanged);
			}
			if (!DesignerProperties.GetIsInDesignMode(this))
			{
				// The manager is fetched again only if OnUnloadControl or Unbind released it.
				if (m_UnitMgr == null)
				{
					ArionGlobals.DllGetUnitMgr(ref m_UnitMgr, false);
					_EUnitMode eUnitMode = m_eUnitMode;
					m_UnitMgr.GetLengthUnit(out m_eLengthUnit);
					m_UnitMgr.GetUnitMode(out eUnitMode);
					m_UnitMgr.GetFractalDigits(out m_usFractalDigits);
					m_UnitMgr.AddUnitSinkObjToList(this);
				}
				// Re-reads all unit settings, then redisplays and refreshes the tooltip.
				UnitChanged();
			}
		}

		/// <summary>
		/// Undoes the load: detaches the tooltip watcher, leaves the sink list, releases the
		/// manager and nulls it.
		/// </summary>
		private void OnUnloadControl(object sender, RoutedEventArgs e)
		{
			DependencyPropertyDescriptor dependencyPropertyDescriptor = DependencyPropertyDescriptor.FromProperty(ToolTipProperty, typeof(ToolTip));
			if (dependencyPropertyDescriptor != null)
			{
				dependencyPropertyDescriptor.RemoveValueChanged(ZaldavexWPFDimensionField, ToolTipChanged);
			}
			if (m_UnitMgr != null)
			{
				m_UnitMgr.RemoveUnitSinkObjFromList(this);
				Marshal.ReleaseComObject(m_UnitMgr);
				m_UnitMgr = null;
			}
		}

		/// <summary>
		/// Converts a value in the displayed unit to mm: pixels are divided by m_dbRes, mm is kept,
		/// and any other unit is treated as inch. The result is clamped to the bounds; with max 50,
		/// 3 inch gives 76.2 and is stored as 50. The mm path is not clamped.
		/// </summary>
		private void SetValue(double u_dbVal, bool u_boIsMM)
		{
			if (u_boIsMM)
			{
				m_dbValueMM = u_dbVal;
				return;
			}
			_ELengthUnit eLengthUnit = m_eLengthUnit;
			double dbValueMM = ((eLengthUnit == _ELengthUnit.LengthUnit_Pixel) ? (u_dbVal / m_dbRes) : ((eLengthUnit != _ELengthUnit.LengthUnit_mm) ? (u_dbVal * 25.4) : u_dbVal));
			m_dbValueMM = Math.Max(Math.Min(dbValueMM, m_dbMaxMM), m_dbMinMM);
		}

		/// <summary>
		/// A ToolTip set on the control takes precedence. Otherwise the range is shown in the
		/// current unit, e.g. "0 ... 1000000" in pixels at resolution 1.
		/// </summary>
		private void UpdateTooltip()
		{
			if (ZaldavexWPFDimensionField.ToolTip == null)
			{
				if (m_UnitMgr != null)
				{
					double dbMin = ((m_eLengthUnit == _ELengthUnit.LengthUnit_inch) ? (m_dbMinMM / 25.4) : ((m_eLengthUnit == _ELengthUnit.LengthUnit_Pixel) ? (m_dbMinMM * m_dbRes) : m_dbMinMM));
					double dbMax = ((m_eLengthUnit == _ELengthUnit.LengthUnit_inch) ? (m_dbMaxMM / 25.4) : ((m_eLengthUnit == _ELengthUnit.LengthUnit_Pixel) ? (m_dbMaxMM * m_dbRes) : m_dbMaxMM));
					NumericTextBox.ToolTip = ValueToString(dbMin) + " ... " + ValueToString(dbMax);
				}
			}
			else
			{
				NumericTextBox.ToolTip = ZaldavexWPFDimensionField.ToolTip;
			}
		}

		/// <summary>
		/// Shows the value for the current unit and the label next to it.
		/// </summary>
		private void Redisplay()
		{
			if (m_UnitMgr != null)
			{
				// ValueFP is already truncated to an integer for pixels.
				NumericTextBox.Text = ValueToString((m_eLengthUnit == _ELengthUnit.LengthUnit_Pixel) ? ValueFP : ((m_eLengthUnit == _ELengthUnit.LengthUnit_mm) ? ValueMM : ValueINCH));
				string pbstrDisplay;
				// In FP mode the label is PixelText for pixels or the manager's current unit text.
				// Otherwise it is the text for m_eLengthUnit, which UnitChanged never leaves as
				// pixels.
				if (m_boEnableFPMode)
				{
					if (m_strPixelText != null && m_eLengthUnit == _ELengthUnit.LengthUnit_Pixel)
					{
						pbstrDisplay = m_strPixelText;
					}
					else
					{
						m_UnitMgr.GetCurrentLengthUnitText(out pbstrDisplay, m_sbyTranslateExtension);
					}
				}
				else
				{
					m_UnitMgr.GetLengthUnitText(m_eLengthUnit, out pbstrDisplay, m_sbyTranslateExtension);
				}
				NumericExtension.Content = pbstrDisplay;
			}
		}

		/// <summary>
		/// Pixels show a truncated integer. Other units use fixed point in the current culture, so
		/// 12.5 with two digits is "12.50", or "12,50" in a comma culture.
		/// </summary>
		private string ValueToString(double u_dbValue)
		{
			ushort usForcedFractalDigits = m_usForcedFractalDigits;
			if (m_usForcedFractalDigits == 0)
			{
				usForcedFractalDigits = m_usFractalDigits;
			}
			if (m_eLengthUnit == _ELengthUnit.LengthUnit_Pixel)
			{
				return ((int)u_dbValue).ToString();
			}
			return $"{u_dbValue.ToString("F" + $"{usForcedFractalDigits}")}";
		}

		/// <summary>
		/// Runs when the watched ToolTip changes.
		/// </summary>
		private void ToolTipChanged(object u_sender, EventArgs u_e)
		{
			if (u_sender != null)
			{
				UpdateTooltip();
			}
		}

		/// <summary>
		/// Releases and clears the manager so that every later manager call here is skipped.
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
		/// Reads unit, mode and digit count from the manager; with FP mode off, pixels become mm in
		/// metric mode and inch otherwise.
		/// </summary>
		public void UnitChanged()
		{
			if (m_UnitMgr != null)
			{
				m_UnitMgr.GetLengthUnit(out m_eLengthUnit);
				m_UnitMgr.GetUnitMode(out m_eUnitMode);
				m_UnitMgr.GetFractalDigits(out m_usFractalDigits);
				if (!m_boEnableFPMode && m_eLengthUnit == _ELengthUnit.LengthUnit_Pixel)
				{
					m_eLengthUnit = ((m_eUnitMode != _EUnitMode.UnitMode_Metric) ? _ELengthUnit.LengthUnit_inch : _ELengthUnit.LengthUnit_mm);
				}
				Redisplay();
				UpdateTooltip();
			}
		}

		/// <summary>
		/// The minimum is capped at the current maximum: with max 100, asking for 150 sets 100. A
		/// value below it is raised through ValueMM.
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

		public void SetMaxMM(double u_dbMax)
		{
			// Mirrors SetMinMM: the maximum is floored at the minimum, and a value above it is
			// lowered.
			m_dbMaxMM = Math.Max(u_dbMax, m_dbMinMM);
			if (m_dbValueMM > m_dbMaxMM)
			{
				ValueMM = m_dbMaxMM;
			}
			UpdateTooltip();
		}

		/// <summary>
		/// Changes the flag for label translation and redraws the label.
		/// </summary>
		public void SetTranslateExtension(bool u_boTranslate)
		{
			m_sbyTranslateExtension = (sbyte)(u_boTranslate ? 1 : 0);
			Redisplay();
		}

		/// <summary>
		/// Without select-all the caret is placed after the last character.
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
		/// Validates each edit. Empty text is accepted and clears the previous text; unparseable
		/// text is put back to the last good text with the caret at the end.
		/// </summary>
		private void OnTextChanged(object sender, TextChangedEventArgs e)
		{
			if (string.IsNullOrEmpty(((TextBox)sender).Text))
			{
				m_strPreviousText = "";
				return;
			}
			string strDecimalSep = ((NumberFormatInfo)CultureInfo.CurrentCulture.NumberFormat.Clone()).NumberDecimalSeparator.Trim(' ');
			string strText = (sender as TextBox).Text;
			string strWorkValue = strText;
			bool boIsNaN = strText == double.NaN.ToString();
			// In a dot culture, commas become dots; in a comma culture, the next step turns dots
			// into commas.
			if (strDecimalSep != "," && !boIsNaN)
			{
				strWorkValue = strText.Replace(",", strDecimalSep);
			}
			if (strDecimalSep != "." && !boIsNaN)
			{
				strWorkValue = strText.Replace(".", strDecimalSep);
			}
			bool boInputIsValid = false;
			double dbValue = 0.0;
			// A lone sign is accepted so that a signed number can be started; m_dbValue then
			// becomes 0.
			if (strWorkValue == "-" || strWorkValue == "+")
			{
				boInputIsValid = true;
			}
			else
			{
				// NumberStyles.Any also accepts thousands separators, currency symbols,
				// parentheses, exponents and white space.
				boInputIsValid = double.TryParse(strWorkValue, NumberStyles.Any, CultureInfo.CurrentCulture, out dbValue);
			}
			if (boInputIsValid)
			{
				// Writing the text here raises this handler again with the Text value.
				if (double.IsNaN(dbValue) && !string.IsNullOrEmpty(m_strText))
				{
					m_bIsNaN = true;
					((TextBox)sender).Text = m_strText;
					return;
				}
				m_bIsNaN = false;
				(sender as TextBox).Text.Trim();
				// Records the good text and the pending value; nothing is committed yet.
				m_strPreviousText = (sender as TextBox).Text;
				m_dbValue = dbValue;
			}
			else if (!m_bIsNaN)
			{
				((TextBox)sender).Text = m_strPreviousText;
				((TextBox)sender).SelectionStart = ((TextBox)sender).Text.Length;
			}
		}

		private void OnPreviewTextInput(object sender, TextCompositionEventArgs e)
		{
			// Any typed character marks the input as pending.
			m_boInputValue = true;
		}

		/// <summary>
		/// Return and Tab commit; any other key marks input as pending. Return is marked handled,
		/// but Tab is not, so focus still moves.
		/// </summary>
		private void OnPreviewKeyDown(object sender, KeyEventArgs e)
		{
			if (e.Key == Key.Return || e.Key == Key.Tab)
			{
				m_boInputValue = false;
				SetValue(m_dbValue, u_boIsMM: false);
				// When read-only, the dependency property is not written, so Redisplay, which
				// reads ValueMM, shows the bound value again.
				if (!IsReadOnly)
				{
					SetValue(ValueMMProperty, m_dbValueMM);
				}
				Redisplay();
				NumericTextBox.Select(NumericTextBox.Text.Length, 0);
				if (e.Key == Key.Return)
				{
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
		/// Pending input is committed first, in the old unit, so that it is not read in the new
		/// one. The click then toggles the metric/inch mode when FP mode is off, and otherwise
		/// toggles between pixels and the mode's own length unit. This handler does not redisplay
		/// after the switch.
		/// </summary>
		private void OnChangeUnit(object sender, MouseButtonEventArgs e)
		{
			if (m_boInputValue)
			{
				m_boInputValue = false;
				SetValue(m_dbValue, u_boIsMM: false);
				if (!IsReadOnly)
				{
					SetValue(ValueMMProperty, m_dbValueMM);
				}
				Redisplay();
				NumericTextBox.Select(NumericTextBox.Text.Length, 0);
			}
			if (m_UnitMgr == null)
			{
				return;
			}
			if (!m_boEnableFPMode)
			{
				m_UnitMgr.SetUnitMode((m_eUnitMode != _EUnitMode.UnitMode_Metric) ? _EUnitMode.UnitMode_Metric : _EUnitMode.UnitMode_Inch, 1);
			}
			else if (m_eUnitMode == _EUnitMode.UnitMode_Metric)
			{
				m_UnitMgr.SetLengthUnit((m_eLengthUnit == _ELengthUnit.LengthUnit_mm) ? _ELengthUnit.LengthUnit_Pixel : _ELengthUnit.LengthUnit_mm, 1);
			}
			else
			{
				m_UnitMgr.SetLengthUnit((m_eLengthUnit == _ELengthUnit.LengthUnit_inch) ? _ELengthUnit.LengthUnit_Pixel : _ELengthUnit.LengthUnit_inch, 1);
			}
		}

		/// <summary>
		/// Commits pending input, then always redisplays, so the text is reformatted: "2.5" in mm
		/// with two digits shows "2.50".
		/// </summary>
		private void OnFocusLost(object sender, RoutedEventArgs e)
		{
			if (m_boInputValue)
			{
				m_boInputValue = false;
				SetValue(m_dbValue, u_boIsMM: false);
				if (!IsReadOnly)
				{
					SetValue(ValueMMProperty, m_dbValueMM);
				}
			}
			Redisplay();
			NumericTextBox.Select(NumericTextBox.Text.Length, 0);
		}

		private void OnGotKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
		{
			// Selects all only when focus arrives while Tab is held; a click keeps the caret where
			// it lands.
			if (e.OriginalSource is TextBox textBox && e.KeyboardDevice.IsKeyDown(Key.Tab))
			{
				textBox.SelectAll();
			}
		}

		/// <summary>
		/// Swaps in application resource brushes while disabled, but only for colours that were set
		/// through TextBoxForeground or TextBoxBackground.
		/// </summary>
		private void TextBox_IsEnabledChanged(object sender, DependencyPropertyChangedEventArgs e)
		{
			if (m_FGBrush != null)
			{
				if ((bool)e.NewValue)
				{
					NumericTextBox.Foreground = m_FGBrush;
				}
				else
				{
					NumericTextBox.Foreground = (SolidColorBrush)Application.Current.Resources["InputTextDisabled"];
				}
			}
			if (m_BGBrush != null)
			{
				if ((bool)e.NewValue)
				{
					NumericTextBox.Background = m_BGBrush;
				}
				else
				{
					NumericTextBox.Background = (SolidColorBrush)Application.Current.Resources["InputBackgroundDisabled"];
				}
			}
		}

		protected void OnPropertyChanged(string property)
		{
			// Raised by each branch of the change callback and by the PixelText setter.
			PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(property));
		}
	}
}
