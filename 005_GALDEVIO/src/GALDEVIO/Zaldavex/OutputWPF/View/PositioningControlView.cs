/*
 * Keeps the layout canvas's fetch rectangle in step with the fetch helper's callback, and opens or
 * closes a pie-menu popup after finding which engravable object, or which gap before one, the
 * given point falls on. OpenPopup writes that hit-test result into the ArrangerVM held as
 * DataContext. UpdateObjectOverviews pushes the measured sizes of each object's rectangle back to
 * their binding sources.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Shapes;
using GALDEVIO.Zaldavex.OutputWPF.ViewModel;
using GALDEVIO.Zaldavex.BasicCLRLib;
using GALDEVIO.Zaldavex.CAMCLRLib;

namespace GALDEVIO.Zaldavex.OutputWPF.View
{
public partial class PositioningControlView : UserControl, ISelectionFetchingCB, INotifyPropertyChanged
{
    public void FetchRectangleUpdated(Rect u_rFetchRect)
    {
        Canvas.SetLeft(Rectangle_Fetch, u_rFetchRect.X);
        Canvas.SetTop(Rectangle_Fetch, u_rFetchRect.Y);
        Rectangle_Fetch.Width = u_rFetchRect.Width;
        Rectangle_Fetch.Height = u_rFetchRect.Height;
    }

    public void OpenPopup(Point ptToOpenOnCanvas)
    {
        ArrangerVM p_vm = DataContext as ArrangerVM;
        p_vm.EditCanvasCircumferenceInsidePosCtrlAllowed = false;
        p_vm.EditCanvasLengthInsidePosCtrlAllowed = false;

		// During link-object selection the method only clears the two edit flags and shows no
		// popup.
		if (!((ArrangerVM)DataContext).DuringSelectLinkObject)
		{
			((ArrangerVM)DataContext).AbortLinkObjectAndFetchSelection();

			Point ptToOpen = new Point(ptToOpenOnCanvas.X, ptToOpenOnCanvas.Y);
			p_vm.PopupClickedObjIndex = -1;
			// Stays int.MaxValue when no object lies to the right on the point's row, and becomes
			// -1 on an empty list or a direct hit.
			p_vm.PopupClickedRightOf = m_EngrObjList.Count == 0 ? -1 : int.MaxValue;
			double dClosestDistToRight = double.MaxValue;
			foreach (EngravableObjectViewRecord rec in m_EngrObjList)
			{
				// Bounds are inclusive and the first matching record wins, because of the break.
				if (ptToOpen.X >= rec.X && ptToOpen.X <= rec.X + rec.Width &&
					ptToOpen.Y >= rec.Y && ptToOpen.Y <= rec.Y + rec.Height)
				{
					if (!FetchingForTextOrMarkingObject)
					{
						// The fetch helper sees this press only when the fetch is not for a text
						// or marking object.
						m_FetchHelper.LButtonDown(ptToOpenOnCanvas, rec.ListIdx);
					}

					p_vm.PopupClickedObjIndex = rec.ListIdx;
					p_vm.PopupClickedRightOf = -1;
					break;
				}

				// The nearest object to the right whose vertical span contains the point wins:
				// with the point at X=50, objects at X=80 and X=120 give distances 30 and 70, so
				// the object at 80 is chosen.
				if (ptToOpen.X < rec.X &&
					dClosestDistToRight > rec.X - ptToOpen.X &&
					ptToOpen.Y >= rec.Y &&
					ptToOpen.Y <= rec.Y + rec.Height)
				{
					dClosestDistToRight = rec.X - ptToOpen.X;
					p_vm.PopupClickedRightOf = rec.ListIdx;
				}
			}

			// Dropping the cached popup when the theme or accent changed makes the next step build
			// a new one.
			if (!ModernUI.Presentation.AppearanceManager.Current.ThemeSource.Equals(m_CurrentTheme) ||
				!ModernUI.Presentation.AppearanceManager.Current.AccentColor.Equals(m_CurrentAccentColor))
			{
				m_CanvasPopup = null;
				m_CurrentTheme = ModernUI.Presentation.AppearanceManager.Current.ThemeSource;
				m_CurrentAccentColor = ModernUI.Presentation.AppearanceManager.Current.AccentColor;
			}

			if (m_CanvasPopup == null)
			{
				m_CanvasPopup = new CanvasPopup();
				m_CanvasPopup.PlacementTarget = ScrollView_JobLayout;
				m_CanvasPopup.Placement = PlacementMode.Custom;
				// Position comes from place_popup, relative to the scroll view.
				m_CanvasPopup.CustomPopupPlacementCallback += new CustomPopupPlacementCallback(place_popup);
			}

			// OPEN POPUP..
			m_CanvasPopup.ShowPieMenu = true;
		}
	}

    public void ClosePopup()
    {
        if (m_CanvasPopup != null)
        {
            m_CanvasPopup.ShowPieMenu = false;
        }
    }

    public void UpdateObjectOverviews()
    {
		if (!IsDisplayed)
		{
			return;
		}

        foreach (EngravableObjectViewRecord rec in Canvas_ItemsControl.Items)
        {
            // Items whose container has not been generated yield no ContentPresenter and are
            // skipped.
            DependencyObject cp = Canvas_ItemsControl.ItemContainerGenerator.ContainerFromItem(rec);			
			if (cp != default(DependencyObject) && cp is ContentPresenter)
            {
                List<Rectangle> resultImages = new List<Rectangle>(TreeHelper.FindVisualChildrenOfType<Rectangle>((ContentPresenter)cp, "Object_Rectangle"));
                foreach (Rectangle rect in resultImages)
                {
                    BindingExpressionBase iBindsWidth = BindingOperations.GetBindingExpressionBase(rect, ActualSizeObserver.ObservedWidthProperty);
                    // Pushes the observed actual width and height from the target back to their
                    // bound source properties.
                    iBindsWidth.UpdateSource();
                    BindingExpressionBase iBindsHeight = BindingOperations.GetBindingExpressionBase(rect, ActualSizeObserver.ObservedHeightProperty);
                    iBindsHeight.UpdateSource();
                }
            }
        }
    }

	#region INotifyPropertyChanged Members
	public event PropertyChangedEventHandler PropertyChanged;
	protected void OnPropertyChanged(string property)
	{
		if (PropertyChanged != null)
		{
			PropertyChanged(this, new PropertyChangedEventArgs(property));
		}
	}
	#endregion
}
}
