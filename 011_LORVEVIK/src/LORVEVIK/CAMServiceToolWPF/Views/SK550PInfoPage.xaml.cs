/*
 * Page code-behind whose only work is loading its XAML-defined content.
 */
using System.Windows;
using System.Windows.Controls;

namespace LORVEVIK.CAMServiceToolWPF.Views
{
    /// <summary>
    /// SK550PInfoPage.xaml 的交互逻辑
    /// </summary>
    public partial class SK550PInfoPage : Page
    {
        public SK550PInfoPage()
        {
            InitializeComponent();
        }
    }
}
