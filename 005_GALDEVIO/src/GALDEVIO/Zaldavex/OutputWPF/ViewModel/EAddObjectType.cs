/*
 * Three kinds of added object, file, text and mark, valued 0 to 2.
 */
namespace GALDEVIO.Zaldavex.OutputWPF.ViewModel
{
  public enum EAddObjectType 
  { 
    AddObjectType_File = 0,
    AddObjectType_Text = 1,
    AddObjectType_Mark = 2
  } //enum EAddObjectType


} //namespace SPA.Arion.OutputWPF.ViewModel
