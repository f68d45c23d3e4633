/*
 * Provides a COM-visible dialog service that shows WPF message, question, error, warning,
 * confirmation and success dialogs through ModernDialog, and hands each result back as an out
 * parameter in a COM-side enum. Dialog texts and titles come either from the caller or from string
 * resources in six text DLLs beside the assembly. LoadResources maps these DLLs as data files on
 * the first lookup, and DisposeUnmanagedResources releases them. Every text helper calls
 * LoadResources first, so any interface method may be the first call made. Coded "SPA:" error
 * descriptions are parsed into an error number, source details, extra info texts and a log-file
 * name before a log line is written and the dialog is shown.
 */
using System;
using System.Collections.Generic;
using System.Runtime;
using System.IO;
using System.Reflection;
using System.Windows;
using System.Windows.Media.Animation;
using System.Windows.Controls;
using System.Text;
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;
using GALDEVIO.Zaldavex.BasicCLRLib;
using GALDEVIO.ModernUI.Windows.Controls;

namespace GALDEVIO.ModernUI
{
    /// <summary>
    /// ClassInterfaceType.None exposes no generated class interface to COM, so clients reach this
    /// object only through the interfaces it implements, such as IModernDialog. The fixed GUID
    /// keeps the COM class identity the same across builds.
    /// </summary>
    [ComVisibleAttribute(true),
    ClassInterfaceAttribute(ClassInterfaceType.None),
    GuidAttribute("D3706F09-4795-4C1D-83AC-388F5B908350")]
    public class ModernUIInterOp : ViewModelBase, IModernDialog
    {
        /// <summary>
        /// Module handles returned by LoadLibraryEx, one per text DLL. A handle stays IntPtr.Zero
        /// until LoadResources runs, and also when loading that DLL failed. Each lookup helper
        /// tests its own handle and returns null while it is zero.
        /// </summary>
        IntPtr m_hErrorTxtModule = IntPtr.Zero;
        IntPtr m_hWarningTxtModule = IntPtr.Zero;
        IntPtr m_hSingleTxtModule = IntPtr.Zero;
        IntPtr m_hInfoTxtModule = IntPtr.Zero;
        IntPtr m_hConfirmationTxtModule = IntPtr.Zero;
        IntPtr m_hQestionTxtModule = IntPtr.Zero;

        /// <summary>
        /// Set after the first load attempt, whether or not the DLLs were found. A missing DLL is
        /// therefore not retried on later lookups, and its texts keep resolving to null.
        /// </summary>
        bool m_boRCResourcesLoaded = false;


        #region Static Methods
        /// <summary>
        /// Maps the three states of a nullable bool: no value gives Null, false gives False, and
        /// anything else gives True.
        /// </summary>
        private static ENullableBool NullableBoolToENullableBool(Nullable<bool> u_Bool)
        {
            if(!u_Bool.HasValue)
                return ENullableBool.Null;
            if(u_Bool == false)
                return ENullableBool.False;
            return ENullableBool.True;
        }

        /// <summary>
        /// Converts by numeric value, so the result is correct only while EMessageBoxResult uses
        /// the same numbers as WPF's MessageBoxResult.
        /// </summary>
        private static EMessageBoxResult MessageBoxResultToEMessageBoxResult(MessageBoxResult u_Result)
        {
            return (EMessageBoxResult)u_Result;
        }

        /// <summary>
        /// Same numeric cast as above, for the extended result type returned by the four- and
        /// five-button ShowMessage overloads.
        /// </summary>
        private static EMessageBoxResult MessageBoxResultExToEMessageBoxResult(GALDEVIO.ModernUI.Windows.Controls.MessageBoxResultEx u_Result)
        {
            return (EMessageBoxResult)u_Result;
        }

        /// <summary>
        /// The second argument is the flag that ShowConfirmationMessage returns. While it is true,
        /// OK maps to True and any other button to False. When it is false, the DoNotShowAgain
        /// variants are returned instead. MessageBoxResult.None maps to Null in both cases.
        /// </summary>
        private static ENullableConfirmationBool MessageBoxResultToENullableConfirmationBool(MessageBoxResult u_Bool, bool u_boShowConfirmation)
        {
            if(u_boShowConfirmation)
            {
                if(u_Bool == MessageBoxResult.None)
                    return ENullableConfirmationBool.Null;
                if(u_Bool == MessageBoxResult.OK)
                    return ENullableConfirmationBool.True;
                return ENullableConfirmationBool.False;
            }

            if(u_Bool == MessageBoxResult.None)
                return ENullableConfirmationBool.Null;
            if(u_Bool == MessageBoxResult.OK)
                return ENullableConfirmationBool.TrueAndDoNotShowAgain;
            return ENullableConfirmationBool.FalseAndDoNotShowAgain;
        }
        #endregion


        #region Destructor Stuff
        /// <summary>
        /// Nothing managed is held beyond the dialogs, which are shown modally and not kept.
        /// </summary>
        protected override void DisposeManagedResources()
        {
        }

        /// <summary>
        /// Only non-zero handles are freed. A DLL that never loaded, or was never asked for because
        /// no text was looked up, leaves its handle at zero, and it is skipped here.
        /// </summary>
        protected override void DisposeUnmanagedResources()
        {
            if(m_hErrorTxtModule != IntPtr.Zero)
                WIN32ResourceAPI.FreeLibrary(m_hErrorTxtModule);
            if(m_hWarningTxtModule != IntPtr.Zero)
                WIN32ResourceAPI.FreeLibrary(m_hWarningTxtModule);
            if(m_hSingleTxtModule != IntPtr.Zero)
                WIN32ResourceAPI.FreeLibrary(m_hSingleTxtModule);
            if(m_hInfoTxtModule != IntPtr.Zero)
                WIN32ResourceAPI.FreeLibrary(m_hInfoTxtModule);
            if(m_hConfirmationTxtModule != IntPtr.Zero)
                WIN32ResourceAPI.FreeLibrary(m_hConfirmationTxtModule);
            if(m_hQestionTxtModule != IntPtr.Zero)
                WIN32ResourceAPI.FreeLibrary(m_hQestionTxtModule);
        }
        #endregion


        #region IModernDialog Members
        /// <summary>
        /// GetDescription fills strText from the COM error object, and the text is then passed to
        /// the SPA parser together with the caller's extra text. Only the dialog's button result
        /// comes back.
        /// </summary>
        public void ShowErrorMessage(TextMgrLib.IErrorInfo u_pErrorInfo, string u_strAdditionalText, out EMessageBoxResult u_eResult)
        {
            string strText;
        
            // The description may be a coded "SPA:" string, which the error dialog expands, or
            // plain text, which is shown verbatim.
            u_pErrorInfo.GetDescription(out strText);

            u_eResult = MessageBoxResultToEMessageBoxResult(ShowErrorDialogGALDEVIOString(strText, u_strAdditionalText));
        }

        public void ShowWarningMessage(string u_strText, string u_strTitle, out EMessageBoxResult u_eResult)
        {
            // Always shows a single OK button, whatever the caller's intent, and returns the
            // result in COM enum form.
            u_eResult = MessageBoxResultToEMessageBoxResult(ModernDialog.ShowWarningMessage(u_strText, u_strTitle, MessageBoxButton.OK));
        }

        public void ShowSuccessMessage(string u_strText, string u_strTitle, out EMessageBoxResult u_eResult)
        {
            u_eResult = MessageBoxResultToEMessageBoxResult(ModernDialog.ShowSuccessMessage(u_strText, u_strTitle, MessageBoxButton.OK));
        }

        public void ShowMessageDialog(string u_strText, string u_strTitle, EMessageBoxButton u_eButton, out EMessageBoxResult u_eResult)
        {
            // EMessageBoxButton is cast by number, so its values must line up with WPF's
            // MessageBoxButton.
            MessageBoxButton eButton = (MessageBoxButton)u_eButton;

            u_eResult = MessageBoxResultToEMessageBoxResult(ModernDialog.ShowMessage(u_strText, u_strTitle, eButton));
        }

        public void ShowMessageDialogEx(string u_strText, string u_strTitle, EMessageBoxButton u_eButton, EMessageBoxType u_eType, out EMessageBoxResult u_eResult)
        {
            MessageBoxButton eButton = (MessageBoxButton)u_eButton;

            // Error, Warning and Success each pick their own styled dialog. Any other
            // EMessageBoxType value falls through to the plain message at the end.
            if(u_eType == EMessageBoxType.Error)
            {
                u_eResult = MessageBoxResultToEMessageBoxResult(ModernDialog.ShowErrorMessage(u_strText, u_strTitle, eButton));
                return;
            }

            if(u_eType == EMessageBoxType.Warning)
            {
                u_eResult = MessageBoxResultToEMessageBoxResult(ModernDialog.ShowWarningMessage(u_strText, u_strTitle, eButton));
                return;
            }

            if(u_eType == EMessageBoxType.Success)
            {
                u_eResult = MessageBoxResultToEMessageBoxResult(ModernDialog.ShowSuccessMessage(u_strText, u_strTitle, eButton));
                return;
            }

            u_eResult = MessageBoxResultToEMessageBoxResult(ModernDialog.ShowMessage(u_strText, u_strTitle, eButton));
        }

        public void ShowMessageDialogWithIdleObj(string u_strText, string u_strTitle, EMessageBoxButton u_eButton, EMessageBoxType u_eType, TextMgrLib.IIdleObject u_pObj, uint u_uiTimeSpanMSec, out EMessageBoxResult u_eResult)
        {
            // The try/finally makes sure the caller's COM idle object is released even when
            // showing the dialog throws.
            try
            {
                MessageBoxButton eButton = (MessageBoxButton)u_eButton; 
                u_eResult = MessageBoxResultToEMessageBoxResult(ModernDialog.ShowMessageWithIdleObject(u_strText, u_strTitle, eButton, u_eType, u_pObj, u_uiTimeSpanMSec));
            }
            finally
            {
                // ReleaseComObject decrements the runtime callable wrapper's reference count, so
                // this object gives up its hold on the idle object once the dialog has closed.
                if(null != u_pObj)
                    Marshal.ReleaseComObject(u_pObj);
            }
        }

        public void ShowMessageDialog_StringButton(string u_strText, string u_strTitle, string u_strButtonText, out EMessageBoxResult u_eResult)
        {
            u_eResult = MessageBoxResultToEMessageBoxResult(ModernDialog.ShowMessage(u_strText, u_strTitle, u_strButtonText));
        }

        public void ShowMessageDialog_TextNrButton(string u_strText, string u_strTitle, int u_eButtonText, out EMessageBoxResult u_eResult)
        {
            // The integer is treated as a text number and resolved through the SingleTxt
            // resources. An unknown number or a missing DLL yields a null caption.
            u_eResult = MessageBoxResultToEMessageBoxResult(ModernDialog.ShowMessage(u_strText, u_strTitle, GetString((TextMgrLib.ETextNr)u_eButtonText)));
        }

        public void ShowMessageDialog_String2Buttons(string u_strText, string u_strTitle, string u_strButtonText_Yes, string u_strButtonText_No, out EMessageBoxResult u_eResult)
        {
            u_eResult = MessageBoxResultToEMessageBoxResult(ModernDialog.ShowMessage(u_strText, u_strTitle, u_strButtonText_Yes, u_strButtonText_No));
        }

        public void ShowMessageDialog_TextNr2Buttons(string u_strText, string u_strTitle, int u_eButtonText_Yes, int u_eButtonText_No, out EMessageBoxResult u_eResult)
        {
            // Both captions are resolved from SingleTxt text numbers before ModernDialog builds
            // the two-button box.
            u_eResult = MessageBoxResultToEMessageBoxResult(ModernDialog.ShowMessage(u_strText, u_strTitle, GetString((TextMgrLib.ETextNr)u_eButtonText_Yes), GetString((TextMgrLib.ETextNr)u_eButtonText_No)));
        }

        public void ShowMessageDialog_String3Buttons(string u_strText, string u_strTitle, string u_strButtonText_Yes, string u_strButtonText_No, string u_strButtonText_Cancel, out EMessageBoxResult u_eResult)
        {
            u_eResult = MessageBoxResultToEMessageBoxResult(ModernDialog.ShowMessage(u_strText, u_strTitle, u_strButtonText_Yes, u_strButtonText_No, u_strButtonText_Cancel));
        }

        public void ShowMessageDialog_TextNr3Buttons(string u_strText, string u_strTitle, int u_eButtonText_Yes, int u_eButtonText_No, int u_eButtonText_Cancel, out EMessageBoxResult u_eResult)
        {
            // Three caption numbers are resolved the same way. Any one of them can come back null
            // on its own.
            u_eResult = MessageBoxResultToEMessageBoxResult(ModernDialog.ShowMessage(u_strText, u_strTitle, GetString((TextMgrLib.ETextNr)u_eButtonText_Yes), GetString((TextMgrLib.ETextNr)u_eButtonText_No), GetString((TextMgrLib.ETextNr)u_eButtonText_Cancel)));
        }
        public void ShowQuestionDialog(int u_inQuestionNumber, EMessageBoxButton u_eButton, out EMessageBoxResult u_eResult)
        {
            // The title is the shared Question text. The body is looked up by question number in
            // QuestionTxt, and that lookup also returns null when missing.
            string strTitle = GetString(TextMgrLib.ETextNr.TextNr_Question);
            MessageBoxButton eButton = (MessageBoxButton)u_eButton;
            u_eResult = MessageBoxResultToEMessageBoxResult(ModernDialog.ShowMessage(GetQuestionText(u_inQuestionNumber), strTitle, eButton));
        }

        public void ShowQuestionDialogEx(int u_inQuestionNumber, string u_strStringForFormatting, EMessageBoxButton u_eButton, out EMessageBoxResult u_eResult)
        {
            string strTitle = GetString(TextMgrLib.ETextNr.TextNr_Question);
            MessageBoxButton eButton = (MessageBoxButton)u_eButton;
            // A missing question text becomes an empty string, so the formatting below still runs
            // and the dialog shows an empty body.
            string strBuffer = GetQuestionText(u_inQuestionNumber) ?? string.Empty;

            // Converts the printf-style placeholder of the resource text into a .NET one before
            // the plain percent escape is collapsed. For example, "Delete %s (100%%)?" with
            // "a.txt" becomes "Delete {0} (100%)?" and then "Delete a.txt (100%)?".
            strBuffer = strBuffer.Replace("%s", "{0}");
            strBuffer = strBuffer.Replace("%%", "%");

            // string.Format treats literal braces in the resource text as format items, so such
            // texts raise FormatException here.
            u_eResult = MessageBoxResultToEMessageBoxResult(ModernDialog.ShowMessage(string.Format(strBuffer, u_strStringForFormatting), strTitle, eButton));

        }

        public void ShowQuestionDialog_QuestionNrAndStringButton(int u_inQuestionNumber, string u_strButtonText, out EMessageBoxResult u_eResult)
        {
            // These two question-number overloads with a single button take their title from the
            // Information text rather than the Question text.
            string strTitle = GetString(TextMgrLib.ETextNr.TextNr_Information);

            u_eResult = MessageBoxResultToEMessageBoxResult(ModernDialog.ShowMessage(GetQuestionText(u_inQuestionNumber), strTitle, u_strButtonText));
        }

        public void ShowQuestionDialog_QuestionNrAndTextNrButton(int u_inQuestionNumber, int u_eButtonText, out EMessageBoxResult u_eResult)
        {
            string strTitle = GetString(TextMgrLib.ETextNr.TextNr_Information);

            u_eResult = MessageBoxResultToEMessageBoxResult(ModernDialog.ShowMessage(GetQuestionText(u_inQuestionNumber), strTitle, GetString((TextMgrLib.ETextNr)u_eButtonText)));
        }

        public void ShowQuestionDialog_QuestionNrAndString2Buttons(int u_inQuestionNumber, string u_strButtonText_Yes, string u_strButtonText_No, out EMessageBoxResult u_eResult)
        {
            // The multi-button question-number overloads use the Question title and
            // caller-supplied captions, passed through unchanged.
            string strTitle = GetString(TextMgrLib.ETextNr.TextNr_Question);

            u_eResult = MessageBoxResultToEMessageBoxResult(ModernDialog.ShowMessage(GetQuestionText(u_inQuestionNumber), strTitle, u_strButtonText_Yes, u_strButtonText_No));

        }

        public void ShowQuestionDialog_QuestionNrAndTextNr2Buttons(int u_inQuestionNumber, int u_eButtonText_Yes, int u_eButtonText_No, out EMessageBoxResult u_eResult)
        {
            string strTitle = GetString(TextMgrLib.ETextNr.TextNr_Question);

            // Both caption numbers are resolved through SingleTxt, just as in the plain-text
            // overloads.
            u_eResult = MessageBoxResultToEMessageBoxResult(ModernDialog.ShowMessage(GetQuestionText(u_inQuestionNumber), strTitle, GetString((TextMgrLib.ETextNr)u_eButtonText_Yes), GetString((TextMgrLib.ETextNr)u_eButtonText_No)));
        }

        public void ShowQuestionDialog_QuestionNrAndString3Buttons(int u_inQuestionNumber, string u_strButtonText_Yes, string u_strButtonText_No, string u_strButtonText_Cancel, out EMessageBoxResult u_eResult)
        {
            string strTitle = GetString(TextMgrLib.ETextNr.TextNr_Question);

            u_eResult = MessageBoxResultToEMessageBoxResult(ModernDialog.ShowMessage(GetQuestionText(u_inQuestionNumber), strTitle, u_strButtonText_Yes, u_strButtonText_No, u_strButtonText_Cancel));
        }

        public void ShowQuestionDialog_QuestionNrAndTextNr3Buttons(int u_inQuestionNumber, int u_eButtonText_Yes, int u_eButtonText_No, int u_eButtonText_Cancel, out EMessageBoxResult u_eResult)
        {
            string strTitle = GetString(TextMgrLib.ETextNr.TextNr_Question);

            u_eResult = MessageBoxResultToEMessageBoxResult(ModernDialog.ShowMessage(GetQuestionText(u_inQuestionNumber), strTitle, GetString((TextMgrLib.ETextNr)u_eButtonText_Yes), GetString((TextMgrLib.ETextNr)u_eButtonText_No), GetString((TextMgrLib.ETextNr)u_eButtonText_Cancel)));
        }

        /// <summary>
        /// The Strings overloads skip every resource lookup for the body and title and pass the
        /// caller's strings directly to ModernDialog.
        /// </summary>
        public void ShowQuestionDialog_StringsAndStringButton(string u_strText, string u_strTitle, string u_strButtonText, out EMessageBoxResult u_eResult)
        {
            u_eResult = MessageBoxResultToEMessageBoxResult(ModernDialog.ShowMessage(u_strText, u_strTitle, u_strButtonText));
        }

        public void ShowQuestionDialog_StringsAndTextNrButton(string u_strText, string u_strTitle, int u_eButtonText, out EMessageBoxResult u_eResult)
        {
            u_eResult = MessageBoxResultToEMessageBoxResult(ModernDialog.ShowMessage(u_strText, u_strTitle, GetString((TextMgrLib.ETextNr)u_eButtonText)));
        }

        public void ShowQuestionDialog_StringsAndString2Buttons(string u_strText, string u_strTitle, string u_strButtonText_Yes, string u_strButtonText_No, out EMessageBoxResult u_eResult)
        {
            u_eResult = MessageBoxResultToEMessageBoxResult(ModernDialog.ShowMessage(u_strText, u_strTitle, u_strButtonText_Yes, u_strButtonText_No));
        }

        public void ShowQuestionDialog_StringsAndTextNr2Buttons(string u_strText, string u_strTitle, int u_eButtonText_Yes, int u_eButtonText_No, out EMessageBoxResult u_eResult)
        {
            u_eResult = MessageBoxResultToEMessageBoxResult(ModernDialog.ShowMessage(u_strText, u_strTitle, GetString((TextMgrLib.ETextNr)u_eButtonText_Yes), GetString((TextMgrLib.ETextNr)u_eButtonText_No)));
        }

        public void ShowQuestionDialog_StringsAndString3Buttons(string u_strText, string u_strTitle, string u_strButtonText_Yes, string u_strButtonText_No, string u_strButtonText_Cancel, out EMessageBoxResult u_eResult)
        {
            u_eResult = MessageBoxResultToEMessageBoxResult(ModernDialog.ShowMessage(u_strText, u_strTitle, u_strButtonText_Yes, u_strButtonText_No, u_strButtonText_Cancel));
        }

        public void ShowQuestionDialog_StringsAndTextNr3Buttons(string u_strText, string u_strTitle, int u_eButtonText_Yes, int u_eButtonText_No, int u_eButtonText_Cancel, out EMessageBoxResult u_eResult)
        {
            u_eResult = MessageBoxResultToEMessageBoxResult(ModernDialog.ShowMessage(u_strText, u_strTitle, GetString((TextMgrLib.ETextNr)u_eButtonText_Yes), GetString((TextMgrLib.ETextNr)u_eButtonText_No), GetString((TextMgrLib.ETextNr)u_eButtonText_Cancel)));
        }

        public void ShowQuestionDialog_StringsAndString4Buttons(string u_strText, string u_strTitle, string u_strButtonText_Yes, string u_strButtonText_No, string u_strButtonText_Cancel, string u_strButtonText_4, out EMessageBoxResult u_eResult)
        {
            // With four or more captions ModernDialog returns MessageBoxResultEx, so the Ex
            // converter is used. Both converters produce the same COM enum.
            u_eResult = MessageBoxResultExToEMessageBoxResult(ModernDialog.ShowMessage(u_strText, u_strTitle, u_strButtonText_Yes, u_strButtonText_No, u_strButtonText_Cancel, u_strButtonText_4));
        }

        public void ShowQuestionDialog_StringsAndTextNr4Buttons(string u_strText, string u_strTitle, int u_eButtonText_Yes, int u_eButtonText_No, int u_eButtonText_Cancel, int u_eButtonText_4, out EMessageBoxResult u_eResult)
        {
            u_eResult = MessageBoxResultExToEMessageBoxResult(ModernDialog.ShowMessage(u_strText, u_strTitle, GetString((TextMgrLib.ETextNr)u_eButtonText_Yes), GetString((TextMgrLib.ETextNr)u_eButtonText_No), GetString((TextMgrLib.ETextNr)u_eButtonText_Cancel), GetString((TextMgrLib.ETextNr)u_eButtonText_4)));
        }

        public void ShowQuestionDialog_StringsAndString5Buttons(string u_strText, string u_strTitle, string u_strButtonText_Yes, string u_strButtonText_No, string u_strButtonText_Cancel, string u_strButtonText_4, string u_strButtonText_5, out EMessageBoxResult u_eResult)
        {
            u_eResult = MessageBoxResultExToEMessageBoxResult(ModernDialog.ShowMessage(u_strText, u_strTitle, u_strButtonText_Yes, u_strButtonText_No, u_strButtonText_Cancel, u_strButtonText_4, u_strButtonText_5));
        }

        public void ShowQuestionDialog_StringsAndTextNr5Buttons(string u_strText, string u_strTitle, int u_eButtonText_Yes, int u_eButtonText_No, int u_eButtonText_Cancel, int u_eButtonText_4, int u_eButtonText_5, out EMessageBoxResult u_eResult)
        {
            // Five caption numbers are each resolved through SingleTxt, and each can be null on
            // its own.
            u_eResult = MessageBoxResultExToEMessageBoxResult(ModernDialog.ShowMessage(u_strText, u_strTitle, GetString((TextMgrLib.ETextNr)u_eButtonText_Yes), GetString((TextMgrLib.ETextNr)u_eButtonText_No), GetString((TextMgrLib.ETextNr)u_eButtonText_Cancel), GetString((TextMgrLib.ETextNr)u_eButtonText_4), GetString((TextMgrLib.ETextNr)u_eButtonText_5)));
        }

        /// <summary>
        /// Shows the ErrorTxt entry for the number with the Error title and a single OK button. The
        /// button result is discarded because this method returns nothing.
        /// </summary>
        public void ShowErrorDialog(int u_inErrorNumber)
        {
            string strTitle = GetString(TextMgrLib.ETextNr.TextNr_Error);
            MessageBoxButton eButton = MessageBoxButton.OK;
            ModernDialog.ShowErrorMessage(GetErrorText(u_inErrorNumber), strTitle, eButton);
        }

        /// <summary>
        /// Works like ShowErrorDialog, using the WarningTxt resources and the Warning title.
        /// </summary>
        public void ShowWarningDialog(int u_inWarningNumber)
        {
            string strTitle = GetString(TextMgrLib.ETextNr.TextNr_Warning);
            MessageBoxButton eButton = MessageBoxButton.OK;
            ModernDialog.ShowWarningMessage(GetWarningText(u_inWarningNumber), strTitle, eButton);
        }


        /// <summary>
        /// Looks the body up in InfoTxt, titles it with the Information text and shows it as a
        /// plain message.
        /// </summary>
        public void ShowInfoDialog(int u_inInfoNumber)
        {
            string strTitle = GetString(TextMgrLib.ETextNr.TextNr_Information);
            MessageBoxButton eButton = MessageBoxButton.OK;
            ModernDialog.ShowMessage(GetInfoText(u_inInfoNumber), strTitle, eButton);
        }

        /// <summary>
        /// The body is the part of the confirmation resource before '#'. The title variable is
        /// filled with the shared Confirmation text, not with the title that GetConfirmationTitle
        /// would return.
        /// </summary>
        public void ShowConfirmationDialog(int u_inConfirmationNumber, out ENullableConfirmationBool u_eResult)
        {
            string strTitle = GetString(TextMgrLib.ETextNr.TextNr_Confirmation);
            MessageBoxButton eButton = MessageBoxButton.OK;
            bool boShowConfirmation = true;
            // ShowConfirmationMessage assigns boShowConfirmation through its out parameter, which
            // overwrites the initial true. The converter then folds the pressed button and this
            // flag into a single value.
            MessageBoxResult MsgResult = ModernDialog.ShowConfirmationMessage(GetConfirmationText(u_inConfirmationNumber), strTitle, eButton, out boShowConfirmation);
            u_eResult = MessageBoxResultToENullableConfirmationBool(MsgResult, boShowConfirmation);
        }


        public void ShowConfirmationDialog_Strings(string u_strText, string u_strTitle, EMessageBoxButton u_eButton, out ENullableConfirmationBool u_eResult)
        {
            bool boShowConfirmation = true;
            MessageBoxButton eButton = (MessageBoxButton)u_eButton;
            // Same flow as above, except that the text, the title and the button set all come from
            // the caller.
            MessageBoxResult MsgResult = ModernDialog.ShowConfirmationMessage(u_strText, u_strTitle, eButton, out boShowConfirmation);
            u_eResult = MessageBoxResultToENullableConfirmationBool(MsgResult, boShowConfirmation);
        }


        /// <summary>
        /// COM-facing out-parameter wrappers over the helpers below. They return null in exactly
        /// the cases the helpers do.
        /// </summary>
        public void GetConfirmationText(int u_inConfirmationNr, out string u_strText)
        {
            u_strText = GetConfirmationText(u_inConfirmationNr);
        }

        public void GetConfirmationTitle(int u_inConfirmationNr, out string u_strText)
        {
            u_strText = GetConfirmationTitle(u_inConfirmationNr);
        }

        public void GetErrorText(int u_inErrorNr, out string u_strText)
        {
            u_strText = GetErrorText(u_inErrorNr);
        }

        public void GetSingleText(TextMgrLib.ETextNr u_eTxtNr, out string u_strText)
        {
            u_strText = GetString(u_eTxtNr);
        }

        public void GetWarningText(int u_inWarningNr, out string u_strText)
        {
            u_strText = GetWarningText(u_inWarningNr);
        }

        public void GetInfoText(int u_inInfoNr, out string u_strText)
        {
            u_strText = GetInfoText(u_inInfoNr);
        }

        public void GetQuestionText(int u_inQuestionNr, out string u_strText)
        {
            u_strText = GetQuestionText(u_inQuestionNr);
        }
        #endregion

        #region Methods
        MessageBoxResult ShowErrorDialogGALDEVIOString(string u_bstrGALDEVIOString, string u_strAddString)
        {
            MessageBoxResult MsgResult;
            // The title is looked up once and used by both branches. It is null when SingleTxt is
            // unavailable.
            String strTitle = GetString(TextMgrLib.ETextNr.TextNr_Error);

            // Only strings with the "SPA:" header are parsed. Anything else is logged and
            // shown as it stands.
            if(u_bstrGALDEVIOString.StartsWith("SPA:"))
            {
                // These defaults survive when the string has fewer fields. A bare "SPA:12" keeps
                // line -1, extended number 0 and a null file.
                int inErrorNumber = 0;
                int inErrorLine = -1;
                uint uiExtErrNr = 0;
                string strFile = null;
                string strLogFile = null;
                List<string> strAdditionalInfos = null;

                string[] StrArray = u_bstrGALDEVIOString.Split(';');
                int inIndex = 0;
                foreach(string strI in StrArray)
                {
                    // Positions 1 to 3 are taken by the positional branches, so "AI:" and "LI:"
                    // prefixes are only honoured from position 4 onward.
                    if((inIndex == 0) && (strI.StartsWith("SPA:")))
                    {
                        if(!int.TryParse(strI.Substring(4), out inErrorNumber))
                            inErrorNumber = 3;  // ERR_INVALID_ERROR_STRING
                    }
                    else if(inIndex == 1)
                    {
                        // An empty file field becomes "?", so the details line always names
                        // something.
                        if(string.IsNullOrEmpty(strI))
                            strFile = "?";
                        else
                            strFile = strI;
                    }
                    else if(inIndex == 2)
                    {
                        // A line field that is present but not numeric becomes 0, which is
                        // different from the -1 used when the field is absent.
                        if(!int.TryParse(strI, out inErrorLine))
                            inErrorLine = 0;
                    }
                    else if(inIndex == 3)
                    {
                        if(!uint.TryParse(strI, out uiExtErrNr))
                            uiExtErrNr = 0;
                    }
                    else if(strI.StartsWith("AI:"))
                    {
                        int inAdditionalInfo;
                        // Non-numeric info numbers are skipped without notice. An info number that
                        // does resolve still adds a null entry if the text is missing, and that
                        // entry is filtered out later.
                        if(int.TryParse(strI.Substring(3), out inAdditionalInfo))
                        {
                            if(null == strAdditionalInfos)
                                strAdditionalInfos = new List<string>();
                            strAdditionalInfos.Add(GetInfoText(inAdditionalInfo));
                        }
                    }
                    else if(strI.StartsWith("LI:")) // Logfile
                    {
                        string strInfo = strI.Substring(3);
                        if(null == strAdditionalInfos)
                            strLogFile = strInfo;
                    }

                    inIndex++;
                }

                // When the extended number is recognised as an HRESULT that wraps a GALDEVIO
                // error, the error number decoded from it replaces the one parsed from the SPA
                // header.
                if(ZaldavexExceptions.IS_HRESULT_FROM_ARIONERROR(uiExtErrNr))
                    inErrorNumber = ZaldavexExceptions.ARIONERROR_FROM_HRESULT(uiExtErrNr);

                // Zusamenfügen der Nachricht: zunächst Fehler...
                string strErrText = GetErrorText(inErrorNumber);
                // The error number prints in decimal, and the line ends with '\n'. For example, 12
                // with "Disk full" gives "(GALDEVIO 12): Disk full\n". The first appended info is
                // therefore separated by a blank line.
                string strDisplThing = String.Format("(GALDEVIO {0:D}): {1}\n", inErrorNumber, strErrText);

                // Every non-empty info text is added on its own line in the order given. A null
                // list means no "AI:" entry parsed.
                if(null != strAdditionalInfos)
                    foreach(string strInfo in strAdditionalInfos)
                    {
                        if(!string.IsNullOrEmpty(strInfo))
                            strDisplThing = strDisplThing + "\n" + strInfo;
                    }

                // The caller's extra text comes after all info texts, again on a new line.
                if(!string.IsNullOrEmpty(u_strAddString))
                    strDisplThing = strDisplThing + "\n" + u_strAddString;

                if(!string.IsNullOrEmpty(strLogFile))
                {
                    // The trailing newline is dropped so the log-file reference sits on the last
                    // text line. For example, "(GALDEVIO 12): Disk full\n" with log x.log becomes
                    // "(GALDEVIO 12): Disk full [ x.log ]".
                    strDisplThing = strDisplThing.TrimEnd('\n');
                    strDisplThing = strDisplThing + @" [ " + strLogFile + @" ]";
                }

                string strDetails;
                // Int32.MaxValue in the line field marks a managed frame, so only the file field
                // is reported. Otherwise file and line are shown. These details go to the log only
                // and never into the dialog.
                if(inErrorLine == Int32.MaxValue)
                    strDetails = string.Format("Managed-Frame: {0}", strFile);
                else
                    strDetails = string.Format("File: {0} (Line:{1:D})", strFile, inErrorLine);

                try
                {
                    // The try/catch ensures that a logging failure never stops the dialog from
                    // appearing.
                    ArionGlobals.LOGFORBASE(String.Format("Info: An error dialog was displayed to user (Details: {0}{1}).", strDisplThing, strDetails));
                }
                catch(Exception) { }

                MsgResult = ModernDialog.ShowErrorMessage(strDisplThing, strTitle, MessageBoxButton.OK);
            }
            else
            {
                try
                {
                    ArionGlobals.LOGFORBASE(String.Format("Info: An error dialog was displayed to user (Details: {0}).", u_bstrGALDEVIOString));
                }
                catch(Exception) { }

                // A description without the SPA header is shown exactly as given, with no
                // error-number prefix.
                MsgResult = ModernDialog.ShowErrorMessage(u_bstrGALDEVIOString, strTitle, MessageBoxButton.OK);
            }

            return MsgResult;
        }


        #region local helpers
        /// <summary>
        /// LoadString copies at most the buffer capacity, so texts longer than 511 characters come
        /// back cut short. A return of 0 means the resource is missing or the load failed. Leading
        /// '#' characters are trimmed from the result.
        /// </summary>
        public string GetErrorText(int u_inErrorNr)
        {
            LoadResources();
            if(IntPtr.Zero == m_hErrorTxtModule)
                return null;

            StringBuilder strBuffer = new StringBuilder(512);
            if(0 == WIN32ResourceAPI.LoadString(m_hErrorTxtModule, u_inErrorNr, strBuffer, strBuffer.Capacity))
                return null;

            return strBuffer.ToString().TrimStart('#');
        }

        /// <summary>
        /// The text number is cast to int and used directly as the string resource ID in SingleTxt.
        /// </summary>
        public string GetString(TextMgrLib.ETextNr u_eTxtNr)
        {
            LoadResources();
            if(IntPtr.Zero == m_hSingleTxtModule)
                return null;

            StringBuilder strBuffer = new StringBuilder(512);

            if(0 == WIN32ResourceAPI.LoadString(m_hSingleTxtModule, (int)u_eTxtNr, strBuffer, strBuffer.Capacity))
                return null;

            return strBuffer.ToString();
        }

        /// <summary>
        /// Same lookup against WarningTxt. The text is returned unchanged, with no '#' handling.
        /// </summary>
        public string GetWarningText(int u_inWarningNr)
        {
            LoadResources();
            if(IntPtr.Zero == m_hWarningTxtModule)
                return null;

            StringBuilder strBuffer = new StringBuilder(512);

            if(0 == WIN32ResourceAPI.LoadString(m_hWarningTxtModule, u_inWarningNr, strBuffer, strBuffer.Capacity))
                return null;

            return strBuffer.ToString();
        }

        /// <summary>
        /// Same lookup against InfoTxt. This helper also feeds the "AI:" entries of the SPA parser.
        /// </summary>
        public string GetInfoText(int u_inInfoNr)
        {
            LoadResources();
            if(IntPtr.Zero == m_hInfoTxtModule)
                return null;

            StringBuilder strBuffer = new StringBuilder(512);

            if(0 == WIN32ResourceAPI.LoadString(m_hInfoTxtModule, u_inInfoNr, strBuffer, strBuffer.Capacity))
                return null;

            return strBuffer.ToString();
        }

        /// <summary>
        /// Confirmation resources hold body and title separated by '#', and this returns the body.
        /// For example, "Save changes?#Confirm" gives "Save changes?". A text without '#' returns
        /// null.
        /// </summary>
        public string GetConfirmationText(int u_inConfirmationNr)
        {
            LoadResources();
            if(IntPtr.Zero == m_hConfirmationTxtModule)
                return null;

            StringBuilder strBuffer = new StringBuilder(512);

            if(0 == WIN32ResourceAPI.LoadString(m_hConfirmationTxtModule, u_inConfirmationNr, strBuffer, strBuffer.Capacity))
                return null;

            int inPound = strBuffer.ToString().IndexOf('#');
            if(inPound != -1)
                return (strBuffer.ToString()).Remove(inPound, strBuffer.Length - inPound);
            return null;
        }

        /// <summary>
        /// Returns everything after the first '#'. With "Save changes?#Confirm", Remove(0, 14)
        /// leaves "Confirm". A text without '#' returns null.
        /// </summary>
        public string GetConfirmationTitle(int u_inConfirmationNr)
        {
            LoadResources();
            if(IntPtr.Zero == m_hConfirmationTxtModule)
                return null;

            StringBuilder strBuffer = new StringBuilder(512);

            if(0 == WIN32ResourceAPI.LoadString(m_hConfirmationTxtModule, u_inConfirmationNr, strBuffer, strBuffer.Capacity))
                return null;

            int inPound = strBuffer.ToString().IndexOf('#');
            if(inPound != -1)
                return (strBuffer.ToString()).Remove(0, inPound + 1);
            return null;
        }

        /// <summary>
        /// Same lookup against QuestionTxt. The result may contain printf-style placeholders, which
        /// ShowQuestionDialogEx converts.
        /// </summary>
        public string GetQuestionText(int u_inQuestionNr)
        {
            LoadResources();
            if(IntPtr.Zero == m_hQestionTxtModule)
                return null;

            StringBuilder strBuffer = new StringBuilder(512);

            if(0 == WIN32ResourceAPI.LoadString(m_hQestionTxtModule, u_inQuestionNr, strBuffer, strBuffer.Capacity))
                return null;

            return strBuffer.ToString();
        }

        /// <summary>
        /// Runs at most once per instance because of the flag, so later lookups reuse the stored
        /// handles whether or not the DLLs loaded.
        /// </summary>
        void LoadResources()
        {
            if(m_boRCResourcesLoaded == false)
            {
                // CodeBase is a file URI. Its directory part is turned back into a Uri so that
                // LocalPath yields an ordinary local directory path for the DLL names to be
                // combined with.
                Uri uriBasePath = new Uri(Path.GetDirectoryName(Assembly.GetExecutingAssembly().GetName().CodeBase));
                string strErrorTxtDllPath = Path.Combine(uriBasePath.LocalPath, "ErrorTxt.dll");
                // The "\\?\" prefix gives Win32 an extended-length path, which lifts the usual
                // path-length limit and skips path normalization. It therefore requires the
                // combined path to be absolute.
                strErrorTxtDllPath = strErrorTxtDllPath.Insert(0, @"\\?\");
                string strWarningTxtDllPath = Path.Combine(uriBasePath.LocalPath, "WarningTxt.dll");
                strWarningTxtDllPath = strWarningTxtDllPath.Insert(0, @"\\?\");
                string strSingleTxtDllPath = Path.Combine(uriBasePath.LocalPath, "SingleTxt.dll");
                strSingleTxtDllPath = strSingleTxtDllPath.Insert(0, @"\\?\");
                string strInfoDllPath = Path.Combine(uriBasePath.LocalPath, "InfoTxt.dll");
                strInfoDllPath = strInfoDllPath.Insert(0, @"\\?\");
                string strConfirmationDllPath = Path.Combine(uriBasePath.LocalPath, "ConfirmationTxt.dll");
                strConfirmationDllPath = strConfirmationDllPath.Insert(0, @"\\?\");
                string strQestionDllPath = Path.Combine(uriBasePath.LocalPath, "QuestionTxt.dll");
                strQestionDllPath = strQestionDllPath.Insert(0, @"\\?\");

                // LOAD_LIBRARY_AS_DATAFILE maps the DLL as a data file. Only its string
                // resources are read and none of its code runs.
                m_hErrorTxtModule = WIN32ResourceAPI.LoadLibraryEx(strErrorTxtDllPath, IntPtr.Zero, WIN32ResourceAPI.LOAD_LIBRARY_AS_DATAFILE);
                m_hWarningTxtModule = WIN32ResourceAPI.LoadLibraryEx(strWarningTxtDllPath, IntPtr.Zero, WIN32ResourceAPI.LOAD_LIBRARY_AS_DATAFILE);
                m_hSingleTxtModule = WIN32ResourceAPI.LoadLibraryEx(strSingleTxtDllPath, IntPtr.Zero, WIN32ResourceAPI.LOAD_LIBRARY_AS_DATAFILE);
                m_hInfoTxtModule = WIN32ResourceAPI.LoadLibraryEx(strInfoDllPath, IntPtr.Zero, WIN32ResourceAPI.LOAD_LIBRARY_AS_DATAFILE);
                m_hConfirmationTxtModule = WIN32ResourceAPI.LoadLibraryEx(strConfirmationDllPath, IntPtr.Zero, WIN32ResourceAPI.LOAD_LIBRARY_AS_DATAFILE);
                m_hQestionTxtModule = WIN32ResourceAPI.LoadLibraryEx(strQestionDllPath, IntPtr.Zero, WIN32ResourceAPI.LOAD_LIBRARY_AS_DATAFILE);
                // Set only after all six load attempts, each of which leaves its handle at zero if
                // it failed.
                m_boRCResourcesLoaded = true;
            }
        }
        #endregion // local helpers
        #endregion // Methods

    }
}
