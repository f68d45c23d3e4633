/*
 * Keeps in-place edit state as four WPF attached properties that can be set on any
 * DependencyObject: three bool flags that default to false and one object slot that defaults to
 * null. The class holds no state itself; each value lives on the object it is attached to and is
 * read and written through the static Get/Set pairs.
 */
using System.Windows;

namespace GALDEVIO.Zaldavex.OutputWPF.Controls.TreeView
{
    /// <summary>
    /// Attached edit state of a tree item edited in place (DependencyObjectExtension.BeginEdit /
    /// EndEdit): whether it is being edited, how the edit ended, and the item selected in its tree.
    /// </summary>
    public static class TreeViewInPlaceEditBehavior
    {
        /// <summary>
        /// The registered name must stay "IsEditing" to match GetIsEditing/SetIsEditing, because
        /// XAML finds an attached property through Get and Set methods named after it.
        /// </summary>
        public static readonly DependencyProperty IsEditingProperty = DependencyProperty.RegisterAttached(
            "IsEditing", typeof(bool), typeof(TreeViewInPlaceEditBehavior), new FrameworkPropertyMetadata(false));

        /// <summary>
        /// Cancelled and confirmed are separate properties, and nothing here clears one when the
        /// other is set, so the caller decides which one holds.
        /// </summary>
        public static readonly DependencyProperty IsEditCancelledProperty = DependencyProperty.RegisterAttached(
            "IsEditCancelled", typeof(bool), typeof(TreeViewInPlaceEditBehavior), new FrameworkPropertyMetadata(false));

        public static readonly DependencyProperty IsEditConfirmedProperty = DependencyProperty.RegisterAttached(
            "IsEditConfirmed", typeof(bool), typeof(TreeViewInPlaceEditBehavior), new FrameworkPropertyMetadata(false));

        public static readonly DependencyProperty CurrentSelectedItemProperty = DependencyProperty.RegisterAttached(
            "CurrentSelectedItem", typeof(object), typeof(TreeViewInPlaceEditBehavior), new FrameworkPropertyMetadata(null));

        public static bool GetIsEditing(DependencyObject obj) { return (bool)obj.GetValue(IsEditingProperty); }
        public static void SetIsEditing(DependencyObject obj, bool value) { obj.SetValue(IsEditingProperty, value); }

        public static bool GetIsEditCancelled(DependencyObject obj) { return (bool)obj.GetValue(IsEditCancelledProperty); }
        public static void SetIsEditCancelled(DependencyObject obj, bool value) { obj.SetValue(IsEditCancelledProperty, value); }

        public static bool GetIsEditConfirmed(DependencyObject obj) { return (bool)obj.GetValue(IsEditConfirmedProperty); }
        public static void SetIsEditConfirmed(DependencyObject obj, bool value) { obj.SetValue(IsEditConfirmedProperty, value); }

        public static object GetCurrentSelectedItem(DependencyObject obj) { return obj.GetValue(CurrentSelectedItemProperty); }
        public static void SetCurrentSelectedItem(DependencyObject obj, object value) { obj.SetValue(CurrentSelectedItemProperty, value); }
    }
}
