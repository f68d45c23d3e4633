using GALDEVIO.ModernUI.Windows.Navigation;

namespace GALDEVIO.ModernUI.Windows
{
    /// <summary>
    /// A page shown by a ModernFrame; the frame calls these methods when it navigates to and from
    /// the page.
    /// </summary>
    public interface IContent
    {
        /// <summary>Called when navigating to a fragment of the current page.</summary>
        void OnFragmentNavigation(FragmentNavigationEventArgs e);

        /// <summary>Called after the frame has left this page.</summary>
        void OnNavigatedFrom(NavigationEventArgs e);

        /// <summary>Called after the frame has shown this page.</summary>
        void OnNavigatedTo(NavigationEventArgs e);

        /// <summary>Called before the frame leaves this page; setting e.Cancel keeps the page.</summary>
        void OnNavigatingFrom(NavigatingCancelEventArgs e);
    }
}
