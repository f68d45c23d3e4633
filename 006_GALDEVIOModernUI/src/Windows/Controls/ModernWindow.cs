using System;
using System.Windows;
using System.Windows.Input;
using GALDEVIO.ModernUI.Presentation;

namespace GALDEVIO.ModernUI.Windows.Controls
{
    /// <summary>
    /// A window with a menu of link groups, title links and the template part ContentFrame (a
    /// ModernFrame) that shows the page at ContentSource. A link's button navigates with
    /// NavigationCommands.GoToPage and the link's Source as parameter.
    /// </summary>
    public class ModernWindow : Window
    {
        public static readonly DependencyProperty MenuLinkGroupsProperty = DependencyProperty.Register("MenuLinkGroups", typeof(LinkGroupCollection), typeof(ModernWindow));
        public static readonly DependencyProperty TitleLinksProperty = DependencyProperty.Register("TitleLinks", typeof(LinkCollection), typeof(ModernWindow));
        public static readonly DependencyProperty ContentSourceProperty = DependencyProperty.Register("ContentSource", typeof(Uri), typeof(ModernWindow));

        static ModernWindow()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(ModernWindow), new FrameworkPropertyMetadata(typeof(ModernWindow)));
        }

        public ModernWindow()
        {
            SetCurrentValue(MenuLinkGroupsProperty, new LinkGroupCollection());
            SetCurrentValue(TitleLinksProperty, new LinkCollection());
            CommandBindings.Add(new CommandBinding(NavigationCommands.GoToPage, OnGoToPage, OnCanGoToPage));
            // The theme resources the parts read must be in the application before the first window shows.
            AppearanceManager.Current.ApplyTheme();
        }

        public LinkGroupCollection MenuLinkGroups
        {
            get { return (LinkGroupCollection)GetValue(MenuLinkGroupsProperty); }
            set { SetValue(MenuLinkGroupsProperty, value); }
        }

        public LinkCollection TitleLinks
        {
            get { return (LinkCollection)GetValue(TitleLinksProperty); }
            set { SetValue(TitleLinksProperty, value); }
        }

        /// <summary>The page shown in ContentFrame.</summary>
        public Uri ContentSource
        {
            get { return (Uri)GetValue(ContentSourceProperty); }
            set { SetValue(ContentSourceProperty, value); }
        }

        private void OnCanGoToPage(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = e.Parameter is Uri;
        }

        private void OnGoToPage(object sender, ExecutedRoutedEventArgs e)
        {
            ContentSource = (Uri)e.Parameter;
        }
    }
}
