using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Net;

using GALDEVIO.Zaldavex.BasicCLRLib;
using GALDEVIO.Zaldavex.OutputWPF.ViewModel;

namespace GALDEVIO.Zaldavex.OutputWPF.View.Settings
{
    public partial class InfoServiceSettingsPage :
       UserControl, GALDEVIO.ModernUI.Windows.IContent
    {
        public InfoServiceSettingsPage()
        {
            InitializeComponent();

            OutputWPFDlg pMainApp = (Application.Current.MainWindow as OutputWPFDlg);
            this.DataContext = pMainApp.GetDeviceSettingsVM();

            TreeHelper.UpdateAllChildBindingsUsingExceptionValidations(this);
        }

        /// <summary>
        /// Selects the row on mouse down from the container's index, so a click on any part of the
        /// item, including child controls that take the click, selects it.
        /// </summary>
        private void ListViewItem_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            ListViewItem item = sender as ListViewItem;
            int i = 0;
            if (item != null)
            {
                // varibale to hold the index of the selected Item

                //ItemsControl.ItemsControlFromItemContainer method returns the 
                //parent ListView
                i = (ItemsControl.ItemsControlFromItemContainer(item) as ListView).
                    ItemContainerGenerator.IndexFromContainer(item);
                UserListView.SelectedIndex = i;
            }
        }

        private void ImgShowHide_PreviewMouseTouchDown(object sender, EventArgs e)
        {
            // Pins both boxes to the current width before the swap, so the layout does not jump
            // while the clear text box is shown; the up and leave handlers reset to NaN (auto
            // width).
            Password_TextBox.Width = Password_TextBox.ActualWidth;
            PasswordClear_TextBox.Width = Password_TextBox.ActualWidth;

            // highlight the button
            ImgShowHide.Tag = 1.0;

            // change password character to normal text
            Password_TextBox.Visibility = Visibility.Hidden;
            PasswordClear_TextBox.Visibility = Visibility.Visible;
            // NetworkCredential turns the stored password into plain text for display only; the up
            // and leave handlers clear it again.
            PasswordClear_TextBox.Text = new NetworkCredential(string.Empty,
               (this.DataContext as DeviceSettingsVM).GetInfoServiceSettings.IoTServiceParameter.IOT_Password).Password;
        }

        private void ImgShowHide_PreviewMouseTouchUp(object sender, EventArgs e)
        {
            Password_TextBox.Width = double.NaN;
            PasswordClear_TextBox.Width = double.NaN;

            // return the button to normal
            ImgShowHide.Tag = 0.0;

            // hide the password again
            PasswordClear_TextBox.Visibility = Visibility.Hidden;
            // Emptied on release so the plain-text password does not stay in the hidden box.
            PasswordClear_TextBox.Text = string.Empty;
            Password_TextBox.Visibility = Visibility.Visible;
            Password_TextBox.Focus();
        }

        /// <summary>
        /// Covers a release outside the icon, where no up event reaches it; unlike the up handler
        /// it does not move focus.
        /// </summary>
        private void ImgShowHide_MouseLeave(object sender, MouseEventArgs e)
        {
            Password_TextBox.Width = double.NaN;
            PasswordClear_TextBox.Width = double.NaN;

            // also return the button to normal if user moves the mouse away
            // while holding the mouse button down
            ImgShowHide.Tag = 0.0;

            PasswordClear_TextBox.Visibility = Visibility.Hidden;
            PasswordClear_TextBox.Text = string.Empty;
            Password_TextBox.Visibility = Visibility.Visible;
        }

        /// <summary>
        /// Same press-to-reveal logic as above, for the client certificate password.
        /// </summary>
        private void ImgClientShowHide_PreviewMouseTouchDown(object sender, EventArgs e)
        {
            PasswordClient_TextBox.Width = PasswordClient_TextBox.ActualWidth;
            PasswordClientClear_TextBox.Width = PasswordClient_TextBox.ActualWidth;

            // highlight the button
            ImgClientShowHide.Tag = 1.0;

            // change password character to normal text
            PasswordClient_TextBox.Visibility = Visibility.Hidden;
            PasswordClientClear_TextBox.Visibility = Visibility.Visible;
            PasswordClientClear_TextBox.Text = new NetworkCredential(string.Empty,
               (this.DataContext as DeviceSettingsVM).GetInfoServiceSettings.IoTServiceParameter.IOT_ClientCertificatePassword).Password;
        }

        private void ImgClientShowHide_PreviewMouseTouchUp(object sender, EventArgs e)
        {
            PasswordClient_TextBox.Width = double.NaN;
            PasswordClientClear_TextBox.Width = double.NaN;

            // return the button to normal
            ImgClientShowHide.Tag = 0.0;

            // hide the password again
            PasswordClientClear_TextBox.Visibility = Visibility.Hidden;
            PasswordClientClear_TextBox.Text = string.Empty;
            PasswordClient_TextBox.Visibility = Visibility.Visible;
            PasswordClient_TextBox.Focus();
        }

        private void ImgClientShowHide_MouseLeave(object sender, MouseEventArgs e)
        {
            PasswordClient_TextBox.Width = double.NaN;
            PasswordClientClear_TextBox.Width = double.NaN;

            // also return the button to normal if user moves the mouse away
            // while holding the mouse button down
            ImgClientShowHide.Tag = 0.0;

            PasswordClientClear_TextBox.Visibility = Visibility.Hidden;
            PasswordClientClear_TextBox.Text = string.Empty;
            PasswordClient_TextBox.Visibility = Visibility.Visible;
        }

        public void OnFragmentNavigation(GALDEVIO.ModernUI.Windows.Navigation.FragmentNavigationEventArgs e)
        {
        }

        /// <summary>
        /// Stops the logging timer started in OnNavigatedTo, so it runs only while this page is
        /// shown, and writes the page's values (it has no apply of its own); switched on, the IoT
        /// reporting starts.
        /// </summary>
        public void OnNavigatedFrom(GALDEVIO.ModernUI.Windows.Navigation.NavigationEventArgs e)
        {
            OutputWPFDlg pMainApp = (Application.Current.MainWindow as OutputWPFDlg);
            if (pMainApp != null)
            {
                pMainApp.GetDeviceSettingsVM().StopLoggingServiceTimer(false);
                pMainApp.GetDeviceSettingsVM().WriteInfoServiceParameters();
            }
        }

        public void OnNavigatedTo(GALDEVIO.ModernUI.Windows.Navigation.NavigationEventArgs e)
        {
            OutputWPFDlg pMainApp = (Application.Current.MainWindow as OutputWPFDlg);
            if (pMainApp != null)
            {
                // Parameters are read before the timer starts, so the first tick has current
                // values.
                pMainApp.GetDeviceSettingsVM().ReadInfoServiceParameters();
                pMainApp.GetDeviceSettingsVM().StartLoggingServiceTimer(false);
            }
        }

        public void OnNavigatingFrom(GALDEVIO.ModernUI.Windows.Navigation.NavigatingCancelEventArgs e)
        {
        }
    }
}
