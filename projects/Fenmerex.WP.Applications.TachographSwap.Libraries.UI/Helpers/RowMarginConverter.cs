/*
 * Maps a row index to a margin so that even-numbered rows after the first are pulled up and down
 * by 2 units, overlapping their neighbours.
 */
using System;
using System.Windows;
using System.Windows.Data;

namespace Fenmerex.WP.Applications.TachographSwap.Libraries.UI.Helpers
{
    [ValueConversion(typeof(int), typeof(Thickness))]
    public class RowMarginConverter : IValueConverter
    {
        public object Convert(object value, Type targetType,
            object parameter,
            System.Globalization.CultureInfo culture)
        {
            // Unboxing with (int) throws InvalidCastException if the bound value is not a boxed
            // int.
            int offSet = ((int)value%2 == 0) ? 0 : 1;

            // Traced: 0 gives Thickness(0); 2 is even, so it gives (0, -2, 0, -2); 3 is odd, so it
            // gives Thickness(0).
            Thickness rowMargin = (((int)value) == 0) ? new Thickness(0) : (offSet == 0) ? new Thickness(0, -2.0, 0, -2.0) : new Thickness(0);
            

            return rowMargin;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // One-way only; a value pushed back from the target becomes null.
            return null;
        }
    }

}
