/*
 * Holds one navigation entry as bindable state. Each setter stores a value only when it differs
 * from the old one, then raises PropertyChanged with the property's name, so bindings refresh on
 * real changes only. MainPage and SubPage let page-selection code find the entry by enum rather
 * than by its Source.
 */
using System;
using System.ComponentModel;

namespace GALDEVIO.ModernUI.Presentation
{
    /// <summary>
    /// A navigation link of a menu, title bar or tab: the page at Source, shown as DisplayName.
    /// MainPage and SubPage name the page for the programs' page selection.
    /// </summary>
    public class Link : INotifyPropertyChanged
    {
        private string m_strDisplayName;
        private Uri m_uriSource;
        private EMainPage m_eMainPage;
        private ESubPage m_eSubPage;
        /// <summary>
        /// Links start enabled, while ItemSelected starts false.
        /// </summary>
        private bool m_boItemEnabled = true;
        private bool m_boItemSelected;

        public event PropertyChangedEventHandler PropertyChanged;

        public string DisplayName
        {
            get { return m_strDisplayName; }
            // Strings compare by value here, so assigning an equal text raises no event.
            set { if(m_strDisplayName != value) { m_strDisplayName = value; OnPropertyChanged("DisplayName"); } }
        }

        public Uri Source
        {
            get { return m_uriSource; }
            // Uri's != compares values, so an equal address built anew raises no event.
            set { if(m_uriSource != value) { m_uriSource = value; OnPropertyChanged("Source"); } }
        }

        public EMainPage MainPage
        {
            get { return m_eMainPage; }
            set { if(m_eMainPage != value) { m_eMainPage = value; OnPropertyChanged("MainPage"); } }
        }

        public ESubPage SubPage
        {
            get { return m_eSubPage; }
            set { if(m_eSubPage != value) { m_eSubPage = value; OnPropertyChanged("SubPage"); } }
        }

        /// <summary>A disabled link is shown but cannot be chosen.</summary>
        public bool ItemEnabled
        {
            get { return m_boItemEnabled; }
            set { if(m_boItemEnabled != value) { m_boItemEnabled = value; OnPropertyChanged("ItemEnabled"); } }
        }

        public bool ItemSelected
        {
            get { return m_boItemSelected; }
            set { if(m_boItemSelected != value) { m_boItemSelected = value; OnPropertyChanged("ItemSelected"); } }
        }

        protected void OnPropertyChanged(string u_strPropertyName)
        {
            // Copying the handler to a local first keeps a subscriber removed on another thread
            // from leaving a null delegate between the test and the call.
            PropertyChangedEventHandler handler = PropertyChanged;
            if(handler != null)
                handler(this, new PropertyChangedEventArgs(u_strPropertyName));
        }
    }
}
