using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Threading;
using GALDEVIO.ModernUI.Presentation;
using GALDEVIO.Zaldavex.BasicCLRLib;

namespace GALDEVIO.ModernUI.Windows.Controls
{
    /// <summary>
    /// A dialog window with a title (and a coloured title blob), its content and a row of
    /// buttons, plus the static message boxes of ModernUI.
    /// OK runs CloseTrueCommand; the default command calls OnOK and then, while
    /// m_boCloseWindowAfterOK_Cancel is set, closes with DialogResult true. Cancel calls OnCancel
    /// and closes the same way with false. The close button of the title bar calls OnClose and
    /// closes.
    /// </summary>
    public class ModernDialog : Window
    {
        public static readonly DependencyProperty TitleBlobBrushProperty = DependencyProperty.Register("TitleBlobBrush", typeof(Brush), typeof(ModernDialog));
        public static readonly DependencyProperty CloseButtonEnabledProperty = DependencyProperty.Register("CloseButtonEnabled", typeof(bool), typeof(ModernDialog),
            new PropertyMetadata(true, OnCloseButtonEnabledChanged));
        public static readonly DependencyProperty ButtonsProperty = DependencyProperty.Register("Buttons", typeof(IEnumerable<Button>), typeof(ModernDialog));

        /// <summary>
        /// While set, OK and Cancel close the dialog after OnOK/OnCancel; a dialog that closes by
        /// itself clears it.
        /// </summary>
        protected bool m_boCloseWindowAfterOK_Cancel = true;

        private ICommand m_CloseTrueCommand;
        private MessageBoxResultEx m_eMessageBoxResult = MessageBoxResultEx.None;

        static ModernDialog()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(ModernDialog), new FrameworkPropertyMetadata(typeof(ModernDialog)));
        }

        /// <summary>A dialog with OK and Cancel.</summary>
        public ModernDialog()
            : this(MessageBoxButton.OKCancel)
        {
        }

        /// <summary>A dialog with the buttons of u_eButton; null gives no buttons.</summary>
        public ModernDialog(MessageBoxButton? u_eButton)
        {
            OkButton = new Button { Content = "OK", IsDefault = true };
            CloseTrueCommand = new RelayCommand(OnOKButton);
            CancelButton = CreateButton("Cancel", false, true, null);
            CancelButton.Click += delegate { OnCancelButton(); };

            List<Button> buttons = new List<Button>();
            if(u_eButton == MessageBoxButton.OK || u_eButton == MessageBoxButton.OKCancel)
                buttons.Add(OkButton);
            if(u_eButton == MessageBoxButton.YesNo || u_eButton == MessageBoxButton.YesNoCancel)
            {
                buttons.Add(CreateButton("Yes", true, false, MessageBoxResultEx.Yes));
                buttons.Add(CreateButton("No", false, u_eButton == MessageBoxButton.YesNo, MessageBoxResultEx.No));
            }
            if(u_eButton == MessageBoxButton.OKCancel || u_eButton == MessageBoxButton.YesNoCancel)
                buttons.Add(CancelButton);
            Buttons = buttons;

            CommandBindings.Add(new CommandBinding(SystemCommands.CloseWindowCommand, OnCloseButton, OnCanCloseButton));
            // The theme resources the parts read must be in the application before the first dialog shows.
            AppearanceManager.Current.ApplyTheme();
        }

        #region Properties
        public Button OkButton { get; private set; }

        public Button CancelButton { get; private set; }

        /// <summary>The command of the OK button.</summary>
        public ICommand CloseTrueCommand
        {
            get { return m_CloseTrueCommand; }
            set
            {
                m_CloseTrueCommand = value;
                OkButton.Command = value;
            }
        }

        /// <summary>The brush of the blob in front of the title; null shows none.</summary>
        public Brush TitleBlobBrush
        {
            get { return (Brush)GetValue(TitleBlobBrushProperty); }
            set { SetValue(TitleBlobBrushProperty, value); }
        }

        /// <summary>Enables the close button of the title bar.</summary>
        public bool CloseButtonEnabled
        {
            get { return (bool)GetValue(CloseButtonEnabledProperty); }
            set { SetValue(CloseButtonEnabledProperty, value); }
        }

        /// <summary>The buttons shown below the content.</summary>
        public IEnumerable<Button> Buttons
        {
            get { return (IEnumerable<Button>)GetValue(ButtonsProperty); }
            set { SetValue(ButtonsProperty, value); }
        }

        /// <summary>Set by dialogs that are meant to be shown with ShowDialog.</summary>
        public bool Modal { get; set; }
        #endregion

        #region Overridables
        /// <summary>Called by the default OK command before the dialog closes.</summary>
        protected virtual void OnOK()
        {
        }

        /// <summary>Called by the Cancel button before the dialog closes.</summary>
        protected virtual void OnCancel()
        {
        }

        /// <summary>Called by the close button of the title bar before the dialog closes.</summary>
        protected virtual void OnClose()
        {
        }
        #endregion

        #region Button handling
        private Button CreateButton(object u_Content, bool u_boIsDefault, bool u_boIsCancel, MessageBoxResultEx? u_eResult)
        {
            Button button = new Button { Content = u_Content, IsDefault = u_boIsDefault, IsCancel = u_boIsCancel };
            if(u_eResult.HasValue)
            {
                MessageBoxResultEx eResult = u_eResult.Value;
                button.Click += delegate
                {
                    m_eMessageBoxResult = eResult;
                    CloseWithResult(eResult == MessageBoxResultEx.Yes);
                };
            }
            return button;
        }

        private void OnOKButton()
        {
            m_eMessageBoxResult = MessageBoxResultEx.OK;
            OnOK();
            if(m_boCloseWindowAfterOK_Cancel)
                CloseWithResult(true);
        }

        private void OnCancelButton()
        {
            m_eMessageBoxResult = MessageBoxResultEx.Cancel;
            OnCancel();
            if(m_boCloseWindowAfterOK_Cancel)
                CloseWithResult(false);
        }

        private void OnCanCloseButton(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = CloseButtonEnabled;
        }

        private void OnCloseButton(object sender, ExecutedRoutedEventArgs e)
        {
            OnClose();
            Close();
        }

        private static void OnCloseButtonEnabledChanged(DependencyObject o, DependencyPropertyChangedEventArgs e)
        {
            CommandManager.InvalidateRequerySuggested();
        }

        /// <summary>
        /// A dialog shown with ShowDialog ends with the DialogResult; one shown with Show (where
        /// WPF refuses a DialogResult) is closed.
        /// </summary>
        private void CloseWithResult(bool u_boResult)
        {
            try
            {
                DialogResult = u_boResult;
            }
            catch(InvalidOperationException)
            {
                Close();
            }
        }
        #endregion

        #region Message boxes
        public static MessageBoxResult ShowMessage(string u_strText, string u_strTitle, MessageBoxButton u_eButton)
        {
            return (MessageBoxResult)ShowMessageBox(new ModernDialog(u_eButton), u_strText, u_strTitle, null);
        }

        public static MessageBoxResult ShowMessage(string u_strText, string u_strTitle, string u_strButton)
        {
            return (MessageBoxResult)ShowStringButtons(u_strText, u_strTitle, u_strButton);
        }

        public static MessageBoxResult ShowMessage(string u_strText, string u_strTitle, string u_strButtonYes, string u_strButtonNo)
        {
            return (MessageBoxResult)ShowStringButtons(u_strText, u_strTitle, u_strButtonYes, u_strButtonNo);
        }

        public static MessageBoxResult ShowMessage(string u_strText, string u_strTitle, string u_strButtonYes, string u_strButtonNo, string u_strButtonCancel)
        {
            return (MessageBoxResult)ShowStringButtons(u_strText, u_strTitle, u_strButtonYes, u_strButtonNo, u_strButtonCancel);
        }

        public static MessageBoxResultEx ShowMessage(string u_strText, string u_strTitle, string u_strButtonYes, string u_strButtonNo, string u_strButtonCancel, string u_strButton4)
        {
            return ShowStringButtons(u_strText, u_strTitle, u_strButtonYes, u_strButtonNo, u_strButtonCancel, u_strButton4);
        }

        public static MessageBoxResultEx ShowMessage(string u_strText, string u_strTitle, string u_strButtonYes, string u_strButtonNo, string u_strButtonCancel, string u_strButton4, string u_strButton5)
        {
            return ShowStringButtons(u_strText, u_strTitle, u_strButtonYes, u_strButtonNo, u_strButtonCancel, u_strButton4, u_strButton5);
        }

        public static MessageBoxResult ShowErrorMessage(string u_strText, string u_strTitle, MessageBoxButton u_eButton)
        {
            return (MessageBoxResult)ShowMessageBox(new ModernDialog(u_eButton), u_strText, u_strTitle, Brushes.Red);
        }

        public static MessageBoxResult ShowWarningMessage(string u_strText, string u_strTitle, MessageBoxButton u_eButton)
        {
            return (MessageBoxResult)ShowMessageBox(new ModernDialog(u_eButton), u_strText, u_strTitle, Brushes.Orange);
        }

        public static MessageBoxResult ShowSuccessMessage(string u_strText, string u_strTitle, MessageBoxButton u_eButton)
        {
            return (MessageBoxResult)ShowMessageBox(new ModernDialog(u_eButton), u_strText, u_strTitle, Brushes.Green);
        }

        /// <summary>
        /// A message box with a "Do not show this message again" box; u_boShowConfirmation tells
        /// whether the user wants to see it again.
        /// </summary>
        public static MessageBoxResult ShowConfirmationMessage(string u_strText, string u_strTitle, MessageBoxButton u_eButton, out bool u_boShowConfirmation)
        {
            ModernDialog dlg = new ModernDialog(u_eButton);
            CheckBox checkDoNotShowAgain = new CheckBox { Content = "Do not show this message again", Margin = new Thickness(0, 16, 0, 0) };
            StackPanel panel = new StackPanel();
            panel.Children.Add(CreateMessageText(u_strText));
            panel.Children.Add(checkDoNotShowAgain);
            dlg.Title = u_strTitle;
            dlg.Content = panel;
            ShowDialogOverMainWindow(dlg);
            u_boShowConfirmation = checkDoNotShowAgain.IsChecked != true;
            return (MessageBoxResult)dlg.m_eMessageBoxResult;
        }

        /// <summary>
        /// A message box during which u_pIdleObject.OnIdle is called every u_uiTimeSpanMSec, so
        /// the host can go on working while the box is open.
        /// </summary>
        public static MessageBoxResult ShowMessageWithIdleObject(string u_strText, string u_strTitle, MessageBoxButton u_eButton, EMessageBoxType u_eType, TextMgrLib.IIdleObject u_pIdleObject, uint u_uiTimeSpanMSec)
        {
            ModernDialog dlg = new ModernDialog(u_eButton);
            DispatcherTimer timer = new DispatcherTimer(DispatcherPriority.Background, dlg.Dispatcher);
            timer.Interval = TimeSpan.FromMilliseconds(u_uiTimeSpanMSec);
            timer.Tick += delegate { u_pIdleObject.OnIdle(); };
            timer.Start();
            try
            {
                return (MessageBoxResult)ShowMessageBox(dlg, u_strText, u_strTitle, TitleBlobOfType(u_eType));
            }
            finally
            {
                timer.Stop();
            }
        }

        private static Brush TitleBlobOfType(EMessageBoxType u_eType)
        {
            switch(u_eType)
            {
                case EMessageBoxType.Error: return Brushes.Red;
                case EMessageBoxType.Warning: return Brushes.Orange;
                case EMessageBoxType.Success: return Brushes.Green;
                default: return null;
            }
        }

        /// <summary>
        /// Button texts in the order Yes, No, Cancel, 4th, 5th; a single button answers OK.
        /// </summary>
        private static MessageBoxResultEx ShowStringButtons(string u_strText, string u_strTitle, params string[] u_astrButtons)
        {
            MessageBoxResultEx[] aeResults = (u_astrButtons.Length == 1)
                ? new MessageBoxResultEx[] { MessageBoxResultEx.OK }
                : new MessageBoxResultEx[] { MessageBoxResultEx.Yes, MessageBoxResultEx.No, MessageBoxResultEx.Cancel, MessageBoxResultEx.Button4, MessageBoxResultEx.Button5 };

            ModernDialog dlg = new ModernDialog(null);
            List<Button> buttons = new List<Button>();
            for(int i = 0; i < u_astrButtons.Length; i++)
                buttons.Add(dlg.CreateButton(u_astrButtons[i], i == 0, aeResults[i] == MessageBoxResultEx.Cancel, aeResults[i]));
            dlg.Buttons = buttons;
            return ShowMessageBox(dlg, u_strText, u_strTitle, null);
        }

        private static MessageBoxResultEx ShowMessageBox(ModernDialog u_Dlg, string u_strText, string u_strTitle, Brush u_TitleBlob)
        {
            u_Dlg.Title = u_strTitle;
            u_Dlg.Content = CreateMessageText(u_strText);
            u_Dlg.TitleBlobBrush = u_TitleBlob;
            ShowDialogOverMainWindow(u_Dlg);
            return u_Dlg.m_eMessageBoxResult;
        }

        private static TextBlock CreateMessageText(string u_strText)
        {
            return new TextBlock { Text = u_strText, TextWrapping = TextWrapping.Wrap, MaxWidth = 560 };
        }

        private static void ShowDialogOverMainWindow(ModernDialog u_Dlg)
        {
            Window mainWindow = (Application.Current != null) ? Application.Current.MainWindow : null;
            if(mainWindow != null && mainWindow != u_Dlg && mainWindow.IsVisible)
                u_Dlg.Owner = mainWindow;
            u_Dlg.ShowDialog();
        }
        #endregion
    }
}
