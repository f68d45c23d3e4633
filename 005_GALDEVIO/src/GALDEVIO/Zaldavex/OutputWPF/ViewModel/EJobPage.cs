/*
 * Job page indexes 0 to 3, with JobPage_None as -1 for no page.
 */
namespace GALDEVIO.Zaldavex.OutputWPF.ViewModel
{
  public enum EJobPage
  { 
    JobPage_None = -1,
    JobPage_PrintingForm = 0,
    JobPage_Layout = 1,
    JobPage_SelectFiles = 2,
    JobPage_Specials = 3,
  } //enum EJobPage


} //namespace SPA.Arion.OutputWPF.ViewModel
