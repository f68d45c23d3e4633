/*
 * Draws a WPF items control whose PieMenuItem children appear as ring-shaped sectors on concentric
 * rings, and turns mouse and touch presses into item selection and clicks. MeasureOverride stores
 * the control's side length in _size, and both drawing and hit testing take _size / 2 as the menu
 * centre. Every OnRender rebuilds _sectors with the outer-edge start and end angles of each drawn
 * sector, and FindMenuItem matches a point's angle against those lists, so hit testing always
 * reflects the last render. Down records the pressed ring and sector, OnMouseMove tracks it while
 * pressed, and Up clicks the item only if the release lands on that same ring and sector. Items
 * are split into rings by GetNrOfRings and GetRingItems; DrawMenu and Up walk the visible items in
 * the same order, so a ring and sector index names the same item in both.
 */
using GALDEVIO.Zaldavex.BasicCLRLib;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Input;
using System.ComponentModel;
using System.Globalization;



namespace GALDEVIO.Zaldavex.WPFControlLib
{
    /// <summary>
    /// Layout, drawing and hit testing all cast each entry of Items to PieMenuItem, so the items
    /// are expected to be PieMenuItem instances.
    /// </summary>
    public class PieMenuMultiRing : ItemsControl
    {
        /// <summary>
        /// Radius divided by the ring count gives the outer radius of ring 0, and the same quotient
        /// sets the spacing step between rings. Like the other properties here, it is registered
        /// with only a default value and no render or layout flags, so a new value is used at the
        /// next measure, render or hit test.
        /// </summary>
        public static readonly DependencyProperty RadiusProperty =
            DependencyProperty.Register("Radius", typeof(double), typeof(PieMenuMultiRing),
            new FrameworkPropertyMetadata(50.0));
        /// <summary>
        /// Inner radius of ring 0. It is also subtracted in the ring step (Radius / rings -
        /// InnerRadius + Gap), and together with Gap it sets the diameters passed to each item's
        /// CalculateSize.
        /// </summary>
        public static readonly DependencyProperty InnerRadiusProperty =
            DependencyProperty.Register("InnerRadius", typeof(double), typeof(PieMenuMultiRing),
            new FrameworkPropertyMetadata(10.0));
        /// <summary>
        /// Width of the straight gap between neighbouring sectors. DrawMenu turns it into an angle
        /// for each radius, so the gap keeps the same width at the inner and outer edge of a ring.
        /// </summary>
        public static readonly DependencyProperty SectorGapProperty =
            DependencyProperty.Register("SectorGap", typeof(double), typeof(PieMenuMultiRing),
            new FrameworkPropertyMetadata(5.0));
        /// <summary>
        /// Radial spacing added between rings. FindMenuItem also uses half of it to push each ring
        /// boundary outward, falling back to 1 when Gap is not positive.
        /// </summary>
        public static readonly DependencyProperty GapProperty =
            DependencyProperty.Register("Gap", typeof(double), typeof(PieMenuMultiRing),
            new FrameworkPropertyMetadata(5.0));
        /// <summary>
        /// Arc in degrees that each ring's items share equally. DrawMenu caps it at 360.
        /// </summary>
        public static readonly DependencyProperty MenuSectorProperty =
            DependencyProperty.Register("MenuSector", typeof(double), typeof(PieMenuMultiRing),
            new FrameworkPropertyMetadata(360.0));
        public static readonly DependencyProperty SelectedBackgroundProperty =
            DependencyProperty.Register("SelectedBackground", typeof(Brush), typeof(PieMenuMultiRing),
            new FrameworkPropertyMetadata(Brushes.Gray));
        /// <summary>
        /// Start angle in degrees for the first sector. OnRender normalises it into 0..360. Angle 0
        /// points right, and angles grow clockwise on screen because screen y grows downward.
        /// </summary>
        public static readonly DependencyProperty RotationProperty =
            DependencyProperty.Register("Rotation", typeof(double), typeof(PieMenuMultiRing),
            new FrameworkPropertyMetadata(0.0));
        /// <summary>
        /// When true, each label or icon is rotated to follow the middle angle of its sector.
        /// </summary>
        public static readonly DependencyProperty RotateTextProperty =
            DependencyProperty.Register("RotateText", typeof(bool), typeof(PieMenuMultiRing),
            new FrameworkPropertyMetadata(true));
        public static readonly DependencyProperty PieMenuIsShownProperty =
            DependencyProperty.Register("PieMenuIsShown", typeof(bool), typeof(PieMenuMultiRing),
            new FrameworkPropertyMetadata(false));
        /// <summary>
        /// Capacity rule for rings: ring k (0-based) holds at most MaxIconsPerRing * (k + 1) items.
        /// Both GetNrOfRings and GetRingItems use it.
        /// </summary>
        public static readonly DependencyProperty MaxIconsPerRingProperty =
            DependencyProperty.Register("MaxIconsPerRing", typeof(int), typeof(PieMenuMultiRing),
            new FrameworkPropertyMetadata(6));

        [Bindable(true)]
        public double Radius
        {
            get
            {
                return (double)GetValue(RadiusProperty);
            }
            set
            {
                SetValue(RadiusProperty, value);
            }
        }

        [Bindable(true)]
        public double InnerRadius
        {
            get
            {
                return (double)GetValue(InnerRadiusProperty);
            }
            set
            {
                SetValue(InnerRadiusProperty, value);
            }
        }

        [Bindable(true)]
        public double SectorGap
        {
            get
            {
                return (double)GetValue(SectorGapProperty);
            }
            set
            {
                SetValue(SectorGapProperty, value);
            }
        }

        [Bindable(true)]
        public double Gap
        {
            get
            {
                return (double)GetValue(GapProperty);
            }
            set
            {
                SetValue(GapProperty, value);
            }
        }

        [Bindable(true)]
        public double MenuSector
        {
            get
            {
                return (double)GetValue(MenuSectorProperty);
            }
            set
            {
                SetValue(MenuSectorProperty, value);
            }
        }

        [Bindable(true)]
        public Brush SelectedBackground
        {
            get
            {
                return (Brush)GetValue(SelectedBackgroundProperty);
            }
            set
            {
                SetValue(SelectedBackgroundProperty, value);
            }
        }

        [Bindable(true)]
        public double Rotation
        {
            get
            {
                return (double)GetValue(RotationProperty);
            }
            set
            {
                SetValue(RotationProperty, value);
            }
        }

        [Bindable(true)]
        public bool RotateText
        {
            get
            {
                return (bool)GetValue(RotateTextProperty);
            }
            set
            {
                SetValue(RotateTextProperty, value);
            }
        }

        [Bindable(true)]
        public bool PieMenuIsShown
        {
            get
            {
                return (bool)GetValue(PieMenuIsShownProperty);
            }
            set
            {
                // The redraw below happens only when this CLR setter is called. A change made
                // through SetValue or a binding goes straight to the dependency property and does
                // not pass through here.
                SetValue(PieMenuIsShownProperty, value);

                // The PieMenu must be invalidated when it becomes shown, so the roles are set properly
                InvalidateVisual();
            }
        }

        [Bindable(true)]
        public int MaxIconsPerRing
        {
            get
            {
                return (int)GetValue(MaxIconsPerRingProperty);
            }
            set
            {
                SetValue(MaxIconsPerRingProperty, value);
            }
        }

        /// <summary>
        /// Get the nr. of rings in the PieMenu
        /// </summary>
        /// <returns></returns>
        public int GetNrOfRings()
        {
            // Ring count depends only on how many items are visible, so hiding or showing an item
            // can change the ring layout.
            int nrOfVisibleItems = GetNrOfVisibleItems(this);
            return GetNrOfRings(this, nrOfVisibleItems);
        }

        /// <summary>
        /// Get the nr. of visible items in the PieMenu
        /// </summary>
        /// <returns></returns>
        public int GetNrOfVisibleItems()
        {
            return GetNrOfVisibleItems(this);
        }


        /// <summary>
        /// Gets the current selection object containing the selected item
        /// </summary>
        /// <returns></returns>
        public Selection GetCurrentSelection()
        {
            // Returns the selection object that Down, Up and OnMouseMove update during a gesture.
            return _selection;
        }


        protected override Size MeasureOverride(Size availablesize)
        {
            // Passes the radial extent of one ring step as the outer diameter and the inner hole
            // less the gap as the inner diameter. With Radius 50, InnerRadius 10 and Gap 5, that
            // gives 90 and 10.
            double outerDiameter = 2 * (Radius - InnerRadius + Gap);
            double innerDiameter = 2 * (InnerRadius - Gap);
            // The menu is square, and its side is the largest size any item reports. With no items
            // it stays 0, which puts the centre at (0, 0).
            double size = 0.0;

            // Determine the biggest button and set both the width and height equal to that
            foreach (UIElement item in Items)
            {
                size = Math.Max(size, (item as PieMenuItem).CalculateSize(innerDiameter, outerDiameter));
            }

            // Measure the children and store the size to draw the PieMenu
            foreach (UIElement item in Items)
            {
                item.Measure(availablesize);
            }

            // Drawing and FindMenuItem read this value as the centre (_size / 2), so hit testing
            // is only right after a measure pass has run.
            this._size = size;

            return new Size(size, size);
        }


        protected override Size ArrangeOverride(Size finalsize)
        {
            // Returns the offered size unchanged and arranges no child. Items are painted only by
            // OnRender, from their properties.
            return finalsize;
        }


        protected override void OnInitialized(EventArgs e)
        {
            base.OnInitialized(e);

            // Forces a first render, so _sectors is built before hit testing needs it.
            this.InvalidateVisual();
        }


        protected override void OnMouseLeftButtonDown(MouseButtonEventArgs e)
        {
            base.OnMouseLeftButtonDown(e);

            // Capture the mouse
            var device = e.MouseDevice;
            Point mouseDown = device.GetPosition(this);
            // Down runs before capture, so the press is recorded even if capture fails. Capture
            // keeps move and up events coming to this control while the pointer is dragged outside
            // it.
            Down(mouseDown);
            device.Capture(this);

            this.InvalidateVisual();
        }


        protected override void OnMouseLeftButtonUp(MouseButtonEventArgs e)
        {
            base.OnMouseLeftButtonUp(e);

            // Release the mouse again
            var device = e.MouseDevice;
            Point mouseUp = device.GetPosition(this);
            // Up must run while the gesture state from Down is still set. Capture is released
            // afterwards.
            Up(mouseUp);
            device.Capture(null);

            this.InvalidateVisual();
        }


        protected override void OnMouseMove(MouseEventArgs e)
        {
            // Updated on every move, pressed or not, so OnRender can draw the hover state of the
            // sector under the pointer.
            _currentSector = FindMenuItem(e.MouseDevice.GetPosition(this));

            int ring = _currentSector.Item1;
            int sector = _currentSector.Item2;

            if (_down)
            {
                // The gesture target is updated only when the pointer crosses into a different
                // ring or sector during a press. If the pointer is dragged off every ring,
                // _current_level becomes -1, so the later Up returns early without clicking
                // anything.
                if ((_current_level != ring) || (_current_selection != sector))
                {
                    _current_level = ring;
                    _current_selection = sector;

                    // A miss reports ring -1, which is passed to _selection as ring 0 together
                    // with sector -1.
                    if (ring == -1)
                    {
                        _selection.SetSelection(0, sector);
                    }
                    else
                    {
                        _selection.SetSelection(ring, sector);
                    }
                }
            }

            base.OnMouseMove(e);

            this.InvalidateVisual();
        }


        protected override void OnMouseLeave(MouseEventArgs e)
        {
            // Clearing the hover sector and the gesture target means a release after leaving the
            // control clicks nothing. _down itself is left set until Up.
            _currentSector = null;
            _current_level = -1;
            _current_selection = -1;
            _tooltip.IsOpen = false;

            base.OnMouseLeave(e);

            this.InvalidateVisual();
        }


        protected override void OnTouchDown(TouchEventArgs e)
        {
            base.OnTouchDown(e);

            var device = e.TouchDevice;
            Point mouseDown = device.GetTouchPoint(this).Position;
            Down(mouseDown);
            device.Capture(this);
            // Marking the touch as handled stops WPF from promoting it to a mouse event, which
            // would otherwise run Down a second time through OnMouseLeftButtonDown.
            e.Handled = true;
            this.InvalidateVisual();
        }


        protected override void OnTouchUp(TouchEventArgs e)
        {
            base.OnTouchUp(e);

            // Release the mouse again
            var device = e.TouchDevice;
            Point mouseUp = device.GetTouchPoint(this).Position;
            Up(mouseUp);
            device.Capture(null);
            // Handled for the same reason as in OnTouchDown, so Up is not repeated by a promoted
            // mouse event.
            e.Handled = true;
            this.InvalidateVisual();
        }


        /// <summary>
        /// Starts a gesture. A press on no sector leaves _current_level and _current_selection at
        /// -1, as reset by the previous Up or OnMouseLeave, so the matching Up does nothing but
        /// clear _down.
        /// </summary>
        private void Down(Point point)
        {
            _down = true;

            Tuple<int, int> sector = FindMenuItem(point);
            _currentSector = sector;
            int ring = sector.Item1;
            int item = sector.Item2;

            if (item != -1)
            {

                _current_level = ring;
                _current_selection = item;
                // Remembers whether the pressed item was already the selection for its ring. Up
                // uses this flag to decide whether to call the single-argument SetSelection after
                // clicking.
                if (item != _selection.GetSelection(ring))
                {
                    _selection.SetSelection(ring, item);
                    _was_selected = false;
                }
                else
                {
                    _was_selected = true;
                }
            }
        }


        /// <summary>
        /// Ends a gesture. It clicks only when the release point hits the same ring and sector as
        /// the press, or as the last sector reached by dragging. In every path that gets past the
        /// early return, the gesture fields are reset at the end.
        /// </summary>
        private void Up(Point point)
        {
            if (_current_level == -1 || _current_selection == -1)
            {
                _down = false;
                return;
            }

            Tuple<int, int> sector = FindMenuItem(point);
            int ring = sector.Item1;
            int item = sector.Item2;

            // _currentSector is null after OnMouseLeave, so a release that follows a leave never
            // counts as a click here.
            if (ring == _current_level && item == _current_selection && _currentSector != null)
            {
                // Find the selected item
                ItemsControl pie = this;
                // The loop below repeats DrawMenu's walk over the items, so ring and sector
                // indexes map to the same PieMenuItem that was drawn there. Hidden items are
                // skipped and do not count towards any index.
                int nrOfVisibleItems = GetNrOfVisibleItems(pie);
                int rings = GetNrOfRings(this, nrOfVisibleItems);
                int nrOfVisibleItemsInRing = 0;
                int[] ringItems = GetRingItems(this);
                int found = 0;
                int currentItem = 0;
                bool getInRing = false;

                // The found counter is cumulative across rings. A ring's scan stops once found
                // reaches the running total of items up to that ring. For ring counts [6, 7, 7],
                // the scans stop at 6, 13 and 20 visible items.
                for (int currentRing = 0; currentRing < rings; currentRing++)
                {
                    int nrOfItemsInRing = ringItems[currentRing];
                    nrOfVisibleItemsInRing += nrOfItemsInRing;

                    int total = pie.Items.Count;
                    int selectionRing = 0;
                    for (int i = currentItem; i < total; i++)
                    {
                        PieMenuItem pieItem = pie.Items[i] as PieMenuItem;
                        if (pieItem.Visibility == Visibility.Visible)
                        {
                            if (currentRing == ring && selectionRing == sector.Item2)
                            {
                                pie = pieItem;
                                getInRing = true;
                                break;
                            }

                            found++;

                            selectionRing++;

                            if (found == nrOfVisibleItemsInRing)
                            {
                                // The increment before the break stands in for the one at the end
                                // of the loop body, which the break skips. Each item is therefore
                                // counted once, and the next ring's scan starts at the following
                                // item.
                                currentItem++;
                                break;
                            }
                        }

                        currentItem++;
                    }

                    if (getInRing)
                    {
                        break;
                    }
                }

                (pie as PieMenuItem).OnClick();
                // After the click, an item with no children of its own clears the selection as
                // sector -1 on ring 0. For an item with children, the single-argument SetSelection
                // is called only if that item had already been selected when pressed.
                if (pie.Items.Count == 0)
                {
                    _selection.SetSelection(0, -1);
                }
                else
                {
                    if (_was_selected)
                    {
                        _selection.SetSelection(ring);
                    }
                }
            }
            else
            {
                // Released on a different sector: _selection is updated for the pressed ring only,
                // and no item is clicked.
                _selection.SetSelection(_current_level);
            }

            _current_level = -1;
            _current_selection = -1;
            _was_selected = false;
            _down = false;
        }


        // Determines the ring and the sector of the menu that lie under the given point
        private Tuple<int, int> FindMenuItem(Point point)
        {
            // Take the mouse coordinates relative to the centre of the menu
            double x = point.X - _size / 2;
            // Offsets the point from the menu centre, which sits at (_size / 2, _size / 2).
            double y = point.Y - _size / 2;

            // Determine distance to the centre of the menu
            double distance = Math.Sqrt(x * x + y * y);

            // Determine the ring to which the selected item belongs
            int current_ring = 0;
            ItemsControl items_control = this;
            int nrOfVisibleItems = GetNrOfVisibleItems(items_control);
            int rings = GetNrOfRings(this, nrOfVisibleItems);
            // Ring boundaries follow DrawMenu's outer radii, Radius / rings + step * k, plus half
            // the gap. With Radius 50, InnerRadius 10, Gap 5 and 2 rings, the step is 20.
            // Distances below 27.5 fall in ring 0, and those from 27.5 up to 47.5 fall in ring 1.
            // There is no inner bound, so points inside the centre hole count as ring 0.
            double outer_radius = Radius / rings;

            double half_gap = Gap > 0 ? Gap / 2 : 1;
            while (distance >= outer_radius + half_gap)
            {
                current_ring++;
                outer_radius += Radius / rings - InnerRadius + Gap;
            }

            // It is possible that this point was outside of the valid range of any element
            if (current_ring >= _sectors.Count)
            {
                // Invalid, outside of any element
                return new Tuple<int, int>(-1, -1);
            }

            // Determine the angle
            double alfa = Math.Acos(Math.Abs(x / distance));
            double angle = 0;
            if (x >= 0 & y >= 0)
            {
                angle = alfa * 180 / Math.PI;
            }
            else if (x >= 0 & y < 0)
            {
                angle = 360 - alfa * 180 / Math.PI;
            }
            else if (x < 0 & y >= 0)
            {
                angle = 180 - alfa * 180 / Math.PI;
            }
            else if (x < 0 & y < 0)
            {
                angle = 180 + alfa * 180 / Math.PI;
            }

            // Determine the sector of the selected angle
            int current_sector = -1;

            // The stored angles can lie outside 0..360, because drawing adds offsets to a rotation
            // of up to 360 and can wrap past 360. The branches shift each range into 0..360 first.
            // With rotation 300 and four equal items, the first range is about 300 to 390, which
            // matches angle >= 300 or angle <= 30. The second starts near 390 and is tested from
            // 30 to 120.
            for (int i = 0; i < _sectors[current_ring].Count; i++)
            {
                double start_angle = _sectors[current_ring][i].Item1;
                double end_angle = _sectors[current_ring][i].Item2;

                if (start_angle < 0 && end_angle >= 0)
                {
                    if (start_angle + 360 <= angle || angle <= end_angle)
                    {
                        current_sector = i;
                        break;
                    }
                }
                else if (start_angle < 0 && end_angle < 0)
                {
                    if (start_angle + 360 <= angle && angle <= end_angle + 360)
                    {
                        current_sector = i;
                        break;
                    }
                }
                else if (start_angle > 360)
                {
                    if (start_angle - 360 <= angle && angle <= end_angle - 360)
                    {
                        current_sector = i;
                        break;
                    }
                }
                else if (end_angle > 360)
                {
                    if (start_angle <= angle || angle <= end_angle - 360)
                    {
                        current_sector = i;
                        break;
                    }
                }
                else
                {
                    if (start_angle <= angle && angle <= end_angle)
                    {
                        current_sector = i;
                        break;
                    }
                }
            }

            // Matching uses the outer-edge angles. Near the inner edge, a click inside the wider
            // gap between sectors can still hit a neighbouring sector.
            return new Tuple<int, int>(current_ring, current_sector);
        }



        // Returns the number of visible items in this pie menu
        private int GetNrOfVisibleItems(ItemsControl items_control)
        {
            // Counts only items whose Visibility is exactly Visible. Hidden and collapsed items
            // take no place in any ring.
            int nrOfVisibleItems = 0;
            for (int i = 0; i < items_control.Items.Count; i++)
            {
                if ((items_control.Items[i] as PieMenuItem).Visibility == Visibility.Visible)
                {
                    nrOfVisibleItems++;
                }
            }
            return nrOfVisibleItems;
        }


        // Returns the number of rings based on the number of visible items
        private int GetNrOfRings(ItemsControl items_control, int nrOfVisibleItems)
        {
            // Capacities add up ring by ring until they cover the visible items. With
            // MaxIconsPerRing 6 and 20 items: 6 is less than 20, so 2 rings holding 6 + 12 = 18;
            // 18 is less than 20, so 3 rings holding 36, and the result is 3.
            if (nrOfVisibleItems > this.MaxIconsPerRing)
            {
                int currentRings = 1;
                int howManyItemsSoFar = this.MaxIconsPerRing;

                while (howManyItemsSoFar < nrOfVisibleItems)
                {
                    currentRings++;
                    // Ring k (0-based) adds MaxIconsPerRing * (k + 1) to the capacity, the same
                    // limit GetRingItems uses.
                    howManyItemsSoFar += (this.MaxIconsPerRing * currentRings);
                }

                return currentRings;
            }
            else
            {
                return 1;
            }
        }


        // Get an array containing the number of items in this pie menu, in order of ring
        private int[] GetRingItems(ItemsControl items_control)
        {
            int nrOfVisibleItems = GetNrOfVisibleItems(items_control);
            int rings = GetNrOfRings(items_control, nrOfVisibleItems);

            int[] itemsInRing = new int[rings];

            // If there are MaxIconsPerRing or less items, return them in the only ring
            if (rings == 1)
            {
                itemsInRing[0] = nrOfVisibleItems;
            }
            else // There are more rings
            {
                // Each ring holds at most MaxIconsPerRing * (ring + 1) items
                int currentItem = 0;
                // With MaxIconsPerRing 6 and 20 items over 3 rings: ring 0 gets min(ceil(20 / 2),
                // 6) = 6. Ring 1 gets min(ceil(14 / 2), 12) = 7. Ring 2 has 7 left, fewer than 18,
                // so it takes all 7, giving [6, 7, 7]. With 8 items over 2 rings, the result is
                // [4, 4].
                for (int currentRing = 0; currentItem < nrOfVisibleItems; currentRing++)
                {
                    int howManyItemsInThisRing = 0;
                    if ((nrOfVisibleItems - currentItem) < (this.MaxIconsPerRing * (currentRing + 1)))
                    {
                        // Last ring, use the rest
                        howManyItemsInThisRing = nrOfVisibleItems - currentItem;
                    }
                    else
                    {
                        // Put half of the remaining items in this ring, up to its maximum
                        howManyItemsInThisRing = Math.Min((int)Math.Ceiling(((double)(nrOfVisibleItems - currentItem) / 2)), this.MaxIconsPerRing * (currentRing + 1));
                    }

                    itemsInRing[currentRing] = howManyItemsInThisRing;
                    currentItem += howManyItemsInThisRing;
                }
            }

            return itemsInRing;
        }


        protected override void OnRender(DrawingContext drawingContext)
        {
            // Normalize the angle to 0..360 if less than 0 or greater than 360
            double angle = Rotation;
            // Wraps the rotation into 0..360. For example -30 becomes 330 and 725 becomes 5, while
            // exactly 360 is kept.
            while (angle < 0)
            {
                angle += 360;
            }
            while (angle > 360)
            {
                angle -= 360;
            }

            // Rebuilt from empty on every render, so FindMenuItem always sees the sectors of the
            // latest draw.
            _sectors = new List<List<Tuple<double, double>>>();
            DrawMenu(this, angle, MenuSector, drawingContext);
        }


        private void DrawMenu(ItemsControl items_control, double angle, double sector, DrawingContext drawingContext, double u_dbMaxSectorSize = Double.MaxValue)
        {
            // A MenuSector above 360 would make neighbouring sectors overlap, so it is capped at
            // 360.
            double maxSector = Math.Min(sector, 360);

            int nrOfVisibleItems = GetNrOfVisibleItems(items_control);

            // Simple, if no visible items, there is no visible pie menu
            if (nrOfVisibleItems == 0)
            {
                // Returning here leaves _sectors empty, so every later hit test misses.
                return;
            }

            // Clears any application-wide cursor override each time a non-empty menu is drawn.
            Mouse.OverrideCursor = null;

            double centerX = _size / 2;
            double centerY = _size / 2;
            PieMenuItem found = null;

            int rings = GetNrOfRings(this, nrOfVisibleItems);

            int nrOfVisibleItemsInRing = 0;
            int[] ringItems = GetRingItems(this);
            int found_items = 0;
            int currentItem = 0;

            for (int currentRing = 0; currentRing < rings; currentRing++)
            {
                int nrOfItemsInRing = ringItems[currentRing];
                nrOfVisibleItemsInRing += nrOfItemsInRing;

                _sectors.Add(new List<Tuple<double, double>>());

                // Ring k spans from InnerRadius + step * k to Radius / rings + step * k, where
                // step = Radius / rings - InnerRadius + Gap. With Radius 50, InnerRadius 10, Gap 5
                // and 2 rings, the step is 20, so ring 0 spans 10..25 and ring 1 spans 30..45. The
                // inner radius is kept at least SectorGap, which keeps the Asin argument below at
                // most 0.5.
                double inner_radius = InnerRadius + (Radius / rings - InnerRadius + Gap) * currentRing;
                if (inner_radius < SectorGap)
                {
                    inner_radius = SectorGap;
                }

                double outer_radius = Radius / rings + (Radius / rings - InnerRadius + Gap) * currentRing;

                double innerSectorAngle = 0;
                if (inner_radius == 0)
                {
                    innerSectorAngle = 0;
                }
                else
                {
                    // This is the angle a chord of length SectorGap subtends at this radius,
                    // converted to degrees. With SectorGap 5, radius 10 gives 2 * asin(0.25),
                    // about 28.96 degrees, and radius 25 gives about 11.48 degrees.
                    innerSectorAngle = 2 * Math.Asin(SectorGap / (2 * inner_radius)) * 360 / (2 * Math.PI);
                }

                double outerSectorAngle = 2 * Math.Asin(SectorGap / (2 * outer_radius)) * 360 / (2 * Math.PI);

                int total = items_control.Items.Count;
                int selectionRing = 0;
                for (int i = currentItem; i < total; i++)
                {
                    PieMenuItem pieItem = items_control.Items[i] as PieMenuItem;
                    if (pieItem.Visibility == Visibility.Visible)
                    {
                        // Each item gets an equal slice of maxSector, shrunk by half the gap angle
                        // on each side. With rotation 0, 360 degrees and 4 items at inner radius
                        // 10, the second item's inner edge runs from about 104.48 to 165.52
                        // degrees.
                        double start_of_angle = angle + selectionRing * (maxSector / nrOfItemsInRing) + (innerSectorAngle / 2);
                        double end_of_angle = start_of_angle + (maxSector / nrOfItemsInRing) - innerSectorAngle;

                        double outer_start_of_angle = angle + selectionRing * (maxSector / nrOfItemsInRing) + (outerSectorAngle / 2);
                        double outer_end_of_angle = outer_start_of_angle + (maxSector / nrOfItemsInRing) - outerSectorAngle;

                        // Only the outer-edge angles are stored, and FindMenuItem matches against
                        // them.
                        _sectors[currentRing].Add(new Tuple<double, double>(outer_start_of_angle, outer_end_of_angle));

                        Point point1 = CalculatePoint(centerX, centerY, start_of_angle, inner_radius);
                        Point point2 = CalculatePoint(centerX, centerY, end_of_angle, inner_radius);
                        Point point3 = CalculatePoint(centerX, centerY, outer_end_of_angle, outer_radius);
                        Point point4 = CalculatePoint(centerX, centerY, outer_start_of_angle, outer_radius);

                        Point labelPoint = CalculatePoint(centerX, centerY, (start_of_angle + end_of_angle) / 2, (inner_radius + outer_radius) / 2);

                        // The outline runs clockwise along the inner arc, straight out to the
                        // outer edge, back counterclockwise along the outer arc, and then closes.
                        // The large-arc flag is set when a span exceeds 180 degrees.
                        PathFigure path = new PathFigure();
                        path.Segments = new PathSegmentCollection();
                        path.StartPoint = point1;

                        path.Segments.Add(new ArcSegment(point2, new Size(inner_radius, inner_radius), (end_of_angle - start_of_angle), (end_of_angle - start_of_angle) > 180, SweepDirection.Clockwise, true));
                        path.Segments.Add(new LineSegment(point3, true));
                        path.Segments.Add(new ArcSegment(point4, new Size(outer_radius, outer_radius), (outer_end_of_angle - outer_start_of_angle), (outer_end_of_angle - outer_start_of_angle > 180), SweepDirection.Counterclockwise, true));
                        path.IsClosed = true;
                        path.IsFilled = true;

                        PathGeometry geometry = new PathGeometry();
                        geometry.Figures.Add(path);

                        string header = (string)pieItem.Header;
                        Geometry data = pieItem.Data;

                        // FindResource throws when a key is missing, so these brush keys must be
                        // defined in resources the control can reach, and each must be a
                        // SolidColorBrush to survive the cast.
                        Brush WindowBackground = (SolidColorBrush)FindResource("WindowBackground");
                        if (WindowBackground == null)
                        {
                            WindowBackground = this.Background;
                        }
                        if (WindowBackground == null)
                        {
                            WindowBackground = Brushes.White;
                        }
                        Brush ButtonIconBackgroundPressed = (SolidColorBrush)FindResource("ModernButtonIconBackgroundPressed");
                        if (ButtonIconBackgroundPressed == null)
                        {
                            WindowBackground = this.Background;
                        }
                        if (ButtonIconBackgroundPressed == null)
                        {
                            WindowBackground = Brushes.White;
                        }

                        Brush ButtonBorder = (SolidColorBrush)FindResource("ModernButtonBorder");
                        if (ButtonBorder == null)
                        {
                            ButtonBorder = this.BorderBrush;
                        }

                        Brush ButtonBorderHover = (SolidColorBrush)FindResource("ModernButtonBorderHover");
                        if (ButtonBorderHover == null)
                        {
                            ButtonBorderHover = this.BorderBrush;
                        }


                        Brush ButtonBorderPressed = (SolidColorBrush)FindResource("ModernButtonBorderPressed");
                        if (ButtonBorderPressed == null)
                        {
                            ButtonBorderPressed = this.BorderBrush;
                        }

                        Brush ButtonBorderDisabled = (SolidColorBrush)FindResource("ModernButtonBorderDisabled");
                        if (ButtonBorderDisabled == null)
                        {
                            ButtonBorderDisabled = this.BorderBrush;
                        }

                        // State priority is disabled, then pressed (hovered while _down), then
                        // hover, then normal. Only the hover branch records the item for the
                        // tooltip. Each border pen takes the item's left border thickness.
                        if (pieItem.IsEnabled == false)
                        {
                            drawingContext.DrawGeometry(WindowBackground, new Pen(ButtonBorderDisabled, pieItem.BorderThickness.Left), geometry);
                        }
                        else if (_currentSector != null && _currentSector.Item2 == selectionRing && _currentSector.Item1 == currentRing && _down)
                        {
                            drawingContext.DrawGeometry(ButtonIconBackgroundPressed, new Pen(ButtonBorderPressed, pieItem.BorderThickness.Left), geometry);
                        }
                        else if (_currentSector != null && (_currentSector.Item2 == selectionRing && _currentSector.Item1 == currentRing))
                        {
                            drawingContext.DrawGeometry(WindowBackground, new Pen(ButtonBorderHover, pieItem.BorderThickness.Left), geometry);
                            found = pieItem;
                        }
                        else
                        {
                            drawingContext.DrawGeometry(WindowBackground, new Pen(ButtonBorder, pieItem.BorderThickness.Left), geometry);
                        }

                        // Uses available points within the circle, calculate the area of the triangle with one point
                        // at the menu center, one with one point of the pie and the other with one point of the outer circle
                        // This calculation is only for isosceles triangles, so it can fail, but as long as the angle is reasonable (not
                        // just a few degrees) with enough rings, it should be fine.
                        // Then, area = base * height / 2
                        double longSectorSide = MathUtils.GetLength(point3.X, point3.Y, point4.X, point4.Y);
                        // The distance from the centre to point4 equals the outer radius.
                        // triangleHeight is the distance from the centre to the middle of the
                        // outer chord, and height is the label radius (inner + outer) / 2. Scaling
                        // the chord by height / triangleHeight gives the chord length at the label
                        // radius.
                        double heightToDivideBase = MathUtils.GetLength(centerX, centerY, point4.X, point4.Y);
                        double longSectorHalfSide = longSectorSide / 2;
                        double triangleHeight = Math.Sqrt(heightToDivideBase * heightToDivideBase - longSectorHalfSide * longSectorHalfSide);
                        double height = MathUtils.GetLength(centerX, centerY, labelPoint.X, labelPoint.Y);
                        // With inner radius 10, outer radius 25 and an outer span of 78.52
                        // degrees: the chord is 31.65, triangleHeight 19.36 and height 17.5, so
                        // the icon size is 31.65 * 17.5 / 19.36 * 0.6, about 17.17.
                        double iconSize = longSectorSide * height / triangleHeight * (3.0 / 5);

                        // Cap the icon size so the buttons keep a uniform look, whatever the size of the pie
                        iconSize = Math.Min(Math.Min(iconSize, u_dbMaxSectorSize), 40);

                        if (data == null)
                        {
                            Brush foreground;
                            if (pieItem.IsEnabled == false)
                            {
                                foreground = (SolidColorBrush)FindResource("ModernButtonTextDisabled");
                            }
                            else if (_currentSector != null && _currentSector.Item2 == selectionRing && _currentSector.Item1 == currentRing && _down)
                            {
                                foreground = (SolidColorBrush)FindResource("ModernButtonTextPressed");
                            }
                            else if (_currentSector != null && (_currentSector.Item2 == selectionRing && _currentSector.Item1 == currentRing))
                            {
                                foreground = (SolidColorBrush)FindResource("ModernButtonTextHover");
                            }
                            else
                            {
                                foreground = (SolidColorBrush)FindResource("ModernButtonText");
                            }

                            // The text is measured first, so the origin can centre it on the label
                            // point.
                            FormattedText formatted = new FormattedText(header, CultureInfo.CurrentCulture, FlowDirection.LeftToRight, new Typeface(pieItem.FontFamily, pieItem.FontStyle, pieItem.FontWeight, pieItem.FontStretch), pieItem.FontSize, pieItem.Foreground);
                            Point origin = new Point(labelPoint.X - formatted.Width / 2, labelPoint.Y - formatted.Height / 2);

                            if (RotateText)
                            {
                                // Rotating by mid - 90 in the lower half and mid + 90 in the upper
                                // half lays the text along the tangent. For a mid angle from 0 to
                                // 360, it keeps the rotation between -90 and 90 degrees modulo
                                // 360, so the text never ends up upside down. A mid angle of 45
                                // gives -45, and 315 gives 405, which is 45.
                                if ((start_of_angle + end_of_angle) / 2 < 180)
                                {
                                    drawingContext.PushTransform(new RotateTransform((start_of_angle + end_of_angle) / 2 - 90, labelPoint.X, labelPoint.Y));
                                }
                                else
                                {
                                    drawingContext.PushTransform(new RotateTransform((start_of_angle + end_of_angle) / 2 + 90, labelPoint.X, labelPoint.Y));
                                }
                            }
                            drawingContext.DrawText(formatted, origin);
                            // Pushes and pops must pair up on the drawing context, so this pop is
                            // guarded by the same flag as the push.
                            if (RotateText)
                            {
                                drawingContext.Pop();
                            }
                        }
                        else
                        {
                            // The Path object is never added to the tree. It only holds the
                            // geometry and the chosen fill, and only its Data and Fill are used
                            // below.
                            System.Windows.Shapes.Path visual = new System.Windows.Shapes.Path();
                            visual.Data = pieItem.Data;
                            visual.HorizontalAlignment = HorizontalAlignment.Center;
                            visual.VerticalAlignment = VerticalAlignment.Center;
                            visual.Stretch = Stretch.None;

                            if (pieItem.IsEnabled == false)
                            {
                                visual.Fill = (SolidColorBrush)FindResource("ModernButtonBorderDisabled");

                            }
                            else if (_currentSector != null && _currentSector.Item2 == selectionRing && _currentSector.Item1 == currentRing && _down)
                            {
                                visual.Fill = (SolidColorBrush)FindResource("ModernButtonIconForegroundPressed");
                            }
                            else
                            {
                                visual.Fill = (SolidColorBrush)FindResource("ModernButtonText");
                            }

                            visual.Measure(new Size(double.PositiveInfinity, double.PositiveInfinity));

                            double currentW = visual.Data.Bounds.Width;
                            double currentH = visual.Data.Bounds.Height;
                            double maxDimension = Math.Max(currentW, currentH);

                            //calculate ratio dimensions for the icon
                            //when widths and heights are different, avoid distorsions.
                            double ratioW = (currentH > currentW ? currentW / currentH : 1.0);
                            double ratioH = (currentH < currentW ? currentH / currentH : 1.0);
                            // Scales the icon so that its longer bounding side equals iconSize.
                            double ratio = iconSize / maxDimension;
                            //
                            if (RotateText)
                            {
                                if ((start_of_angle + end_of_angle) / 2 < 180)
                                {
                                    drawingContext.PushTransform(new RotateTransform((start_of_angle + end_of_angle) / 2 - 90, labelPoint.X, labelPoint.Y));
                                }
                                else
                                {
                                    drawingContext.PushTransform(new RotateTransform((start_of_angle + end_of_angle) / 2 + 90, labelPoint.X, labelPoint.Y));
                                }
                            }

                            // The pushes nest, so the geometry is scaled first and translated
                            // second. For an icon at least as wide as tall, both ratios are 1.
                            // Subtracting the scaled bounds offset then puts the top-left corner
                            // of the icon's bounds at iconSize / 2 left of and above the label
                            // point.
                            drawingContext.PushTransform(new TranslateTransform(labelPoint.X - (iconSize / 2) - visual.Data.Bounds.X * (ratio * ratioW), labelPoint.Y - (iconSize / 2) - visual.Data.Bounds.Y * (ratio * ratioH)));
                            drawingContext.PushTransform(new ScaleTransform(ratio, ratio));
                            drawingContext.DrawGeometry(visual.Fill, new Pen(visual.Fill, 0), visual.Data);
                            // The two pops undo the scale and the translation, in reverse order of
                            // the pushes.
                            drawingContext.Pop();
                            drawingContext.Pop();

                            if (RotateText)
                            {
                                drawingContext.Pop();
                            }
                        }
                        // selectionRing is the item's index within its ring. It is the sector
                        // number FindMenuItem returns and the one the hover and pressed checks
                        // compare against.
                        selectionRing++;

                        found_items++;
                        // This uses the same cumulative stop rule and single increment per item as
                        // the walk in Up, so each ring's scan starts at the item after the last
                        // one drawn.
                        if (found_items == nrOfVisibleItemsInRing)
                        {
                            currentItem++;
                            break;
                        }
                    }

                    currentItem++;
                }
            }

            // Only the item drawn in the hover state is recorded, and a press on it suppresses the
            // tooltip. The one shared tooltip is placed 10 pixels right of and below the mouse
            // position, relative to this control.
            if (found != null && found.ToolTip != null)
            {
                Point p = Mouse.GetPosition(this);
                p.X += 10;
                p.Y += 10;
                _tooltip.Content = found.ToolTip.ToString();
                _tooltip.PlacementTarget = this;
                _tooltip.Placement = System.Windows.Controls.Primitives.PlacementMode.RelativePoint;
                _tooltip.HorizontalOffset = p.X;
                _tooltip.VerticalOffset = p.Y;
                _tooltip.IsOpen = true;
                _tooltip.StaysOpen = false;
            }
            else
            {
                _tooltip.IsOpen = false;
            }

        }


        /// <summary>
        /// Degrees are converted to radians. Screen y grows downward, so 90 degrees points below
        /// the centre. With centre (50, 50) and radius 10, angle 90 gives (50, 60).
        /// </summary>
        private Point CalculatePoint(double centerX, double centerY, double angle, double radius)
        {
            double x = centerX + Math.Cos((Math.PI / 180) * angle) * radius;
            double y = centerY + Math.Sin((Math.PI / 180) * angle) * radius;

            return new Point(x, y);
        }




        private Selection _selection = new Selection();

        /// <summary>
        /// One list per ring, holding for each visible item the (start, end) outer-edge angle in
        /// degrees. Values can be outside 0..360, and the lists are rebuilt by each OnRender.
        /// </summary>
        private List<List<Tuple<double, double>>> _sectors;
        /// <summary>
        /// Ring and sector targeted by the current press, updated while dragging. Both are -1 when
        /// there is no valid target.
        /// </summary>
        private int _current_level = -1;
        private int _current_selection = -1;
        /// <summary>
        /// Result of the last hit test, which OnRender uses for hover and pressed drawing. It is
        /// null after the pointer leaves the control.
        /// </summary>
        private Tuple<int, int> _currentSector;
        /// <summary>
        /// True when the pressed item already matched _selection's choice for its ring at press
        /// time.
        /// </summary>
        private bool _was_selected = false;
        /// <summary>
        /// Set by Down and cleared only by Up. While set, OnMouseMove moves the gesture target and
        /// OnRender draws the pressed state.
        /// </summary>
        private bool _down = false;
        private double _size = 0;

        /// <summary>
        /// A single tooltip, reused and repositioned by each render.
        /// </summary>
        private ToolTip _tooltip = new ToolTip();
    }
}
