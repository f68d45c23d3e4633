/*
 * Relays bound inputs to two outputs: VisibilityToBool, IntToBool and DoubleToBool drive
 * Bool_Relayed, and ColorToColor drives Color_Relayed. Every dependency property shares one change
 * callback, which dispatches on the property name. The three boolean inputs share the single flag
 * m_boBoolRelayed, so whichever input changed last decides the output. An input takes effect only
 * when its meaning differs from that flag. On a change, the callback raises PropertyChanged for
 * both the input and the output, then writes the output dependency property.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.ComponentModel;

namespace GALDEVIO.Zaldavex.WPFControlLib
{
    /// <summary>
    /// Interaction logic for WPFRelayControl.xaml
    /// </summary>
    public partial class WPFRelayControl : UserControl, INotifyPropertyChanged
    {
        /// <summary>
        /// constructor
        /// </summary>
        public WPFRelayControl()
        {
            InitializeComponent();
        }
        ~WPFRelayControl()
        {
        }

        public Visibility VisibilityToBool
        {
            get { return (Visibility)GetValue(VisibilityToBoolProperty); }
            set
            {
                SetValue(VisibilityToBoolProperty, value);
            }
        }

        public static readonly DependencyProperty VisibilityToBoolProperty =
          DependencyProperty.Register("VisibilityToBool", typeof(Visibility), typeof(WPFRelayControl),
          new UIPropertyMetadata(Visibility.Collapsed, new PropertyChangedCallback(OnDependencyPropertyChanged)));

        private static void OnDependencyPropertyChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            if (obj != null)
            {
                if (obj is WPFRelayControl)
                {
                    WPFRelayControl relayCtrl = obj as WPFRelayControl;

                    if (e.Property.Name == "VisibilityToBool")
                    {
                        // Visible means true and any other value means false. The test compares
                        // against the flag's own visibility, so Hidden with the flag false still
                        // enters the branch and re-sends false, while Collapsed does not.
                        if ((Visibility)e.NewValue != (relayCtrl.m_boBoolRelayed ? Visibility.Visible : Visibility.Collapsed))
                        {
                            relayCtrl.m_boBoolRelayed = ((Visibility)e.NewValue == Visibility.Visible) ? true : false;

                            relayCtrl.OnPropertyChanged("VisibilityToBool");
                            relayCtrl.OnPropertyChanged("Bool_Relayed");
                            relayCtrl.Bool_Relayed = relayCtrl.m_boBoolRelayed;
                        }
                    }
                    else if (e.Property.Name == "IntToBool")
                    {
                        // Zero means false and anything else means true. Example: with the flag
                        // false, 5 sets Bool_Relayed to true, and a following 7 changes nothing
                        // because the flag is already true.
                        if ((((int)e.NewValue == 0) && relayCtrl.m_boBoolRelayed) ||
                            (((int)e.NewValue != 0) && !relayCtrl.m_boBoolRelayed))
                        {
                            relayCtrl.m_boBoolRelayed = (((int)e.NewValue == 0) ? false : true);

                            relayCtrl.OnPropertyChanged("IntToBool");
                            relayCtrl.OnPropertyChanged("Bool_Relayed");
                            relayCtrl.Bool_Relayed = relayCtrl.m_boBoolRelayed;
                        }
                    }
                    else if (e.Property.Name == "DoubleToBool")
                    {
                        // Uses the same rule as IntToBool, with an exact comparison to 0.0, so any
                        // nonzero double, however small, counts as true.
                        if ((((double)e.NewValue == 0) && relayCtrl.m_boBoolRelayed) ||
                            (((double)e.NewValue != 0) && !relayCtrl.m_boBoolRelayed))
                        {
                            relayCtrl.m_boBoolRelayed = (((double)e.NewValue == 0) ? false : true);

                            relayCtrl.OnPropertyChanged("DoubleToBool");
                            relayCtrl.OnPropertyChanged("Bool_Relayed");
                            relayCtrl.Bool_Relayed = relayCtrl.m_boBoolRelayed;
                        }
                    }
                    else if (e.Property.Name == "ColorToColor")
                    {
                        // Colors pass through unchanged, but only when they differ from the last
                        // relayed color.
                        if ((Color)e.NewValue != relayCtrl.m_ColorRelayed)
                        {
                            relayCtrl.m_ColorRelayed =(Color)e.NewValue;

                            relayCtrl.OnPropertyChanged("ColorToColor");
                            relayCtrl.OnPropertyChanged("Color_Relayed");
                            relayCtrl.Color_Relayed = relayCtrl.m_ColorRelayed;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Holds the last boolean state relayed by any of the three boolean inputs. Its initial
        /// false matches the Bool_Relayed default.
        /// </summary>
        private bool m_boBoolRelayed = false;

        public int IntToBool
        {
            get { return (int)GetValue(IntToBoolProperty); }
            set
            {
                SetValue(IntToBoolProperty, value);
            }
        }

        /// <summary>
        /// The default 0 reads as false, matching the initial flag, so the first nonzero value
        /// produces a change.
        /// </summary>
        public static readonly DependencyProperty IntToBoolProperty =
          DependencyProperty.Register("IntToBool", typeof(int), typeof(WPFRelayControl),
          new UIPropertyMetadata(0, new PropertyChangedCallback(OnDependencyPropertyChanged)));



        public double DoubleToBool
        {
            get { return (double)GetValue(DoubleToBoolProperty); }
            set
            {
                SetValue(DoubleToBoolProperty, value);
            }
        }

        public static readonly DependencyProperty DoubleToBoolProperty =
          DependencyProperty.Register("DoubleToBool", typeof(double), typeof(WPFRelayControl),
          new UIPropertyMetadata((double)0, new PropertyChangedCallback(OnDependencyPropertyChanged)));


        public Color ColorToColor
        {
            get { return (Color)GetValue(ColorToColorProperty); }
            set
            {
                SetValue(ColorToColorProperty, value);
            }
        }

        public static readonly DependencyProperty ColorToColorProperty =
          DependencyProperty.Register("ColorToColor", typeof(Color), typeof(WPFRelayControl),
          new UIPropertyMetadata(Color.FromRgb(0, 0, 0), new PropertyChangedCallback(OnDependencyPropertyChanged)));



        /// <summary>
        /// Starts as black, the same as the ColorToColor default, so the first non-black color is
        /// forwarded.
        /// </summary>
        private Color m_ColorRelayed = Color.FromRgb(0, 0, 0);
        public bool Bool_Relayed
        {
            get { return (bool)GetValue(Bool_RelayedProperty); }
            set
            {
                SetValue(Bool_RelayedProperty, value);
            }
        }

        /// <summary>
        /// Registered with the shared callback, which has no branch for this name. Setting
        /// Bool_Relayed directly therefore updates neither the inputs nor m_boBoolRelayed.
        /// </summary>
        public static readonly DependencyProperty Bool_RelayedProperty =
          DependencyProperty.Register("Bool_Relayed", typeof(bool), typeof(WPFRelayControl),
          new UIPropertyMetadata(false, new PropertyChangedCallback(OnDependencyPropertyChanged)));

        public Color Color_Relayed
        {
            get { return (Color)GetValue(Color_RelayedProperty); }
            set
            {
                SetValue(Color_RelayedProperty, value);
            }
        }


        public static readonly DependencyProperty Color_RelayedProperty =
          DependencyProperty.Register("Color_Relayed", typeof(Color), typeof(WPFRelayControl),
          new UIPropertyMetadata(Color.FromRgb(0, 0, 0), new PropertyChangedCallback(OnDependencyPropertyChanged)));


        public event PropertyChangedEventHandler PropertyChanged;
        protected void OnPropertyChanged(string property)
        {
            // The handler is copied before the null check, so an unsubscribe on another thread
            // between the check and the call cannot leave a null delegate to invoke.
            var propChanged = PropertyChanged;
            if (propChanged != null)
            {
                propChanged(this, new PropertyChangedEventArgs(property));
            }
        }

    }
}
