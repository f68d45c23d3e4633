using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;

namespace GALDEVIO.Zaldavex.OutputWPF.ViewModel.ProductionCalib
// ReSharper restore CheckNamespace
{  

    /// <summary>
    /// Tree view model over a TreeNodeItem. Name writes through to the wrapped node, while
    /// expansion and selection state are held only here.
    /// </summary>
    public class TreeViewItemVM : INotifyPropertyChanged
    {
        #region Data
        ReadOnlyCollection<TreeViewItemVM> _subNodes;
        readonly TreeViewItemVM _parent;
        readonly TreeNodeItem _node;
        bool _isExpanded;
        bool _isSelected;
        #endregion // Data

        #region Constructors
        /// <summary>
        /// Erzeugt eine neue Instanz der <see cref="TreeViewItemVM"/> Klasse.
        /// </summary>
        /// <param name="u_Node">The node.</param>
        public TreeViewItemVM(TreeNodeItem u_Node)
            : this(u_Node, null)
        {
        }
        /// <summary>
        /// Erzeugt eine neue Instanz der <see cref="TreeViewItemVM"/> Klasse.
        /// </summary>
        /// <param name="u_Node">The node.</param>
        /// <param name="u_Parent">The parent.</param>
        private TreeViewItemVM(TreeNodeItem u_Node, TreeViewItemVM u_Parent)
        {
            _node = u_Node;
            _parent = u_Parent;
            // Builds the whole subtree recursively at construction, passing this item as each
            // child's parent. Children added to the node afterwards do not appear in Nodes.
            _subNodes = new ReadOnlyCollection<TreeViewItemVM>((from child in _node.Nodes
                                                                select new TreeViewItemVM(child, this)).ToList());
        }
        #endregion // Constructors
        #region Properties
        /// <summary>
        /// Ruft die Nodes ab.
        /// </summary>
        /// <value>Die Nodes</value>
        public ReadOnlyCollection<TreeViewItemVM> Nodes
        {
            get
            {
                return _subNodes;
            }
        }
        /// <summary>
        /// Ruft den Name ab.
        /// </summary>
        /// <value>Der Name</value>
        public string Name
        {
            get
            {
                return _node.Name;
            }
            set
            {
                // Renaming to the same text raises no event.
                if (_node.Name != value)
                {
                    _node.Name = value;
                    OnPropertyChanged("Name");
                }
            }
        }
        /// <summary>
        /// Ruft die IsExpanded ab bzw. legt sie fest.
        /// </summary>
        /// <value>Die IsExpanded</value>
        public bool IsExpanded
        {
            get
            {
                return _isExpanded;
            }
            // Expanding an item also expands every ancestor up to the root, so the item becomes
            // visible. Collapsing affects only this item.
            set
            {
                if (value != _isExpanded)
                {
                    _isExpanded = value;
                    OnPropertyChanged("IsExpanded");
                }

                // make sure we expand parent all in a row so our item get shown correctly
                if (_isExpanded && _parent != null)
                    _parent.IsExpanded = true;
            }
        }
        /// <summary>
        /// Ruft die IsSelected ab bzw. legt sie fest.
        /// </summary>
        /// <value>Die IsSelected</value>
        public bool IsSelected
        {
            get
            {
                return _isSelected;
            }
            set
            {
                if (value != _isSelected)
                {
                    _isSelected = value;
                    OnPropertyChanged("IsSelected");
                }
            }
        }
        /// <summary>
        /// Gets the parent.
        /// </summary>
        /// <value>The parent.</value>
        public TreeViewItemVM Parent
        {
            get
            {
                return _parent;
            }
        }
        #endregion

        #region PropertyChanged

        public event PropertyChangedEventHandler PropertyChanged;

        protected virtual void OnPropertyChanged(string propertyName)
        {
            // Nothing is raised while no handler is attached.
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        #endregion
    } // EOF CLASS
} // EOF NAMESPACE
