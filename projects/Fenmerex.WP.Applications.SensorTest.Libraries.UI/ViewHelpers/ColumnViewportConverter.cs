/*
 * Turns a bound number into a Rect with width 1 and height twice that number, for one-way
 * bindings; ConvertBack always throws, so the source is never updated.
 */
using System;
using System.Windows;
using System.Windows.Data;
using System.Globalization;

namespace Fenmerex.WP.Applications.SensorTest.Libraries.UI.ViewHelpers
{
    public class ColumnViewportConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Parsing uses invariant culture, so a string such as "0.5" reads the same under every
            // locale.
            double percentage = System.Convert.ToDouble(value, CultureInfo.InvariantCulture);

            // For example, 0.25 gives Rect(0, 0, 1, 0.5).
            return new Rect(0, 0, 1, percentage * 2);
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException("Source shouldn't be updated");
        }
    }
}
