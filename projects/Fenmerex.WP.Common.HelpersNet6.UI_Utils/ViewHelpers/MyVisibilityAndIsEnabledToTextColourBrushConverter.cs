/*
 * Chooses a text brush from a bound Visibility and a bound bool: when the bool is true, Visible
 * gives a red brush and any other Visibility the selected brush; when it is false, or either value
 * has the wrong type, the unselected brush is returned.
 */
using System;
using System.Windows.Data;
using System.Windows.Media;

namespace Fenmerex.WP.Common.HelpersNet6.UI_Utils.ViewHelpers
{
    [ValueConversion(typeof(bool), typeof(SolidColorBrush))]
    public class MyVisibilityAndIsEnabledToTextColourBrushConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            var unSelectedIsEnabledColourBrush = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#996D6E71"));
            var selectedIsEnabledColourBrush = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#FF0D87C9"));
            // Red is used only for the case where the element is both enabled and visible.
            var selectedAndIsRecordingColourBrush = new SolidColorBrush(Colors.Red);

            // values[0] = The visibility to check
            // values[1] = The IsEnabled value to check

            if ((values[0] is System.Windows.Visibility) && (values[1] is bool))
            {
                // The bool is checked first, so a visible element that is not enabled still gets
                // the unselected brush.
                if ((bool)values[1] == true)
                {
                    // Hidden and Collapsed both fall to the selected brush here.
                    if ((System.Windows.Visibility)values[0] == System.Windows.Visibility.Visible)
                        return selectedAndIsRecordingColourBrush;
                    else
                        return selectedIsEnabledColourBrush;
                }
                else
                {
                    return unSelectedIsEnabledColourBrush;
                }
            }
            // Reached when values[0] is not a Visibility or values[1] is not a bool, such as an
            // unresolved binding.
            return unSelectedIsEnabledColourBrush;
        }

        public object[] ConvertBack(object value, Type[] targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Only one-way bindings are supported; a two-way binding would throw here.
            throw new NotImplementedException();
        }
    }

}
