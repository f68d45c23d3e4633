/*
 * Extension methods for WPF elements. One walks up the visual tree to the nearest ancestor of a
 * given type, with an optional filter. The others read or set the in-place edit state that
 * TreeViewInPlaceEditBehavior keeps as attached values on an element.
 */
using System.Windows;
using System.Windows.Media;
using GALDEVIO.Zaldavex.OutputWPF.Controls.TreeView;

namespace GALDEVIO.Zaldavex.OutputWPF.ViewModel.ProductionCalib
// ReSharper restore CheckNamespace
{

    public static class DependencyObjectExtension
    {
        public static T ParentOfType<T>(this DependencyObject control) where T : DependencyObject
        {
            return ParentOfType<T>(control, null);
        }

        /// <summary>
        /// Moves up one visual parent per recursive call. The control itself is never tested, only
        /// its ancestors. An ancestor of type T that fails the filter is skipped, and the search
        /// goes on above it. When the root is passed without a match, the method returns null.
        /// </summary>
        public static T ParentOfType<T>(this DependencyObject control, System.Predicate<T> filter) where T : DependencyObject
        {
            var parent = VisualTreeHelper.GetParent(control);
            var match = parent as T;
            if (match == null || (filter != null && !filter(match)))
            {
                if (parent == null)
                    return null;
                return ParentOfType<T>(parent, filter);
            }
            return match;
        }

        public static bool IsEditing(this DependencyObject obj)
        {
            return TreeViewInPlaceEditBehavior.GetIsEditing(obj);
        }

        public static void BeginEdit(this DependencyObject obj)
        {
            TreeViewInPlaceEditBehavior.SetIsEditing(obj, true);
        }

        /// <summary>
        /// Sets the cancelled and confirmed flags to opposite values before clearing IsEditing, so
        /// code that reacts to IsEditing turning false can already read how the edit ended. With
        /// the default argument, the edit counts as cancelled.
        /// </summary>
        public static void EndEdit(this DependencyObject obj, bool cancel = true)
        {
            TreeViewInPlaceEditBehavior.SetIsEditCancelled(obj, cancel);
            TreeViewInPlaceEditBehavior.SetIsEditConfirmed(obj, !cancel);
            TreeViewInPlaceEditBehavior.SetIsEditing(obj, false);
        }

        public static object CurrentSelectedItem(this DependencyObject obj)
        {
            return TreeViewInPlaceEditBehavior.GetCurrentSelectedItem(obj);
        }
    }
}
