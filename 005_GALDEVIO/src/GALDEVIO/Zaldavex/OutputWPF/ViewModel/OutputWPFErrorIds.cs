namespace GALDEVIO.Zaldavex.OutputWPF.ViewModel
{
    /// <summary>
    /// Error numbers of OutputWPF's own exceptions: class (base number), function and exception.
    /// </summary>
    public enum EZaldavexClasses
    {
        GALDEVIO_Zaldavex_OutputWPF_ViewModel_GUIConverter = 21000,
    }

    public enum EFktNrOutputWPF
    {
        SwitchSensorLEDStatusConverter = 1,
    }

    public enum EOutputWPFExcept
    {
        WrongLampCount = 1,
    }
}
