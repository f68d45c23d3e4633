/*
 * A user control wrapping a combo box whose entries are WPFComboBoxItem objects in an observable
 * collection, with index-based methods to add, insert, read, remove and enable entries. The add,
 * insert, remove and enable methods edit the private m_Items list and then reassign it to the
 * Items dependency property, while the Items change callback points m_Items at whatever collection
 * is assigned there. Changes to SelectedIndex go through a shared callback: a selection that lands
 * on a disabled or missing entry is redirected after a 50 ms dispatcher timer, to the previous
 * index or to the first enabled entry. Entries raise PropertyChanged so bound templates follow
 * their changes.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Imaging;

namespace GALDEVIO.Zaldavex.WPFControlLib
{
    /// <summary>
    /// XAML ComboBox
    /// </summary>
    public partial class WPFComboBox : UserControl, INotifyPropertyChanged
    {
        /// <summary>
        /// ComboBox gives bigger button
        /// </summary>
        public static readonly DependencyProperty LargeStyleProperty = DependencyProperty.Register("LargeStyle",
            typeof(bool), typeof(WPFComboBox), new UIPropertyMetadata(true, OnDependencyPropertyChanged));

        /// <summary>
        /// SelectedIndex gets rectified if index gets out of bounds
        /// </summary>
        public static readonly DependencyProperty SelectedIndexProperty = DependencyProperty.Register("SelectedIndex",
            typeof(int), typeof(WPFComboBox), new UIPropertyMetadata(0, OnDependencyPropertyChanged));

        /// <summary>
        /// Enables/Disables the the multiple select checkbox behavior.
        /// </summary>
        public static readonly DependencyProperty CheckBoxBehaviorProperty =
            DependencyProperty.Register("CheckBoxBehavior", typeof(bool), typeof(WPFComboBox),
                new UIPropertyMetadata(false, OnDependencyPropertyChanged));

        /// <summary>
        /// There is no default collection: until one is assigned, the Items getter substitutes an
        /// empty one, and the change callback keeps m_Items in step with this value.
        /// </summary>
        public static readonly DependencyProperty ItemsProperty =
            DependencyProperty.Register("Items", typeof(ObservableCollection<WPFComboBoxItem>), typeof(WPFComboBox),
                new PropertyMetadata(null, OnItemsPropertyChanged));

        
        /// <summary>
        /// Working list that the add, insert, remove and enable methods edit; it is replaced
        /// whenever Items receives a different collection, so those methods then edit the assigned
        /// collection.
        /// </summary>
        private ObservableCollection<WPFComboBoxItem> m_Items = new ObservableCollection<WPFComboBoxItem>();

        public WPFComboBox()
        {
            InitializeComponent();
            // Points the bindings of the inner ComboBox element from the XAML at this control's
            // own properties.
            ComboBox.DataContext = this;
        }

		/// <summary>
		/// All entries of the ComboBox
		/// </summary>
		public ObservableCollection<WPFComboBoxItem> Items
        {
            get
            {
                // When nothing is assigned, each read returns a new empty collection that is not
                // stored, so changes made to it are not kept.
                if (!(GetValue(ItemsProperty) is ObservableCollection<WPFComboBoxItem> items))
                    return new ObservableCollection<WPFComboBoxItem>();
                return items;
            }
            set => SetValue(ItemsProperty, value);
        }

		/// <summary>
		/// ComboBox gives bigger button
		/// </summary>
		public bool LargeStyle
        {
            get => (bool)GetValue(LargeStyleProperty);
            set => SetValue(LargeStyleProperty, value);
        }

		/// <summary>
		/// SelectedIndex gets rectified if index gets out of bounds
		/// </summary>
		public int SelectedIndex
        {
            get => (int)GetValue(SelectedIndexProperty);
            set => SetValue(SelectedIndexProperty, value);
        }

		/// <summary>
		/// Checkbox behavior for selection instead of button behavior
		/// </summary>
		public bool CheckBoxBehavior
        {
            get => (bool)GetValue(CheckBoxBehaviorProperty);
            set => SetValue(CheckBoxBehaviorProperty, value);
        }

        public void AddItem(string u_strName, bool u_boEnabled = true, string u_strBitmapPath = "", bool u_boIsChecked = false, uint u_dwData = 0)
        {
            // The item's check mode is taken from CheckBoxBehavior at this moment; changing
            // CheckBoxBehavior later leaves existing items as they are.
            var item = new WPFComboBoxItem(u_strName, u_boEnabled, u_strBitmapPath, CheckBoxBehavior, u_boIsChecked, u_dwData);
            m_Items.Add(item);
            // Reassigning keeps the dependency property referring to m_Items; on the first call
            // this replaces the null default with the working list.
            Items = m_Items;
        }

        public void AddItem(ref WPFComboBoxItem u_Item)
        {
            m_Items.Add(u_Item);
            Items = m_Items;
        }

        public void InsertItem(int u_inIndex, string u_strName, bool u_boEnabled = true, string u_strBitmapPath = "", bool u_boIsChecked = false, uint u_dwData = 0)
        {
            // Only positions of existing items are accepted, so inserting at Count or into an
            // empty list does nothing; AddItem appends instead.
            if (u_inIndex >= 0 && u_inIndex < Items.Count)
            {
                var item = new WPFComboBoxItem(u_strName, u_boEnabled, u_strBitmapPath, CheckBoxBehavior, u_boIsChecked, u_dwData);
                m_Items.Insert(u_inIndex, item);
                Items = m_Items;
            }
        }

        public void InsertItem(int u_inIndex, ref WPFComboBoxItem u_Item)
        {
            if (u_inIndex >= 0 && u_inIndex < Items.Count)
            {
                m_Items.Insert(u_inIndex, u_Item);
                Items = m_Items;
            }
        }

        public void GetItem(int u_inIndex, out string u_strName, out bool u_boEnabled, out bool u_boIsChecked, out uint u_dwData)
        {
            if (u_inIndex >= 0 && u_inIndex < Items.Count)
            {
                u_strName = Items[u_inIndex].ItemName;
                u_boEnabled = Items[u_inIndex].ItemEnabled;
                // Reports checked only for items in check mode, so a checked flag stored on a
                // plain item reads as false.
                u_boIsChecked = Items[u_inIndex].ItemIsChecked && Items[u_inIndex].ItemUseCheck;
                u_dwData = Items[u_inIndex].ItemData;
            }
            else
            {
                u_strName = "";
                u_boEnabled = false;
                u_boIsChecked = false;
                u_dwData = 0;
            }
        }

        public WPFComboBoxItem GetItem(int u_inIndex)
        {
            // Out of range, a new blank enabled item is returned that is not part of the list.
            return u_inIndex >= 0 && u_inIndex < Items.Count
                ? Items[u_inIndex]
                : new WPFComboBoxItem("", true, "", false, false, 0);
        }

        public void RemoveItem(int u_inIndex)
        {
            if (u_inIndex >= 0 && u_inIndex < Items.Count)
            {
                m_Items.RemoveAt(u_inIndex);
                Items = m_Items;
            }
        }

        public void RemoveAllItems()
        {
            m_Items.Clear();
            Items = m_Items;
        }

        public int GetNrOfItems()
        {
            return Items.Count;
        }

        public void EnableItemAt(int u_inIndex, bool u_boEnable)
        {
            if (u_inIndex >= 0 && u_inIndex < Items.Count)
            {
                m_Items[u_inIndex].ItemEnabled = u_boEnable;
                Items = m_Items;
            }
        }

        public void SetCurSel(int u_inIndex)
        {
            // Out-of-range indices, including -1, leave the selection unchanged.
            if (u_inIndex >= 0 && u_inIndex < Items.Count) SelectedIndex = u_inIndex;
        }

        public bool IsItemEnabled(int u_inIndex)
        {
            // Out-of-range indices count as disabled, so the SelectedIndex callback treats them
            // like a disabled entry.
            return u_inIndex < Items.Count && u_inIndex >= 0 ? Items[u_inIndex].ItemEnabled : false;
        }

        #region INPC

        public event PropertyChangedEventHandler PropertyChanged;

		protected void OnPropertyChanged(string property)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(property));
        }

        #endregion INPC

        /// <summary>
        /// Shared change callback for LargeStyle, SelectedIndex and CheckBoxBehavior; a
        /// CheckBoxBehavior change matches neither branch and raises nothing.
        /// </summary>
        private static void OnDependencyPropertyChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            if (obj != null && obj is WPFComboBox)
            {
                var comboBox = obj as WPFComboBox;

                if (e.Property.Name == SelectedIndexProperty.Name)
                {
                    // The index is corrected only while the list has entries; with an empty list
                    // any index is accepted and announced. A rejected index is not announced,
                    // though the property holds it until the timer fires.
                    if (!comboBox.IsItemEnabled((int)e.NewValue) && comboBox.Items.Count > 0)
                    {
                        // Fallback order is the previous index if it is still enabled, then the
                        // first enabled entry, then -1. E.g. with A enabled, B disabled, C enabled
                        // and 0 selected, setting 1 picks 0; if A were disabled too, the scan
                        // would pick 2.
                        comboBox.m_inNewIndexToSet = -1;

                        if (comboBox.IsItemEnabled((int)e.OldValue))
                            comboBox.m_inNewIndexToSet = (int)e.OldValue;
                        else
                        {
                            for (int i = 0; i < comboBox.Items.Count; ++i)
                            {
                                if (comboBox.Items[i].ItemEnabled)
                                {
                                    comboBox.m_inNewIndexToSet = i;
                                    break;
                                }
                            }
                        }

                        if (comboBox.m_DispatchTimer == null)
                        {
                            comboBox.m_DispatchTimer = new System.Windows.Threading.DispatcherTimer();
                            comboBox.m_DispatchTimer.Interval = new TimeSpan(0, 0, 0, 0, 50);
                            comboBox.m_DispatchTimer.Tick += new EventHandler(comboBox.DispatchTimerFunc);
                        }

                        //Restart timer
                        comboBox.m_DispatchTimer.Stop();
                        // The correction is applied 50 ms later on the dispatcher rather than
                        // inside this callback; restarting the timer means several rejected
                        // changes within that span produce a single correction using the last
                        // computed index.
                        comboBox.m_DispatchTimer.Start();
                    }
                    else
                        comboBox.OnPropertyChanged("SelectedIndex");
                }
                else if (e.Property.Name == LargeStyleProperty.Name)
                    comboBox.OnPropertyChanged("LargeStyle");
            }
        }

        private System.Windows.Threading.DispatcherTimer m_DispatchTimer = null;

        /// <summary>
        /// Target index written by the SelectedIndex callback and read by the timer tick; -1 means
        /// no enabled entry was found.
        /// </summary>
        private int m_inNewIndexToSet = -1;

        private void DispatchTimerFunc(object sender, EventArgs e)
        {
            // Stopping makes each restart fire only once. SetCurSel ignores -1, so when no entry
            // is enabled the selection stays on the rejected index.
            m_DispatchTimer.Stop();
            SetCurSel(m_inNewIndexToSet);
        }

        /// <summary>
        /// A null or non-matching new value gives a fresh empty working list, so m_Items is never
        /// null.
        /// </summary>
        private static void OnItemsPropertyChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            (obj as WPFComboBox).m_Items = e.NewValue as ObservableCollection<WPFComboBoxItem> ?? new ObservableCollection<WPFComboBoxItem>();
            (obj as WPFComboBox).OnPropertyChanged("Items");
        }
    }

    /// <summary>
    /// Entry shown by WPFComboBox; each settable property raises PropertyChanged with its own
    /// property name.
    /// </summary>
    public class WPFComboBoxItem : INotifyPropertyChanged
    {
        private string m_strName;
        private BitmapImage m_bmBitmap;
        private bool m_boEnabled;
        private bool m_boUseCheck;
        private bool m_boIsChecked;
        private uint m_dwData;

        public WPFComboBoxItem(string u_strName, bool u_boEnabled = true,
            string u_strBitmapPath = "", bool u_boUseCheck = false, bool u_boIsChecked = false, uint u_dwData = 0)
        {
            m_strName = u_strName;
            m_boEnabled = u_boEnabled;

            // An empty path means no bitmap, which makes ItemUseBitmap false.
            if (string.IsNullOrEmpty(u_strBitmapPath))
                m_bmBitmap = null;
            else
            {
                m_bmBitmap = new BitmapImage();
                // UriSource has to be set between BeginInit and EndInit; the path may be relative
                // or absolute.
                m_bmBitmap.BeginInit();
                m_bmBitmap.UriSource = new System.Uri(u_strBitmapPath, System.UriKind.RelativeOrAbsolute);
                m_bmBitmap.EndInit();
            }

            m_boUseCheck = u_boUseCheck;
            m_boIsChecked = u_boIsChecked;

            m_dwData = u_dwData;
        }

        public string ItemName
        {
            get => m_strName;
            set { m_strName = value; OnPropertyChanged("ItemName"); }
        }

        public bool ItemUseCheck
        {
            get => m_boUseCheck;
            set { m_boUseCheck = value; OnPropertyChanged("ItemUseCheck"); }
        }

        public bool ItemIsChecked
        {
            get => m_boIsChecked;
            set { m_boIsChecked = value; OnPropertyChanged("ItemIsChecked"); }
        }

        /// <summary>
        /// Computed on each read from whether ItemBitmap holds an image.
        /// </summary>
        public bool ItemUseBitmap => m_bmBitmap != null;

        public BitmapImage ItemBitmap
        {
            get => m_bmBitmap;
            set { m_bmBitmap = value; OnPropertyChanged("ItemBitmap"); }
        }

        public bool ItemEnabled
        {
            get => m_boEnabled;
            set { m_boEnabled = value; OnPropertyChanged("ItemEnabled"); }
        }

        public uint ItemData
        {
            get => m_dwData;
            set { m_dwData = value; OnPropertyChanged("ItemData"); }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged(string property)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(property));
            }
        }
    }
}
