/*
 * Raises collection-change notifications so that each subscriber runs on its own UI thread. A
 * handler whose target belongs to another dispatcher is called synchronously through that
 * dispatcher. All other handlers are called directly on the thread that changed the collection.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Windows.Threading;
using CAMInterOpLib;

namespace GALDEVIO.Zaldavex.WPFControlLib
{
    public class ObservableCollectionEx<t> : ObservableCollection<t>
    {  
    
        public ObservableCollectionEx(IEnumerable<t> collection) : base(collection) { }
        public ObservableCollectionEx(List<t> collection) : base(collection) { }
        public ObservableCollectionEx() { }
        /// <summary>
        /// Redeclaring the event gives this class its own handler list, which OnCollectionChanged
        /// below raises in place of the base implementation.
        /// </summary>
        public override event NotifyCollectionChangedEventHandler CollectionChanged;

        protected override void OnCollectionChanged(NotifyCollectionChangedEventArgs e)
        {
            using (BlockReentrancy())
            {
                NotifyCollectionChangedEventHandler eventHandler = this.CollectionChanged;
                if (eventHandler == null)
                    return;

                foreach (NotifyCollectionChangedEventHandler handler in eventHandler.GetInvocationList())
                {
                    // Static handlers and targets that are not DispatcherObjects have no
                    // dispatcher, so they fall through to a direct call.
                    var dispatcherObject = handler.Target as DispatcherObject;
                    if (dispatcherObject != null && !dispatcherObject.CheckAccess())
                    {
                        // Invoke blocks until the handler finishes, so the change is reported
                        // before the caller continues.
                        dispatcherObject.Dispatcher.Invoke(DispatcherPriority.DataBind, handler, this, e);
                    }
                    else
                    {
                        handler(this, e);
                    }
                }
            }
        }
    }
}
