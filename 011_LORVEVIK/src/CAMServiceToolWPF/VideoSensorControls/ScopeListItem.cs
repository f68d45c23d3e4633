/*
 * Holds one selectable scope entry (name, index, selection, brush and value range) for data
 * binding. Entries are copied with the copy constructor, compared with EqualsTo and refreshed in
 * place with Update, which sends change notifications only for the fields that differ.
 */
using System;
using System.Linq;

using GALDEVIO.Zaldavex.BasicCLRLib;
using System.Windows;
using System.Windows.Media;

namespace CAMServiceToolWPF.VideoSensorControls
{
    public class ScopeListItem : ViewModelBase
    {
        public ScopeListItem() { }
        public ScopeListItem(string u_strName, int u_inIndex, bool u_boSelected, SolidColorBrush u_brColor, double u_dbMinValue, double u_dbMaxValue)
        {
            Name = u_strName;
            Index = u_inIndex;
            Selected = u_boSelected;
            Color = u_brColor;
            MinValue = u_dbMinValue;
            MaxValue = u_dbMaxValue;
        }

        /// <summary>
        /// Copies every field; Color is a reference type, so the copy shares the same brush
        /// instance.
        /// </summary>
        public ScopeListItem(ScopeListItem u_Other)
        {
            Name = u_Other.Name;
            Index = u_Other.Index;
            Selected = u_Other.Selected;
            Color = u_Other.Color;
            MinValue = u_Other.MinValue;
            MaxValue = u_Other.MaxValue;
        }

        /// <summary>
        /// Copies each differing field and raises a notification for it, so bound controls redraw
        /// only what changed; setting the properties directly notifies nothing.
        /// </summary>
        public void Update(ScopeListItem u_Other)
        {
            if (Name != u_Other.Name)
            {
                Name = u_Other.Name;
                OnPropertyChanged("Name");
            }
            if (Index != u_Other.Index)
            {
                Index = u_Other.Index;
                OnPropertyChanged("Index");
            }
            if (Selected != u_Other.Selected)
            {
                Selected = u_Other.Selected;
                OnPropertyChanged("Selected");
            }
            // SolidColorBrush does not overload !=, so two different brush instances with the same
            // colour still count as changed.
            if (Color != u_Other.Color)
            {
                Color = u_Other.Color;
                OnPropertyChanged("Color");
            }
            if (MinValue != u_Other.MinValue)
            {
                MinValue = u_Other.MinValue;
                OnPropertyChanged("MinValue");
            }
            if (MaxValue != u_Other.MaxValue)
            {
                MaxValue = u_Other.MaxValue;
                OnPropertyChanged("MaxValue");
            }
        }

        /// <summary>
        /// Checks the same six fields Update checks, so a true result means Update would raise no
        /// notifications.
        /// </summary>
        public bool EqualsTo(ScopeListItem u_Other)
        {
            if (Name != u_Other.Name ||
                Index != u_Other.Index ||
                Color != u_Other.Color ||
                MinValue!=u_Other.MinValue||
                MaxValue != u_Other.MaxValue||
                Selected != u_Other.Selected)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// These auto-properties raise no change events when set directly.
        /// </summary>
        public string Name { get; set; }
        public int Index { get; set; }
        public bool Selected { get; set; }
        public double MinValue { get; set; }
        public double MaxValue { get; set; }
        public SolidColorBrush Color { get; set; }

        /// <summary>
        /// There are no managed resources to release.
        /// </summary>
        protected override void DisposeManagedResources()
        {
        }

        /// <summary>
        /// There are no unmanaged resources to release.
        /// </summary>
        protected override void DisposeUnmanagedResources()
        {
        }
    }

}
