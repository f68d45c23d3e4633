/*
 * Page code-behind that only loads its XAML-defined content.
 */
using System.Windows;
using System.Windows.Controls;

namespace LORVEVIK.CAMServiceToolWPF.Views
{
    /// <summary>
    /// UCBPage.xaml 的交互逻辑
    /// </summary>
    public partial class UCBPage : Page
    {
        public UCBPage()
        {
            InitializeComponent();
        }
    }
}
