/*
 * Swaps Visible and Collapsed for one-way WPF bindings; Hidden passes through unchanged, and the
 * reverse direction gives back no value.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;


namespace Fenmerex.WP.Common.HelpersNet6.UI_Utils.ViewHelpers
{
    [ValueConversion(typeof(System.Windows.Visibility), typeof(System.Windows.Visibility))]
    public class InverseVisibilityVisibleOrCollapsedConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Failing fast here makes a binding to a non-Visibility property show up at once.
            if (targetType != typeof(System.Windows.Visibility))
                throw new System.InvalidOperationException("The target must be a Visibility");

            // The unboxing cast throws if the bound value is null or not a Visibility.
            var v = (System.Windows.Visibility)value;
            if (v == Visibility.Visible)
            {
                v = Visibility.Collapsed;
            }
            else if (v == Visibility.Collapsed)
            {
                v = Visibility.Visible;
            }

            return v;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // UnsetValue tells WPF there is no converted value, so the source is left as it was.
            return DependencyProperty.UnsetValue;
        }
    }
}
