using System.Windows;

namespace GALDEVIO.Zaldavex.OutputWPF.View
{
    /// <summary>
    /// Carries one manipulated object's from-index, new dimension, target index and placement
    /// options. After construction its values can only be read, so a change needs a new instance.
    /// </summary>
    public class ObjectChangedStruct
    {
        /// <summary>
        /// -1 means no object, which matches the -1 default of CurrentSelectedObject and
        /// CurrentFetchedObject.
        /// </summary>
        private int m_inObjectFromIndex;
        private Rect m_rcNewDimension;
        private int m_inObjectToIndex;
        private bool m_boMoveOtherObjects;
        /// <summary>
        /// double.MaxValue marks that no X position is given for positioning. Readers must compare
        /// against it rather than against 0, because 0 is a valid position.
        /// </summary>
        private double m_dbPosXForPositioning = double.MaxValue;
        public ObjectChangedStruct()
        {
            // Both indices start at -1, so a default instance points at no object.
            m_inObjectFromIndex = m_inObjectToIndex = -1;
            // A zero-sized rectangle at the origin, not Rect.Empty. Code that tests Dim.IsEmpty
            // will see false here.
            m_rcNewDimension = new Rect(0, 0, 0, 0);
            // This repeats the field initializer, so the no-position value holds even if the
            // initializer is changed.
            m_dbPosXForPositioning = double.MaxValue;
            m_boMoveOtherObjects = false;
        }

        /// <summary>
        /// Construct by object index and new dimension of new object division after object has been manipulated
        /// </summary>
        /// <param name="i">from index</param>
        /// <param name="x">new position x</param>
        /// <param name="y">new position y</param>
        /// <param name="w">new width</param>
        /// <param name="h">new height</param>
        /// <param name="u_inTo">target objct number</param>
        /// <param name="u_dbPosXForPositioning">X position which is used to position an inlay in the same receptacle - first object remains</param>
        /// <param name="u_boMoveOtherObjects">true: move of other affected objects forwards or backwards as they are shifted by width of manipulated object</param>
        public ObjectChangedStruct(int i, double x, double y, double w, double h, int u_inTo = -1, double u_dbPosXForPositioning = double.MaxValue, bool u_boMoveOtherObjects = false)
        {
            // The index is stored as given, with no range check. Callers must pass a valid index
            // or -1.
            m_inObjectFromIndex = i;
            // Defaults to -1 when no target object is named.
            m_inObjectToIndex = u_inTo;
            // The Rect constructor throws ArgumentException if w or h is negative.
            m_rcNewDimension = new Rect(x, y, w, h);
            // Keep double.MaxValue when no inlay X position is wanted.
            m_dbPosXForPositioning = u_dbPosXForPositioning;
            m_boMoveOtherObjects = u_boMoveOtherObjects;
        }


        /// <summary>
        /// The index of the object that was manipulated, or -1.
        /// </summary>
        public int IndexFrom => m_inObjectFromIndex;
        /// <summary>
        /// The target object index, or -1 if none was given.
        /// </summary>
        public int IndexTo => m_inObjectToIndex;
        /// <summary>
        /// The new position and size, in the units the caller passed in.
        /// </summary>
        public Rect Dim => m_rcNewDimension;

        /// <summary>
        /// double.MaxValue means no X position was supplied.
        /// </summary>
        public double PosXForPositioning => m_dbPosXForPositioning;

        /// <summary>
        /// true: move of other affected objects forwards or backwards as they are shifted by width of manipulated object
        /// </summary>
        public bool MoveOtherObjects => m_boMoveOtherObjects;

    }//End of class


}//End of namespace
