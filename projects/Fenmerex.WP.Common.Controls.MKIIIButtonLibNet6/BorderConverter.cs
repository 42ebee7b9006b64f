using System;
using System.Globalization;
using System.Linq;
using System.Windows.Media;
using System.Windows.Data;
using System.Windows;


namespace Fenmerex.WP.Common.Controls.MKIIIButtonLibNet6
{
    /// <summary>
    /// Maps the MenuExpanded flag to a border brush; only used one way, so ConvertBack is not
    /// supported.
    /// </summary>
    public class BorderConverter : IValueConverter
    {
        /// <summary>
        /// Converts the boolean from the MenuExpanded binding to a 
        /// border color.
        /// </summary>
        /// <param name="value">
        /// Boolean from the MenuExpanded binding
        /// </param>
        /// <param name="targetType">
        /// Solid color brush the border is bound to
        /// </param>
        /// <param name="parameter">
        /// N/A
        /// </param>
        /// <param name="culture">
        /// N/A
        /// </param>
        /// <returns></returns>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // A non-bool or null value throws on the cast. True gives an opaque blue (A 255, R 13,
            // G 135, B 201); false gives white. A new brush is built on every call.
            return (bool)value ? new System.Windows.Media.SolidColorBrush(Color.FromArgb((byte)255, (byte) 13, (byte) 135, (byte) 201)) :  new System.Windows.Media.SolidColorBrush(Colors.White);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
