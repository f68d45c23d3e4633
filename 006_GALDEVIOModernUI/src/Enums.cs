using System.Runtime.InteropServices;

namespace GALDEVIO.ModernUI
{
    /// <summary>
    /// Result of a message box. ModernUIInterOp casts MessageBoxResult and MessageBoxResultEx to
    /// this type, so the values are theirs: None=0, OK=1, Cancel=2, Yes=6, No=7, then the fourth
    /// and fifth button.
    /// </summary>
    [ComVisible(true)]
    public enum EMessageBoxResult
    {
        None = 0,
        OK = 1,
        Cancel = 2,
        Yes = 6,
        No = 7,
        Button4 = 8,
        Button5 = 9
    }

    /// <summary>
    /// Buttons of a message box. ModernUIInterOp casts it to MessageBoxButton, so the values are
    /// MessageBoxButton's.
    /// </summary>
    [ComVisible(true)]
    public enum EMessageBoxButton
    {
        Ok = 0,
        OkCancel = 1,
        YesNoCancel = 3,
        YesNo = 4
    }

    /// <summary>
    /// Kind of a message box: Error, Warning and Success get the styled dialog, Information the
    /// plain one.
    /// </summary>
    [ComVisible(true)]
    public enum EMessageBoxType
    {
        Information = 0,
        Error = 1,
        Warning = 2,
        Success = 3
    }

    [ComVisible(true)]
    public enum ENullableBool
    {
        Null = 0,
        False = 1,
        True = 2
    }

    /// <summary>
    /// Result of a confirmation box; the DoNotShowAgain values tell that the user asked not to
    /// see it again.
    /// </summary>
    [ComVisible(true)]
    public enum ENullableConfirmationBool
    {
        Null = 0,
        True = 1,
        False = 2,
        TrueAndDoNotShowAgain = 3,
        FalseAndDoNotShowAgain = 4
    }
}
