/*
 * Shows the arranger's commands in a popup, either as a round pie menu or as a context-menu list,
 * choosing between them from the device policy each time ShowPieMenu is set. The constructor takes
 * the arranger view model from the application's main window, which must be an OutputWPFDlg, and
 * makes it the data context of the popup and the list. When a mouse button or touch is released on
 * the pie, Up maps the pie's selection to the real menu item and closes the popup once a leaf item
 * has been chosen.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using GALDEVIO.Zaldavex.OutputWPF.ViewModel;
using GALDEVIO.Zaldavex.WPFControlLib;

namespace GALDEVIO.Zaldavex.OutputWPF.View
{
    /// <summary>
    /// Interaction logic for CanvasPopup.xaml
    /// </summary>
    public partial class CanvasPopup : Popup, INotifyPropertyChanged
    {
        private ArrangerVM m_ArrangerVM;
        /// <summary>
        /// Half of the pie popup's size, so the pie popup is 360 by 360 with a radius of 90.
        /// </summary>
        private double m_dbPopupWidth;
        private double m_dbPopupHeight;

        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;


        public CanvasPopup()
        {
            OutputWPFDlg mainWindow = Application.Current.MainWindow as OutputWPFDlg;
            m_ArrangerVM = mainWindow.GetArrangerVM();
            DataContext = m_ArrangerVM;
            InitializeComponent();
            Menu_List.DataContext = m_ArrangerVM;
            // Menu_List gets the popup's name scope so that element names used inside it resolve
            // against the popup.
            NameScope.SetNameScope(Menu_List, NameScope.GetNameScope(this));

            m_dbPopupWidth = 180.0;
            m_dbPopupHeight = 180.0;
        }


        /// <summary>
        /// Setting this does nothing while the arranger is in smart GUI mode. The getter only
        /// reports IsOpen.
        /// </summary>
        public bool ShowPieMenu
        {
            get { return IsOpen; }
            set
            {
                if (!m_ArrangerVM.IsSmartGUI)
                {
                    // List mode: the pie is collapsed, and the grid's context menu opens or closes
                    // together with the popup. When opening, layout is updated first so it is
                    // current before the menu appears.
                    if (m_ArrangerVM.GetDeviceSettingsVM.GetPolicySettings.PopupAsList)
                    {
                        Menu_Pie.Visibility = System.Windows.Visibility.Collapsed;
                        Menu_List.Visibility = System.Windows.Visibility.Visible;
                        if (value)
                        {
                            InvalidateArrange();
                            UpdateLayout();
                        }
                        Popup_Grid.ContextMenu.Visibility = Visibility.Visible;
                        Popup_Grid.ContextMenu.IsOpen = value;
                        IsOpen = value;
                        Menu_Pie.PieMenuIsShown = value;
                    }
                    else
                    {
                        Menu_List.Visibility = System.Windows.Visibility.Collapsed;
                        Menu_Pie.Visibility = System.Windows.Visibility.Visible;
                        // Pie mode: with the 180 half size, the popup is 360 by 360, the radius is
                        // 90, the hole is 20 and the sector covers the full 360 degrees.
                        Width = 2.0 * m_dbPopupWidth;
                        Height = 2.0 * m_dbPopupHeight;
                        Menu_Pie.Radius = m_dbPopupWidth / 2.0;
                        Menu_Pie.InnerRadius = 20.0;
                        Menu_Pie.MenuSector = 360;
                        IsOpen = value;
                        Menu_Pie.PieMenuIsShown = value;
                    }
                }
            }
        }


        private void PieMenu_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            Up(sender);
        }


        private void PieMenu_PreviewTouchUp(object sender, TouchEventArgs e)
        {
            Up(sender);
        }


        /// <summary>
        /// The sender must be an ItemsControl whose items are PieMenuItem objects. Selection
        /// indices count only visible items, so at each level n is raised by one for every hidden
        /// item until j reaches it. For example, with items A visible, B hidden, C visible and
        /// selection 1, n becomes 2 at j=1 and the loop stops at j=2, giving C. If the top level
        /// has no selection, nothing happens.
        /// </summary>
        private void Up(object sender)
        {
            ItemsControl menu = sender as ItemsControl;
            Selection currentSelection = Menu_Pie.GetCurrentSelection();
            int level = currentSelection.GetLevel();
            int n = currentSelection.GetSelection(level);
            if (n != -1)
            {
                for (int i = 0; i <= level; i++)
                {
                    n = currentSelection.GetSelection(i);
                    if (n != -1)
                    {
                        for (int j = 0; j < menu.Items.Count; j++)
                        {
                            if ((menu.Items[j] as PieMenuItem).Visibility != Visibility.Visible)
                            {
                                n++;
                            }
                            if (j == n)
                            {
                                break;
                            }
                        }
                        // At the last level n stays an index into the current menu. Earlier levels
                        // descend into the chosen item's sub-items.
                        if (i == level)
                        {
                            break;
                        }
                        menu = (menu.Items[n] as ItemsControl);
                    }
                }

                // A chosen item with no sub-items, or no choice at the last level, closes the
                // popup. An item that has sub-items keeps it open for the next level.
                if (n != -1)
                {
                    menu = (menu.Items[n] as ItemsControl);
                    if (menu.Items.Count == 0)
                    {
                        IsOpen = false;
                    }
                }
                else
                {
                    IsOpen = false;
                }
            }
        }


        /// <summary>
        /// The local copy of the delegate avoids a call on null if the last handler is removed in
        /// between.
        /// </summary>
        protected virtual void OnPropertyChanged(string propertyName)
        {
            System.ComponentModel.PropertyChangedEventHandler handler = this.PropertyChanged;
            if (handler != null)
            {
                var e = new PropertyChangedEventArgs(propertyName);
                handler(this, e);
            }
        }


        /// <summary>
        /// Compiled in only when DEBUG is defined. ThrowOnInvalidPropertyName is false unless a
        /// derived class overrides it, so an unknown name goes to Debug.Fail.
        /// </summary>
        [System.Diagnostics.Conditional("DEBUG"), System.Diagnostics.DebuggerStepThrough]
        public void VerifyPropertyName(string propertyName)
        {
            // Verify that the property name matches a real,  
            // public, instance property on this object.
            if (TypeDescriptor.GetProperties(this)[propertyName] == null)
            {
                string msg = "Invalid property name: " + propertyName;

                if (this.ThrowOnInvalidPropertyName)
                    throw new Exception(msg);
                else
                    Debug.Fail(msg);
            }
        }


        protected virtual bool ThrowOnInvalidPropertyName { get; private set; }
    }
}
