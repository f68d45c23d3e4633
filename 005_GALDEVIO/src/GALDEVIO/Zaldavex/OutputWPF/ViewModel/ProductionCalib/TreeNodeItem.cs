using System.Collections.Generic;

namespace GALDEVIO.Zaldavex.OutputWPF.ViewModel.ProductionCalib
// ReSharper restore CheckNamespace
{  

    /// <summary>
    /// Plain data node. Nodes returns the backing list itself, so callers add children directly.
    /// Name is null after the parameterless constructor.
    /// </summary>
    public class TreeNodeItem
    {
        #region Data

        /// <summary>
        /// Readonly, so Nodes always returns this same list instance.
        /// </summary>
        private readonly List<TreeNodeItem> m_Nodes = new List<TreeNodeItem>();
        #endregion // Data
        #region Constructors
        /// <summary>
        /// Erzeugt eine neue Instanz der <see cref="TreeNodeItem"/> Klasse.
        /// </summary>
        public TreeNodeItem()
        {
        }

        /// <summary>
        /// Erzeugt eine neue Instanz der <see cref="TreeNodeItem"/> Klasse.
        /// </summary>
        /// <param name="u_Name">The name.</param>
        public TreeNodeItem(string u_Name)
        {
            Name = u_Name;
        }

        #endregion // Constructors

        #region Properties
        /// <summary>
        /// Ruft die Nodes ab.
        /// </summary>
        /// <value>Die Nodes</value>
        public IList<TreeNodeItem> Nodes
        {
            get
            {
                return m_Nodes;
            }
        }
        /// <summary>
        /// Ruft den Name ab bzw. legt ihn fest.
        /// </summary>
        /// <value>Der Name</value>
        public string Name { get; set; }
        #endregion // Properties
    } // EOF CLASS
} // EOF NAMESPACE
