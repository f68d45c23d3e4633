/*
 * Carries the Uri that ModernTab passes with SelectedSourceChanged; Source is set only by the
 * constructor.
 */
using System;

namespace GALDEVIO.ModernUI.Windows.Controls
{
    public class SourceEventArgs : EventArgs
    {
        public SourceEventArgs(Uri u_uriSource)
        {
            Source = u_uriSource;
        }

        /// <summary>The newly selected source.</summary>
        public Uri Source { get; private set; }
    }
}
