using System;

namespace GALDEVIO.ModernUI.Windows.Navigation
{
    public class FragmentNavigationEventArgs : EventArgs
    {
        /// <summary>The fragment of the page's Uri, without '#'.</summary>
        public string Fragment { get; set; }
    }
}
