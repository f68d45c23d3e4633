using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

// TextMgrLib types that the code uses and no first-commit file declares, written from their callers.
namespace TextMgrLib
{
    /// <summary>
    /// Numbers of the single texts of the text manager (GetString). Only the members the code names.
    /// </summary>
    public enum ETextNr
    {
        TextNr_Add,
        TextNr_Advanced,
        TextNr_Any,
        TextNr_AutoNoneNormal,
        TextNr_Box,
        TextNr_Center,
        TextNr_Circle,
        TextNr_Confirmation,
        TextNr_CreateNewPassword,
        TextNr_EditValues,
        TextNr_Error,
        TextNr_FileOnly,
        TextNr_Folder,
        TextNr_ForgotPassword,
        TextNr_GravurePrinting,
        TextNr_Half,
        TextNr_High,
        TextNr_IdealRange,
        TextNr_IllegalFileName,
        TextNr_Information,
        TextNr_InvalidFileOrFileFormat,
        TextNr_KB,
        TextNr_LeftBottom,
        TextNr_LeftTop,
        TextNr_Low,
        TextNr_LyrPositionObjScreenNrChanged,
        TextNr_LyrPositionObjScreenNrChangedForSmart,
        TextNr_Modify,
        TextNr_Name,
        TextNr_NetworkDrive,
        TextNr_NewPassword,
        TextNr_None,
        TextNr_Normal,
        TextNr_NullPointer,
        TextNr_OldPassword,
        TextNr_OpenFile,
        TextNr_PasswordEmpty,
        TextNr_PasswordNotIdent,
        TextNr_Question,
        TextNr_RasterCorr_None,
        TextNr_RasterCorr_Raster,
        TextNr_RasterCorr_Uncorrected,
        TextNr_RasterMode_Chessboard,
        TextNr_RasterMode_Circle,
        TextNr_RasterMode_ClearDots,
        TextNr_RasterMode_CrossSym,
        TextNr_RasterMode_Crossline,
        TextNr_RasterMode_EqualCircle,
        TextNr_RasterMode_EqualLine,
        TextNr_RasterMode_Hex,
        TextNr_RasterMode_HexagonRound,
        TextNr_RasterMode_OrderedRandom,
        TextNr_RasterMode_Random,
        TextNr_RasterMode_RoundChess,
        TextNr_RasterMode_TwoLevel,
        TextNr_RasterMode_UserDef,
        TextNr_ReliefPrinting,
        TextNr_Remove,
        TextNr_RepeatNewPassword,
        TextNr_ResetToDefaults,
        TextNr_RightBottom,
        TextNr_RightTop,
        TextNr_SaveFile,
        TextNr_ScreenPrinting,
        TextNr_SelectAnotherFile,
        TextNr_SensorCurve,
        TextNr_Warning,
        TextNr_mm,
        eDevice,
        eLabeler,
    }

    /// <summary>
    /// Numbers of the confirmation texts (SetConfirmationDialog).
    /// </summary>
    public enum EConfirmationNr
    {
    }

    /// <summary>
    /// Button modes of the text manager's dialogs, valued as the Win32 MB_ flags.
    /// </summary>
    public enum EBoxType
    {
        BoxType_OkOnly = 0,
        BoxType_YesNo = 4,
    }

    /// <summary>
    /// Results of the text manager's dialogs (GetResult), valued as the Win32 ID results.
    /// </summary>
    public enum EResult
    {
        Result_Yes = 6,
    }

    /// <summary>
    /// The OLE error object (stdole IErrorInfo) as the text manager's library imports it.
    /// </summary>
    [ComImport, Guid("1CF2B120-547D-101B-8E65-08002B2BA09C")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IErrorInfo
    {
        [MethodImpl(MethodImplOptions.InternalCall)]
        void GetGUID(out System.Guid u_pGUID);

        [MethodImpl(MethodImplOptions.InternalCall)]
        void GetSource([MarshalAs(UnmanagedType.BStr)] out string u_pbstrSource);

        [MethodImpl(MethodImplOptions.InternalCall)]
        void GetDescription([MarshalAs(UnmanagedType.BStr)] out string u_pbstrDescription);
    }

    /// <summary>
    /// Called while a message box waits (ShowMessageWithIdleObject).
    /// </summary>
    [ComImport, Guid("EDC577E0-26E2-4816-AD22-39FB4FBA5BD8")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IIdleObject
    {
        [MethodImpl(MethodImplOptions.InternalCall)]
        void OnIdle();
    }

    /// <summary>
    /// Buttons of the text manager's task dialogs, valued as the Win32 TDCBF_ flags.
    /// </summary>
    public enum ETaskDialogButtons
    {
        TDCBF_YES_BUTTON = 0x2,
    }

    public enum ETaskDialogCommonButtonFlags
    {
        TDCBF_YES_BUTTON = 0x2,
        TDCBF_NO_BUTTON = 0x4,
    }

    /// <summary>
    /// Results of the task dialogs, valued as the Win32 ID results.
    /// </summary>
    public enum ETaskDialogResultEnum
    {
        TDR_NO = 7,
    }
}
