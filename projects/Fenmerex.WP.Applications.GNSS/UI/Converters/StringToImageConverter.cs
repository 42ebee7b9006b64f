/*
 * Turns a string holding an absolute URI into a BitmapImage for one-way binding; ConvertBack
 * always returns null.
 */
using System;
using System.Windows.Data;
using System.Windows.Media.Imaging;
using System.Globalization;

namespace Fenmerex.WP.Applications.GNSS.UI.Converters
{
    public class StringToImageConverter : IValueConverter
    {
        public static object Convert(object value)
        {
            var converter = new StringToImageConverter();
            return converter.Convert(value, null, null, CultureInfo.CurrentCulture);
        }

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // A null value throws NullReferenceException here and any non-string throws
            // InvalidOperationException; a relative path fails in the Uri constructor.
            if (value.GetType() != typeof(string))
            {
                throw new InvalidOperationException("The value must be a string");
            }
            return new BitmapImage(new Uri((string)value));
        }

        public object ConvertBack(object value, Type targetType,
              object parameter, CultureInfo culture)
        {
            return null;
        }
    }
}
