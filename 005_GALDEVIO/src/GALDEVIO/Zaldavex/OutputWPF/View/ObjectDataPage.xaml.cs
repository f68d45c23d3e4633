/*
 * Binds the page to the arranger view model taken from the main window and forwards two UI events
 * into it. Text selection changes are copied onto the currently selected object. Closing the
 * register mark combo shows the job details canvas if needed, then selects the linked object.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace GALDEVIO.Zaldavex.OutputWPF.View
{
    /// <summary>
    /// Interaktionslogik für ObjectDataPage.xaml
    /// </summary>
    public partial class ObjectDataPage : UserControl
    {
        /// <summary>
        /// Fetched once from the main window in the constructor; both event handlers read and write
        /// it.
        /// </summary>
        private ViewModel.ArrangerVM m_ArrangerVM;

        public ObjectDataPage()
        {
            InitializeComponent();

            OutputWPFDlg outputWPFDlg = Application.Current.MainWindow as OutputWPFDlg;
            this.m_ArrangerVM = outputWPFDlg.GetArrangerVM();
            this.DataContext = m_ArrangerVM;

            // e.g. TabControls hide inactive children therefore we need to 
            // make sure that all validations needed are updated
            GALDEVIO.Zaldavex.BasicCLRLib.TreeHelper.UpdateAllChildBindingsUsingExceptionValidations(this);
        }
        
        private void TextBox_Text_SelectionChanged(object sender, RoutedEventArgs e)
        {
            if (this.m_ArrangerVM.InlayParameter != null)
            {
                // Both the caret position and the selection length are stored, so the selected
                // text object knows which characters are marked.
                this.m_ArrangerVM.CurSelObject.TextObj_TextSelectionStart = (sender as TextBox).SelectionStart;
                this.m_ArrangerVM.CurSelObject.TextObj_TextSelectionLength = (sender as TextBox).SelectionLength;
            }
        }

        private void RegistermarkMode_Combo_DropDownClosed(object sender, EventArgs e)
        {
            if (m_ArrangerVM.MarkingObj_IsBinded)
            {
                // The page switch runs before the link object is selected, so the canvas is
                // visible first. The sub page depends on whether the view model is in job editor
                // mode.
                if (!m_ArrangerVM.IsJobDetailsCanvasVisible())
                {
                    OutputWPFDlg mainWind = System.Windows.Application.Current.MainWindow as OutputWPFDlg;
                    mainWind.SelectPage(true, GALDEVIO.ModernUI.Presentation.EMainPage.MainPage_Areas, mainWind.GetArrangerVM().IsJobEditor ? GALDEVIO.ModernUI.Presentation.ESubPage.SubPage_Areas_JobEditor : GALDEVIO.ModernUI.Presentation.ESubPage.SubPage_Areas_Lasing);
                }

                m_ArrangerVM.SelectLinkObject(m_ArrangerVM.CurSelObjListIdx);
            }
        }
    }
}
