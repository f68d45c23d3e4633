/*
 * Base class for view models that raises PropertyChanged with the given property name, and does
 * nothing when no handler is subscribed.
 */
using System.ComponentModel;

namespace GALDEVIO.Zaldavex.OutputWPF.View
{
    public abstract class NotifyPropertyChanged : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;
        protected virtual void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
