/*
 * Holds one drive error or warning entry for display: a timestamp text built from a day count and
 * a millisecond offset, plus the message text. The numeric inputs are kept only as that formatted
 * text. Entries can be copied and compared field by field, and two entries match only when both
 * texts are equal.
 */
using System;
using GALDEVIO.Zaldavex.BasicCLRLib;

namespace LORVEVIK.CAMServiceToolWPF
{
    //====================================================
    public class SinamicsErrorWarningListItem : ViewModelBase
    //====================================================
    {
        //------------------------------------------------------------------------
        public SinamicsErrorWarningListItem() { }
        //------------------------------------------------------------------------

        //------------------------------------------------------------------------
        public SinamicsErrorWarningListItem(UInt32 u_uiDays, UInt32 u_uiMilliseconds, String u_strMessage)
        //------------------------------------------------------------------------
        {
            // Splits the millisecond count into hours, minutes, seconds and a remainder by integer
            // division, subtracting each part before the next step. For 3723456 ms, 1 hour leaves
            // 123456, 2 minutes leave 3456, and 3 seconds leave 456. With 0 days the text is
            // "000:01:02:03.456".
            UInt32 uiHours = u_uiMilliseconds / (1000 * 3600);
            u_uiMilliseconds -= (uiHours * 1000 * 3600);

            // Hours are not capped at 23. An input of 86400000 ms or more gives 24 or more hours,
            // which print with as many digits as needed instead of rolling over into days.
            UInt32 uiMinutes = u_uiMilliseconds / (1000 * 60);
            u_uiMilliseconds -= (uiMinutes * 1000 * 60);

            UInt32 uiSeconds = u_uiMilliseconds / 1000;
            u_uiMilliseconds -= (uiSeconds * 1000);

            // Milliseconds always print as 3 digits: 5 gives "005" and 456 gives "456". Days above
            // 999 print with more digits.
            DateTimeString = String.Format("{0:000}:{1:00}:{2:00}:{3:00}.{4:000}", u_uiDays, uiHours, uiMinutes, uiSeconds, u_uiMilliseconds);

            Message = u_strMessage;
        }

        //------------------------------------------------------------------------
        public SinamicsErrorWarningListItem(SinamicsErrorWarningListItem u_Other)
        //------------------------------------------------------------------------
        {
            // Only the two text properties are copied. The copy therefore counts as equal to the
            // original under EqualsTo.
            DateTimeString = u_Other.DateTimeString;
            Message = u_Other.Message;
        }

        //------------------------------------------------------------------------
        public Boolean EqualsTo(SinamicsErrorWarningListItem u_Other)
        //------------------------------------------------------------------------
        {
            // String inequality here is ordinal and case-sensitive. Entries built from the same
            // days, milliseconds and message always match.
            if (DateTimeString != u_Other.DateTimeString)
                return false;
            if (Message != u_Other.Message)
                return false;

            return true;
        }

        //------------------------------------------------------------------------
        public String DateTimeString { get; set; }
        //------------------------------------------------------------------------

        //------------------------------------------------------------------------
        public String Message { get; set; }
        //------------------------------------------------------------------------

        //------------------------------------------------------------------------
        protected override void DisposeManagedResources()
        //------------------------------------------------------------------------
        {
        }

        //------------------------------------------------------------------------
        protected override void DisposeUnmanagedResources()
        //------------------------------------------------------------------------
        {
        }
    }


}
