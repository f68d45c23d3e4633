/*
 * Internal callback interface for a selection fetch: it is told when fetching starts, when it
 * finishes with an object index, and when the fetch rectangle changes.
 */
using System.Windows;

namespace GALDEVIO.Zaldavex.OutputWPF.View
{
  internal interface ISelectionFetchingCB
  {
    void FetchingStarted();
    void FetchingFinished(int u_inEngrObjIdx);
    void FetchRectangleUpdated(Rect u_rFetchRect);

  } //interface ISelectionFetchingCB


} //namespace SPA.Arion.OutputWPF.View
