/*
 * An OK/Cancel dialog that binds to its own PinBoxModule, starting at 0, through DataContext =
 * this. OnOK and OnCancel set DialogResult, so the chosen value can be read after the dialog
 * closes.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using GALDEVIO.ModernUI.Windows.Controls;

namespace LORVEVIK.CAMServiceToolWPF.Views
{
    /// <summary>
    /// SelectPinBoxDialog.xaml 的交互逻辑
    /// </summary>
    public partial class SelectPinBoxDialog : ModernDialog
    {
        public SelectPinBoxDialog() : base(MessageBoxButton.OKCancel)
        {
            PinBoxModule = 0;

            InitializeComponent();

            this.DataContext = this;
        }
        /// <summary>
        /// A plain auto-property with no change notification, so values set from code while the
        /// dialog is shown won't reach the view.
        /// </summary>
        public Int32 PinBoxModule {get; set;}

        private void OnOK(object sender, RoutedEventArgs e)
        {
            // Setting DialogResult closes a modal dialog and becomes the return value of
            // ShowDialog.
            this.DialogResult = true;
        }

        private void OnCancel(object sender, RoutedEventArgs e)
        {
            this.DialogResult = false;
        }
    }
}
