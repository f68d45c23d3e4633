using System;
using GALDEVIO.ModernUI.Windows.Controls;

namespace GALDEVIO.ModernUI.Windows.Navigation
{
    public class NavigatingCancelEventArgs : EventArgs
    {
        /// <summary>The frame that navigates.</summary>
        public ModernFrame Frame { get; set; }

        /// <summary>The page the frame is about to navigate to.</summary>
        public Uri Source { get; set; }

        /// <summary>Set to true to stay on the current page.</summary>
        public bool Cancel { get; set; }
    }
}
