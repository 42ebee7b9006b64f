/*
 * Turns a numeric binding value into a viewport Rect that is one unit wide and twice the value
 * tall, for one-way bindings only.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using System.Windows;

namespace Fenmerex.WP.Applications.SE5000CS.Libraries.UI.ViewHelpers
{
    public class ColumnViewportConverter : IValueConverter
    {
        #region IValueConverter Members

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // A null value becomes 0, which gives Rect(0,0,1,0). A string that is not a number
            // throws.
            double width = System.Convert.ToDouble(value, CultureInfo.InvariantCulture);
            // For example, a value of 50 gives Rect(0,0,1,100).
            return new Rect(0, 0, 1, width * 2);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Cannot convert back
            throw new NotSupportedException("Source shouldn't be updated");
        }

        #endregion
    }
}
