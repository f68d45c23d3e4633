/*
 * Declares the table of calls a native host uses to show ModernUI message boxes and to fetch texts
 * by number, with every result coming back through an out parameter. Under InterfaceIsIUnknown
 * each void method is an HRESULT-returning COM method whose trailing out argument is a pointer.
 * Strings cross as BSTRs and the enums as 32-bit integers. Any change of method order, parameter
 * type or the Guid therefore breaks hosts built against the old layout, and new methods belong at
 * the end. Many Show methods come in pairs that differ only in whether button captions arrive as
 * strings or as int numbers.
 */
using System;
using System.Runtime.InteropServices;

namespace GALDEVIO.ModernUI
{
    /// <summary>
    /// COM interface through which the native host shows ModernUI message boxes and reads the
    /// resource texts. ModernUIInterOp implements it; the method order is the vtable order.
    /// </summary>
    [ComVisible(true),
    InterfaceType(ComInterfaceType.InterfaceIsIUnknown),
    Guid("5B0F2C61-6E3A-4C1B-9A57-2D8E4F1A7C30")]
    public interface IModernDialog
    {
        /// <summary>
        /// The only call that takes an error object instead of a message text; u_strAdditionalText
        /// is a second string passed beside it.
        /// </summary>
        void ShowErrorMessage(TextMgrLib.IErrorInfo u_pErrorInfo, string u_strAdditionalText, out EMessageBoxResult u_eResult);
        /// <summary>
        /// Unlike ShowMessageDialog, the warning and success calls take no EMessageBoxButton, so
        /// the caller cannot pick their buttons.
        /// </summary>
        void ShowWarningMessage(string u_strText, string u_strTitle, out EMessageBoxResult u_eResult);
        void ShowSuccessMessage(string u_strText, string u_strTitle, out EMessageBoxResult u_eResult);
        void ShowMessageDialog(string u_strText, string u_strTitle, EMessageBoxButton u_eButton, out EMessageBoxResult u_eResult);
        void ShowMessageDialogEx(string u_strText, string u_strTitle, EMessageBoxButton u_eButton, EMessageBoxType u_eType, out EMessageBoxResult u_eResult);
        /// <summary>
        /// Takes the same type, idle object and uint millisecond interval as
        /// ModernDialog.ShowMessageWithIdleObject, whose DispatcherTimer calls OnIdle at that
        /// interval while the box is open.
        /// </summary>
        void ShowMessageDialogWithIdleObj(string u_strText, string u_strTitle, EMessageBoxButton u_eButton, EMessageBoxType u_eType, TextMgrLib.IIdleObject u_pObj, uint u_uiTimeSpanMSec, out EMessageBoxResult u_eResult);
        /// <summary>
        /// A single caption as a string; its _TextNr twin on the next line passes an int in the
        /// same place.
        /// </summary>
        void ShowMessageDialog_StringButton(string u_strText, string u_strTitle, string u_strButtonText, out EMessageBoxResult u_eResult);
        void ShowMessageDialog_TextNrButton(string u_strText, string u_strTitle, int u_eButtonText, out EMessageBoxResult u_eResult);
        /// <summary>
        /// Captions are named Yes, No and Cancel by position, the same positional order
        /// ModernDialog.ShowStringButtons maps to the Yes, No and Cancel results.
        /// </summary>
        void ShowMessageDialog_String2Buttons(string u_strText, string u_strTitle, string u_strButtonText_Yes, string u_strButtonText_No, out EMessageBoxResult u_eResult);
        void ShowMessageDialog_TextNr2Buttons(string u_strText, string u_strTitle, int u_eButtonText_Yes, int u_eButtonText_No, out EMessageBoxResult u_eResult);
        void ShowMessageDialog_String3Buttons(string u_strText, string u_strTitle, string u_strButtonText_Yes, string u_strButtonText_No, string u_strButtonText_Cancel, out EMessageBoxResult u_eResult);
        void ShowMessageDialog_TextNr3Buttons(string u_strText, string u_strTitle, int u_eButtonText_Yes, int u_eButtonText_No, int u_eButtonText_Cancel, out EMessageBoxResult u_eResult);
        /// <summary>
        /// The question calls take an int question number in place of the text and title strings of
        /// the message calls.
        /// </summary>
        void ShowQuestionDialog(int u_inQuestionNumber, EMessageBoxButton u_eButton, out EMessageBoxResult u_eResult);
        void ShowQuestionDialogEx(int u_inQuestionNumber, string u_strStringForFormatting, EMessageBoxButton u_eButton, out EMessageBoxResult u_eResult);
        void ShowQuestionDialog_QuestionNrAndStringButton(int u_inQuestionNumber, string u_strButtonText, out EMessageBoxResult u_eResult);
        void ShowQuestionDialog_QuestionNrAndTextNrButton(int u_inQuestionNumber, int u_eButtonText, out EMessageBoxResult u_eResult);
        void ShowQuestionDialog_QuestionNrAndString2Buttons(int u_inQuestionNumber, string u_strButtonText_Yes, string u_strButtonText_No, out EMessageBoxResult u_eResult);
        void ShowQuestionDialog_QuestionNrAndTextNr2Buttons(int u_inQuestionNumber, int u_eButtonText_Yes, int u_eButtonText_No, out EMessageBoxResult u_eResult);
        void ShowQuestionDialog_QuestionNrAndString3Buttons(int u_inQuestionNumber, string u_strButtonText_Yes, string u_strButtonText_No, string u_strButtonText_Cancel, out EMessageBoxResult u_eResult);
        void ShowQuestionDialog_QuestionNrAndTextNr3Buttons(int u_inQuestionNumber, int u_eButtonText_Yes, int u_eButtonText_No, int u_eButtonText_Cancel, out EMessageBoxResult u_eResult);
        /// <summary>
        /// From here the question calls take text and title strings again and go up to five
        /// captions.
        /// </summary>
        void ShowQuestionDialog_StringsAndStringButton(string u_strText, string u_strTitle, string u_strButtonText, out EMessageBoxResult u_eResult);
        void ShowQuestionDialog_StringsAndTextNrButton(string u_strText, string u_strTitle, int u_eButtonText, out EMessageBoxResult u_eResult);
        void ShowQuestionDialog_StringsAndString2Buttons(string u_strText, string u_strTitle, string u_strButtonText_Yes, string u_strButtonText_No, out EMessageBoxResult u_eResult);
        void ShowQuestionDialog_StringsAndTextNr2Buttons(string u_strText, string u_strTitle, int u_eButtonText_Yes, int u_eButtonText_No, out EMessageBoxResult u_eResult);
        void ShowQuestionDialog_StringsAndString3Buttons(string u_strText, string u_strTitle, string u_strButtonText_Yes, string u_strButtonText_No, string u_strButtonText_Cancel, out EMessageBoxResult u_eResult);
        void ShowQuestionDialog_StringsAndTextNr3Buttons(string u_strText, string u_strTitle, int u_eButtonText_Yes, int u_eButtonText_No, int u_eButtonText_Cancel, out EMessageBoxResult u_eResult);
        /// <summary>
        /// The fourth and fifth captions correspond to EMessageBoxResult.Button4 (8) and Button5
        /// (9).
        /// </summary>
        void ShowQuestionDialog_StringsAndString4Buttons(string u_strText, string u_strTitle, string u_strButtonText_Yes, string u_strButtonText_No, string u_strButtonText_Cancel, string u_strButtonText_4, out EMessageBoxResult u_eResult);
        void ShowQuestionDialog_StringsAndTextNr4Buttons(string u_strText, string u_strTitle, int u_eButtonText_Yes, int u_eButtonText_No, int u_eButtonText_Cancel, int u_eButtonText_4, out EMessageBoxResult u_eResult);
        void ShowQuestionDialog_StringsAndString5Buttons(string u_strText, string u_strTitle, string u_strButtonText_Yes, string u_strButtonText_No, string u_strButtonText_Cancel, string u_strButtonText_4, string u_strButtonText_5, out EMessageBoxResult u_eResult);
        void ShowQuestionDialog_StringsAndTextNr5Buttons(string u_strText, string u_strTitle, int u_eButtonText_Yes, int u_eButtonText_No, int u_eButtonText_Cancel, int u_eButtonText_4, int u_eButtonText_5, out EMessageBoxResult u_eResult);
        /// <summary>
        /// These three take only a number and have no out parameter, so the host gets no answer
        /// from them.
        /// </summary>
        void ShowErrorDialog(int u_inErrorNumber);
        void ShowWarningDialog(int u_inWarningNumber);
        void ShowInfoDialog(int u_inInfoNumber);
        /// <summary>
        /// Confirmation results use ENullableConfirmationBool, where True is 1 and False is 2, the
        /// reverse of ENullableBool's False 1 and True 2.
        /// </summary>
        void ShowConfirmationDialog(int u_inConfirmationNumber, out ENullableConfirmationBool u_eResult);
        /// <summary>
        /// The string form also takes an EMessageBoxButton, which the numbered form above does not.
        /// </summary>
        void ShowConfirmationDialog_Strings(string u_strText, string u_strTitle, EMessageBoxButton u_eButton, out ENullableConfirmationBool u_eResult);
        /// <summary>
        /// Title and text of a confirmation are read in two calls with the same number; both out
        /// parameters are named u_strText.
        /// </summary>
        void GetConfirmationText(int u_inConfirmationNr, out string u_strText);
        void GetConfirmationTitle(int u_inConfirmationNr, out string u_strText);
        void GetErrorText(int u_inErrorNr, out string u_strText);
        /// <summary>
        /// The only getter keyed by TextMgrLib.ETextNr rather than by an int.
        /// </summary>
        void GetSingleText(TextMgrLib.ETextNr u_eTxtNr, out string u_strText);
        void GetWarningText(int u_inWarningNr, out string u_strText);
        void GetInfoText(int u_inInfoNr, out string u_strText);
        void GetQuestionText(int u_inQuestionNr, out string u_strText);
    }
}
