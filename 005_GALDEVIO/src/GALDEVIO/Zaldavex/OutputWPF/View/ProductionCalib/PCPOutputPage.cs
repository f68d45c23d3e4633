/*
 * Navigation page in the ProductionCalib views whose code-behind only loads its XAML. Its IContent
 * callbacks are all empty, so navigating to or away from it reads nothing and notifies no view
 * model.
 */
using System.Windows;
using System.Windows.Controls;

using GALDEVIO.ModernUI.Windows;
using GALDEVIO.ModernUI.Windows.Navigation;

namespace GALDEVIO.Zaldavex.OutputWPF.View.ProductionCalib
{
  /// <summary>
  /// Interaktionslogik für PCPOutputPage.xaml
  /// </summary>
  public partial class PCPOutputPage : UserControl, IContent
  {
    public PCPOutputPage( )
    {
      InitializeComponent( );
    }

    /// <summary>
    /// Fragment navigation is ignored.
    /// </summary>
    public void OnFragmentNavigation( FragmentNavigationEventArgs e )
    {
    }

    public void OnNavigatedFrom( NavigationEventArgs e )
    {
    }

    public void OnNavigatedTo( NavigationEventArgs e )
    {
    }

    public void OnNavigatingFrom( NavigatingCancelEventArgs e )
    {
    }
  }
}
