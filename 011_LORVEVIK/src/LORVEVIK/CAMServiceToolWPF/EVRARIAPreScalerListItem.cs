using System.Collections.Generic;
using GALDEVIO.Zaldavex.BasicCLRLib;

namespace LORVEVIK.CAMServiceToolWPF
{
    /// <summary>
    /// List view item of the of EVRARIA Yb doubling prescaler configuration
    /// </summary>
    public class EVRARIAPreScalerListItem : ViewModelBase
    {

        #region Constructor and Destructor

        /// <summary>
        /// Ctor
        /// </summary>
        public EVRARIAPreScalerListItem()
        {

        }
        /// <summary>
        /// Ctor
        /// </summary>
        /// <param name="u_strName"></param>
        /// <param name="u_inID"></param>
        public EVRARIAPreScalerListItem(string u_strName, int u_inID)
        {
            // Name and ID are plain auto-properties with no change notification, so bound views
            // will not refresh if they are changed after the item is bound.
            Name = u_strName;
            ID = u_inID;
        }

        /// <summary>
        /// Ctor
        /// </summary>
        /// <param name="u_Other">The key-value pairs</param>
        public EVRARIAPreScalerListItem(EVRARIAPreScalerListItem u_Other)
        {
            // Copies only Name and ID. u_Other must not be null.
            Name = u_Other.Name;
            ID = u_Other.ID;
        }

        #endregion Constructor and Destructor

        #region Public Methods

        public bool EqualsTo(EVRARIAPreScalerListItem u_Other)
        {
            // Two items are equal only when both Name (ordinal string comparison) and ID match.
            // u_Other must not be null.
            if ((this.Name != u_Other.Name) || (this.ID != u_Other.ID))
            {
                return false;
            }
            return true;
        }

        #endregion Public Methods


        #region Public Properties

        public string Name { get; set; }
        public int ID { get; set; }

        #endregion Public Properties



        #region Private Methods

        protected override void DisposeManagedResources() {}
        protected override void DisposeUnmanagedResources() {}
        #endregion Private Methods

    };//Key-value pair
}
