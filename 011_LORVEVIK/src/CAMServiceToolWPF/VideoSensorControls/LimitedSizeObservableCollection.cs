/*
 * Keeps a bounded, bindable history for video sensor views: AddItem appends an item and first
 * drops the oldest one when the list is full, so the item count stays at Capacity.
 */
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;

using Microsoft.Win32;
using GALDEVIO.ModernUI;
using GALDEVIO.Zaldavex.BasicCLRLib;

namespace CAMServiceToolWPF.VideoSensorControls
{
    public class LimitedSizeObservableCollection<T> : ObservableCollection<T>
    {
        public LimitedSizeObservableCollection(int capacity)
        {
            Capacity = capacity;
        }

        public int Capacity { get; }

        public void AddItem(T item)
        {
            // Equality rather than greater-than is enough here only while items go in through
            // AddItem, which never lets Count pass Capacity.
            if (this.Count == Capacity)
            {
                this.RemoveAt(0);
            }
            this.Add(item);
        }
    }
}
