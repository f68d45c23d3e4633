/*
 * An observable list of link groups that reports adds and removes.
 */
using System.Collections.ObjectModel;

namespace GALDEVIO.ModernUI.Presentation
{
    public class LinkGroupCollection : ObservableCollection<LinkGroup>
    {
    }
}
