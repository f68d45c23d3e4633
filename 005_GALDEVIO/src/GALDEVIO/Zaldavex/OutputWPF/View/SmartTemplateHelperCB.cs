/*
 * Callback interface with three notifications, each passing an arranger index and an untyped
 * object value for a changed stretch mode, preview size or fixed file.
 */
namespace GALDEVIO.Zaldavex.OutputWPF.View
{
  public interface SmartTemplateHelperCB
  {
    void StretchModeChanged(uint u_uiArrangerIndex, object u_Var);
    void PreviewSizeChanged(uint u_uiArrangerIndex, object u_Var);
    void FixedFileChanged(uint u_uiArrangerIndex, object u_Var);

  } //interface SmartTemplateHelperCB


} //namespace SPA.Arion.OutputWPF.View
