/*
 * Setting Observe to true on a FrameworkElement subscribes a static SizeChanged handler and copies
 * ActualWidth and ActualHeight at once. Each later size change copies them again, and setting
 * Observe to false unsubscribes the handler. No state is held outside the element's own
 * properties.
 */
using System;
using System.Windows;

namespace GALDEVIO.Zaldavex.CAMCLRLib {
    /// <summary>
    /// Attached properties that copy an element's rendered size (ActualWidth/ActualHeight, which cannot be
    /// bound OneWayToSource) into ObservedWidth/ObservedHeight while Observe is true, so a view model
    /// can bind to them.
    /// </summary>
    public static class ActualSizeObserver {
        /// <summary>
        /// The callback runs only when the value really changes, so setting true twice does not
        /// subscribe twice, and setting false on an element never observed does nothing.
        /// </summary>
        public static readonly DependencyProperty ObserveProperty =
            DependencyProperty.RegisterAttached("Observe", typeof(bool), typeof(ActualSizeObserver),
                new FrameworkPropertyMetadata(false, OnObservePropertyChanged));

        /// <summary>
        /// BindsTwoWayByDefault lets a plain XAML binding carry the copied width back to its source
        /// without stating Mode=TwoWay.
        /// </summary>
        public static readonly DependencyProperty ObservedWidthProperty =
            DependencyProperty.RegisterAttached("ObservedWidth", typeof(double), typeof(ActualSizeObserver),
                new FrameworkPropertyMetadata(0.0, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));

        public static readonly DependencyProperty ObservedHeightProperty =
            DependencyProperty.RegisterAttached("ObservedHeight", typeof(double), typeof(ActualSizeObserver),
                new FrameworkPropertyMetadata(0.0, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));

        public static bool GetObserve(FrameworkElement u_elem) {
            return (bool)u_elem.GetValue(ObserveProperty);
        }

        public static void SetObserve(FrameworkElement u_elem, bool u_boObserve) {
            u_elem.SetValue(ObserveProperty, u_boObserve);
        }

        public static double GetObservedWidth(FrameworkElement u_elem) {
            return (double)u_elem.GetValue(ObservedWidthProperty);
        }

        public static void SetObservedWidth(FrameworkElement u_elem, double u_dbWidth) {
            u_elem.SetValue(ObservedWidthProperty, u_dbWidth);
        }

        public static double GetObservedHeight(FrameworkElement u_elem) {
            return (double)u_elem.GetValue(ObservedHeightProperty);
        }

        public static void SetObservedHeight(FrameworkElement u_elem, double u_dbHeight) {
            u_elem.SetValue(ObservedHeightProperty, u_dbHeight);
        }

        private static void OnObservePropertyChanged(DependencyObject u_dpObj, DependencyPropertyChangedEventArgs u_args) {
            // An element that is not a FrameworkElement has no SizeChanged or ActualWidth, so the
            // change is ignored for it.
            FrameworkElement elem = u_dpObj as FrameworkElement;
            if (elem == null) {
                return;
            }
            if ((bool)u_args.NewValue) {
                elem.SizeChanged += OnSizeChanged;
                // The immediate copy covers an element that is already laid out, for which no
                // SizeChanged may follow.
                UpdateObservedSize(elem);
            }
            else {
                elem.SizeChanged -= OnSizeChanged;
            }
        }

        private static void OnSizeChanged(object sender, SizeChangedEventArgs e) {
            UpdateObservedSize((FrameworkElement)sender);
        }

        private static void UpdateObservedSize(FrameworkElement u_elem) {
            // SetCurrentValue changes the value but keeps any binding set on the property, so the
            // view model keeps receiving updates.
            u_elem.SetCurrentValue(ObservedWidthProperty, u_elem.ActualWidth);
            u_elem.SetCurrentValue(ObservedHeightProperty, u_elem.ActualHeight);
        }
    }
}
