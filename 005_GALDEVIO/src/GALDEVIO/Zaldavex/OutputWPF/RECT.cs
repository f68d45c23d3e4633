namespace GALDEVIO.Zaldavex.OutputWPF {
    using System.Runtime.InteropServices;
    
    
    /// <summary>
    /// Location and size of a window in screen coordinates
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 8)]
    [Guid("4C2328F2-3020-4C50-917D-58A4D484BE6A")]
    [ComVisible(true)]
    public struct RECT {
        
        /// <summary>
        /// Sequential int fields match the native RECT layout, which is why the field order must
        /// not change.
        /// </summary>
        public int Left;
        
        public int Top;
        
        public int Right;
        
        public int Bottom;
    }
}
