/*
 * Turns mouse input on a WPF element into a 3D model transform: left-drag rotates like a virtual
 * trackball, right-drag pans, and Ctrl plus the wheel zooms. Setting EventSource attaches the
 * mouse handlers. Those handlers update one shared Transform3DGroup of translation, scale and
 * rotation, which callers read through Transform, so EventSource must be assigned before any
 * mouse-driven change can happen. Mouse-down records the start point both in 2D and on a unit
 * hemisphere, and each move compares against the previous point to build an incremental rotation
 * or offset. Reset, SetRotation and SetYawPitchRoll write the same shared transforms directly.
 */
using System;

using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Media3D;

namespace GALDEVIO.Zaldavex.BasicCLRLib
{
    public class Trackball
    {
        Point _previousPosition2D;
        /// <summary>
        /// Starts at the top of the hemisphere, which is what ProjectToTrackball returns for the
        /// element's centre, until the first mouse-down records a real point.
        /// </summary>
        Vector3D _previousPosition3D = new Vector3D(0, 0, 1);
        Transform3DGroup _transform;
        ScaleTransform3D _scale = new ScaleTransform3D();
        AxisAngleRotation3D _rotation = new AxisAngleRotation3D();
        TranslateTransform3D _translate = new TranslateTransform3D();
        FrameworkElement _eventSource;
        /// <summary>
        /// Factor applied only to panning in Move. It is set through SetZoom and is left untouched
        /// by Reset.
        /// </summary>
        double m_dbZoom = 1.0;

        public Trackball()
        {
            // Children apply in order: translate first, then scale, then rotate. A pan offset is
            // therefore itself scaled and rotated about the origin.
            _transform = new Transform3DGroup();
            _transform.Children.Add(_translate);
            _transform.Children.Add(_scale);
            _transform.Children.Add(new RotateTransform3D(_rotation));
        }

        public Transform3D Transform
        {
            get { return _transform; }
        }

        public ScaleTransform3D Scale
        {
            get { return _scale; }
        }

        public AxisAngleRotation3D Rotate
        {
            get { return _rotation; }
        }

        public TranslateTransform3D Translate
        {
            get { return _translate; }
        }

        /// <summary>
        /// Reset Scale
        /// </summary>
        public void Reset()
        {
            // Puts all three transform parts back to identity. The zoom factor used for panning is
            // not reset.
            _scale.ScaleX = 1.0;
            _scale.ScaleY = 1.0;
            _scale.ScaleZ = 1.0;

            _translate.OffsetX = 0.0;
            _translate.OffsetY = 0.0;
            _translate.OffsetZ = 0.0;

            _rotation.Axis = new Vector3D(0, 0, 1);
            _rotation.Angle = 0;
        }

        public void SetZoom(double u_dbZoom)
        {
            m_dbZoom = u_dbZoom;
        }

        /// <summary>
        /// Replaces the current orientation outright instead of composing it with the existing
        /// rotation.
        /// </summary>
        public void SetRotation(Vector3D vec, double u_dbAngle)
        {
            _rotation.Axis = vec;
            _rotation.Angle = u_dbAngle;
        }

        public double GetRotation()
        {
            return _rotation.Angle;
        }

        /// <summary>
        /// New Set routine to extract the angle on all 3 axis
        /// </summary>
        /// <param name="u_flAngleYaw">Y</param>
        /// <param name="u_flAnglePitch">X</param>
        /// <param name="u_flAngleRoll">Z</param>
        public void SetYawPitchRoll(float u_flAngleYaw, float u_flAnglePitch, float u_flAngleRoll)
        {
            // Each angle, in degrees, becomes a quaternion about its own axis: yaw about Y, pitch
            // about X, roll about Z. They are multiplied as yaw × pitch × roll, and the product is
            // stored back as one axis-angle pair, replacing the previous rotation.
            AxisAngleRotation3D rotationYaw = new AxisAngleRotation3D(new Vector3D(0, 1, 0), u_flAngleYaw);
            AxisAngleRotation3D rotationPitch = new AxisAngleRotation3D(new Vector3D(1, 0, 0), u_flAnglePitch);
            AxisAngleRotation3D rotationRoll = new AxisAngleRotation3D(new Vector3D(0, 0, 1), u_flAngleRoll);
            var q_rotationYaw = new Quaternion(rotationYaw.Axis, rotationYaw.Angle);
            var q_rotationPitch = new Quaternion(rotationPitch.Axis, rotationPitch.Angle);
            var q_rotationRoll = new Quaternion(rotationRoll.Axis, rotationRoll.Angle);
            q_rotationYaw *= q_rotationPitch;
            q_rotationYaw *= q_rotationRoll;
            _rotation.Axis = q_rotationYaw.Axis;
            _rotation.Angle = q_rotationYaw.Angle;

        }

        public void AppendScale(double u_dbScale)
        {
            // Multiplies rather than sets, so calls compound: two calls with 2.0 leave each axis
            // at 4 times its earlier value.
            _scale.ScaleX *= u_dbScale;
            _scale.ScaleY *= u_dbScale;
            _scale.ScaleZ *= u_dbScale;
        }

        public FrameworkElement EventSource
        {
            get
            {
                return _eventSource;
            }
            set
            {
                // Handlers are removed from the old element before the field changes, so replacing
                // the source does not leave two elements driving the same transform.
                if (_eventSource != null)
                {
                    _eventSource.MouseDown -= new MouseButtonEventHandler(onmousedown);
                    _eventSource.MouseUp -= new MouseButtonEventHandler(onmouseup);
                    _eventSource.MouseMove -= new MouseEventHandler(onmousemove);
                    _eventSource.PreviewMouseWheel -= new MouseWheelEventHandler(onpreviewmousewheel);
                }

                _eventSource = value;

                // The new value must not be null, because the handlers are attached to it at once.
                _eventSource.MouseDown += new MouseButtonEventHandler(onmousedown);
                _eventSource.MouseUp += new MouseButtonEventHandler(onmouseup);
                _eventSource.MouseMove += new MouseEventHandler(onmousemove);
                _eventSource.PreviewMouseWheel += new MouseWheelEventHandler(onpreviewmousewheel);
            }
        }

        void onmousedown(object sender, MouseEventArgs e)
        {
            // Both the 2D point and its hemisphere projection are stored, so Track and Move start
            // from where the button went down.
            _previousPosition2D = e.GetPosition(EventSource);
            _previousPosition3D = ProjectToTrackball(
                EventSource.ActualWidth, EventSource.ActualHeight, _previousPosition2D);
            // Capturing the mouse keeps move and up events flowing to this element while the drag
            // leaves its bounds.
            Mouse.Capture(EventSource);
        }

        void onmouseup(object sender, MouseEventArgs e)
        {
            Mouse.Capture(EventSource, CaptureMode.None);
        }

        void onmousemove(object sender, MouseEventArgs e)
        {
            Point currentPosition = e.GetPosition(EventSource);

            // The left button wins when both buttons are held. With neither button held, the point
            // is only recorded.
            if (e.LeftButton == MouseButtonState.Pressed)
            {
                Track(currentPosition);
            }
            else if (e.RightButton == MouseButtonState.Pressed)
            {
                Move(currentPosition);
            }

            // Updated on every move, even with no button held, so the next drag delta is measured
            // from the latest point.
            _previousPosition2D = currentPosition;
        }

        void onpreviewmousewheel(object sender, MouseWheelEventArgs e)
        {
            if ((Keyboard.Modifiers & ModifierKeys.Control) == ModifierKeys.Control)
            {
                // Delta is negated, so rolling the wheel forward (a positive Delta) shrinks the
                // scale. Setting Handled on the preview event stops the matching MouseWheel event,
                // so ordinary scrolling does not also happen.
                ZoomWheel(-e.Delta);
                e.Handled = true;
            }
        }

        void Track(Point currentPosition)
        {
            Vector3D currentPosition3D = ProjectToTrackball(
                EventSource.ActualWidth, EventSource.ActualHeight, currentPosition);
            // Equal points give no rotation, and a zero cross product (parallel vectors) cannot
            // define an axis. Both cases return early and leave the stored previous point
            // unchanged.
            if (currentPosition3D == _previousPosition3D)
            {
                return;
            }
            Vector3D axis = Vector3D.CrossProduct(_previousPosition3D, currentPosition3D);
            if (axis.LengthSquared == 0)
            {
                return;
            }
            // The angle is in degrees and is negated. The delta is then multiplied onto the
            // current orientation, so rotation accumulates across moves.
            double angle = Vector3D.AngleBetween(_previousPosition3D, currentPosition3D);
            Quaternion delta = new Quaternion(axis, -angle);

            // Get the current orientantion from the RotateTransform3D
            Quaternion rotation = new Quaternion(_rotation.Axis, _rotation.Angle);
            rotation *= delta;
            _rotation.Axis = rotation.Axis;
            _rotation.Angle = rotation.Angle;

            _previousPosition3D = currentPosition3D;
        }

        Vector3D ProjectToTrackball(double width, double height, Point point)
        {
            // Maps the element to [-1, 1] in x and y, with y pointing up, then lifts the point
            // onto a unit hemisphere; points outside the circle get z = 0. Example: width 200,
            // height 100 and point (150, 25) give x = 0.5, y = 0.5 and z = sqrt(0.5) ≈ 0.707.
            double x = point.X / (width / 2);
            double y = point.Y / (height / 2);
            x -= 1;
            y = 1 - y;
            double z2 = 1 - x * x - y * y;
            double z = z2 > 0 ? Math.Sqrt(z2) : 0;

            return new Vector3D(x, y, z);
        }

        void Zoom(Point currentPosition)
        {
            double yDelta = currentPosition.Y - _previousPosition2D.Y;
            double scale = Math.Exp(yDelta / 100);
            AppendScale(scale);
        }

        void ZoomWheel(int u_inDelta)
        {
            // Exponential scaling makes opposite notches cancel. One notch passed in as -120 gives
            // exp(-0.24) ≈ 0.787, and +120 gives ≈ 1.271, so their product is 1.
            double scale = Math.Exp(u_inDelta / 500.0);
            AppendScale(scale);
        }

        void Move(Point currentPosition)
        {
            // Mouse travel is divided by the element's larger side and multiplied by the zoom
            // factor; the /2 here and the factor 2 below cancel out. Example: for a 400×300
            // element at zoom 1, moving the mouse 40 px right and 30 px down changes the offset by
            // -0.1 in x and +0.075 in y.
            double xDelta = (_previousPosition2D.X - currentPosition.X)*m_dbZoom / Math.Max(EventSource.ActualWidth, EventSource.ActualHeight) / 2;
            double yDelta = (_previousPosition2D.Y - currentPosition.Y)*m_dbZoom / Math.Max(EventSource.ActualWidth, EventSource.ActualHeight) / 2;
            Matrix3D matrix = new Matrix3D();
            matrix.Translate(new Vector3D(2 * xDelta, -2 * yDelta, 0));
            // Both matrices are pure translations, so their product just adds the offsets. Only
            // the offsets are copied back.
            Matrix3D transform = Matrix3D.Multiply(_translate.Value, matrix);
            _translate.OffsetX = transform.OffsetX;
            _translate.OffsetY = transform.OffsetY;
            _translate.OffsetZ = transform.OffsetZ;
            _previousPosition2D = currentPosition;
        }

    }
}
