/*
 * Gives static access to a COM text manager for showing dialogs and looking up texts by number.
 * Every non-generic method uses one pattern: ArionGlobals.DllGetTextMgr fills a local interface
 * pointer, a COMPtrReleaser with count 2 wraps it, one ITextManager call is made inside the using
 * block, and leaving the block calls ReleaseComObject twice on that wrapper. No pointer is kept
 * between calls, so each call fetches the manager again. The generic overloads only turn their
 * enum argument into an integer and forward it to the integer overload.
 */
using System;
using TextMgrLib;

namespace GALDEVIO.Zaldavex.BasicCLRLib
{
    public static class ZaldavexTextMgr
    {
        /// <summary>
        /// Button modes of the question dialog, valued as MessageBoxButton.
        /// </summary>
        public enum EDialogButtons
        {
            /// <summary>
            /// Default button mode of ShowQuestionDialog.
            /// </summary>
            DB_YESNO = 4,
        }

        /// <summary>
        /// Results GetResult returns, valued as MessageBoxResult.
        /// </summary>
        public enum EDialogResult
        {
            DR_YES = 6,
        }

        public static void ShowErrorDlg(Exception u_xExc)
        {
            // Any exception is first put into SPA form, so the text manager always receives a
            // message starting with "SPA:"; one already in that form is passed on unchanged.
            Exception xSPAException = ZaldavexExceptions.ExceptionToSPAException(u_xExc);

            TextMgrLib.ITextManager i_pTextMgr = null;
            // If the pointer stays null, COMPtrReleaser stores nothing and the call on i_pTextMgr
            // below throws NullReferenceException.
            ArionGlobals.DllGetTextMgr(ref i_pTextMgr, false);
            // The call below goes through i_pTextMgr directly, not Ptr; the releaser only ties the
            // two ReleaseComObject calls to the end of the block, which also runs when the call
            // throws.
            using(var xHelper = new COMPtrReleaser<TextMgrLib.ITextManager>(i_pTextMgr, 2))
            {
                i_pTextMgr.SetErrorDialogSPAString(xSPAException.Message);
            }
        }

        public static void ShowTaskDialogOnlyOK(string u_strTitle, string u_strMainInstruction, string u_strContent, Int32 u_inIcon)
        {
            TextMgrLib.ITextManager i_pTextMgr = null;
            ArionGlobals.DllGetTextMgr(ref i_pTextMgr, false);
            using(var xHelper = new COMPtrReleaser<TextMgrLib.ITextManager>(i_pTextMgr, 2))
            {
                i_pTextMgr.SetTaskDialogOnlyOK(u_strTitle, u_strMainInstruction, u_strContent, u_inIcon);
            }
        }

        public static void ShowCustomDialog(string u_strTitle, String u_strMainInstruction, Int32 u_inIcon)
        {
            TextMgrLib.ITextManager i_pTextMgr = null;
            ArionGlobals.DllGetTextMgr(ref i_pTextMgr, false);
            using(var xHelper = new COMPtrReleaser<TextMgrLib.ITextManager>(i_pTextMgr, 2))
            {
                // Unlike SetTaskDialogOnlyOK, which takes the icon as Int32, this call takes it as
                // uint.
                i_pTextMgr.SetCustomDialog(u_strTitle, u_strMainInstruction, (uint)u_inIcon);
            }
        }

        public static void ShowCustomDialog<TIcon>(string u_strTitle, String u_strMainInstruction, TIcon u_eIcon)
            where TIcon : struct, IConvertible
        {
            // The Int32 argument binds to the non-generic overload above, which C# prefers over
            // this generic method instantiated with int, so the call forwards instead of
            // recursing.
            ShowCustomDialog(u_strTitle, u_strMainInstruction, (Int32)u_eIcon.ToInt64(null));
        }

        public static void ShowCustomDialogEx(string u_strTitle, string u_strMainInstruction, Int32 u_inIcon, uint u_uiNrOfButtons, Int32[] u_pinButtonLabelTextNrs)
        {
            TextMgrLib.ITextManager i_pTextMgr = null;
            ArionGlobals.DllGetTextMgr(ref i_pTextMgr, false);
            using(var xHelper = new COMPtrReleaser<TextMgrLib.ITextManager>(i_pTextMgr, 2))
            {
                // The button count is passed as given and is not checked against the length of the
                // label array here.
                i_pTextMgr.SetCustomDialogExSafe(u_strTitle, u_strMainInstruction, (uint)u_inIcon, u_uiNrOfButtons, u_pinButtonLabelTextNrs);
            }
        }

        public static void ShowInfoDialog(TextMgrLib.EInfoNr u_eInfoTxt)
        {
            TextMgrLib.ITextManager i_pTextMgr = null;
            ArionGlobals.DllGetTextMgr(ref i_pTextMgr, false);
            using(var xHelper = new COMPtrReleaser<TextMgrLib.ITextManager>(i_pTextMgr, 2))
            {
               i_pTextMgr.SetInfoDialog(u_eInfoTxt);
            }
        }

        public static void ShowWarningDialog(TextMgrLib.EWarningNr u_eWarningTxt)
        {
            TextMgrLib.ITextManager i_pTextMgr = null;
            ArionGlobals.DllGetTextMgr(ref i_pTextMgr, false);
            using(var xHelper = new COMPtrReleaser<TextMgrLib.ITextManager>(i_pTextMgr, 2))
            {
                i_pTextMgr.SetWarningDialog(u_eWarningTxt);
            }
        }

        /// <summary>
        /// The Int32 mode is cast to UInt32 for the COM call; the default DB_YESNO arrives there as
        /// 4.
        /// </summary>
        public static void ShowQuestionDialog(TextMgrLib.EQuestionNr u_eQuestionTxt, Int32 u_eButtonMode = (int)EDialogButtons.DB_YESNO)
        {
            TextMgrLib.ITextManager i_pTextMgr = null;
            ArionGlobals.DllGetTextMgr(ref i_pTextMgr, false);
            using(var xHelper = new COMPtrReleaser<TextMgrLib.ITextManager>(i_pTextMgr, 2))
            {
                i_pTextMgr.SetQuestionDialog(u_eQuestionTxt, (UInt32)u_eButtonMode);
            }
        }

        /// <summary>
        /// Button modes given as an enum (EBoxType, MessageBoxButton, EDialogButtons) or as uint
        /// are passed on by their number.
        /// </summary>
        public static void ShowQuestionDialog<TButtons>(TextMgrLib.EQuestionNr u_eQuestionTxt, TButtons u_eButtonMode)
            where TButtons : struct, IConvertible
        {
            // Binds to the Int32 overload above, not back to this one; EDialogButtons.DB_YESNO
            // passes 4.
            ShowQuestionDialog(u_eQuestionTxt, (Int32)u_eButtonMode.ToInt64(null));
        }

        public static void ShowQuestionDialogEx<TButtons>(TextMgrLib.EQuestionNr u_eQuestionTxt, string u_strLangIndepString, TButtons u_eButtonMode)
            where TButtons : struct, IConvertible
        {
            // With an Int32 argument C# picks the non-generic ShowQuestionDialogEx below over this
            // generic method, so this forwards rather than recursing.
            ShowQuestionDialogEx(u_eQuestionTxt, u_strLangIndepString, (Int32)u_eButtonMode.ToInt64(null));
        }

        /// <summary>
        /// Like ShowQuestionDialog, but also hands the text manager a language-independent string
        /// together with the question number.
        /// </summary>
        public static void ShowQuestionDialogEx(TextMgrLib.EQuestionNr u_eQuestionTxt, string u_strLangIndepString, Int32 u_eButtonMode)
        {
            TextMgrLib.ITextManager i_pTextMgr = null;
            ArionGlobals.DllGetTextMgr(ref i_pTextMgr, false);
            using(var xHelper = new COMPtrReleaser<TextMgrLib.ITextManager>(i_pTextMgr, 2))
            {
                i_pTextMgr.SetQuestionDialogEx(u_eQuestionTxt, u_strLangIndepString, (UInt32)u_eButtonMode);
            }
        }

        public static void ShowConfirmationDialog(TextMgrLib.EConfirmationNr u_eConfirmationTxt)
        {
            TextMgrLib.ITextManager i_pTextMgr = null;
            ArionGlobals.DllGetTextMgr(ref i_pTextMgr, false);
            using(var xHelper = new COMPtrReleaser<TextMgrLib.ITextManager>(i_pTextMgr, 2))
            {
                i_pTextMgr.SetConfirmationDialog(u_eConfirmationTxt);
            }
        }

        public static Int32 GetResult()
        {
            // The -1 only seeds the variable; when the COM call returns, its out parameter holds
            // the value that is returned.
            int i_inResult = -1;

            TextMgrLib.ITextManager i_pTextMgr = null;
            ArionGlobals.DllGetTextMgr(ref i_pTextMgr, false);
            using(var xHelper = new COMPtrReleaser<TextMgrLib.ITextManager>(i_pTextMgr, 2))
            {
                i_pTextMgr.GetResult(out i_inResult);
            }

            return i_inResult;
        }

        public static String GetSingleText(TextMgrLib.ETextNr u_eTxtNr)
        {
            // Each getter returns the string that the text manager writes to the out parameter,
            // read after the using block has released the manager.
            string i_strText = null;
            TextMgrLib.ITextManager i_pTextMgr = null;
            ArionGlobals.DllGetTextMgr(ref i_pTextMgr, false);
            using(var xHelper = new COMPtrReleaser<TextMgrLib.ITextManager>(i_pTextMgr, 2))
            {
                i_pTextMgr.GetString(u_eTxtNr, out i_strText);
            }
            return i_strText;
        }

        public static String GetWarningText(TextMgrLib.EWarningNr u_eWarningNr)
        {
            string i_strText = null;
            TextMgrLib.ITextManager i_pTextMgr = null;
            ArionGlobals.DllGetTextMgr(ref i_pTextMgr, false);
            using(var xHelper = new COMPtrReleaser<TextMgrLib.ITextManager>(i_pTextMgr, 2))
            {
                // The enum is cast to int because GetWarningText takes a plain number, unlike
                // GetString and GetQuestionText, which take the enum.
                i_pTextMgr.GetWarningText((int)u_eWarningNr, out i_strText);
            }
            return i_strText;
        }

        public static String GetInfoText(TextMgrLib.EInfoNr u_eInfoNr)
        {
            string i_strText = null;
            TextMgrLib.ITextManager i_pTextMgr = null;
            ArionGlobals.DllGetTextMgr(ref i_pTextMgr, false);
            using(var xHelper = new COMPtrReleaser<TextMgrLib.ITextManager>(i_pTextMgr, 2))
            {
                i_pTextMgr.GetInfoText((int)u_eInfoNr, out i_strText);
            }
            return i_strText;
        }

        public static String GetErrorText(Int32 u_inErrorNr)
        {
            string i_strText = null;
            TextMgrLib.ITextManager i_pTextMgr = null;
            ArionGlobals.DllGetTextMgr(ref i_pTextMgr, false);
            using(var xHelper = new COMPtrReleaser<TextMgrLib.ITextManager>(i_pTextMgr, 2))
            {
                i_pTextMgr.GetErrorText(u_inErrorNr, out i_strText);
            }
            return i_strText;
        }

        public static String GetErrorInfoText(Int32 u_inErrorInfoNr)
        {
            string i_strText = null;
            TextMgrLib.ITextManager i_pTextMgr = null;
            ArionGlobals.DllGetTextMgr(ref i_pTextMgr, false);
            using(var xHelper = new COMPtrReleaser<TextMgrLib.ITextManager>(i_pTextMgr, 2))
            {
                // Calls the same GetInfoText method as GetInfoText above, with a raw number in
                // place of an EInfoNr.
                i_pTextMgr.GetInfoText(u_inErrorInfoNr, out i_strText);
            }
            return i_strText;
        }

        public static String GetQuestionText(TextMgrLib.EQuestionNr u_eQuestionNr)
        {
            string i_strText = null;
            TextMgrLib.ITextManager i_pTextMgr = null;
            ArionGlobals.DllGetTextMgr(ref i_pTextMgr, false);
            using(var xHelper = new COMPtrReleaser<TextMgrLib.ITextManager>(i_pTextMgr, 2))
            {
                i_pTextMgr.GetQuestionText(u_eQuestionNr, out i_strText);
            }
            return i_strText;
        }
    }
}
