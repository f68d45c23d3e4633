/*
 * Turns each change of Source into a navigation. If only the fragment changes, the shown page is
 * just notified. Otherwise the old page may veto, the previous Uri goes on a back stack, and the
 * new page is loaded, cached while KeepContentAlive, put in a host Frame if it is a Page, and
 * notified. BrowseBack and a veto both set Source again from inside the frame, using flags so that
 * handler pops the stack or ignores the change.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Navigation;
using GALDEVIO.ModernUI.Windows.Navigation;
using NavigationEventArgs = GALDEVIO.ModernUI.Windows.Navigation.NavigationEventArgs;
using NavigatingCancelEventArgs = GALDEVIO.ModernUI.Windows.Navigation.NavigatingCancelEventArgs;
using FragmentNavigationEventArgs = GALDEVIO.ModernUI.Windows.Navigation.FragmentNavigationEventArgs;

namespace GALDEVIO.ModernUI.Windows.Controls
{
    /// <summary>
    /// Shows the page at Source. Before leaving a page that implements IContent it asks
    /// OnNavigatingFrom (Cancel keeps the page and the old Source), then calls OnNavigatedFrom on
    /// the old and OnNavigatedTo (and OnFragmentNavigation for a '#fragment') on the new page.
    /// Pages left are kept for BrowseBack; with KeepContentAlive loaded pages are reused.
    /// </summary>
    public class ModernFrame : ContentControl
    {
        /// <summary>
        /// Two-way by default, so a bound source follows every change, including BrowseBack and a
        /// vetoed navigation that restores the old value.
        /// </summary>
        public static readonly DependencyProperty SourceProperty = DependencyProperty.Register("Source", typeof(Uri), typeof(ModernFrame),
            new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, OnSourceChanged));

        public static readonly DependencyProperty KeepContentAliveProperty = DependencyProperty.Register("KeepContentAlive", typeof(bool), typeof(ModernFrame),
            new PropertyMetadata(true));

        /// <summary>
        /// Uris left by forward navigation, newest on top; going back pops instead of pushing, so
        /// nothing is kept for going forward. Example: A, B, C shown gives [A, B]; BrowseBack shows
        /// B and leaves [A].
        /// </summary>
        private Stack<Uri> m_History = new Stack<Uri>();
        /// <summary>
        /// Loaded content keyed by Uri without fragment, filled only while KeepContentAlive is
        /// true; nothing here removes entries, so a cached page is still reused after
        /// KeepContentAlive turns false.
        /// </summary>
        private Dictionary<Uri, object> m_ContentCache = new Dictionary<Uri, object>();
        // A Page may only stand in a Window or a Frame, so pages are shown in a Frame of their own.
        private ConditionalWeakTable<Page, Frame> m_PageHosts = new ConditionalWeakTable<Page, Frame>();
        /// <summary>
        /// The loaded page itself, not its host Frame; it gets the IContent calls, and while it is
        /// null the fragment-only path is skipped.
        /// </summary>
        private object m_CurrentContent = null;
        /// <summary>
        /// Set while a veto restores the old Source, so that change is not handled as a new
        /// navigation.
        /// </summary>
        private bool m_boIgnoreSourceChange = false;
        private bool m_boNavigatingBack = false;

        public Uri Source
        {
            get { return (Uri)GetValue(SourceProperty); }
            set { SetValue(SourceProperty, value); }
        }

        public bool KeepContentAlive
        {
            get { return (bool)GetValue(KeepContentAliveProperty); }
            set { SetValue(KeepContentAliveProperty, value); }
        }

        /// <summary>
        /// Goes back to the page shown before the current one; does nothing without one.
        /// </summary>
        public void BrowseBack()
        {
            if(m_History.Count == 0)
                return;
            m_boNavigatingBack = true;
            try
            {
                // Peek, not Pop: OnSourceChanged pops only once no veto came, so a cancelled
                // BrowseBack keeps the entry.
                SetCurrentValue(SourceProperty, m_History.Peek());
            }
            finally
            {
                m_boNavigatingBack = false;
            }
        }

        private static void OnSourceChanged(DependencyObject o, DependencyPropertyChangedEventArgs e)
        {
            ((ModernFrame)o).OnSourceChanged((Uri)e.OldValue, (Uri)e.NewValue);
        }

        private void OnSourceChanged(Uri u_uriOld, Uri u_uriNew)
        {
            if(m_boIgnoreSourceChange)
                return;

            IContent oldContent = m_CurrentContent as IContent;

            // Only the fragment changes: the page stays and is told the new fragment.
            if(u_uriOld != null && u_uriNew != null && m_CurrentContent != null && RemoveFragment(u_uriOld).Equals(RemoveFragment(u_uriNew)))
            {
                // No veto and no history here; if the new Uri has no '#', the page gets a null
                // Fragment.
                if(oldContent != null)
                    oldContent.OnFragmentNavigation(new FragmentNavigationEventArgs { Fragment = GetFragment(u_uriNew) });
                return;
            }

            if(oldContent != null)
            {
                NavigatingCancelEventArgs cancelArgs = new NavigatingCancelEventArgs { Frame = this, Source = u_uriNew };
                oldContent.OnNavigatingFrom(cancelArgs);
                if(cancelArgs.Cancel)
                {
                    m_boIgnoreSourceChange = true;
                    try
                    {
                        SetCurrentValue(SourceProperty, u_uriOld);
                    }
                    finally
                    {
                        m_boIgnoreSourceChange = false;
                    }
                    return;
                }
            }

            // Reached only after a possible veto, so the stack changes only for navigations that
            // happen; a null old Source, as for the first page, is not pushed.
            if(m_boNavigatingBack)
                m_History.Pop();
            else if(u_uriOld != null)
                m_History.Push(u_uriOld);

            object newContent = LoadContent(u_uriNew);

            // OnNavigatedFrom runs after the new page is loaded but before Content changes;
            // OnNavigatedTo runs once the new page is in place.
            NavigationEventArgs args = new NavigationEventArgs { Frame = this, Source = u_uriNew, Content = newContent };
            if(oldContent != null)
                oldContent.OnNavigatedFrom(args);

            m_CurrentContent = newContent;
            Content = GetHost(newContent);

            IContent content = newContent as IContent;
            if(content != null)
            {
                content.OnNavigatedTo(args);
                // An empty fragment, as in 'Page.xaml#', sends no fragment call.
                string strFragment = GetFragment(u_uriNew);
                if(!string.IsNullOrEmpty(strFragment))
                    content.OnFragmentNavigation(new FragmentNavigationEventArgs { Fragment = strFragment });
            }
        }

        private object LoadContent(Uri u_uriSource)
        {
            // A null Source gives null content, so the frame shows nothing.
            if(u_uriSource == null)
                return null;

            Uri uriPage = RemoveFragment(u_uriSource);
            object content;
            if(m_ContentCache.TryGetValue(uriPage, out content))
                return content;

            content = Application.LoadComponent(uriPage);
            if(KeepContentAlive)
                m_ContentCache[uriPage] = content;
            return content;
        }

        private object GetHost(object u_Content)
        {
            Page page = u_Content as Page;
            if(page == null)
                return u_Content;

            Frame host;
            if(!m_PageHosts.TryGetValue(page, out host))
            {
                // The host hides navigation chrome, keeps a journal of its own and takes no focus
                // itself.
                host = new Frame { NavigationUIVisibility = NavigationUIVisibility.Hidden, JournalOwnership = JournalOwnership.OwnsJournal, Focusable = false };
                host.Content = page;
                // A Frame does not hand on the DataContext: a page that sets none takes this frame's, as in the window.
                if(page.ReadLocalValue(FrameworkElement.DataContextProperty) == DependencyProperty.UnsetValue)
                    page.SetBinding(FrameworkElement.DataContextProperty, new Binding("DataContext") { Source = this });
                // Kept weakly per page, so a cached page comes back in the same host instead of
                // getting a second parent.
                m_PageHosts.Add(page, host);
            }
            return host;
        }

        private static Uri RemoveFragment(Uri u_uri)
        {
            string str = u_uri.OriginalString;
            int inPos = str.IndexOf('#');
            if(inPos < 0)
                return u_uri;
            // Works on OriginalString and keeps the Uri kind: '/Pages/Home.xaml#intro' becomes
            // '/Pages/Home.xaml'.
            return new Uri(str.Substring(0, inPos), u_uri.IsAbsoluteUri ? UriKind.Absolute : UriKind.Relative);
        }

        private static string GetFragment(Uri u_uri)
        {
            if(u_uri == null)
                return null;
            string str = u_uri.OriginalString;
            int inPos = str.IndexOf('#');
            // Text after the first '#': 'Home.xaml#intro' gives 'intro', a Uri without '#' gives
            // null.
            return inPos < 0 ? null : str.Substring(inPos + 1);
        }
    }
}
