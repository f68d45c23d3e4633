namespace GALDEVIO.Zaldavex.BasicCLRLib
{
    /// <summary>
    /// Error numbers of the SPA error text: ERR_BAD_PARAMETER is the number
    /// ZaldavexExceptions.ExceptionToSPAException gives to invalid arguments.
    /// </summary>
    public enum Errors
    {
        ERR_BAD_PARAMETER = 6,
    }

    /// <summary>
    /// Error classes, passed where CreateException takes the HRESULT.
    /// </summary>
    public enum eAppErrors
    {
        ERRCL_BASE = 0,
    }

    /// <summary>
    /// Module numbers the native logger (DllLogMsg) writes with each line.
    /// </summary>
    public enum Modules
    {
        MODULE_BASE = 0,
        MODULE_NIOS = 1,
    }

    /// <summary>
    /// Error module of ZaldavexExceptions.CreateException(EArionErrorModule, reason).
    /// </summary>
    public enum EArionErrorModule
    {
        Program = 0,
    }

    /// <summary>
    /// HRESULT-style error of ZaldavexExceptions.CreateException(HLORDERROR, ...).
    /// </summary>
    public enum HLORDERROR
    {
        E_POINTER = unchecked((int)0x80004003),
    }

    public enum ProgramExceptionReason
    {
        WrongDataType_1 = 6,
    }

    public enum EZaldavexExceptionLib
    {
        Zaldavex_Exception_Lib_Invalid_Parameter = 6,
    }

    /// <summary>
    /// How the error of an exception is shown; MB_BUTTON_OK only offers OK.
    /// </summary>
    public enum EExceptionType
    {
        MB_BUTTON_OK = 0,
    }

    public enum EErrorCode
    {
        ErrorCode_CodeLogic = 3,
    }

    /// <summary>
    /// Level and task slot share the status field of the error text: level in bits 4-7, slot in
    /// bits 0-3.
    /// </summary>
    public enum EErrorLevel
    {
        ErrorLevel_HardError = 0x10,
    }

    public enum EErrorTaskSlot
    {
        ErrorTaskSlot_1 = 0x01,
    }
}
