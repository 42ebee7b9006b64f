/*
 * Picks a text brush for a step label: the selected brush when the current step, bound first,
 * equals one or two given steps, and the unselected brush otherwise. Steps are matched by their
 * underlying int values, so only the numbers in each enum matter.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Media;
using Fenmerex.WP.ThemesNet6;

namespace Fenmerex.WP.Common.HelpersNet6.UI_Utils.ViewHelpers
{
    [ValueConversion(typeof(Enum), typeof(SolidColorBrush))]
    public class MyEnumsToTextColourBrushConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            // Both brushes are created anew on each call, so no two bindings ever share a returned
            // brush instance.
            var unSelectedColourBrush = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#996D6E71"));
            var selectedColourBrush = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#FF0D87C9"));

            // values[0] = The object which we need to bind to
            // values[1] = The first Specific value to be used to check
            // values[2] = The second Specific value to be used to check

            if ((values[0] is Enum) && (values[1] is Enum))
            {
                // A third step is checked only when exactly three values are bound and it is an
                // enum; with two values only the first pair is compared.
                if ((values.Length == 3) && (values[2] is Enum))
                {
                    // For example, with EnumFixedDistance2Step, a current value of 2 against given
                    // steps 1 and 2 returns the selected brush.
                    if ((int)values[0] == (int)values[1] || (int)values[0] == (int)values[2])
                        return selectedColourBrush;
                    else
                        return unSelectedColourBrush;
                }
                else
                {
                    if ((int)values[0] == (int)values[1])
                        return selectedColourBrush;
                    else
                        return unSelectedColourBrush;
                }
            }
            // Non-enum inputs, such as DependencyProperty.UnsetValue before a binding resolves,
            // give the unselected brush.
            return unSelectedColourBrush;
        }

        public object[] ConvertBack(object value, Type[] targetType, object parameter, CultureInfo culture)
        {
            // Only one-way bindings are supported; a two-way binding would throw here.
            throw new NotImplementedException();
        }
    }

}
