#pragma warning disable 1591

namespace CAMInterOpLib {
    using System.Runtime.InteropServices;
    
    
    /// <summary>
    /// Defines a position rectangle
    /// </summary>
    [StructLayoutAttribute(LayoutKind.Sequential, Pack = 8)]
    public struct _CPosRectF {
        
        /// <summary>
        /// Format: dbStartX
        /// </summary>
        public double dbStartX;

        /// <summary>
        /// Format: dbStartY
        /// </summary>
        public double dbStartY;

        /// <summary>
        /// Format: dbWidth
        /// </summary>
        public double dbWidth;
        
        /// <summary>
        /// Format: dbHeight
        /// </summary>
        public double dbHeight;
    }
}
