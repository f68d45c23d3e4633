/*
 * Provides a WPF input field for a resolution value that is stored as pixels per millimetre and
 * shown either in px/mm or in DPI, as the unit manager from ArionGlobals dictates. Every
 * dependency property routes through one static change callback, which copies the new value into
 * private fields or into the inner text box and then redisplays. Typed text is parsed on each
 * change into m_dbValue but is only committed on Return, Tab, focus loss or a unit toggle. A
 * commit converts the value from DPI where needed, clamps it to MinMM..MaxMM and writes it back to
 * ValuePperMM. The control joins the unit manager's sink list in the constructor (outside design
 * mode) or on Load, and leaves it on Unload, so UnitChanged can refresh the unit, digit count,
 * text and tooltip.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.ComponentModel;

using System.Globalization;

using UnitMgrLib;

using GALDEVIO.Zaldavex.BasicCLRLib;

using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace GALDEVIO.Zaldavex.WPFControlLib
{
	public partial class WPFResField : UserControl, IUnitSinkObj, INotifyPropertyChanged
	{
		#region member attributes

		// some members for fast lookup to optimize performance
		private string m_strPreviousText;
		private double m_dbValue;
		private double m_dbValuePperMM;
		private double m_dbMinMM;
		private double m_dbMaxMM;
		private bool m_boInputValue;
		private sbyte m_sbyTranslateExtension;
		private ushort m_usForcedFractalDigits;
		private string m_strText;
		private bool m_bIsNaN;

		#endregion local attributes
		#region link to Unit Manager
		private IUnitManager m_UnitMgr;
		private _EResUnit m_eResUnit;
		private ushort m_usFractalDigits;
		#endregion link to Unit Manager

		private Brush m_BGBrush;
		private Brush m_FGBrush;

		/// <summary>
		/// Shared callback for every dependency property of this class. It dispatches on the
		/// registered name string, so a new property needs a branch with exactly that name.
		/// Branches that change the shown number (ValuePperMM, MinMM, MaxMM, ForcedFractalDigits)
		/// call Redisplay. Every branch except the spinner ones raises PropertyChanged.
		/// </summary>
		private static void OnDependencyPropertyChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
		{
			if (obj != null && obj is WPFResField)
			{
				WPFResField SELF = obj as WPFResField;
				if (e.Property.Name == "ValuePperMM")
				{
					// The field copy is what SetMinMM, SetMaxMM and the ValuePperMM setter compare
					// against, so it must follow the dependency property.
					SELF.m_dbValuePperMM = (double)e.NewValue;
					SELF.Redisplay();
					SELF.OnPropertyChanged("ValuePperMM");
				}
				else if (e.Property.Name == "MinMM")
				{
					// SetMinMM may cap the new minimum and may pull the value up. That goes
					// through the ValuePperMM setter, which re-enters this callback.
					SELF.SetMinMM((double)e.NewValue);
					SELF.Redisplay();
					SELF.OnPropertyChanged("MinMM");
				}
				else if (e.Property.Name == "MaxMM")
				{
					SELF.SetMaxMM((double)e.NewValue);
					SELF.Redisplay();
					SELF.OnPropertyChanged("MaxMM");
				}
				else if (e.Property.Name == "IsReadOnly")
				{
					SELF.NumericTextBox.IsReadOnly = (bool)e.NewValue;
					SELF.OnPropertyChanged("IsReadOnly");
				}
				else if (e.Property.Name == "TextBoxMinWidth")
				{
					SELF.NumericTextBox.MinWidth = (double)e.NewValue;
					SELF.OnPropertyChanged("TextBoxMinWidth");
				}
				else if (e.Property.Name == "TextBoxWidth")
				{
					double dbWidth = (double)e.NewValue;
					// MinWidth is lowered first so it never exceeds Width. For example, MinWidth
					// 60 with a new width of 40 gives MinWidth 40.
					if (SELF.NumericTextBox.MinWidth > dbWidth) SELF.NumericTextBox.MinWidth = dbWidth;
					SELF.NumericTextBox.Width = dbWidth;

					SELF.OnPropertyChanged("TextBoxWidth");
				}
				else if (e.Property.Name == "TextBoxBackground")
				{
					// The brush is kept so TextBox_IsEnabledChanged can restore it after the box
					// has been disabled and re-enabled.
					SELF.m_BGBrush = (Brush)e.NewValue;
					SELF.NumericTextBox.Background = (Brush)e.NewValue;
					SELF.OnPropertyChanged("TextBoxBackground");
				}
				else if (e.Property.Name == "TextBoxForeground")
				{
					SELF.m_FGBrush = (Brush)e.NewValue;
					SELF.NumericTextBox.Foreground = (Brush)e.NewValue;
					SELF.OnPropertyChanged("TextBoxForeground");
				}
				else if (e.Property.Name == "ForcedFractalDigits")
				{
					SELF.m_usForcedFractalDigits = (ushort)e.NewValue;
					SELF.Redisplay();
					SELF.OnPropertyChanged("ForcedFractalDigits");
				}
				else if (e.Property.Name == "SetFocusAndSelectAll")
				{
					// This property works as a trigger, but WPF only calls the callback when the
					// value actually changes. Setting true twice in a row therefore focuses only
					// once.
					SELF.NumericTextBox.Focus();
					SELF.NumericTextBox.SelectAll();
					SELF.OnPropertyChanged("SetFocusAndSelectAll");
				}
				else if (e.Property.Name == "Text")
				{
					// Text is only stored here. OnTextChanged puts it into the box when the typed
					// text parses to NaN.
					SELF.m_strText = (string)e.NewValue;
					SELF.OnPropertyChanged("Text");
				}
				else if (e.Property.Name == "TranslateExtension")
				{
					SELF.SetTranslateExtension((bool)e.NewValue);
					SELF.OnPropertyChanged("TranslateExtension");
				}
				else if (e.Property.Name == "SpinnerVisibility")
				{
					SELF.Next_Button.Visibility = (Visibility)e.NewValue;
					SELF.Previous_Button.Visibility = (Visibility)e.NewValue;
					// Hidden shrinks the buttons to 1 unit high, while Visible and Collapsed give
					// them 25.
					if ((Visibility)e.NewValue == Visibility.Hidden)
					{
						SELF.Next_Button.Height = 1.0;
						SELF.Previous_Button.Height = 1.0;
					}
					else
					{
						SELF.Next_Button.Height = 25.0;
						SELF.Previous_Button.Height = 25.0;
					}
				}
				else if (e.Property.Name == "SpinnerNextCommand")
				{
					SELF.Next_Button.Command = (ICommand)e.NewValue;
				}
				else if (e.Property.Name == "SpinnerPreviousCommand")
				{
					SELF.Previous_Button.Command = (ICommand)e.NewValue;
				}
			}
		}

		/// <summary>
		/// These defaults (10 px/mm, range 5..2000) match the field defaults set in the
		/// constructor.
		/// </summary>
		public static readonly DependencyProperty ValuePperMMProperty = DependencyProperty.Register
			("ValuePperMM", typeof(double), typeof(WPFResField), new UIPropertyMetadata(10.0, OnDependencyPropertyChanged));

		public static readonly DependencyProperty MinMMProperty = DependencyProperty.Register
			("MinMM", typeof(double), typeof(WPFResField), new UIPropertyMetadata(5.0, OnDependencyPropertyChanged));

		public static readonly DependencyProperty MaxMMProperty = DependencyProperty.Register
			("MaxMM", typeof(double), typeof(WPFResField), new UIPropertyMetadata(2000.0, OnDependencyPropertyChanged));

		public static readonly DependencyProperty IsReadOnlyProperty = DependencyProperty.Register
			("IsReadOnly", typeof(bool), typeof(WPFResField), new UIPropertyMetadata(false, OnDependencyPropertyChanged));

		public static readonly DependencyProperty TextBoxMinWidthProperty = DependencyProperty.Register
			("TextBoxMinWidth", typeof(double), typeof(WPFResField), new UIPropertyMetadata(60.0, OnDependencyPropertyChanged));

		public static readonly DependencyProperty TextBoxWidthProperty = DependencyProperty.Register
			("TextBoxWidth", typeof(double), typeof(WPFResField), new UIPropertyMetadata(90.0, OnDependencyPropertyChanged));

		public static readonly DependencyProperty TextBoxBackgroundProperty = DependencyProperty.Register
			("TextBoxBackground", typeof(Brush), typeof(WPFResField), new UIPropertyMetadata(OnDependencyPropertyChanged));

		public static readonly DependencyProperty TextBoxForegroundProperty = DependencyProperty.Register
			("TextBoxForeground", typeof(Brush), typeof(WPFResField), new UIPropertyMetadata(OnDependencyPropertyChanged));

		public static readonly DependencyProperty ForcedFractalDigitsProperty = DependencyProperty.Register
			("ForcedFractalDigits", typeof(ushort), typeof(WPFResField), new UIPropertyMetadata((ushort)0, OnDependencyPropertyChanged));

		/// <summary>
		/// No default is given, so the property starts at false and the first true counts as a
		/// change.
		/// </summary>
		public static readonly DependencyProperty SetFocusAndSelectAllProperty = DependencyProperty.Register
			("SetFocusAndSelectAll", typeof(bool), typeof(WPFResField), new FrameworkPropertyMetadata(OnDependencyPropertyChanged));

		public static readonly DependencyProperty TextProperty = DependencyProperty.Register
			("Text", typeof(string), typeof(WPFResField), new UIPropertyMetadata("", OnDependencyPropertyChanged));

		public static readonly DependencyProperty TranslateExtensionProperty = DependencyProperty.Register
			("TranslateExtension", typeof(bool), typeof(WPFResField), new UIPropertyMetadata(true, OnDependencyPropertyChanged));

		public static readonly DependencyProperty SpinnerVisibilityProperty = DependencyProperty.Register
			("SpinnerVisibility", typeof(Visibility), typeof(WPFResField), new UIPropertyMetadata(Visibility.Collapsed, OnDependencyPropertyChanged));

		public static readonly DependencyProperty SpinnerNextCommandProperty = DependencyProperty.Register
			("SpinnerNextCommand", typeof(ICommand), typeof(WPFResField), new UIPropertyMetadata(null, OnDependencyPropertyChanged));

		public static readonly DependencyProperty SpinnerPreviousCommandProperty = DependencyProperty.Register
			("SpinnerPreviousCommand", typeof(ICommand), typeof(WPFResField), new UIPropertyMetadata(null, OnDependencyPropertyChanged));

		/// <summary>
		/// The setter skips SetValue when the field already holds the value. The getter reads the
		/// dependency property, not the field.
		/// </summary>
		public double ValuePperMM
		{
			set
			{
				if (m_dbValuePperMM != value)
				{
					m_dbValuePperMM = value;
					this.SetValue(ValuePperMMProperty, m_dbValuePperMM);
				}
			}
			get { return (double)this.GetValue(ValuePperMMProperty); }
		}

		public bool IsReadOnly
		{
			set
            {
                this.SetValue(IsReadOnlyProperty, value);
            }
			get
            {
                return (bool)this.GetValue(IsReadOnlyProperty);
            }
		}

		public double TextBoxMinWidth
		{
			set
            {
                this.SetValue(TextBoxMinWidthProperty, value);
            }
			get
            {
                return (double)this.GetValue(TextBoxMinWidthProperty);
            }
		}

		public double TextBoxWidth
		{
			set
            {
                this.SetValue(TextBoxWidthProperty, value);
            }
			get
            {
                return (double)this.GetValue(TextBoxWidthProperty);
            }
		}

		public Brush TextBoxBackground
		{
			set
            {
                this.SetValue(TextBoxBackgroundProperty, value);
            }
			get
            {
                return (Brush)this.GetValue(TextBoxBackgroundProperty);
            }
		}

		public Brush TextBoxForeground
		{
			set
            {
                this.SetValue(TextBoxForegroundProperty, value);
            }
			get
            {
                return (Brush)this.GetValue(TextBoxForegroundProperty);
            }
		}

		public ushort ForcedFractalDigits
		{
			set
            {
                this.SetValue(ForcedFractalDigitsProperty, value);
            }
			get
            {
                return (ushort)this.GetValue(ForcedFractalDigitsProperty);
            }
		}

		public double MinMM
		{
			set
            {
                this.SetValue(MinMMProperty, value);
            }
			get
            {
                return (double)this.GetValue(MinMMProperty);
            }
		}

		public double MaxMM
		{
			set
            {
                this.SetValue(MaxMMProperty, value);
            }
			get
            {
                return (double)this.GetValue(MaxMMProperty);
            }
		}

		public bool SetFocusAndSelectAll
		{
			set { this.SetValue(SetFocusAndSelectAllProperty, value); }
		}

		public string Text
		{
			set
            {
                this.SetValue(TextProperty, value);
            }
			get
            {
                return (string)this.GetValue(TextProperty);
            }
		}

		public bool TranslateExtension
		{
			set
            {
                this.SetValue(TranslateExtensionProperty, value);
            }
			get
            {
                return (bool)this.GetValue(TranslateExtensionProperty);
            }
		}

		public Visibility SpinnerVisibility
		{
			set
            {
                this.SetValue(SpinnerVisibilityProperty, value);
            }
			get
            {
                return (Visibility)this.GetValue(SpinnerVisibilityProperty);
            }
		}

		public ICommand SpinnerNextCommand
		{
			set
            {
                this.SetValue(SpinnerNextCommandProperty, value);
            }
			get
            {
                return (ICommand)this.GetValue(SpinnerNextCommandProperty);
            }
		}

		public ICommand SpinnerPreviousCommand
		{
			set
            {
                this.SetValue(SpinnerPreviousCommandProperty, value);
            }
			get
            {
                return (ICommand)this.GetValue(SpinnerPreviousCommandProperty);
            }
		}

		/// <summary>
		/// Converts with 25.4 mm per inch. For example, setting 300 DPI stores 300/25.4 ≈ 11.811
		/// px/mm, and the getter returns 11.811 × 25.4 = 300. No MinMM/MaxMM clamping is applied on
		/// this path.
		/// </summary>
		public double ValueDPI
		{
			set
			{
				if (m_dbValuePperMM != value / 25.4)
				{
					m_dbValuePperMM = value / 25.4;
					this.SetValue(ValuePperMMProperty, m_dbValuePperMM);
				}
			}
			get { return this.ValuePperMM * 25.4; }
		}

		#region events

		public event PropertyChangedEventHandler PropertyChanged;

		protected void OnPropertyChanged(string property)
		{
			if (this.PropertyChanged != null)
				this.PropertyChanged(this, new PropertyChangedEventArgs(property));
		}
		#endregion events

		/// <summary>
		/// Fields are given the same defaults as the registered metadata, so callbacks that fire
		/// during or after InitializeComponent compare against consistent values.
		/// </summary>
		public WPFResField()
		{
			// set default values
			m_dbValue = 10.0;
			m_dbValuePperMM = 10.0;
			m_dbMinMM = 5.0;
			m_dbMaxMM = 2000.0;
			m_sbyTranslateExtension = 1;
			// The two-digit fallback is what ValueToString uses when no unit manager supplies a
			// digit count, such as in design mode.
			m_usFractalDigits = 2;

			InitializeComponent();

			// In design mode no unit manager is fetched. m_UnitMgr stays null, which makes
			// Redisplay and UpdateTooltip do nothing.
			if (!DesignerProperties.GetIsInDesignMode(this))
			{
				ArionGlobals.DllGetUnitMgr(ref this.m_UnitMgr, false);
				this.m_UnitMgr.GetResUnit(out this.m_eResUnit);
				this.m_UnitMgr.GetFractalDigits(out this.m_usFractalDigits);
				this.m_UnitMgr.AddUnitSinkObjToList(this);
				Redisplay();
				UpdateTooltip();
			}

			//add value changed event on FramewoorkElemet.ToolTip property
			var dependencyPropertyDescriptor = DependencyPropertyDescriptor.FromProperty(ToolTipProperty, typeof(ToolTip));
			// Watches ToolTip changes on the ArionWPFResField element so UpdateTooltip can copy an
			// explicit tooltip onto the text box. The null-conditional covers FromProperty
			// returning null.
			dependencyPropertyDescriptor?.AddValueChanged(this.ArionWPFResField, ToolTipChanged);
		}

		/// <summary>
		/// Finalizer: it leaves the sink list and releases the COM reference only while the control
		/// is still bound.
		/// </summary>
		~WPFResField()
		{
			if (this.m_UnitMgr != null)
			{
				this.m_UnitMgr.RemoveUnitSinkObjFromList(this);
				Marshal.ReleaseComObject(this.m_UnitMgr);
			}
		}

        /// <summary>
        /// Removing the handler before adding it stops repeated Load events from attaching
        /// ToolTipChanged twice.
        /// </summary>
        private void OnLoadControl(object sender, RoutedEventArgs e)
        {
            var dependencyPropertyDescriptor = DependencyPropertyDescriptor.FromProperty(ToolTipProperty, typeof(ToolTip));
            dependencyPropertyDescriptor?.RemoveValueChanged(this.ArionWPFResField, ToolTipChanged);
            dependencyPropertyDescriptor?.AddValueChanged(this.ArionWPFResField, ToolTipChanged);
            if (!DesignerProperties.GetIsInDesignMode(this))
            {
                // The manager is null after OnUnloadControl or Unbind, so a reloaded control binds
                // again here. UnitChanged then refreshes the unit, digits, text and tooltip in one
                // step.
                if (this.m_UnitMgr == null)
                {
                    ArionGlobals.DllGetUnitMgr(ref this.m_UnitMgr, false);
                    this.m_UnitMgr.GetResUnit(out this.m_eResUnit);
                    this.m_UnitMgr.GetFractalDigits(out this.m_usFractalDigits);
                    this.m_UnitMgr.AddUnitSinkObjToList(this);
                }
				UnitChanged();
			}
        }

        /// <summary>
        /// Setting m_UnitMgr to null after the release lets OnLoadControl rebind later and makes
        /// the finalizer skip a second release.
        /// </summary>
        private void OnUnloadControl(object sender, RoutedEventArgs e)
        {
            DependencyPropertyDescriptor.FromProperty(ToolTipProperty, typeof(ToolTip))?.RemoveValueChanged(this.ArionWPFResField, ToolTipChanged);
            if (this.m_UnitMgr != null)
            {
                this.m_UnitMgr.RemoveUnitSinkObjFromList(this);
                Marshal.ReleaseComObject(this.m_UnitMgr);
                this.m_UnitMgr = null;
            }
        }

        #region control functions

        // Set the current value
        // u_dbVal is the value to set
        // u_boIsPperMM indicates if the given value is in pixelsPerMM ar if it in the current display unit (pixelsPerMM or DPI)
        // using a boolean flag instead of two different functions allows to use this control as WPF conform user control
        // the resulting WPF notification is set to be sent after calling this function or after change of focus leaving the control
        private void SetValue(double u_dbVal, bool u_boIsPperMM)
		{
			// This overload only updates the field; callers must push the value to
			// ValuePperMMProperty themselves. The px/mm path stores the value unclamped.
			if (u_boIsPperMM)
			{
				this.m_dbValuePperMM = u_dbVal;
			}
			else
			{
                // The value is read in the current display unit, converted and clamped. In DPI,
                // typing 600 gives ≈23.62 px/mm and is kept. Typing 10 gives ≈0.394, which is
                // raised to MinMM 5.
                this.m_dbValuePperMM = Math.Max(Math.Min(this.m_eResUnit == _EResUnit.ResUnit_dpi ? u_dbVal / 25.4 : u_dbVal, this.m_dbMaxMM), this.m_dbMinMM);
			}
		}

		// Update tooltip for UI field using the valid range from MinMM & MaxMM  dependency properties, if        
		// ToolTipChanged not already changed tooltip on textbox
		private void UpdateTooltip()
		{
			// An explicit tooltip on the control wins. Otherwise the range is built in the current
			// unit: in DPI with the default limits it reads "127.00 ... 50800.00" with two digits.
			if (this.ArionWPFResField.ToolTip == null)
			{
				if (this.m_UnitMgr != null)
				{
					double l_dbMin = (this.m_eResUnit == _EResUnit.ResUnit_dpi ? this.m_dbMinMM * 25.4 : this.m_dbMinMM);
					double l_dbMax = (this.m_eResUnit == _EResUnit.ResUnit_dpi ? this.m_dbMaxMM * 25.4 : this.m_dbMaxMM);
					this.NumericTextBox.ToolTip = this.ValueToString(l_dbMin) + " ... " + this.ValueToString(l_dbMax);
				}
			}
			else
			{
				this.NumericTextBox.ToolTip = this.ArionWPFResField.ToolTip;
			}
		}

		// Transform the entered value to a readable text string and set the physical unit sufix
		// this function must be called each time the resolution unit was changed
		private void Redisplay()
		{
			// Without a unit manager nothing is shown. The number comes from the dependency
			// property through ValueDPI or ValuePperMM, not from the field.
			if (this.m_UnitMgr != null)
			{
				// Writing Text raises OnTextChanged, which parses the displayed number into
				// m_dbValue. A later commit without typing therefore reuses the shown value.
				this.NumericTextBox.Text = this.ValueToString(this.m_eResUnit == _EResUnit.ResUnit_dpi ? this.ValueDPI : this.ValuePperMM);

				string bstrResUnitLongText;
				// The suffix text comes from the manager, with the translate flag passed as an
				// sbyte of 1 or 0.
				this.m_UnitMgr.GetResUnitText(this.m_eResUnit, out bstrResUnitLongText, this.m_sbyTranslateExtension);
				this.NumericExtension.Content = bstrResUnitLongText;
			}
		}

		// Given the forced number of digits after point use
		// formatting with certain numbers of digits after the decimal point
		// this function generates a presentable string reflecting the value in the internal format
		private string ValueToString(double u_dbValue)
		{
			// A forced count of 0 means "use the unit manager's digit count". For example, with
			// forced 0 and a manager count of 2 the format is F2, so 11.811 becomes "11.81" in the
			// current culture.
			ushort usFractalDigits = this.m_usForcedFractalDigits;
			if (this.m_usForcedFractalDigits == 0) usFractalDigits = this.m_usFractalDigits;

			string strDigits = string.Format("{0}", usFractalDigits);
			return string.Format("{0:F" + strDigits + "}", u_dbValue);
		}
		#endregion control functions

		private void ToolTipChanged(object u_sender, EventArgs u_e)
		{
			// Refreshes on any ToolTip change so the text box follows the control's tooltip, or
			// falls back to the range text when the tooltip is cleared.
			if (u_sender != null)
			{
				this.UpdateTooltip();
			}
		}

		#region overwrite virtual functions from IUnitSinkObj

		/// <summary>
		/// Releases the manager without leaving its sink list. Afterwards Redisplay, UpdateTooltip
		/// and UnitChanged do nothing until OnLoadControl binds again.
		/// </summary>
		public void Unbind()
		{
			if (this.m_UnitMgr != null)
			{
				Marshal.ReleaseComObject(this.m_UnitMgr);
				this.m_UnitMgr = null;
			}
		}

		/// <summary>
		/// Entry point for the sink list this control joins through AddUnitSinkObjToList, and also
		/// called from OnLoadControl. It re-reads the unit and digits before redisplaying, because
		/// both feed the text and the tooltip.
		/// </summary>
		public void UnitChanged()
		{
			if (this.m_UnitMgr != null)
			{
				this.m_UnitMgr.GetResUnit(out this.m_eResUnit);
				this.m_UnitMgr.GetFractalDigits(out this.m_usFractalDigits);
				this.Redisplay();
				this.UpdateTooltip();
			}
		}
		#endregion overwrite virtual functions from IUnitSinkObj
		#region your API: set dimension parameters

		// set the minimum allowed value. min & max define a range
		public void SetMinMM(double u_dbMin)
		{
			// The minimum is capped at the current maximum so the range never inverts. With max
			// 2000, asking for min 3000 gives min 2000. A value below the new minimum is raised
			// through the ValuePperMM setter.
			this.m_dbMinMM = Math.Min(u_dbMin, this.m_dbMaxMM);
			if (this.m_dbValuePperMM < this.m_dbMinMM)
			{
				this.ValuePperMM = this.m_dbMinMM;
			}
			this.UpdateTooltip();
		}

		// set the maximum allowed value. min & max define a range
		public void SetMaxMM(double u_dbMax)
		{
			// Mirrors SetMinMM: the maximum is never below the current minimum, and a value above
			// it is lowered to the new maximum.
			this.m_dbMaxMM = Math.Max(u_dbMax, this.m_dbMinMM);
			if (this.m_dbValuePperMM > this.m_dbMaxMM)
			{
				this.ValuePperMM = this.m_dbMaxMM;
			}
			this.UpdateTooltip();
		}

		#endregion your API: set dimension parameters
		#region your API: set field properties

		// after calling this function translated versions or versions with Leader-Chars
		// are shown according to the parameter u_boTranslate
		public void SetTranslateExtension(bool u_boTranslate)
		{
			// Stores the flag in the sbyte form that GetResUnitText takes, then redisplays so the
			// suffix changes at once.
			this.m_sbyTranslateExtension = (sbyte)(u_boTranslate ? 1 : 0);
			this.Redisplay();
		}

		// put the input focus into the text box of the control, so that typing numbers will update the value
		// setting an optional parameter the string in the text box gets selected
		public void SetFocusToTextBox(bool u_boSelectAll = false)
		{
			this.NumericTextBox.Focus();
			if (u_boSelectAll)
			{
				this.NumericTextBox.SelectAll();
			}
			else
			{
				// Without select-all, the caret is placed after the last character.
				this.NumericTextBox.SelectionStart = this.NumericTextBox.Text.Length;
			}
		}
		#endregion your API: set field properties
		#region control event functions

		private void OnTextChanged(object sender, TextChangedEventArgs e)
		{
			// Empty text is allowed while typing. The remembered text becomes empty, so a later
			// invalid entry reverts to an empty box.
			if (string.IsNullOrEmpty(((TextBox)sender).Text))
			{
				m_strPreviousText = "";
				return;
			}
			string strNumberSeparator = CultureInfo.CurrentCulture.NumberFormat.Clone() is NumberFormatInfo numberFormatInfoClone
				? numberFormatInfoClone.NumberDecimalSeparator.Trim(' ')
				: ".";

			string currentText = ((TextBox)sender).Text;
			string updatedString = currentText;
			// The NaN check compares against the current culture's NaN text, and separator
			// rewriting is skipped for it.
			bool isNewValueNaN = currentText == double.NaN.ToString();
			if (strNumberSeparator != "," && !isNewValueNaN)
			{
				updatedString = currentText.Replace(",", strNumberSeparator);
			}
			if (strNumberSeparator != "." && !isNewValueNaN)
			{
				updatedString = currentText.Replace(".", strNumberSeparator);
			}

			bool canParse;
			double parsedValue = 0.0;
			// A lone sign counts as valid partial input, and parsedValue stays 0.
			if (updatedString == "-" || updatedString == "+")
			{
				canParse = true;
			}
			else
			{
				canParse = double.TryParse(updatedString, NumberStyles.Any, CultureInfo.CurrentCulture, out parsedValue);
			}

			// When parsing fails outside the NaN state, the last accepted text is restored and the
			// caret moves to its end, so typing "12a" leaves "12". Assigning Text here raises
			// TextChanged again, and the restored text takes the parse branch.
			if (canParse)
			{
				// A NaN entry is replaced by the Text property when Text is non-empty. m_bIsNaN
				// keeps the replacement from being reverted when that text itself fails to parse
				// on the re-raised TextChanged.
				if (double.IsNaN(parsedValue) && !string.IsNullOrEmpty(this.m_strText))
				{
					this.m_bIsNaN = true;
                    ((TextBox)sender).Text = this.m_strText;

                    return;
				}
				else this.m_bIsNaN = false;

                ((TextBox)sender).Text.Trim();
                // m_dbValue only holds a candidate. It reaches ValuePperMM only on a commit in
                // OnPreviewKeyDown, OnChangeUnit or OnFocusLost.
                this.m_strPreviousText = ((TextBox)sender).Text;
                this.m_dbValue = parsedValue;

                return;
			}
			else if (!this.m_bIsNaN)
			{
                ((TextBox)sender).Text = this.m_strPreviousText;
                ((TextBox)sender).SelectionStart = ((TextBox)sender).Text.Length;
            }
		}

		private void OnPreviewTextInput(object sender, TextCompositionEventArgs e)
		{
            // Any typed character marks the value as pending, so focus loss or a unit toggle will
            // commit it.
            this.m_boInputValue = true;
        }

        private void OnPreviewKeyDown(object sender, KeyEventArgs e)
        {
            // Return or Tab commits the pending number in the current display unit, clamped. It is
            // written back unless read-only, and the text is reformatted.
            if (e.Key == Key.Return || e.Key == Key.Tab)
            {
                this.m_boInputValue = false;
                this.SetValue(this.m_dbValue, false);
                if (!IsReadOnly) this.SetValue(ValuePperMMProperty, this.m_dbValuePperMM);
                this.Redisplay();
                this.NumericTextBox.Select(NumericTextBox.Text.Length, 0);

                // Only Return is marked handled, so Tab still moves focus, and that move reaches
                // OnFocusLost with nothing pending.
                if (e.Key == Key.Return) e.Handled = true;
            }
            else
            {
                // Every other key, including navigation keys, also marks the value as pending.
                this.m_boInputValue = true;
            }
        }

		// beim Doppelclick die Textbox markieren
		private void OnMouseDblClick(object sender, MouseButtonEventArgs e)
		{
            this.NumericTextBox.SelectAll();
		}

		// bei Einheitenumschaltung den eingetragenen Wert zunächst übernehmen
		private void OnChangeUnit(object sender, System.Windows.Input.MouseButtonEventArgs e)
		{
			// Pending input is committed before the toggle so the number is read in the unit it
			// was typed in.
			if (this.m_boInputValue)
			{
                this.m_boInputValue = false;
                this.SetValue(this.m_dbValue, false);
                if (!IsReadOnly) this.SetValue(ValuePperMMProperty, this.m_dbValuePperMM);
                this.Redisplay();
                this.NumericTextBox.Select(NumericTextBox.Text.Length, 0);
            }

			if (this.m_UnitMgr != null)
			{
				// Only the manager's unit is switched here. m_eResUnit itself is refreshed in
				// UnitChanged.
				if (this.m_eResUnit == _EResUnit.ResUnit_ppmm)
				{
					this.m_UnitMgr.SetResUnit(_EResUnit.ResUnit_dpi, 1);
				}
				else
				{
					this.m_UnitMgr.SetResUnit(_EResUnit.ResUnit_ppmm, 1);
				}
			}
		}

		private void OnFocusLost(object sender, RoutedEventArgs e)
		{
			// A pending "-" parsed as 0 and commits as 0, which clamps to MinMM 5 px/mm. The
			// unconditional Redisplay discards any partial text left in the box.
			if (this.m_boInputValue)
			{
                this.m_boInputValue = false;
                this.SetValue(this.m_dbValue, false);
                if (!IsReadOnly) this.SetValue(ValuePperMMProperty, this.m_dbValuePperMM);
            }
			this.Redisplay();
            this.NumericTextBox.Select(NumericTextBox.Text.Length, 0);
        }

		private void OnGotKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
		{
			// when getting keyboard focus with tab select all text
			if (e.OriginalSource is TextBox textBox)
			{
				// Select-all happens only when focus arrives by Tab; a mouse click keeps the caret
				// where it was clicked.
				if (e.KeyboardDevice.IsKeyDown(Key.Tab))
					textBox.SelectAll();
			}
		}

		#endregion control event functions

		private void TextBox_IsEnabledChanged(object sender, DependencyPropertyChangedEventArgs e)
		{
			// The disabled brushes come from application resources and apply only when a brush was
			// set through TextBoxForeground or TextBoxBackground. Otherwise the box keeps its
			// default styling.
			if (m_FGBrush != null)
			{
				if ((bool)e.NewValue)
				{
					NumericTextBox.Foreground = m_FGBrush;
				}
				else
				{
					// The resource is cast to SolidColorBrush, so the "InputTextDisabled" entry
					// must be of that type.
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
	}
}
