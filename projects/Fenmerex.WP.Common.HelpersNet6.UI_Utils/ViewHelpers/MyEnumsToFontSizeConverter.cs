/*
 * Picks a font size for a step label by checking whether the current step, bound first, equals one
 * or two given steps. Steps are matched by their underlying int values, and anything that is not
 * an enum falls back to the unselected size.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using Fenmerex.WP.ThemesNet6;
using System.ComponentModel.Design;


namespace Fenmerex.WP.Common.HelpersNet6.UI_Utils.ViewHelpers
{
    [ValueConversion(typeof(Enum), typeof(double))]
    public class MyEnumsToFontSizeConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            double unselectedFontSize = ScreenSize.ScaleFontSize(20);
            double selectedFontSize = ScreenSize.ScaleFontSize(20);

            // values[0] = The object which we need to bind to
            // values[1] = The first Specific value to be used to check
            // values[2] = The second Specific value to be used to check

            if ((values[0] is Enum) && (values[1] is Enum))
            {
                // The third value counts only when exactly three values are bound; otherwise just
                // the first pair is compared.
                if ((values.Length == 3) && (values[2] is Enum))
                {
                    // Comparing numbers lets steps from different enums match, e.g.
                    // EnumKFactorStep.NotStarted and EnumRpmSensorStep.NotStarted are both 4 and
                    // would count as equal; the (int) unboxing throws for enums not backed by int.
                    if ((int)values[0] == (int)values[1] || (int)values[0] == (int)values[2])
                        return selectedFontSize;
                    else
                        return unselectedFontSize;
                }
                else
                {
                    if ((int)values[0] == (int)values[1])
                        return selectedFontSize;
                    else
                        return unselectedFontSize;
                }
            }
            // Reached when values[0] or values[1] is not an enum, such as
            // DependencyProperty.UnsetValue while a binding has no value yet.
            return unselectedFontSize;
        }

        public object[] ConvertBack(object value, Type[] targetType, object parameter, CultureInfo culture)
        {
            // Only one-way bindings work with this converter; a two-way binding would throw here.
            throw new NotImplementedException();
        }
    }
}
