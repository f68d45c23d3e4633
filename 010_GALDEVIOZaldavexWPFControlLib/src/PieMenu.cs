using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace GALDEVIO.Zaldavex.WPFControlLib
{
    /// <summary>
    /// The pie menu of the canvas popup; the rings, drawing and hit test are those of
    /// PieMenuMultiRing.
    /// </summary>
    public class PieMenu : PieMenuMultiRing
    {
    }

    /// <summary>
    /// One sector of a pie menu: a header text or an icon (Data), a click event and command, and
    /// sub-items of its own.
    /// </summary>
    public class PieMenuItem : ItemsControl
    {
        public static readonly DependencyProperty HeaderProperty =
            DependencyProperty.Register("Header", typeof(object), typeof(PieMenuItem), new FrameworkPropertyMetadata(null));
        public static readonly DependencyProperty DataProperty =
            DependencyProperty.Register("Data", typeof(Geometry), typeof(PieMenuItem), new FrameworkPropertyMetadata(null));
        public static readonly DependencyProperty CommandProperty =
            DependencyProperty.Register("Command", typeof(ICommand), typeof(PieMenuItem), new FrameworkPropertyMetadata(null));
        public static readonly DependencyProperty CommandParameterProperty =
            DependencyProperty.Register("CommandParameter", typeof(object), typeof(PieMenuItem), new FrameworkPropertyMetadata(null));
        public static readonly RoutedEvent ClickEvent =
            EventManager.RegisterRoutedEvent("Click", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(PieMenuItem));

        public object Header
        {
            get { return GetValue(HeaderProperty); }
            set { SetValue(HeaderProperty, value); }
        }

        public Geometry Data
        {
            get { return (Geometry)GetValue(DataProperty); }
            set { SetValue(DataProperty, value); }
        }

        public ICommand Command
        {
            get { return (ICommand)GetValue(CommandProperty); }
            set { SetValue(CommandProperty, value); }
        }

        public object CommandParameter
        {
            get { return GetValue(CommandParameterProperty); }
            set { SetValue(CommandParameterProperty, value); }
        }

        public event RoutedEventHandler Click
        {
            add { AddHandler(ClickEvent, value); }
            remove { RemoveHandler(ClickEvent, value); }
        }

        /// <summary>
        /// Size this item needs: both diameters; an item with visible sub-items needs the ring of
        /// its sub-items around it as well.
        /// </summary>
        public double CalculateSize(double u_dbInnerDiameter, double u_dbOuterDiameter)
        {
            double dbSize = u_dbInnerDiameter + u_dbOuterDiameter;
            foreach (object item in Items)
            {
                PieMenuItem subItem = item as PieMenuItem;
                if (subItem != null && subItem.Visibility == Visibility.Visible)
                    dbSize = Math.Max(dbSize, subItem.CalculateSize(u_dbInnerDiameter + u_dbOuterDiameter, u_dbOuterDiameter));
            }
            return dbSize;
        }

        /// <summary>
        /// Raises Click and runs the command, as a button does.
        /// </summary>
        public void OnClick()
        {
            RaiseEvent(new RoutedEventArgs(ClickEvent, this));
            if (Command != null && Command.CanExecute(CommandParameter))
                Command.Execute(CommandParameter);
        }
    }

    /// <summary>
    /// The selected sector of each level (ring) of a pie menu; -1 is no selection. The current level
    /// is the deepest one set.
    /// </summary>
    public class Selection
    {
        private List<int> m_aSelection = new List<int>() { -1 };

        public int GetLevel()
        {
            return m_aSelection.Count - 1;
        }

        /// <summary>
        /// -1 for a level that has no selection.
        /// </summary>
        public int GetSelection(int u_inLevel)
        {
            if (u_inLevel < 0 || u_inLevel >= m_aSelection.Count)
                return -1;
            return m_aSelection[u_inLevel];
        }

        /// <summary>
        /// Selects the sector of the level; the deeper levels are dropped, since they belonged to
        /// the former selection.
        /// </summary>
        public void SetSelection(int u_inLevel, int u_inSelection)
        {
            SetSelection(u_inLevel);
            m_aSelection[u_inLevel] = u_inSelection;
        }

        /// <summary>
        /// Makes the level the current one with no sector selected on it.
        /// </summary>
        public void SetSelection(int u_inLevel)
        {
            if (u_inLevel < 0)
                u_inLevel = 0;
            while (m_aSelection.Count > u_inLevel + 1)
                m_aSelection.RemoveAt(m_aSelection.Count - 1);
            while (m_aSelection.Count < u_inLevel + 1)
                m_aSelection.Add(-1);
            m_aSelection[u_inLevel] = -1;
        }
    }
}
