using System;
using GALDEVIO.ModernUI.Windows.Controls;

namespace GALDEVIO.ModernUI.Windows.Navigation
{
    public class NavigationEventArgs : EventArgs
    {
        /// <summary>The frame that navigates.</summary>
        public ModernFrame Frame { get; set; }

        /// <summary>The page the frame navigates to.</summary>
        public Uri Source { get; set; }

        /// <summary>The content of the page the frame navigates to.</summary>
        public object Content { get; set; }
    }
}
