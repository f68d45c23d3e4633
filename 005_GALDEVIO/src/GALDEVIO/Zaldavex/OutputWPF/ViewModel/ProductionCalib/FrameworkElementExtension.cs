/*
 * Extension methods that make the WPF binding on one property of an element either re-read its
 * source or write its value back to the source; a property with no binding is left as it is.
 */
using System.Windows;

namespace GALDEVIO.Zaldavex.OutputWPF.ViewModel.ProductionCalib
// ReSharper restore CheckNamespace
{
    public static class FrameworkElementExtension
    {
        public static void UpdateBindingTarget(this FrameworkElement element, DependencyProperty property)
        {
            var expr = element.GetBindingExpression(property);
            if( expr != null ) { expr.UpdateTarget(); }
        }
        public static void UpdateBindingSource(this FrameworkElement element, DependencyProperty property)
        {
            var expr = element.GetBindingExpression(property);
            if( expr != null ) { expr.UpdateSource(); }
        }
    }    
}
