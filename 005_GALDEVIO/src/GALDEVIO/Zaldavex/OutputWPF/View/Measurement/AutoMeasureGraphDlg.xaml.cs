/*
 * Shows a measured profile as a polyline on a canvas inside a modal dialog, where the user pans
 * it, places a measuring start line and confirms with OK or Cancel. The constructor copies the
 * caller's sample arrays and sizes the point buffers. Once the dialog has loaded,
 * DrawTopDescription lays out the column labels and DrawGraph turns the samples into canvas
 * points. The Offset, clip and compensation setters each call DrawGraph. Spinner clicks and mouse
 * drags change Offset or MeasureBegin and then call CheckMeasureLine, which keeps the measuring
 * line inside the shown window. Positions around the ring are wrapped with SetInRapp, mostly into
 * a fixed range of 0..4999.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Shapes;
using System.Windows.Controls;

using GALDEVIO.Zaldavex.BasicCLRLib;
using GALDEVIO.ModernUI.Windows.Controls;

namespace GALDEVIO.Zaldavex.OutputWPF.View.Measurement
{
    public partial class AutoMeasureGraphDlg : ModernDialog, INotifyPropertyChanged
    {
        private double m_dbCircumferenceMaterial = 0;
        private double m_dbStartY = 0;
        private double m_dbEngraveHeight = 0;
        private uint m_uiArraySize = 0;
        /// <summary>
        /// The working copy, which DrawGraph rewrites on every redraw; m_pinOriginalArray is never
        /// modified, so clipping and compensation always start from the raw values.
        /// </summary>
        private int[] m_pinArray = null;
        private int[] m_pinOriginalArray = null;
        private uint m_uiDepthArraySize = 0;
        private uint m_uiSensorResolution = 0;
        private uint m_uiArraySizeSurfaceCompensation = 0;
        private int[] m_pinArraySurfaceCompensation = null;

        private bool m_boOnlyForCheck = false;

        private PointCollection m_GraphPoints = new PointCollection();
        private PointCollection m_GraphPointsOnlySurfaceCompensation = new PointCollection();

        /// <summary>
        /// Sample index where measuring begins, kept in 0..4999 and exposed through MeasureBegin.
        /// </summary>
        uint m_uiIndexForMeasuring = 0;

        bool m_boMoveGripLine = false;

        /// <summary>
        /// These two values and m_ptStart are captured at mouse-down, so a drag is applied to its
        /// starting values rather than piling up per move event.
        /// </summary>
        uint m_uiCurrentOffset = 0;
        uint m_uiCurrentIndexForMeasuring = 0;
        uint m_uiNrOfUsedArraySize = 0;
        Point m_ptStart;
        /// <summary>
        /// Point buffers of length m_uiNrOfUsedArraySize that are reused on every redraw; DrawGraph
        /// overwrites them and wraps them in new PointCollections.
        /// </summary>
        Point[] m_NewPoints = null;
        Point[] m_NewPointsOnlySurfaceCompensation = null;

        public AutoMeasureGraphDlg (double u_dbCircumferenceMaterial, double u_dbStartY, double u_dbEngraveHeight, uint u_uiArraySize, int[] u_pinArray, uint u_uiDepthArraySize, uint u_uiSensorResolution, uint u_uiArraySizeSurfaceCompensation, int[] u_pinArraySurfaceCompensation, bool u_boOnlyForCheck)
            : base((MessageBoxButton?)null)
        {
            // In the designer none of the arguments are processed, the arrays stay null and only
            // InitializeComponent runs.
            if (DesignerProperties.GetIsInDesignMode(this) == false)
            {
                m_pinOriginalArray = new int[u_pinArray.Length];
                m_pinArray = new int[u_pinArray.Length];
                if (u_pinArraySurfaceCompensation != null)
                {
                    m_pinArraySurfaceCompensation = new int[u_pinArraySurfaceCompensation.Length];
                }
                m_dbCircumferenceMaterial = u_dbCircumferenceMaterial;
                m_dbStartY = u_dbStartY;
                m_dbEngraveHeight = u_dbEngraveHeight;
                m_uiArraySize = u_uiArraySize;
                // Copying the array means the dialog's clipping and redrawing never write into the
                // caller's array.
                Array.Copy(u_pinArray, m_pinOriginalArray, u_pinArray.Length);
                Array.Copy(u_pinArray, m_pinArray, u_pinArray.Length);
                m_uiDepthArraySize = u_uiDepthArraySize;
                m_uiSensorResolution = u_uiSensorResolution;
                m_uiArraySizeSurfaceCompensation = u_uiArraySizeSurfaceCompensation;
                if (u_pinArraySurfaceCompensation != null)
                {
                    Array.Copy(u_pinArraySurfaceCompensation, m_pinArraySurfaceCompensation, u_pinArraySurfaceCompensation.Length);
                    // Passing a compensation array turns compensation on by default, so the first
                    // draw already subtracts it.
                    m_boSurfaceCompensation = true;
                }
                m_boOnlyForCheck = u_boOnlyForCheck;
                // Generate a x point for each value in the arraySize
                m_uiNrOfUsedArraySize = (uint)(m_dbEngraveHeight * 4 * m_uiDepthArraySize / (188) * 5000 / m_dbCircumferenceMaterial);

                // The visible sample count comes from the expression above. For example, engrave
                // height 100, depth size 30 and circumference 500 give 100*4*30/188 = 63.83, times
                // 5000 = 319148.9, divided by 500 = 638 after truncation, so 638 points are
                // allocated.
                m_NewPoints = new Point[m_uiNrOfUsedArraySize];
                if (u_pinArraySurfaceCompensation != null)
                {
                    m_NewPointsOnlySurfaceCompensation = new Point[m_uiNrOfUsedArraySize];
                }
            }

            InitializeComponent();
            // The dialog is its own binding source, so the XAML binds directly to the properties
            // below and their PropertyChanged notifications.
            DataContext = this;
        }

        public bool OnlyForCheck
        {
            get
            {
                return m_boOnlyForCheck;
            }
        }

        public Rect GridSize
        {
            get
            {
                // The rectangle is one label column wide (canvas width divided by the depth size),
                // reaches 100 pixels past the top and bottom edges, and starts at half of
                // FullWidthDraw.
                Rect rect = new Rect();
                rect.Width = GraphArea_Canvas.ActualWidth / m_uiDepthArraySize;
                rect.Height = GraphArea_Canvas.ActualHeight + 2 * 100;
                rect.X = FullWidthDraw / 2;
                rect.Y = -100;
                return rect;
            }
        }

        public double StepWidthDraw
        {
            get
            {
                // Scales StepWidth to pixels, taking the canvas width to span
                // EngraveHeight*4*DepthArraySize/188 units; the result is never below 1 pixel.
                return Math.Max(StepWidth * GraphArea_Canvas.ActualWidth / (m_dbEngraveHeight * 4 * m_uiDepthArraySize / (188)), 1);
            }
        }

        public double FullWidthDraw
        {
            get
            {
                // Uses the same scaling without the factor of 4, so the width spans
                // EngraveHeight*DepthArraySize/188 units; again floored at 1.
                return Math.Max(GraphArea_Canvas.ActualWidth / (m_dbEngraveHeight * m_uiDepthArraySize / (188)), 1);
            }
        }

        public PointCollection GraphPoints
        {
            get
            {
                return m_GraphPoints;
            }
            set
            {
                // This is a reference comparison; DrawGraph always assigns a fresh collection, so
                // every redraw raises the notification.
                if (m_GraphPoints != value)
                {
                    m_GraphPoints = value;
                    OnPropertyChanged("GraphPoints");
                }
            }
        }

        public PointCollection GraphPointsOnlySurfaceCompensation
        {
            get
            {
                return m_GraphPointsOnlySurfaceCompensation;
            }
            set
            {
                if (m_GraphPointsOnlySurfaceCompensation != value)
                {
                    m_GraphPointsOnlySurfaceCompensation = value;
                    OnPropertyChanged("GraphPointsOnlySurfaceCompensation");
                }
            }
        }

        private int m_inOffset = 0;
        public int Offset
        {
            get
            {
                return m_inOffset;
            }
            set
            {
                if (m_inOffset != value)
                {
                    m_inOffset = value;
                    OnPropertyChanged("Offset");
                    // MeasureBeginDraw depends on Offset, so its binding is refreshed as well, and
                    // DrawGraph then rebuilds the curve for the new shift.
                    OnPropertyChanged("MeasureBeginDraw");
                    DrawGraph();
                }
            }
        }

        public int OffsetMax
        {
            get
            {
                // The range for the offset control is 0 to sample count minus 1; for example, 1000
                // samples allow 0..999.
                return (int)m_uiArraySize - 1;
            }
        }

        public uint MeasureBegin
        {
            get
            {
                return m_uiIndexForMeasuring;
            }
            set
            {
                if (m_uiIndexForMeasuring != value)
                {
                    m_uiIndexForMeasuring = value;
                    OnPropertyChanged("MeasureBegin");
                    OnPropertyChanged("MeasureBeginDraw");
                }
            }
        }

        public double MeasureBeginDraw
        {
            get
            {
                // The measuring index plus Offset is wrapped into 0..4999 and then mapped like the
                // curve's x values. For example, with width 639, 638 used samples and index 10,
                // the position is 10*638/637+1 ≈ 11.02 pixels; indices above used-1 fall right of
                // the canvas.
                return SetInRapp((int)m_uiIndexForMeasuring + m_inOffset, 5000) * (GraphArea_Canvas.ActualWidth - 1) / (m_uiNrOfUsedArraySize - 1) + 1;
            }
        }

        private double m_dbStepWidth = 0;
        public double StepWidth
        {
            get
            {
                return m_dbStepWidth;
            }
            set
            {
                if (m_dbStepWidth != value)
                {
                    m_dbStepWidth = value;
                    OnPropertyChanged("StepWidth");
                    // StepWidthDraw and GridSize are derived from StepWidth, so their bindings are
                    // refreshed too.
                    OnPropertyChanged("StepWidthDraw");
                    OnPropertyChanged("GridSize");
                }
            }
        }

        public double StepWidthRes
        {
            get
            {
                // Samples per unit of circumference.
                return m_uiArraySize / m_dbCircumferenceMaterial;
            }
        }

        public double StepWidthMin
        {
            get
            {
                return m_dbEngraveHeight / m_uiArraySize;
            }
        }

        public double StepWidthMax
        {
            get
            {
                return m_dbEngraveHeight * 4 / (188);
            }
        }

        private double m_dbClipTop = 0;
        public double ClipTop
        {
            get
            {
                return m_dbClipTop;
            }
            set
            {
                if (m_dbClipTop != value)
                {
                    m_dbClipTop = value;
                    OnPropertyChanged("ClipTop");
                    // Clip changes narrow the value range that DrawGraph scales to the canvas
                    // height, so the curve is rebuilt.
                    DrawGraph();
                }
            }
        }

        private double m_dbClipBottom = 0;
        public double ClipBottom
        {
            get
            {
                return m_dbClipBottom;
            }
            set
            {
                if (m_dbClipBottom != value)
                {
                    m_dbClipBottom = value;
                    OnPropertyChanged("ClipBottom");
                    DrawGraph();
                }
            }
        }


        private bool m_boSurfaceCompensation = false;

        public bool SurfaceCompensationAllowed
        {
            get
            {
                // True only when a compensation array was passed to the constructor;
                // SurfaceCompensation itself is a separate flag.
                return m_pinArraySurfaceCompensation != null;
            }
        }

        public bool SurfaceCompensation
        {
            get
            {
                return m_boSurfaceCompensation;
            }
            set
            {
                if (m_boSurfaceCompensation != value)
                {
                    m_boSurfaceCompensation = value;
                    OnPropertyChanged("SurfaceCompensation");
                    DrawGraph();
                }
            }
        }
        
        private void ModernDialog_Loaded(object sender, RoutedEventArgs e)
        {
            // In the designer there is no data, so nothing is drawn.
            if (DesignerProperties.GetIsInDesignMode(this) == true)
            {
                return;
            }
            // Default-Value
            StepWidth = m_dbEngraveHeight / (188);
            // Runs here rather than in the constructor because it reads the canvas' ActualWidth,
            // which is only known after layout.
            DrawTopDescription();
            Offset = 0;
            // This call is needed because assigning 0 to Offset while it is already 0 fails the
            // setter's change check and draws nothing.
            DrawGraph();
        }

        private void SpinnerXLeft_Click (object sender, RoutedEventArgs e)
        {
            // Stepping left from Min wraps to Max, so the spinner cycles; Clip then keeps the
            // value inside Min..Max.
            int val = Offset_Int.Value - 1;
            if (val < Offset_Int.Min)
            {
                val = Offset_Int.Max;
            }
            Offset_Int.Value = (MathUtils.Clip(val, Offset_Int.Min, Offset_Int.Max));
            // The direction tells CheckMeasureLine which window edge to snap MeasureBegin to if
            // the line has left the window.
            CheckMeasureLine(false);
        }

        private void SpinnerXRight_Click (object sender, RoutedEventArgs e)
        {
            int val = Offset_Int.Value + 1;
            if (val > Offset_Int.Max)
            {
                val = Offset_Int.Min;
            }
            Offset_Int.Value = (MathUtils.Clip(val, Offset_Int.Min, Offset_Int.Max));
            CheckMeasureLine(true);
        }

        private void OnPreviewMouseLeftButtonDown (object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            Point ptMouse = e.MouseDevice.GetPosition(GraphArea_Canvas);

            // Presses outside the canvas reset the cursor and start no drag.
            if (ptMouse.X < 0 || ptMouse.Y < 0 || ptMouse.X > GraphArea_Canvas.ActualWidth || ptMouse.Y > GraphArea_Canvas.ActualHeight)
            {
                Mouse.OverrideCursor = null;
                return;
            }

            // A press within 5 pixels either side of the measuring line grabs the line; a press
            // anywhere else pans the graph.
            if (ptMouse.X >= MeasureBeginDraw - 5 && ptMouse.X <= MeasureBeginDraw + 5)
            {
                m_boMoveGripLine = true;
                Mouse.OverrideCursor = Cursors.SizeWE;
            }
            else
            {
                m_boMoveGripLine = false;
                Mouse.OverrideCursor = Cursors.Hand;
            }

            // Snapshots that OnPreviewMouseMove adds the total drag distance to.
            m_uiCurrentOffset = (uint)(Offset);
            m_uiCurrentIndexForMeasuring = MeasureBegin;
            m_ptStart = ptMouse;
        }

        private void OnPreviewMouseLeftButtonUp (object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            // Releasing always ends line dragging, even outside the canvas.
            m_boMoveGripLine = false;
            Point ptMouse = e.MouseDevice.GetPosition(GraphArea_Canvas);

            if (ptMouse.X < 0 || ptMouse.Y < 0 || ptMouse.X > GraphArea_Canvas.ActualWidth || ptMouse.Y > GraphArea_Canvas.ActualHeight)
            {
                Mouse.OverrideCursor = null;
                return;
            }
            Mouse.OverrideCursor = Cursors.Hand;
        }

        private void OnPreviewMouseMove (object sender, System.Windows.Input.MouseEventArgs e)
        {
            Point ptMouse = e.MouseDevice.GetPosition(GraphArea_Canvas);

            // Moves outside the canvas change nothing.
            if (ptMouse.X < 0 || ptMouse.Y < 0 || ptMouse.X > GraphArea_Canvas.ActualWidth || ptMouse.Y > GraphArea_Canvas.ActualHeight)
            {
                Mouse.OverrideCursor = null;
                return;
            }

            // Converts the horizontal pixel distance since the press into samples, truncated
            // toward zero. For example, a width of 638 and 638 used samples turn a 100-pixel drag
            // into 100*637/638 = 99.8, so 99.
            int inOffsetChange = (int)((ptMouse.X - m_ptStart.X) * (m_uiNrOfUsedArraySize - 1) / (GraphArea_Canvas.ActualWidth));

            // While grip mode is set, the line keeps following the pointer even after it moves
            // more than 5 pixels away.
            if (ptMouse.X >= MeasureBeginDraw - 5 && ptMouse.X <= MeasureBeginDraw + 5 || m_boMoveGripLine)
            {
                if (e.LeftButton == MouseButtonState.Pressed && m_boMoveGripLine)
                {
                    // Wrapping into 0..4999 lets the line be dragged past either end of the ring.
                    MeasureBegin = (uint)SetInRapp((int)m_uiCurrentIndexForMeasuring + inOffsetChange, 5000);
                }
                Mouse.OverrideCursor = Cursors.SizeWE;
            }
            else
            {
                if(e.LeftButton == MouseButtonState.Pressed)
                {
                    // Dragging right raises Offset, which shifts the curve right; CheckMeasureLine
                    // then pulls MeasureBegin back into the visible window.
                    Offset = SetInRapp((int)m_uiCurrentOffset + inOffsetChange, 5000);
                    CheckMeasureLine(inOffsetChange > 0);
                }
                Mouse.OverrideCursor = Cursors.Hand;
            }
        }

        private void DrawTopDescription ()
        {
            double canvasWidth = GraphArea_Canvas.ActualWidth;

            //Width of one array item 
            double arrayItemWidth = canvasWidth / m_uiDepthArraySize;

            // Walks backwards so that removals do not shift indices still to be visited. Every
            // child except the measuring line and the two polylines is removed, so repeated calls
            // do not stack labels.
            for (int i = GraphArea_Canvas.Children.Count - 1; i >= 0; i--)
            {
                if ((GraphArea_Canvas.Children[i] is Line) && ((GraphArea_Canvas.Children[i] as Line).Name == "MeasureBegin_Line"))
                {
                }
                else if ((GraphArea_Canvas.Children[i] is Polyline) && ((GraphArea_Canvas.Children[i] as Polyline).Name == "Graph_Polyline"))
                {
                }
                else if ((GraphArea_Canvas.Children[i] is Polyline) && ((GraphArea_Canvas.Children[i] as Polyline).Name == "GraphOnlySurfaceCompensation_Polyline"))
                {
                }
                else
                {
                GraphArea_Canvas.Children.Remove(GraphArea_Canvas.Children[i]);
                }
            }


            // Create Text-Elements
            for (uint iRunner = 0; iRunner < m_uiDepthArraySize; iRunner++)
            {
                string strLabel;

                // The label table is chosen by depth size: 40 and 33 match the 40- and 33-entry
                // tables. Any other size uses the 30-entry table and so must not exceed 30.
                if (m_uiDepthArraySize == 40)
                {
                    strLabel = string.Format("{0}", auiSampleDistributionFor3Channels[iRunner]);
                }
                else if (m_uiDepthArraySize == 33)
                {
                    strLabel = string.Format("{0}", auiSampleDistributionFor2Channels[iRunner]); 
                }
                else
                {
                    strLabel = string.Format("{0}", auiSampleDistributionFor1Channel[iRunner]);
                }

                TextBlock textBlock = new TextBlock();
                textBlock.Text = strLabel;
                textBlock.TextAlignment = TextAlignment.Center;
                textBlock.HorizontalAlignment = HorizontalAlignment.Center;
                textBlock.VerticalAlignment = VerticalAlignment.Top;
                // Each label sits at its column's left edge (truncated to whole pixels, plus 1)
                // and gets the column width, so centered text lands mid-column.
                Canvas.SetLeft(textBlock, (UInt32)(iRunner * canvasWidth / m_uiDepthArraySize) + 1);
                Canvas.SetTop(textBlock, 1 + 1);
                textBlock.Width = arrayItemWidth;
                GraphArea_Canvas.Children.Add(textBlock);
            }
        }

        private void DrawGraph ()
        {
            // Clip fractions are scaled by the sensor resolution into sample units; for example,
            // resolution 100 and ClipTop 0.25 give 25.
            int inClipTop = (int)(m_uiSensorResolution * m_dbClipTop);
            int inClipBottom = (int)(m_uiSensorResolution * m_dbClipBottom);
            int inMin = int.MaxValue;
            // inMax starts at 0, so if every sample is negative the top of the range stays 0.
            int inMax = 0;
            for (uint uiRunner = 0; uiRunner < m_uiArraySize; uiRunner++)
            {
                inMin = Math.Min(inMin, m_pinOriginalArray[uiRunner]);
                inMax = Math.Max(inMax, m_pinOriginalArray[uiRunner]);
            }
            // Forces at least one unit of range so that inMax - inMin in the y scaling is never
            // zero; for example, all samples equal to 7 give min 7 and max 8.
            inMax = Math.Max(inMin + 1, inMax);

            if (inClipTop != 0 || inClipBottom != 0)
            {
                // Clipping
                inMax -= inClipBottom;
                inMin += inClipTop;
                // If the two clip amounts overlap, the range collapses to one unit just below
                // inMax.
                if (inMin >= inMax)
                {
                    inMin = inMax - 1;
                }

                for (uint uiRunner = 0; uiRunner < m_uiArraySize; uiRunner++)
                {
                    // Values outside the narrowed range are pinned to its edges.
                    m_pinArray[uiRunner] = MathUtils.Clip(m_pinOriginalArray[uiRunner], inMin, inMax);
                }
            }
            else
            {
                // Without clipping, the working array is restored from the original, undoing any
                // earlier clip.
                Array.Copy(m_pinOriginalArray, m_pinArray, m_pinOriginalArray.Length);
            }

            if (SurfaceCompensation)
            {
                // Calculate Graph with implemented Surface Compensation
                for (uint uiRunner = 0; uiRunner < m_uiArraySize; uiRunner++)
                {
                    // Each sample minus its compensation value is shifted by inMin, so a zero
                    // difference sits at the range minimum, and is then held inside the range.
                    // This starts from the original array, so it replaces the clipping loop's
                    // values while keeping its range. The compensation array must be at least
                    // m_uiArraySize long.
                    m_pinArray[uiRunner] = MathUtils.Clip(m_pinOriginalArray[uiRunner] - m_pinArraySurfaceCompensation[uiRunner] + inMin, inMin, inMax);
                }
            }

            // Index of the first sample shown, scaled into the 0..5000 ring; for example, StartY
            // 50 and circumference 500 give 500.
            uint uindex = (uint)(m_dbStartY * 5000 / m_dbCircumferenceMaterial);
            // Create Points for Poyline
            for (int iRunner = 0; iRunner < m_uiNrOfUsedArraySize; iRunner++)
            {
                // x spreads the points evenly, with the first at 1 and the last at ActualWidth.
                double x = ((double)iRunner) * (GraphArea_Canvas.ActualWidth - 1) / (m_uiNrOfUsedArraySize-1) + 1;
                // The sample index wraps at m_uiArraySize, so the curve continues past the end of
                // the ring. y maps inMin to 1 and inMax to ActualHeight, so larger values lie
                // lower on screen.
                double y = ((double)(m_pinArray[SetInRapp(iRunner + (int)uindex - Offset, (int)m_uiArraySize)] - inMin)) * (GraphArea_Canvas.ActualHeight - 1) / (inMax - inMin) + 1;

                m_NewPoints[iRunner].X = x;
                m_NewPoints[iRunner].Y = y;
            }

            // The raw compensation curve is built only while compensation is not being subtracted;
            // it relies on the buffer, which is allocated only when a compensation array was
            // given.
            if (!SurfaceCompensation && m_uiArraySizeSurfaceCompensation != 0)
            {
                // Create SurfaceCompensation-Points for Poyline
                for (int iRunner = 0; iRunner < m_uiNrOfUsedArraySize; iRunner++)
                {
                    double x = ((double)iRunner) * (GraphArea_Canvas.ActualWidth - 1) / (m_uiNrOfUsedArraySize - 1) + 1;
                    double y = ((double)(m_pinArraySurfaceCompensation[SetInRapp(iRunner + (int)uindex - Offset, (int)m_uiArraySize)] - inMin)) * (GraphArea_Canvas.ActualHeight - 1) / (inMax - inMin) + 1;

                    m_NewPointsOnlySurfaceCompensation[iRunner].X = x;
                    m_NewPointsOnlySurfaceCompensation[iRunner].Y = y;
                }
            }

            // Fresh collections make the setters' reference check raise change notifications.
            GraphPoints = new PointCollection(m_NewPoints);
            if (!SurfaceCompensation && m_uiArraySizeSurfaceCompensation != 0)
            {
                GraphPointsOnlySurfaceCompensation = new PointCollection(m_NewPointsOnlySurfaceCompensation);
            }
            // The line position is re-notified after every redraw so its binding reads the current
            // canvas width.
            OnPropertyChanged("MeasureBegin");
            OnPropertyChanged("MeasureBeginDraw");

        }

        private void CheckMeasureLine (bool boMoveRight)
        {
            // The visible window starts at -Offset wrapped into 0..4999 and covers
            // m_uiNrOfUsedArraySize samples.
            int startOffset = SetInRapp(-Offset, 5000);
            int inEnd = SetInRapp(startOffset + (int)m_uiNrOfUsedArraySize - 1, 5000);
            // A start above the end means the window crosses the 4999-to-0 wrap. For example,
            // Offset 100 with 638 used samples gives start 4900 and end wrap(5537) = 537.
            // MeasureBegin 1000 then lies outside, and since |537-1000| = 463 < |4900-1000| =
            // 3900, it snaps to 537.
            if (startOffset > inEnd)
            {
                // there is a overflow
                if (MeasureBegin < startOffset && MeasureBegin > inEnd)
                {
                    // overflow in Range MeasureBegin..Offset
                    if (Math.Abs(inEnd - MeasureBegin) < Math.Abs(startOffset - MeasureBegin))
                    {
                        MeasureBegin = (uint)inEnd;
                    }
                    else
                    {
                        MeasureBegin = (uint)startOffset;
                    }
                }
            }
            else
            {
                // no overflow
                if (MeasureBegin < startOffset || MeasureBegin > inEnd)
                {
                    // MeasureBegin is not in Rapp
                    if (boMoveRight)
                    {
                        MeasureBegin = (uint)inEnd;
                    }
                    else
                    {
                        if (!boMoveRight)
                        {
                            MeasureBegin = (uint)startOffset;

                        }
                    }
                }
            }
        }

        /// <summary>
        /// Wraps any int into [0, u_inSize), negatives included, so a step left from 0 lands on the
        /// last slot. With size 5000: -1 gives 4999, -5000 gives 0, 5001 gives 1. u_inSize must be
        /// above zero; SetInRapp handles zero.
        /// </summary>
        private int SetInRappUnCheck (int u_inValue, int u_inSize)
        {
            if (u_inValue < 0)
            {
                return u_inSize - 1 - (((-u_inValue) - 1) % u_inSize);
            }
            else
            {
                return (u_inValue % u_inSize); 
            }
        }

        private int SetInRapp(int u_inValue, int u_inSize)
        {
            // A size of zero returns 0 instead of reaching a modulo by zero.
            if (u_inSize == 0)
            {
                return 0;
            }
            return SetInRappUnCheck(u_inValue, u_inSize);
        }

        private void OnOK (object sender, RoutedEventArgs e)
        {
            // Setting DialogResult closes a window shown with ShowDialog and hands the value to
            // the caller.
            this.DialogResult = true;
        }

        private void OnCancel (object sender, RoutedEventArgs e)
        {
            this.DialogResult = false;
        }

        /// <summary>
        /// Column label tables with 30, 33 and 40 entries, indexed by column number in
        /// DrawTopDescription.
        /// </summary>
        public static readonly uint[] auiSampleDistributionFor1Channel = { 1, 2, 3, 4, 5, 6, 7, 8, 9, 10
                                        , 11, 12, 13, 14, 15,  20,  25,  30,  35,  40, 45, 50,  55, 60,  65, 70, 75, 80, 90, 100};

        public static readonly uint[] auiSampleDistributionFor2Channels = { 1, 2, 3, 4, 5, 6, 7, 8, 9, 10
                                        , 11, 12, 13, 14, 15,  20,  25,  30,  35,  40, 45, 50, 52, 54, 56, 58,60,  65, 70, 75, 80, 90, 100};

        public static readonly uint[] auiSampleDistributionFor3Channels = { 1, 2, 3, 4, 5, 6, 7, 8, 9, 10
                                        , 11, 12, 13, 14, 15,  20,  25, 28, 30, 32, 34, 36, 38,  40, 42, 45, 50,  55,  60, 62, 64, 66, 68,70, 72, 75, 80, 85, 90, 100};

        protected override void OnClosed(EventArgs e)
        {
            base.OnClosed(e);
        }
        #region INotifyPropertyChanged Members
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Raises this object's PropertyChanged event.
        /// </summary>
        protected virtual void OnPropertyChanged (string propertyName)
        {
            // Copying the handler to a local keeps a handler removed between the check and the
            // call from causing a null invocation.
            PropertyChangedEventHandler handler = this.PropertyChanged;
            if (handler != null)
            {
                var e = new PropertyChangedEventArgs(propertyName);
                handler(this, e);
            }
        }

        /// <summary>
        /// The Conditional attribute removes calls to this method from builds without DEBUG.
        /// </summary>
        [Conditional("DEBUG"), DebuggerStepThrough]
        public void VerifyPropertyName (String propertyName)
        {
            // Verify that the property name matches a real,  
            // public, instance property on this object.
            if (TypeDescriptor.GetProperties(this)[propertyName] == null)
            {
                string message = "Invalid property name: " + propertyName;

                // Throws only when ThrowOnInvalidPropertyName is true; otherwise an unknown name
                // has no effect.
                if (this.ThrowOnInvalidPropertyName)
                    throw new Exception(message);
            }
        }

        protected virtual bool ThrowOnInvalidPropertyName { get; private set; }
        #endregion // INotifyPropertyChanged Members
    }
}
