/*
 * Focus wizard stages run 1 to 4; the type's default, 0, matches no member.
 */
namespace GALDEVIO.Zaldavex.OutputWPF.ViewModel
{
  public enum EFocusWizardStage
  {
    Stage_1 = 1,
    Stage_2 = 2,
    Stage_3 = 3,
    Stage_4= 4
  } //enum EFocusWizardStage


} //namespace SPA.Arion.OutputWPF.ViewModel
