/*
 * A WPF busy indicator: nine ellipses are placed on a circle when the control loads, and a timer
 * spins them in 36-degree steps while the mouse cursor is forced to the wait cursor. When the
 * constructor flag is false, setting the control's Visibility starts or stops the spin and
 * resizing re-centres it. When the flag is true, callers drive it through ShowAnimation,
 * HideAnimation and SetAnimationOffset instead. AnimationBackground raises PropertyChanged so
 * bindings pick up a new brush.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Threading;

namespace GALDEVIO.Zaldavex.WPFControlLib
{
    public partial class WPFWaitAnimation : UserControl, INotifyPropertyChanged
    {
        /// <summary>
        /// ContextIdle priority queues ticks below input and rendering work, so spinning yields to
        /// UI processing.
        /// </summary>
        private readonly DispatcherTimer animationTimer;
        private readonly bool m_boUsedByMFC;

        /// <summary>
        /// Integer division gives alpha 127, a half-transparent white.
        /// </summary>
        private SolidColorBrush m_AnimationBackground = new SolidColorBrush(Color.FromArgb(255/2, 255, 255, 255));

        public SolidColorBrush AnimationBackground
        {
            get => m_AnimationBackground;
            set
            {
                m_AnimationBackground = value;
                OnPropertyChanged("AnimationBackground");
            }
        }

        static WPFWaitAnimation()
        {
            // The added callback makes any Visibility change on this control run
            // VisibilityChanged.
            VisibilityProperty.OverrideMetadata(typeof(WPFWaitAnimation), new FrameworkPropertyMetadata(VisibilityChanged));
        }

        public WPFWaitAnimation() : this(false)
        {           
        }

        public WPFWaitAnimation(bool u_boUsedByMFC)
        {
            InitializeComponent();
            animationTimer = new DispatcherTimer(DispatcherPriority.ContextIdle, this.Dispatcher);
            animationTimer.Interval = new TimeSpan(0, 0, 0, 0, 75);
            if (!u_boUsedByMFC) { 
                // With the flag true, nothing re-centres on resize; position comes only from
                // ShowAnimation and SetAnimationOffset.
                this.SizeChanged += new SizeChangedEventHandler(WPFWaitAnimation_SizeChanged);
            }
            m_boUsedByMFC = u_boUsedByMFC;
        }

        public void ShowAnimation()
        {
            Mouse.OverrideCursor = Cursors.Wait;
            // The handler is added here and removed in HideAnimation, so the two calls are meant
            // to come in pairs.
            animationTimer.Tick += HandleAnimationTick;
            animationTimer.Start();

            // Before the first layout pass ActualWidth and ActualHeight are 0, so the spinner is
            // centred on the origin until a resize or offset call moves it.
            PositionAnimation(Animation_Ctrl.ActualWidth / 2, Animation_Ctrl.ActualHeight / 2);
            Animation_Ctrl.Visibility = Visibility.Visible;
        }

        public void HideAnimation()
        {
            Animation_Ctrl.Visibility = Visibility.Hidden;
            animationTimer.Stop();
            Mouse.OverrideCursor = null;
            animationTimer.Tick -= HandleAnimationTick;
        }

        public void SetAnimationOffset(double dbX, double dbY)
        {
            PositionAnimation(dbX, dbY);
        }

        private static void VisibilityChanged(DependencyObject sender, DependencyPropertyChangedEventArgs args)
        {
            if (sender is WPFWaitAnimation control && !control.m_boUsedByMFC)
            {
                if ((Visibility)args.NewValue == Visibility.Visible)
                {
                    control.ShowAnimation();
                }
                else
                {
                    control.HideAnimation();
                }
            }
        }

        private void WPFWaitAnimation_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            if (sender is WPFWaitAnimation control && !control.m_boUsedByMFC)
            {
                control.PositionAnimation(e.NewSize.Width / 2, e.NewSize.Height / 2);
            }
        }

        private void PositionAnimation(double dbX, double dbY)
        {
            // Subtracting half the size makes (dbX, dbY) the centre: dbX 100 with Width 30 puts
            // the left edge at 85.
            Canvas.SetLeft(LayoutRoot, dbX - Animation.Width / 2);
            Canvas.SetTop(LayoutRoot, dbY - Animation.Height / 2);
        }

        private void HandleAnimationTick(object sender, EventArgs e)
        {
            // 36 degrees is a tenth of a turn, so one revolution takes ten ticks, about 750 ms at
            // the 75 ms interval.
            SpinnerRotate.Angle = (SpinnerRotate.Angle + 36) % 360;
        }

        private void HandleLoaded(object sender, RoutedEventArgs e)
        {
            const double offset = Math.PI;
            // The step is 36 degrees. Only indices 0 to 8 of the ten slots are filled, so one slot
            // stays empty.
            const double step = Math.PI * 2 / 10.0;

            SetPosition(C0, offset, 0, step);
            SetPosition(C1, offset, 1, step);
            SetPosition(C2, offset, 2, step);
            SetPosition(C3, offset, 3, step);
            SetPosition(C4, offset, 4, step);
            SetPosition(C5, offset, 5, step);
            SetPosition(C6, offset, 6, step);
            SetPosition(C7, offset, 7, step);
            SetPosition(C8, offset, 8, step);
        }

        private void SetPosition(System.Windows.Shapes.Ellipse ellipse, double offset, double posOffSet, double step)
        {
            const double dbR = 11;
            // Index 0 has angle π, so sin is 0 and cos is -1, giving left 11 and top 0.
            ellipse.SetValue(Canvas.LeftProperty, dbR + (Math.Sin(offset + posOffSet * step) * dbR));
            ellipse.SetValue(Canvas.TopProperty, dbR + (Math.Cos(offset + posOffSet * step) * dbR));
        }

        private void HandleUnloaded(object sender, RoutedEventArgs e)
        {
            // Stopping here halts the timer and restores the cursor when the control leaves the
            // tree.
            HideAnimation();
        }

        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged(string property)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(property));
        }  
    }
}
