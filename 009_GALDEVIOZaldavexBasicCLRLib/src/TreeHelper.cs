using GALDEVIO.Zaldavex.BasicCLRLib;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

namespace GALDEVIO.Zaldavex.BasicCLRLib
{
    public static class TreeHelper
    {       
        /// <summary>
        /// Lazy depth-first walk over the visual tree only. A match is yielded before its
        /// descendants. With a non-null name, only FrameworkElements whose Name equals it are
        /// returned; null returns every T. A null root yields nothing.
        /// </summary>
        public static IEnumerable<T> FindVisualChildrenOfType<T>(DependencyObject u_DepObj, string u_strFrameworkElementName) where T : DependencyObject
        {
            if (u_DepObj != null)
            {
                for (int i = 0; i < System.Windows.Media.VisualTreeHelper.GetChildrenCount(u_DepObj); i++)
                {
                    System.Windows.DependencyObject child = System.Windows.Media.VisualTreeHelper.GetChild(u_DepObj, i);
                    if (child != null && child is T)
                    {
                        if (u_strFrameworkElementName != null)
                        {
                            if (child is FrameworkElement && ((FrameworkElement)child).Name == u_strFrameworkElementName)
                            {
                                yield return (T)child;
                            }
                        }
                        else
                        {
                            yield return (T)child;
                        }
                    }
                    // Runs for every child, matching or not, so a match nested inside another
                    // match is found too.
                    foreach (T childOfChild in FindVisualChildrenOfType<T>(child, u_strFrameworkElementName))
                    {
                        yield return childOfChild;
                    }
                }
            }
        }

        /// <summary>
        /// This method is an alternative to WPF's
        /// <see cref="System.Windows.Media.VisualTreeHelper.GetParent"/> method, which also
        /// supports content elements. Do note, that for content elements,
        /// this method falls back to the logical tree of the element.
        /// </summary>
        /// <param name="child">The item to be processed.</param>
        /// <returns>The submitted item's parent, if available. Otherwise null.</returns>
        public static T TryFindParent<T>(this DependencyObject child) where T : DependencyObject
        {
            //get parent item
            DependencyObject parentObject = GetParentObject(child);

            //we've reached the end of the tree
            if (parentObject == null)
            {
                return null;
            }

            //check if the parent matches the type we're looking for
            T parent = parentObject as T;
            // The starting element itself is never tested. The search begins at its parent and
            // climbs one level per call, ending with null at the root.
            if (parent != null)
            {
                return parent;
            }
            else
            {
                //use recursion to proceed with next level
                return TryFindParent<T>(parentObject);
            }
        }

        /// <summary>
        /// Content elements return before the VisualTreeHelper call, because it accepts only
        /// visuals. They try ContentOperations first, then the logical parent.
        /// </summary>
        public static DependencyObject GetParentObject(this DependencyObject child)
        {
            if (child == null)
            {
                return null;
            }
            //handle content elements separately
            ContentElement contentElement = child as ContentElement;
            if (contentElement != null)
            {
                DependencyObject parent = ContentOperations.GetParent(contentElement);
                if (parent != null)
                {
                    return parent;
                }

                FrameworkContentElement fce = contentElement as FrameworkContentElement;
                return fce != null ? fce.Parent : null;
            }

            //also try searching for parent in framework elements (such as DockPanel, etc)
            FrameworkElement frameworkElement = child as FrameworkElement;
            // A FrameworkElement with no logical parent, such as one built from a template, falls
            // through to its visual parent.
            if (frameworkElement != null)
            {
                DependencyObject parent = frameworkElement.Parent;
                if (parent != null)
                {
                    return parent;
                }
            }

            //if it's not a ContentElement/FrameworkElement, rely on VisualTreeHelper
            return System.Windows.Media.VisualTreeHelper.GetParent(child);
        }

        /// <summary>
        /// Perform a deep scan for childs of type T
        /// </summary>
        public static IEnumerable<T> FindChildren<T>(this DependencyObject source) where T : DependencyObject
        {
            if (source != null)
            {
               
                    // GetChildObjects picks the logical or the visual tree for each node, so one
                    // scan can mix both trees.
                    IEnumerable<DependencyObject> childs = GetChildObjects(source);
                    foreach (DependencyObject child in childs)
                    {
                        //analyze if children match the requested type
                        if (child != null && child is T)
                        {
                            yield return (T)child;
                        }
                    
                        //recurse tree
                        foreach (T descendant in FindChildren<T>(child))
                        {
                            yield return descendant;
                        }
                    }
                
            }
        }

        public static IEnumerable<DependencyObject> GetChildObjects(this DependencyObject parent)
        {
            if (parent == null) yield break;

            // Logical children can include plain objects such as strings, and these are skipped.
            // Other nodes use visual children.
            if (parent is ContentElement || parent is FrameworkElement)
            {
                //use the logical tree for content / framework elements
                foreach (object obj in LogicalTreeHelper.GetChildren(parent))
                {
                    if (obj is DependencyObject)
                    {
                        yield return (DependencyObject)obj;
                    }
                }
            }
            else
            {
                //use the visual tree per default
                int count = System.Windows.Media.VisualTreeHelper.GetChildrenCount(parent);
                for (int i = 0; i < count; i++)
                {
                    yield return System.Windows.Media.VisualTreeHelper.GetChild(parent, i);
                }
            }
        }

        /// <summary>
        /// Try to find a parent of a given item, on a certain reference point.
        /// This method is useful if you e.g. need to get an ancestor of item under the mouse.
        /// </summary>
        /// <typeparam name="T">The item type to find</typeparam>
        /// <param name="reference">A reference control, used to locate the relative position on the screen</param>
        /// <param name="point">A reference point, relative from the reference control</param>
        /// <returns>An item of defined type or null, if no item exists.</returns>
        public static T TryFindFromPoint<T>(UIElement reference, Point point)
        where T : DependencyObject
        {
            // The hit element itself is returned when it is already a T. Only otherwise are its
            // parents searched.
            DependencyObject element = reference.InputHitTest(point) as DependencyObject;
            if (element == null) return null;
            else if (element is T) return (T)element;
            else return TryFindParent<T>(element);
        }

        /// <summary>
        /// Covers only the immediate children from GetChildObjects and their locally set
        /// properties. Deeper descendants and u_Parent's own bindings are left as they are.
        /// </summary>
        public static void UpdateAllChildBindingsUsingExceptionValidations(UIElement u_Parent)
        {
            foreach (var obj in GetChildObjects(u_Parent))
            {
                var localEnum = obj.GetLocalValueEnumerator();
                while (localEnum.MoveNext())
                {
                    UpdateBindingUsingExceptionValidations(obj, localEnum.Current.Property);
                }
            }
            // Validation.ErrorEvent bubbles, so this handler receives errors from the children. It
            // only fires because NotifyOnValidationError is set below.
            u_Parent.AddHandler(Validation.ErrorEvent, new RoutedEventHandler(OnValidationRaised));
        }

        static void UpdateBindingUsingExceptionValidations(DependencyObject obj, DependencyProperty prop)
        {
            Binding binding = BindingOperations.GetBinding(obj, prop);
            if (binding == null) return;

            // Only an explicit TwoWay is matched. A binding left at BindingMode.Default is skipped
            // even where the property defaults to two-way.
            if (binding.Mode != BindingMode.TwoWay) return;

            bool hasExceptionRule = binding.ValidationRules.Any(rule =>
                rule is ExceptionValidationRule
            );
            if (hasExceptionRule) return;

            binding = CloneBinding(binding);
            binding.ValidatesOnExceptions = true;
            binding.NotifyOnValidationError = true;
            // Setting the binding again applies the changed flags to the target.
            BindingOperations.SetBinding(obj, prop, binding);
        }

        private static Binding CloneBinding(Binding b)
        {
            Binding copy = new Binding();
            if (b.Source != null) copy.Source = b.Source;
            if (b.ElementName != null) copy.ElementName = b.ElementName;
            if (b.RelativeSource != null) copy.RelativeSource = b.RelativeSource;
            copy.Path = b.Path;
            copy.XPath = b.XPath;
            copy.Mode = b.Mode;
            copy.UpdateSourceTrigger = b.UpdateSourceTrigger;
            copy.Converter = b.Converter;
            copy.ConverterParameter = b.ConverterParameter;
            copy.ConverterCulture = b.ConverterCulture;
            copy.StringFormat = b.StringFormat;
            copy.FallbackValue = b.FallbackValue;
            copy.TargetNullValue = b.TargetNullValue;
            copy.BindingGroupName = b.BindingGroupName;
            copy.Delay = b.Delay;
            copy.IsAsync = b.IsAsync;
            copy.AsyncState = b.AsyncState;
            copy.BindsDirectlyToSource = b.BindsDirectlyToSource;
            copy.NotifyOnSourceUpdated = b.NotifyOnSourceUpdated;
            copy.NotifyOnTargetUpdated = b.NotifyOnTargetUpdated;
            copy.NotifyOnValidationError = b.NotifyOnValidationError;
            copy.ValidatesOnDataErrors = b.ValidatesOnDataErrors;
            copy.ValidatesOnNotifyDataErrors = b.ValidatesOnNotifyDataErrors;
            copy.UpdateSourceExceptionFilter = b.UpdateSourceExceptionFilter;
            foreach (ValidationRule rule in b.ValidationRules)
            {
                copy.ValidationRules.Add(rule);
            }
            return copy;
        }

        static void OnValidationRaised(object sender, RoutedEventArgs e)
        {
            ValidationErrorEventArgs arg = e as ValidationErrorEventArgs;
            if (arg == null) return;

            // Only a newly added error from an exception rule opens a dialog. Removals and errors
            // from other rules are ignored.
            if (
                !(arg.Error.RuleInError is ExceptionValidationRule) ||
                (arg.Action != ValidationErrorEventAction.Added)
            )
            {
                return;
            }
            ZaldavexTextMgr.ShowErrorDlg(ZaldavexExceptions.ExceptionToSPAException(arg.Error.Exception));       
        }

     
    }
}
