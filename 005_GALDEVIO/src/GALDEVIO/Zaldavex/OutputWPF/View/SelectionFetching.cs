/*
 * Tracks a mouse drag on the paint area as a selection rectangle and reports it through the
 * callback interface. EnableFetching(true) must be called first. LButtonDown records the start
 * point and the hit object. MouseMove rebuilds a normalized rectangle from the start and current
 * points. LButtonUp reports completion only once that rectangle has positive width and height.
 * Reset clears the shared state and pushes an empty rectangle to the callback.
 */
using System.Linq;
using System.Windows;

namespace GALDEVIO.Zaldavex.OutputWPF.View
{
    /// <summary>
    /// Implements selection fetching to fetch rectangle from PositioningControlView (paint area)
    /// by mouse handling
    /// </summary>
    class SelectionFetching
    {
        private ISelectionFetchingCB m_ICallback;
        private bool m_boFetchingEnabled;
        private bool m_boFetchingStarted;
        private Point m_ptFetchStart = new Point(0, 0);
        private Rect m_rcFetch = new Rect(0, 0, 0, 0);
        private int m_inHitObj;


        public SelectionFetching(ISelectionFetchingCB cb)
        {
            m_ICallback = cb;
        }

        /// <summary>
        /// Resets first, so toggling ends any drag in progress and the callback sees an empty
        /// rectangle.
        /// </summary>
        public void EnableFetching(bool u_boEnable)
        {
            Reset();
            m_boFetchingEnabled = u_boEnable;
        }

        public void LButtonDown(Point pt, int obj)
        {
            // A second button-down during an active drag is ignored, which keeps the original
            // start point and hit object.
            if (!m_boFetchingEnabled || m_boFetchingStarted)
                return;

            Reset();

            m_ptFetchStart = pt;
            m_inHitObj = obj;
            m_boFetchingStarted = true;
            m_ICallback.FetchingStarted();
        }

        public void LButtonUp()
        {
            if (!m_boFetchingEnabled || !m_boFetchingStarted)
                return;

            // A click without dragging leaves a zero-size rectangle, so fetching stays started and
            // no finish is reported.
            if (m_rcFetch.Width > 0 && m_rcFetch.Height > 0)
            {
                m_ICallback.FetchingFinished(m_inHitObj);
                m_boFetchingStarted = false;
            }
        }

        public void MouseMove(Point pt)
        {
            if (!m_boFetchingEnabled || !m_boFetchingStarted)
                return;

            double dx = pt.X - m_ptFetchStart.X, dy = pt.Y - m_ptFetchStart.Y;

            // A negative offset moves the origin so width and height stay non-negative; e.g. start
            // X 50 and pointer X 30 give X 30, width 20.
            if (dx < 0)
            {
                m_rcFetch.X = m_ptFetchStart.X + dx;
                m_rcFetch.Width = -dx;
            }
            else
            {
                m_rcFetch.X = m_ptFetchStart.X;
                m_rcFetch.Width = dx;
            }

            if (dy < 0)
            {
                m_rcFetch.Y = m_ptFetchStart.Y + dy;
                m_rcFetch.Height = -dy;
            }
            else
            {
                m_rcFetch.Y = m_ptFetchStart.Y;
                m_rcFetch.Height = dy;
            }

            m_ICallback.FetchRectangleUpdated(m_rcFetch);
        }

        public bool IsFetchingStarted()
        {
            return m_boFetchingStarted;
        }

        private void Reset()
        {
            m_inHitObj = -1;
            m_ptFetchStart = new Point(0, 0);
            m_rcFetch = new Rect(0, 0, 0, 0);
            m_boFetchingStarted = false;
            // Reset calls the callback, so the object passed to the constructor must not be null.
            m_ICallback.FetchRectangleUpdated(m_rcFetch);
        }








    }//End of class
}//End of namespace
