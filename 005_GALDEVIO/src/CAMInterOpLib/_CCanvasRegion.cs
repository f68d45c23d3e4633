#pragma warning disable 1591

namespace CAMInterOpLib {
    using System.Runtime.InteropServices;
    
    
    /// <summary>
    /// Defines a canvas region
    /// </summary>
    [StructLayoutAttribute(LayoutKind.Sequential, Pack = 8)]
    public struct _CCanvasRegion {
        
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

        /// <summary>
        /// Format: eSnapMode
        /// </summary>
        public _ESnapCanvas eSnapMode;

        /// <summary>
        /// Format: dbSnapX
        /// </summary>
        public double dbSnapX;
        
        /// <summary>
        /// Format: dbSnapY
        /// </summary>
        public double dbSnapY;
    }
}
