/*
 * Builds and reads exceptions whose message is a semicolon-separated record: "SPA:" with the error
 * number, the source location from the stack trace, int.MaxValue, a status or HRESULT field, then
 * optional fields such as "LI:" text or "AI:" numbers. Every CreateException overload ends in the
 * integer one, which formats the record. ExceptionToSPAException maps ordinary .NET exceptions
 * onto fixed numbers and keeps their message as LI text. GetSPAException and IsSPAException read
 * the number back from the message text, never from the type. The last three methods pack such
 * numbers into and out of a 32-bit HRESULT.
 */
using System;
using System.Runtime.InteropServices;
using System.Diagnostics;
using System.Collections.Generic;
using System.IO;

namespace GALDEVIO.Zaldavex.BasicCLRLib
{
    public static class ZaldavexExceptions
    {
        /// <summary>
        /// Frame offset 1 skips this method, so the first stack line names its caller; the
        /// overloads and converters below pass 2 to skip themselves as well. Only that first line
        /// of the trace is kept, and the true argument asks for file and line information.
        /// </summary>
        public static Exception CreateException(int u_inError, int u_inHRESULT = 0, int u_inFrameOffset = 1)
        {
            return new Exception(string.Format("SPA:{0};{1};{2};{3};", u_inError, 
                new StackTrace(u_inFrameOffset, true).ToString().Split('\n')[0], int.MaxValue, u_inHRESULT));
        }

        /// <summary>
        /// Base of the errors shown with a display error; cuiARIONERROR_BITREPORT_NOFIL on it is
        /// the missing-file error 4165.
        /// </summary>
        public const int cinSPADisplayErrorBase = 0;
        public const uint cuiARIONERROR_BITREPORT_NOFIL = 4165;

        /// <summary>
        /// Values of these enums can be passed as TBase to the generic CreateException, which adds
        /// their numeric value to u_inError.
        /// </summary>
        public enum EArionMiscException
        {
            AMISCE_PARAMETERERROR = 6,
        }

        public enum EParameterHResult
        {
            APARAME_POINTER = 7,
        }

        /// <summary>
        /// Forms with a module, entry point or component first: the error number is that value
        /// plus u_inError, the third value goes into the status field. The location is the
        /// caller's.
        /// </summary>
        public static Exception CreateException<TBase>(TBase u_eBase, int u_inError = 0, int eParamIndexToComplete = 0)
            where TBase : struct, IConvertible
        {
            // The enum goes through ToInt64 and is cut to int; for example AMISCE_PARAMETERERROR
            // (6) with u_inError 2 gives error number 8.
            return CreateException((int)u_eBase.ToInt64(null) + u_inError, eParamIndexToComplete, 2);
        }

        public static Exception CreateException<TBase>(TBase u_eBase, uint u_uiError, uint u_uiStatus)
            where TBase : struct, IConvertible
        {
            return CreateException((int)u_eBase.ToInt64(null) + (int)u_uiError, (int)u_uiStatus, 2);
        }

        public static Exception CreateException(EErrorCode u_eErrorCode, EErrorLevel u_eErrorLevel, EErrorTaskSlot u_eErrorTaskSlot)
        {
            // Level and task slot share the fourth field through bitwise OR, so they can only be
            // told apart later if their values use different bits.
            return CreateException((int)u_eErrorCode, (int)u_eErrorLevel | (int)u_eErrorTaskSlot, 2);
        }

        public static bool IsSPAException(Exception u_xExc, int u_inZaldavexErrorNr)
        {
            int l_nError;

            if (!GetSPAException(u_xExc, out l_nError))
                return false;

            if (l_nError == u_inZaldavexErrorNr)
                return true;

            return false;
        }

        public static bool IsSPAException(Exception u_xExc, uint u_uiZaldavexErrorNr)
        {
            return IsSPAException(u_xExc, (int)u_uiZaldavexErrorNr);
        }

        /// <summary>
        /// Returns true if the parsed number equals any entry; an empty array gives false.
        /// </summary>
        public static bool IsSPAException(Exception u_xExc, int[] u_uinZaldavexErrorNr)
        {
            int l_nError;

            if (!GetSPAException(u_xExc, out l_nError))
                return false;

            foreach (int err in u_uinZaldavexErrorNr)
            {
                if (l_nError == err)
                    return true;
            }

            return false;
        }

        /// <summary>
        /// Reads the number like the two-parameter overload, then scans the fields after the first
        /// four for "AI:" entries. The list is always created, so it is empty rather than null when
        /// nothing matches or the message is not in SPA form.
        /// </summary>
        public static bool GetSPAException(Exception u_xExc, out int u_inZaldavexErrorNr, out List<int> u_InfoNumbers)
        {
            u_InfoNumbers = new List<int>();

            if (GetSPAException(u_xExc, out u_inZaldavexErrorNr))
            {
                //e.g.: "SPA:5;at SPA.Zaldavex.BasicCLRLib.ZaldavexDefaultClass.Foo() in...; 1149; 4;"
                string[] subStrings = u_xExc.Message.Split(';');

                for (int i = 4; i < subStrings.Length; i++)
                {
                    string subString = subStrings[i];

                    if (subString.StartsWith("AI:"))
                    {
                        int infoNumber;
                        // Entries whose text after "AI:" is not an integer are skipped; "AI:12"
                        // adds 12, "AI:x" adds nothing.
                        if (int.TryParse(subString.Substring(3), out infoNumber))
                            u_InfoNumbers.Add(infoNumber);
                    }
                }

                return true;
            }

            return false;
        }

        /// <summary>
        /// The check rests only on the message prefix, which is what lets the plain Exception
        /// objects built by AddLangIndepStringToException still count as SPA.
        /// </summary>
        public static bool GetSPAException(Exception u_xExc, out int u_inZaldavexErrorNr)
        {
            u_inZaldavexErrorNr = 0;
            string strException = u_xExc.Message;

            if (!strException.StartsWith("SPA:"))
                return false;

            //e.g.: "SPA:5;at SPA.Zaldavex.BasicCLRLib.ZaldavexDefaultClass.Foo() in...; 1149; 4;"

            //SPA error number
            int index = strException.IndexOf(";");
            // Because the message starts with "SPA:", a semicolon can only be found at index 4 or
            // later; -1 means there is none and false is returned. For "SPA:5;..." the text taken
            // is "5".
            if (index > 3)
            {
                string strSPAException = strException.Substring(4, index - 4);
                u_inZaldavexErrorNr = Convert.ToInt32(strSPAException);
                return true;
            }

            return false;
        }

        /// <summary>
        /// A message already in SPA form passes through unchanged, so converting twice keeps the
        /// first record. The type checks below run in order and the first match decides the number.
        /// </summary>
        public static Exception ExceptionToSPAException(Exception u_xExc)
        {
            if (u_xExc.Message.StartsWith("SPA:"))
            {
                return u_xExc;
            }

            //COMException ------ ErrCode: 03;
            if (u_xExc is COMException)
                return ZaldavexExceptions.CreateException(3, ((COMException)u_xExc).ErrorCode, 2);

            //NotImplementedException ------ ErrCode: 08;
            if (u_xExc is NotImplementedException)
            {
                // Offset 2 skips CreateException and this method, so the location names whoever
                // asked for the conversion. The original message becomes the LI field, whereas the
                // COMException branch above keeps no message and puts its ErrorCode in the fourth
                // field.
                Exception exc = CreateException(8, 0, 2);
                if (!String.IsNullOrEmpty(u_xExc.Message))
                    AddLangIndepStringToException(ref exc, u_xExc.Message);

                return exc;
            }

            //Invalid Args ------ ErrCode: 06;
            if (u_xExc is ArgumentNullException || u_xExc is ArgumentException || u_xExc is ArgumentOutOfRangeException)
            {
                // ArgumentNullException and ArgumentOutOfRangeException also reach this branch;
                // the number comes from Errors.ERR_BAD_PARAMETER rather than a literal.
                Exception exc = CreateException((int)Errors.ERR_BAD_PARAMETER, 0, 2);
                if (!String.IsNullOrEmpty(u_xExc.Message))
                    AddLangIndepStringToException(ref exc, u_xExc.Message);

                return exc;
            }

            //Invalid Ref ------ ErrCode: 07;
            if (u_xExc is NullReferenceException)
            {
                Exception exc = CreateException(7, 0, 2);
                if (!String.IsNullOrEmpty(u_xExc.Message))
                    AddLangIndepStringToException(ref exc, u_xExc.Message);

                return exc;
            }

            //Out of Memory Exception ------ ErrCode: 01;
            if (u_xExc is OutOfMemoryException)
            {
                Exception exc = CreateException(1, 0, 2);
                if (!String.IsNullOrEmpty(u_xExc.Message))
                    AddLangIndepStringToException(ref exc, u_xExc.Message);

                return exc;
            }

            //File Not Found/ Path not Found ------ ErrCode: 4165;
            if (u_xExc is FileNotFoundException || u_xExc is DirectoryNotFoundException)
            {
                Exception exc = CreateException((int)cuiARIONERROR_BITREPORT_NOFIL, 0, 2);
                if (!String.IsNullOrEmpty(u_xExc.Message))
                    AddLangIndepStringToException(ref exc, u_xExc.Message);

                return exc;
            }

            //FAIL ------ ErrCode: 03;
            Exception fail_exc = CreateException(3, 0, 2);
            // Any type not matched above falls through to number 3, the same number a COMException
            // gets, but with 0 in the fourth field.
            if (!String.IsNullOrEmpty(u_xExc.Message))
                AddLangIndepStringToException(ref fail_exc, u_xExc.Message);

            return fail_exc;
        }

        /// <summary>
        /// Throws on every call: the input itself if its message is already in SPA form, otherwise
        /// a new Exception that keeps neither the original type nor its stack.
        /// </summary>
        public static void ThrowExceptionAsSPAException(Exception u_xException)
        {
            throw ZaldavexExceptions.ExceptionToSPAException(u_xException);
        }

        /// <summary>
        /// Replaces the caller's variable with a new plain Exception whose message has a single LI
        /// field, placed last. A non-SPA input is converted first, which adds an LI field of its
        /// own that the removal step below then drops.
        /// </summary>
        public static void AddLangIndepStringToException(ref Exception u_xException, string u_strLangIndepString)
        {
            if (!u_xException.Message.StartsWith("SPA:"))
                u_xException = ZaldavexExceptions.ExceptionToSPAException(u_xException);

            string strException = u_xException.Message;

            //delete an old existing string
            int index = strException.IndexOf(";LI:"); //semicolon before because someone may defice his own error information by the key :LI
            if (index >= 0)
            {
                // Searching from index + 1 starts on the 'L', so the match is the semicolon
                // closing the LI field. For "SPA:8;x;2147483647;0;LI:old;" the Remove drops
                // "LI:old;" and keeps the semicolon before it; with no closing semicolon
                // everything after that one is cut. Fields that followed the old LI stay, and the
                // new one goes after them.
                int indexOfSemicolon = strException.IndexOf(';', index + 1);

                if (indexOfSemicolon > index + 1)
                    strException = strException.Remove(index + 1, indexOfSemicolon - index);
                else
                    strException = strException.Remove(index + 1);
            }

            strException += String.Format("LI:{0};", u_strLangIndepString);
            u_xException = new Exception(strException);
        }

        /// <summary>
        /// Keeps only the low 16 bits of the number under the fixed high word 0xA000: 4165 (0x1045)
        /// gives 0xA0001045, while 70000 comes back from ARIONERROR_FROM_HRESULT as 4464.
        /// </summary>
        public static UInt32 HRESULT_FROM_ARIONERROR(int u_inZaldavexError)
        {
            return 0xA0000000u | ((UInt16)u_inZaldavexError);
        }

        public static Int32 ARIONERROR_FROM_HRESULT(UInt32 u_hr)
        {
            return (Int32)(u_hr & 0x0000FFFF);
        }

        public static bool IS_HRESULT_FROM_ARIONERROR(UInt32 u_hr)
        {
            // The whole high word is compared, so any other bit set in the upper 16 makes the
            // result false.
            return ((u_hr & 0xFFFF0000) == 0xA0000000u);
        }
    }
}
