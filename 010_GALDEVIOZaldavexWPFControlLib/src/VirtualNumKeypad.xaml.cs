/*
 * Shows a numeric on-screen keypad in a popup next to a target text box and types into it by
 * sending simulated key presses through user32 keybd_event, which land on whatever currently has
 * keyboard focus. The popup settings are dependency properties taken from Popup, and
 * Popup.CreateRootPopup binds the popup's own properties to these, so setting IsOpen or Placement
 * on the control drives the popup. Setting State to Normal opens the popup. Setting it to Hidden,
 * or pressing Return or Close, plays a 150 ms shrink animation, and only when that finishes is
 * IsOpen set false. When the keypad closes and the target text box is empty, it is refilled from
 * LastString.
 */
#region Using Directives

using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media.Animation;
using System.Runtime.InteropServices;

#endregion

namespace GALDEVIO.Zaldavex.WPFControlLib
{
    /// <summary>
    /// Interaction logic for VirtualNumKeypad.xaml
    /// </summary>
    internal partial class VirtualNumKeypad : UserControl
    {
        #region Constructor

        /// <summary>
        /// No popup is built here; it is created lazily the first time IsOpen becomes true.
        /// </summary>
        public VirtualNumKeypad()
        {
            InitializeComponent();

            // Bindings in the markup resolve against the control's own properties, such as
            // UseDecimal, rather than an inherited data context.
            this.DataContext = this;
        }

        #endregion

        #region Properties

        /// <summary>
        /// String representing the last entered value
        /// </summary>
        public string LastString { get; set; }

        /// <summary>
        /// Placement of the On-Screen Display.
        /// </summary>
        public PlacementMode Placement
        {
            get { return (PlacementMode)GetValue(PlacementProperty); }
            set { SetValue(PlacementProperty, value); }
        }

        /// <summary>
        /// Placement target of the On-Screen Display.
        /// </summary>
        public UIElement PlacementTarget
        {
            get { return (UIElement)GetValue(PlacementTargetProperty); }
            set { SetValue(PlacementTargetProperty, value); }
        }

        /// <summary>
        /// Placement rectangle of the On-Screen Display.
        /// </summary>
        public Rect PlacementRectangle
        {
            get { return (Rect)GetValue(PlacementRectangleProperty); }
            set { SetValue(PlacementRectangleProperty, value); }
        }

        /// <summary>
        /// Horizontal offset of the On-Screen Display.
        /// </summary>
        public double HorizontalOffset
        {
            get { return (double)GetValue(HorizontalOffsetProperty); }
            set { SetValue(HorizontalOffsetProperty, value); }
        }

        /// <summary>
        /// Vertical offset of the On-Screen Display.
        /// </summary>
        public double VerticalOffset
        {
            get { return (double)GetValue(VerticalOffsetProperty); }
            set { SetValue(VerticalOffsetProperty, value); }
        }

        /// <summary>
        /// StaysOpen of the On-Screen Display.
        /// </summary>
        public bool StaysOpen
        {
            get { return (bool)GetValue(StaysOpenProperty); }
            set { SetValue(StaysOpenProperty, value); }
        }

        /// <summary>
        /// CustomPopupPlacementCallback of the On-Screen Display.
        /// </summary>
        public CustomPopupPlacementCallback CustomPopupPlacementCallback
        {
            get { return (CustomPopupPlacementCallback)GetValue(CustomPopupPlacementCallbackProperty); }
            set { SetValue(CustomPopupPlacementCallbackProperty, value); }
        }

        /// <summary>
        /// Get/set whether the Keyboard is open.
        /// </summary>
        public bool IsOpen
        {
            // Setting this to true the first time builds the popup; setting it to false closes the
            // popup and may restore LastString into the target text box. Because the popup is
            // bound to this property, both directions go through IsOpenChanged.
            get { return (bool)GetValue(IsOpenProperty); }
            set { SetValue(IsOpenProperty, value); }
        }

        /// <summary>
        /// State of the keyboard - normal or hidden
        /// </summary>
        public KeyboardState State
        {
            // Changing this is how callers show or hide the keypad. Assigning the value it already
            // has raises no change callback, so nothing happens.
            get { return (KeyboardState)GetValue(StateProperty); }
            set { SetValue(StateProperty, value); }
        }

        /// <summary>
        /// The Normal Width of the keyboard
        /// </summary>
        public double NormalWidth
        {
            // Copied into Width once, when the popup is first built, and used as the start value
            // of the hide animation; a later change does not resize an already built keypad.
            get { return (double)GetValue(NormalWidthProperty); }
            set { SetValue(NormalWidthProperty, value); }
        }

        /// <summary>
        /// The Normal Height of the keyboard
        /// </summary>
        public double NormalHeight
        {
            get { return (double)GetValue(NormalHeightProperty); }
            set { SetValue(NormalHeightProperty, value); }
        }

        /// <summary>
        /// Whether a decimal character is used on the keyboard
        /// </summary>
        public bool UseDecimal
        {
            get { return (bool)GetValue(UseDecimalProperty); }
            set { SetValue(UseDecimalProperty, value); }
        }

        #endregion

        #region Dependency Properties
        /// <summary>
        /// Identifies the Placement dependency property.
        /// </summary>
        public static readonly DependencyProperty PlacementProperty = Popup.PlacementProperty.AddOwner(typeof(VirtualNumKeypad));

        /// <summary>
        /// Identifies the PlacementTarget dependency property.
        /// </summary>
        public static readonly DependencyProperty PlacementTargetProperty = Popup.PlacementTargetProperty.AddOwner(typeof(VirtualNumKeypad));

        /// <summary>
        /// Identifies the PlacementRectangle dependency property.
        /// </summary>
        public static readonly DependencyProperty PlacementRectangleProperty = Popup.PlacementRectangleProperty.AddOwner(typeof(VirtualNumKeypad));

        /// <summary>
        /// Identifies the HorizontalOffset dependency property.
        /// </summary>
        public static readonly DependencyProperty HorizontalOffsetProperty = Popup.HorizontalOffsetProperty.AddOwner(typeof(VirtualNumKeypad));

        /// <summary>
        /// Identifies the VerticalOffset dependency property.
        /// </summary>
        public static readonly DependencyProperty VerticalOffsetProperty = Popup.VerticalOffsetProperty.AddOwner(typeof(VirtualNumKeypad));

        /// <summary>
        /// Identifies the StaysOpen dependency property.
        /// </summary>
        public static readonly DependencyProperty StaysOpenProperty = Popup.StaysOpenProperty.AddOwner(typeof(VirtualNumKeypad));

        /// <summary>
        /// Identifies the CustomPopupPlacementCallback dependency property.
        /// </summary>
        public static readonly DependencyProperty CustomPopupPlacementCallbackProperty = Popup.CustomPopupPlacementCallbackProperty.AddOwner(typeof(VirtualNumKeypad));


        /// <summary>
        /// Identifies the IsOpen dependency property.
        /// </summary>
        public static readonly DependencyProperty IsOpenProperty = Popup.IsOpenProperty.AddOwner(typeof(VirtualNumKeypad),
            new FrameworkPropertyMetadata(false, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, new PropertyChangedCallback(IsOpenChanged)));

        
        /// <summary>
        /// The default of Normal means the first assignment of Normal does not open the keypad;
        /// only a change from Hidden back to Normal does.
        /// </summary>
        public static readonly DependencyProperty StateProperty =  DependencyProperty.Register("State", typeof(KeyboardState),  typeof(VirtualNumKeypad),
            new FrameworkPropertyMetadata(KeyboardState.Normal, new PropertyChangedCallback(StateChanged)));

        /// <summary>
        /// The default of 0 gives a zero-size keypad unless a caller sets a real width before the
        /// first open.
        /// </summary>
        public static readonly DependencyProperty NormalWidthProperty = DependencyProperty.Register("NormalWidth",  typeof(double), typeof(VirtualNumKeypad),
            new FrameworkPropertyMetadata(0.0));

        public static readonly DependencyProperty NormalHeightProperty = DependencyProperty.Register("NormalHeight", typeof(double), typeof(VirtualNumKeypad),
            new FrameworkPropertyMetadata(0.0));

        /// <summary>
        /// Defaults to true, so the decimal key is offered unless a caller turns it off.
        /// </summary>
        public static readonly DependencyProperty UseDecimalProperty = DependencyProperty.Register("UseDecimal", typeof(bool), typeof(VirtualNumKeypad),
            new FrameworkPropertyMetadata(true));


        #endregion

        #region Callbacks

        /// <summary>
        /// Static callback when IsOpen property is changed.
        /// </summary>
        private static void IsOpenChanged(DependencyObject element, DependencyPropertyChangedEventArgs e)
        {
            // The cast holds because the property is registered only for this type.
            VirtualNumKeypad osd = (VirtualNumKeypad)element;

            if ((bool)e.NewValue)
            {
                // The popup is built once per control, and later opens reuse it through the
                // existing property binding.
                if ((osd.m_ParentPopup == null))
                {
                    osd.HookupParentPopup();
                }
            }
            // when closed set value
            else
            {
                // On close, an emptied text box gets LastString back with the caret after it.
                // Example: LastString "42" and the user backspaces everything, so the text becomes
                // "42" with SelectionStart 2. Text that is not empty is kept as typed.
                if (string.IsNullOrEmpty((osd.PlacementTarget as TextBox).Text))
                {
                    (osd.PlacementTarget as TextBox).Text = osd.LastString;
                    (osd.PlacementTarget as TextBox).SelectionStart = osd.LastString.Length;
                    (osd.PlacementTarget as TextBox).SelectionLength = 0;
                }
            }
        }

        /// <summary>
        /// Builds the popup and makes this control its child and the source of its properties, so
        /// the Popup properties added above now control placement and visibility.
        /// </summary>
        private void HookupParentPopup()
        {
            m_ParentPopup = new Popup();
            // The slide animation only plays on a popup that allows transparency, so both settings
            // go together.
            m_ParentPopup.AllowsTransparency = true;
            m_ParentPopup.PopupAnimation = PopupAnimation.Slide;

            // These local values are the base the hide animation falls back to when it stops, so
            // the keypad reopens at full size after a shrink.
            this.Height = this.NormalHeight;
            this.Width = this.NormalWidth;

            // Once attached, the popup's IsOpen follows this control's IsOpen, so from here on
            // setting IsOpen shows or hides the popup.
            Popup.CreateRootPopup(m_ParentPopup, this);
        }

        /// <summary>
        /// Maps the State value onto actual showing and hiding: Normal opens at once, while Hidden
        /// starts the animated close.
        /// </summary>
        private static void StateChanged(DependencyObject element, DependencyPropertyChangedEventArgs e)
        {
            VirtualNumKeypad osd = (VirtualNumKeypad)element;

            if ((KeyboardState)e.NewValue == KeyboardState.Normal)
            {
                osd.IsOpen = true;
            }
            else if ((KeyboardState)e.NewValue == KeyboardState.Hidden)
            {
                // The popup stays open until the shrink storyboard completes; only then does
                // IsOpen go false.
                osd.HideKeyboard();

                // make sure we didn't clear the value by mistake
                if (string.IsNullOrEmpty((osd.PlacementTarget as TextBox).Text))
                {
                    (osd.PlacementTarget as TextBox).Text = osd.LastString;
                    (osd.PlacementTarget as TextBox).SelectionStart = osd.LastString.Length;
                    (osd.PlacementTarget as TextBox).SelectionLength = 0;
                }
            }
        }


        #endregion

        #region Methods

        /// <summary>
        /// Builds a fresh storyboard on each call that shrinks Width and Height from their normal
        /// values to 0, then closes the popup when it completes.
        /// </summary>
        private void HideKeyboard()
        {
            // The storyboard finds its target by name, so the control registers itself under the
            // name the animations use below.
            RegisterName("HidePopupKeyboard", this);
            m_HidePopupStoryboard = new Storyboard();
            m_HidePopupStoryboard.Completed += new EventHandler(HidePopupStoryboard_Completed);

            
            // Both animations use the same duration so the keypad shrinks evenly in both
            // directions.
            DoubleAnimation HideWidth = new DoubleAnimation();
            HideWidth.From = NormalWidth;
            HideWidth.To = 0;
            HideWidth.Duration = TimeSpan.FromMilliseconds(c_dbAnimationDelay);
            // Stop removes the animated value when the animation ends, so Width and Height return
            // to their base values, the normal size, rather than staying at 0.
            HideWidth.FillBehavior = FillBehavior.Stop;
            

            DoubleAnimation HideHeigh = new DoubleAnimation();
            HideHeigh.From = NormalHeight;
            HideHeigh.To = 0;
            HideHeigh.Duration = TimeSpan.FromMilliseconds(c_dbAnimationDelay);
            HideHeigh.FillBehavior = FillBehavior.Stop;



            // Both animations target this control by the name registered above.
            Storyboard.SetTargetName(HideWidth, "HidePopupKeyboard");
            Storyboard.SetTargetProperty(HideWidth, new PropertyPath(FrameworkElement.WidthProperty));            

            Storyboard.SetTargetName(HideHeigh, "HidePopupKeyboard");
            Storyboard.SetTargetProperty(HideHeigh, new PropertyPath(FrameworkElement.HeightProperty));

            m_HidePopupStoryboard.Children.Add(HideWidth);
            m_HidePopupStoryboard.Children.Add(HideHeigh);

            // Starting the storyboard with this control as its containing object lets the target
            // name resolve in its name scope.
            m_HidePopupStoryboard.Begin(this);
        }

        /// <summary>
        /// Closing here, after the animation ends, lets the shrink be seen before the popup
        /// disappears; this assignment also runs the close handling in IsOpenChanged.
        /// </summary>
        private void HidePopupStoryboard_Completed(object sender, EventArgs e)
        {
            IsOpen = false;
        }

        /// <summary>
        /// Locate the virtual keyboard
        /// </summary>
        public void LocationChange()
        {
            // Does nothing before the first open, since there is no popup to move yet.
            if (m_ParentPopup != null)
            {
                // will need to re-open to move correctly
                IsOpen = false;
                // Animation is turned off for the reopen so the move is instant, then turned back
                // on so later opens still slide.
                m_ParentPopup.PopupAnimation = PopupAnimation.None;
                IsOpen = true;
                m_ParentPopup.PopupAnimation = PopupAnimation.Slide;
            }
        }

        /// <summary>
        /// Generic VirtualNumKeypad and textbox helper
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void cmdNumericButton_Click(object sender, RoutedEventArgs e)
        {
            // Any exception from a button press is swallowed, so a failed key simulation leaves
            // the text as it was and raises nothing.
            try
            {
                // The handler is shared by all keypad buttons; the button's Name selects the
                // action.
                Button btnSender = (Button)sender;
                switch (btnSender.Name)
                {
                    case "btn01":
                        // Each key is sent as a key down followed by a key up with the same
                        // virtual-key code, so the focused control sees one complete press.
                        // Marking the event handled stops the Click from bubbling further.
                        keybd_event(VK_1, 0, 0, UIntPtr.Zero);
                        keybd_event(VK_1, 0, KEYEVENTF_KEYUP, UIntPtr.Zero);
                        e.Handled = true;
                        break;

                    case "btn02":
                        keybd_event(VK_2, 0, 0, UIntPtr.Zero);
                        keybd_event(VK_2, 0, KEYEVENTF_KEYUP, UIntPtr.Zero);
                        e.Handled = true;
                        break;

                    case "btn03":
                        keybd_event(VK_3, 0, 0, UIntPtr.Zero);
                        keybd_event(VK_3, 0, KEYEVENTF_KEYUP, UIntPtr.Zero);
                        e.Handled = true;
                        break;

                    case "btn04":
                        keybd_event(VK_4, 0, 0, UIntPtr.Zero);
                        keybd_event(VK_4, 0, KEYEVENTF_KEYUP, UIntPtr.Zero);
                        e.Handled = true;
                        break;

                    case "btn05":
                        keybd_event(VK_5, 0, 0, UIntPtr.Zero);
                        keybd_event(VK_5, 0, KEYEVENTF_KEYUP, UIntPtr.Zero);
                        e.Handled = true;
                        break;

                    case "btn06":
                        keybd_event(VK_6, 0, 0, UIntPtr.Zero);
                        keybd_event(VK_6, 0, KEYEVENTF_KEYUP, UIntPtr.Zero);
                        e.Handled = true;
                        break;

                    case "btn07":
                        keybd_event(VK_7, 0, 0, UIntPtr.Zero);
                        keybd_event(VK_7, 0, KEYEVENTF_KEYUP, UIntPtr.Zero);
                        e.Handled = true;
                        break;

                    case "btn08":
                        keybd_event(VK_8, 0, 0, UIntPtr.Zero);
                        keybd_event(VK_8, 0, KEYEVENTF_KEYUP, UIntPtr.Zero);
                        e.Handled = true;
                        break;

                    case "btn09":
                        keybd_event(VK_9, 0, 0, UIntPtr.Zero);
                        keybd_event(VK_9, 0, KEYEVENTF_KEYUP, UIntPtr.Zero);
                        e.Handled = true;
                        break;
                    case "btn00":
                        keybd_event(VK_0, 0, 0, UIntPtr.Zero);
                        keybd_event(VK_0, 0, KEYEVENTF_KEYUP, UIntPtr.Zero);
                        e.Handled = true;
                        break;

                    case "btnMinus":
                        // The sign key edits the text directly instead of sending a key, and does
                        // so only when the placement target is a text box.
                        if (this.PlacementTarget is TextBox)
                        {
                            // Caret and selection are saved first so they can be put back on the
                            // rewritten string.
                            int mirrorSelectionStart = (this.PlacementTarget as TextBox).SelectionStart;
                            int mirrorSelectionLength = (this.PlacementTarget as TextBox).SelectionLength;

                            string mirrorValue = (this.PlacementTarget as TextBox).Text;

                            // replace any minus symbol with plus
                            if (mirrorValue.Contains("-"))
                            {
                                // The first sign found, wherever it is, is removed and the
                                // opposite sign is put at the front. Example: "-12.5" becomes
                                // "+12.5". The length is unchanged, so the caret is not shifted.
                                mirrorValue = mirrorValue.Remove(mirrorValue.IndexOf('-'), 1);
                                mirrorValue = mirrorValue.Insert(0, "+");
                            }
                            // replace any plus symbol with minus
                            else if (mirrorValue.Contains("+"))
                            {
                                // Example: "+3" becomes "-3" with the caret where it was.
                                mirrorValue = mirrorValue.Remove(mirrorValue.IndexOf('+'), 1);
                                mirrorValue = mirrorValue.Insert(0, "-");
                            }
                            // add if not entered yet
                            else
                            {
                                // With no sign yet the string grows by one character. Example:
                                // "12.5" with the caret at 4 becomes "-12.5" with the caret at 5,
                                // so the caret stays after the same digit.
                                mirrorValue = mirrorValue.Insert(0, "-");
                                mirrorSelectionStart++;
                            }

                            (this.PlacementTarget as TextBox).Text = mirrorValue;
                            (this.PlacementTarget as TextBox).SelectionStart = mirrorSelectionStart;
                            (this.PlacementTarget as TextBox).SelectionLength = mirrorSelectionLength;
                        }
                        // Marked handled even when the target is not a text box and nothing
                        // changed.
                        e.Handled = true;
                        break;

                    case "btnDecimal":
                        keybd_event(VK_DECIMAL, 0, 0, UIntPtr.Zero);
                        keybd_event(VK_DECIMAL, 0, KEYEVENTF_KEYUP, UIntPtr.Zero);
                        e.Handled = true;
                        break;

                    case "btnLeft":
                        keybd_event(VK_LEFT, 0, 0, UIntPtr.Zero);
                        keybd_event(VK_LEFT, 0, KEYEVENTF_KEYUP, UIntPtr.Zero);
                        e.Handled = true;
                        break;

                    case "btnRight":
                        keybd_event(VK_RIGHT, 0, 0, UIntPtr.Zero);
                        keybd_event(VK_RIGHT, 0, KEYEVENTF_KEYUP, UIntPtr.Zero);
                        e.Handled = true;
                        break;

                    case "btnBackspace":
                        keybd_event(VK_BACK, 0, 0, UIntPtr.Zero);
                        keybd_event(VK_BACK, 0, KEYEVENTF_KEYUP, UIntPtr.Zero);
                        e.Handled = true;
                        break;

                    case "btnReturn":
                        // Enter is sent before hiding, so the focused control gets it while the
                        // keypad is still showing.
                        keybd_event(VK_RETURN, 0, 0, UIntPtr.Zero);
                        keybd_event(VK_RETURN, 0, KEYEVENTF_KEYUP, UIntPtr.Zero);

                        // Setting State to Hidden afterwards keeps the State property in line with
                        // the keypad being closed.
                        this.HideKeyboard();
                        this.State = KeyboardState.Hidden;
                        e.Handled = true;
                        break;
                }
            }
            catch
            {
                // ignore
            }
        }

        /// <summary>
        /// Hide popup and restore original value
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void CloseButton_Click(object sender, RoutedEventArgs e)
        {
            // Closing always discards what was typed: LastString goes back into the text box with
            // the caret at its end, even when the text is not empty.
            this.HideKeyboard();
            this.State = KeyboardState.Hidden;

            (this.PlacementTarget as TextBox).Text = this.LastString;
            (this.PlacementTarget as TextBox).SelectionStart = this.LastString.Length;
            (this.PlacementTarget as TextBox).SelectionLength = 0;
        }

        #endregion

        #region Private Fields

        /// <summary>
        /// Created on the first open and reused afterwards; null means the keypad has never been
        /// shown.
        /// </summary>
        private Popup m_ParentPopup;
        /// <summary>
        /// Replaced on every hide, so each close uses its own storyboard and Completed handler.
        /// </summary>
        private Storyboard m_HidePopupStoryboard;

        /// <summary>
        /// Duration in milliseconds of both hide animations.
        /// </summary>
        private const double c_dbAnimationDelay = 150;

        // for simulating input
        [DllImport("user32.dll", CharSet = CharSet.Auto)]
        private static extern void keybd_event(byte bVk, byte bScan, uint dwFlags, UIntPtr dwExtraInfo);

        /// <summary>
        /// Flag passed to keybd_event to report a key release instead of a press.
        /// </summary>
        private const uint KEYEVENTF_KEYUP = 0x0002;

        /// <summary>
        /// Windows virtual-key codes passed to keybd_event; the digit keys match the character
        /// codes of '0' to '9'.
        /// </summary>
        private const byte VK_BACK = 0x08;
        private const byte VK_LEFT = 0x25;
        private const byte VK_RIGHT = 0x27;
        private const byte VK_RETURN = 0x0D;
        private const byte VK_DECIMAL = 0x6E;
        private const byte VK_OEM_PLUS = 0xBB;
        private const byte VK_OEM_MINUS = 0xBD;
        private const byte VK_0 = 0x30;
        private const byte VK_1 = 0x31;
        private const byte VK_2 = 0x32;
        private const byte VK_3 = 0x33;
        private const byte VK_4 = 0x34;
        private const byte VK_5 = 0x35;
        private const byte VK_6 = 0x36;
        private const byte VK_7 = 0x37;
        private const byte VK_8 = 0x38;
        private const byte VK_9 = 0x39;
       
        #endregion

        
    }
}
