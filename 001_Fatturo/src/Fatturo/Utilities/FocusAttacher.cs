/*
 * Defines an attached boolean property that moves focus to the element it is set on when it
 * changes to true, so focus can be driven from a binding.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;

namespace Fatturo.Utilities
{
    /// <summary>
    /// Used to focus specific controls
    /// </summary>
    public class FocusAttacher
    {
        public static readonly DependencyProperty FocusProperty = DependencyProperty.RegisterAttached("Focus",
                                                                                                       typeof (bool),
                                                                                                       typeof (FocusAttacher),
                                                                                                       new PropertyMetadata
                                                                                                           (false, FocusChanged));

        public static bool GetFocus(DependencyObject d)
        {
            return (bool) d.GetValue(FocusProperty);
        }

        public static void SetFocus(DependencyObject d, bool value)
        {
            d.SetValue(FocusProperty, value);
        }

        /// <summary>
        /// Runs only when the value actually changes, so setting true twice does not refocus; the
        /// value must go back to false first. Setting false does nothing, and the element must be a
        /// UIElement or the cast throws.
        /// </summary>
        private static void FocusChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if ((bool) e.NewValue)
            {
                ((UIElement) sender).Focus();
            }
        }
    }
}
