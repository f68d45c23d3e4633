/*
 * A list of Link that tells bindings of adds and removes; the second constructor copies an
 * existing sequence.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace GALDEVIO.ModernUI.Presentation
{
    public class LinkCollection : ObservableCollection<Link>
    {
        public LinkCollection()
        {
        }

        public LinkCollection(IEnumerable<Link> u_Links)
            : base(u_Links)
        {
        }
    }
}
