namespace GALDEVIO.Zaldavex.OutputWPF.ViewModel
{
  public enum EPageSequenceType
  {
    /// <summary>
    /// Values are implicit, from 0 to 2.
    /// </summary>
    First,  
    Middle,
    Last
  } // enum EPageSequenceType


} //namespace SPA.Arion.OutputWPF.ViewModel
