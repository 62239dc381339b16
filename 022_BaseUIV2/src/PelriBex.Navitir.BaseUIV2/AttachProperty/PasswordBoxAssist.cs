/*
 * Exposes a PasswordBox's text as a bindable attached Password property and keeps the two in step,
 * because PasswordBox.Password is not a dependency property. Attach wires the box's
 * PasswordChanged event so that typed text is copied into Password, and a write to Password from
 * code or a binding is pushed into the box. The private IsUpdating flag marks writes that came
 * from the box, so they are not pushed back. IsChecked, IconCommand, PlaceHolder and
 * IsIconVisibile only store values for a template to use.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace PelriBex.Navitir.BaseUIV2.AttachProperty
{
    public class PasswordBoxAssist
    {
        /// <summary>
        /// The metadata does not set BindsTwoWayByDefault, so a binding must ask for two-way mode
        /// if typed text is to reach its source; the default is the empty string.
        /// </summary>
        public static readonly DependencyProperty PasswordProperty =
            DependencyProperty.RegisterAttached("Password", typeof(string), typeof(PasswordBoxAssist),
            new FrameworkPropertyMetadata(string.Empty, OnPasswordPropertyChanged));

        public static string GetPassword(DependencyObject dp)
        {
            return (string)dp.GetValue(PasswordProperty);
        }

        public static void SetPassword(DependencyObject dp, string value)
        {
            dp.SetValue(PasswordProperty, value);
        }

        /// <summary>
        /// Runs on every change to Password, from either direction. For example, a binding that
        /// sets "abc" while IsUpdating is false puts "abc" into the box; a keystroke goes through
        /// PasswordChanged, which raises IsUpdating first, so this callback leaves the box alone.
        /// </summary>
        private static void OnPasswordPropertyChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            PasswordBox psdBox = sender as PasswordBox;
            // Removing the handler during the write stops the box's own PasswordChanged event from
            // copying the value straight back; removing before adding also leaves a single
            // subscription when Attach has already added one.
            psdBox.PasswordChanged -= PasswordChanged;

            if (!(bool)GetIsUpdating(psdBox))
            {
                psdBox.Password = (string)e.NewValue;
            }

            // The handler is added again on every Password change, so after any such change the
            // box's edits flow back to Password, whether or not Attach is true.
            psdBox.PasswordChanged += PasswordChanged;
        }

        private static readonly DependencyProperty IsCheckedProperty =
                   DependencyProperty.RegisterAttached("IsChecked", typeof(bool), typeof(PasswordBoxAssist));

        public static void SetIsChecked(DependencyObject dp, bool value)
        {
            dp.SetValue(IsCheckedProperty, value);
        }

        public static bool GetIsChecked(DependencyObject dp)
        {
            return (bool)dp.GetValue(IsCheckedProperty);
        }

        private static readonly DependencyProperty IconCommandProperty =
            DependencyProperty.RegisterAttached("IconCommand", typeof(ICommand), typeof(PasswordBoxAssist));

        public static void SetIconCommand(DependencyObject dp, ICommand value)
        {
            dp.SetValue(IconCommandProperty, value);
        }
        public static ICommand GetIconCommand(DependencyObject dp)
        {
            return (ICommand)dp.GetValue(IconCommandProperty);
        }

        public static readonly DependencyProperty PlaceHolderProperty =
           DependencyProperty.RegisterAttached("PlaceHolder", typeof(string),
               typeof(PasswordBoxAssist), new PropertyMetadata(string.Empty));

        public static string GetPlaceHolder(DependencyObject dp)
        {
            return (string)dp.GetValue(PlaceHolderProperty);
        }

        public static void SetPlaceHolder(DependencyObject dp, string value)
        {
            dp.SetValue(PlaceHolderProperty, value);
        }

        private static readonly DependencyProperty IsIconVisibileProperty =
                  DependencyProperty.RegisterAttached("IsIconVisibile", typeof(Visibility),
                      typeof(PasswordBoxAssist));

        public static void SetIsIconVisibile(DependencyObject dp, Visibility value)
        {
            dp.SetValue(IsIconVisibileProperty, value);
        }

        public static Visibility GetIsIconVisibile(DependencyObject dp)
        {
            return (Visibility)dp.GetValue(IsIconVisibileProperty);
        }

        /// <summary>
        /// Defaults to false; the Attach callback adds or removes the event handler as the value
        /// toggles.
        /// </summary>
        public static readonly DependencyProperty AttachProperty =
              DependencyProperty.RegisterAttached("Attach", typeof(bool),
                  typeof(PasswordBoxAssist), new PropertyMetadata(false, Attach));

        public static void SetAttach(DependencyObject dp, bool value)
        {
            dp.SetValue(AttachProperty, value);
        }

        public static bool GetAttach(DependencyObject dp)
        {
            return (bool)dp.GetValue(AttachProperty);
        }

        private static void Attach(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            PasswordBox passwordBox = sender as PasswordBox;
            if (passwordBox == null)
            {
                return;
            }
            // A change callback fires only when the value really changes, so exactly one branch
            // runs: true to false unsubscribes, and false to true subscribes.
            if ((bool)e.OldValue)
            {
                passwordBox.PasswordChanged -= PasswordChanged;
            }
            if ((bool)e.NewValue)
            {
                passwordBox.PasswordChanged += PasswordChanged;
            }
        }


        /// <summary>
        /// Wraps the write in IsUpdating, so OnPasswordPropertyChanged knows the change came from
        /// the box and does not set the box's Password again.
        /// </summary>
        private static void PasswordChanged(object sender, RoutedEventArgs e)
        {
            PasswordBox passwordBox = sender as PasswordBox;
            SetIsUpdating(passwordBox, true);
            SetPassword(passwordBox, passwordBox.Password);
            SetIsUpdating(passwordBox, false);
        }

        private static readonly DependencyProperty IsUpdatingProperty =
            DependencyProperty.RegisterAttached("IsUpdating", typeof(bool), typeof(PasswordBoxAssist));

        private static bool GetIsUpdating(DependencyObject dp)
        {
            return (bool)dp.GetValue(IsUpdatingProperty);
        }

        private static void SetIsUpdating(DependencyObject dp, bool value)
        {
            dp.SetValue(IsUpdatingProperty, value);
        }
    }
}
