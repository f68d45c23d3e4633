/*
 * Bundles a menu's links under one main page and tells bindings when name, page or enabled state
 * change. Links is created once and has no setter, so XAML content and code fill that same
 * instance. Adds and removes in it are reported by the collection itself, not by this class's
 * PropertyChanged.
 */
using System.ComponentModel;
using System.Windows.Markup;

namespace GALDEVIO.ModernUI.Presentation
{
    /// <summary>
    /// A named group of links of a ModernWindow menu, standing for one main page.
    /// </summary>
    [ContentProperty("Links")]
    public class LinkGroup : INotifyPropertyChanged
    {
        private string m_strDisplayName;
        private EMainPage m_eMainPage;
        /// <summary>
        /// Groups start enabled.
        /// </summary>
        private bool m_boItemEnabled = true;
        private LinkCollection m_Links = new LinkCollection();

        public event PropertyChangedEventHandler PropertyChanged;

        public string DisplayName
        {
            get { return m_strDisplayName; }
            set { if(m_strDisplayName != value) { m_strDisplayName = value; OnPropertyChanged("DisplayName"); } }
        }

        public EMainPage MainPage
        {
            get { return m_eMainPage; }
            set { if(m_eMainPage != value) { m_eMainPage = value; OnPropertyChanged("MainPage"); } }
        }

        /// <summary>A disabled group disables all its links in the menu.</summary>
        public bool ItemEnabled
        {
            get { return m_boItemEnabled; }
            set { if(m_boItemEnabled != value) { m_boItemEnabled = value; OnPropertyChanged("ItemEnabled"); } }
        }

        public LinkCollection Links
        {
            get { return m_Links; }
        }

        protected void OnPropertyChanged(string u_strPropertyName)
        {
            // The local copy avoids a race with unsubscription between the null test and the call.
            PropertyChangedEventHandler handler = PropertyChanged;
            if(handler != null)
                handler(this, new PropertyChangedEventArgs(u_strPropertyName));
        }
    }
}
