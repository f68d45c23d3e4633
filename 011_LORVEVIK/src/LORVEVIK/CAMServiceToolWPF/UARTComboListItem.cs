namespace LORVEVIK.CAMServiceToolWPF
{
    /// <summary>
    /// One COM port of the UART list: its device name, its description (e.g. "USB Serial Port
    /// (COM3)") and the port number, -1 while it is not known.
    /// </summary>
    public class UARTComboListItem
    {
        public string Name { get; set; }
        public string Description { get; set; }
        public int COMPortNr { get; set; }
    }
}
