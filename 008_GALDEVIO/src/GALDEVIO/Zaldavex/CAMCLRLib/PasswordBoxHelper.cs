/*
 * Attached properties that let the content of a PasswordBox be bound, either as a plain string
 * through Password or as a SecureString through PasswordSecure. Setting Attach or AttachSecure to
 * true subscribes a PasswordChanged handler that copies the box's current value into the matching
 * property. A change to that property from a binding flows back into the box through its changed
 * callback. The private IsUpdating flag is raised while a handler writes the property, so the
 * callback does not push the same value straight back into the box.
 */
using System;
using System.Linq.Expressions;
using Expression = System.Linq.Expressions.Expression;
using System.Security;
using System.Windows;
using System.Windows.Controls;

namespace GALDEVIO.Zaldavex.CAMCLRLib {
    public class PasswordBoxHelper {
        public static readonly DependencyProperty PasswordProperty =
            DependencyProperty.RegisterAttached("Password", typeof(string), typeof(PasswordBoxHelper),
                new FrameworkPropertyMetadata(string.Empty, OnPasswordPropertyChanged));

        public static readonly DependencyProperty AttachProperty =
            DependencyProperty.RegisterAttached("Attach", typeof(bool), typeof(PasswordBoxHelper),
                new PropertyMetadata(false, Attach));

        /// <summary>
        /// Guard flag kept per box as an attached value, so separate boxes never share it.
        /// </summary>
        private static readonly DependencyProperty IsUpdatingProperty =
            DependencyProperty.RegisterAttached("IsUpdating", typeof(bool), typeof(PasswordBoxHelper));

        public static readonly DependencyProperty PasswordSecureProperty =
            DependencyProperty.RegisterAttached("PasswordSecure", typeof(SecureString), typeof(PasswordBoxHelper),
                new FrameworkPropertyMetadata(null, OnPasswordSecurePropertyChanged));

        public static readonly DependencyProperty AttachSecureProperty =
            DependencyProperty.RegisterAttached("AttachSecure", typeof(bool), typeof(PasswordBoxHelper),
                new PropertyMetadata(false, AttachSecure));

        public static void SetAttach(DependencyObject dp, bool value) {
            dp.SetValue(AttachProperty, value);
        }

        public static bool GetAttach(DependencyObject dp) {
            return (bool)dp.GetValue(AttachProperty);
        }

        public static void SetAttachSecure(DependencyObject dp, bool value) {
            dp.SetValue(AttachSecureProperty, value);
        }

        public static bool GetAttachSecure(DependencyObject dp) {
            return (bool)dp.GetValue(AttachSecureProperty);
        }

        public static string GetPassword(DependencyObject dp) {
            return (string)dp.GetValue(PasswordProperty);
        }

        public static void SetPassword(DependencyObject dp, string value) {
            dp.SetValue(PasswordProperty, value);
        }

        public static SecureString GetPasswordSecure(DependencyObject dp) {
            return (SecureString)dp.GetValue(PasswordSecureProperty);
        }

        public static void SetPasswordSecure(DependencyObject dp, SecureString value) {
            dp.SetValue(PasswordSecureProperty, value);
        }

        private static bool GetIsUpdating(DependencyObject dp) {
            return (bool)dp.GetValue(IsUpdatingProperty);
        }

        private static void SetIsUpdating(DependencyObject dp, bool value) {
            dp.SetValue(IsUpdatingProperty, value);
        }

        /// <summary>
        /// Assumes sender is a PasswordBox; on any other element the cast gives null and the next
        /// line throws. The handler is detached while Password is assigned, so the assignment does
        /// not call PasswordChanged, and is then attached again. This also subscribes it even if
        /// Attach was never set, and removing it first keeps it from being added twice.
        /// </summary>
        private static void OnPasswordPropertyChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e) {
            PasswordBox passwordBox = sender as PasswordBox;
            passwordBox.PasswordChanged -= PasswordChanged;

            if (!GetIsUpdating(passwordBox)) {
                passwordBox.Password = (string)e.NewValue;
            }

            passwordBox.PasswordChanged += PasswordChanged;
        }

        private static void OnPasswordSecurePropertyChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e) {
            PasswordBox passwordBox = sender as PasswordBox;
            passwordBox.PasswordChanged -= PasswordSecureChanged;

            if (!GetIsUpdating(passwordBox)) {
                // Calls the box's SetSecurePassword method by name through an expression tree that
                // is built and compiled anew on each change.
                ParameterExpression passwordBoxParameter = Expression.Parameter(typeof(PasswordBox), "passwordBox");
                ParameterExpression securePasswordParameter = Expression.Parameter(typeof(SecureString), "securePassword");
                Action<PasswordBox, SecureString> action = Expression.Lambda<Action<PasswordBox, SecureString>>(
                    Expression.Call(passwordBoxParameter, "SetSecurePassword", Type.EmptyTypes, securePasswordParameter),
                    passwordBoxParameter, securePasswordParameter).Compile();
                // Passes a copy that is disposed after the call, so the SecureString held in the
                // attached property is never handed to the box itself; NewValue must be non-null
                // or Copy throws.
                using (SecureString securePassword = ((SecureString)e.NewValue).Copy()) {
                    action(passwordBox, securePassword);
                }
            }

            passwordBox.PasswordChanged += PasswordSecureChanged;
        }

        private static void Attach(DependencyObject sender, DependencyPropertyChangedEventArgs e) {
            PasswordBox passwordBox = sender as PasswordBox;

            if (passwordBox == null)
                return;

            // Unsubscribes when the flag was true and subscribes when it becomes true, so toggling
            // never stacks handlers; elements other than PasswordBox are ignored.
            if ((bool)e.OldValue) {
                passwordBox.PasswordChanged -= PasswordChanged;
            }

            if ((bool)e.NewValue) {
                passwordBox.PasswordChanged += PasswordChanged;
            }
        }

        private static void AttachSecure(DependencyObject sender, DependencyPropertyChangedEventArgs e) {
            PasswordBox passwordBox = sender as PasswordBox;

            if (passwordBox == null)
                return;

            if ((bool)e.OldValue) {
                passwordBox.PasswordChanged -= PasswordSecureChanged;
            }

            if ((bool)e.NewValue) {
                passwordBox.PasswordChanged += PasswordSecureChanged;
            }
        }

        private static void PasswordChanged(object sender, RoutedEventArgs e) {
            PasswordBox passwordBox = sender as PasswordBox;
            // IsUpdating brackets the write, so OnPasswordPropertyChanged does not assign the same
            // text back to Password.
            SetIsUpdating(passwordBox, true);
            SetPassword(passwordBox, passwordBox.Password);
            SetIsUpdating(passwordBox, false);
        }

        private static void PasswordSecureChanged(object sender, RoutedEventArgs e) {
            PasswordBox passwordBox = sender as PasswordBox;
            SetIsUpdating(passwordBox, true);
            // Stores the box's SecurePassword object itself; the same guard keeps it from being
            // pushed back into the box.
            SetPasswordSecure(passwordBox, passwordBox.SecurePassword);
            SetIsUpdating(passwordBox, false);
        }
    }
}
