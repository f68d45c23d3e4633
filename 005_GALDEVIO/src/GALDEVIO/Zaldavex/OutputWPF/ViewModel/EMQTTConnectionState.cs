namespace GALDEVIO.Zaldavex.OutputWPF.ViewModel
{
  public enum EMQTTConnectionState
  {
    /// <summary>
    /// Unknown at -1 keeps the initial state apart from every real state.
    /// </summary>
    Unknown = -1, //not to be mixed up with "Disconnecting". Only for initialization
    Disconnected = 0,
    Connected,
    Failed
  }

} //namespace SPA.Arion.OutputWPF.ViewModel
