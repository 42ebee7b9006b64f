using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace Fenmerex.WP.Resources
{
    /// <summary>
    /// The "Translate" valueConverter
    /// This provides the translation of the text passed in to the converter as defined.
    /// (Should probably be a the way translation is executed, ultimately).
    /// </summary>
    public class TranslateConverter : IValueConverter
    {
        #region Methods

        /// <summary>
        /// Converts a value - This simply resolves the converter parameter for translation.  
        /// I'll explain that further:
        /// In xaml software - you can define converters for a element/property.
        /// eg...
        /// 
        /// <Label Content="{Binding Converter={StaticResource translateConverter}, ConverterParameter=TEST}"></Label> <!-- Converter Definition-->
        /// 
        /// In this case - the converter is being called with the parameter "TEST".  The output of that method will set the content of the label
        /// the content of the "Translate" method.  These are all in the resource file.
        /// </summary>
        /// <param name="value">The value produced by the binding source.</param>
        /// <param name="targetType">The type of the binding target property.</param>
        /// <param name="parameter">The converter parameter to use.</param>
        /// <param name="culture">The culture to use in the converter.</param>
        /// <returns>
        /// A converted value.If the method returns null, the valid null value is used.A return value of null provides a way for the binding to use the fallback value specified with the TargetNullValue value or the fallback value
        /// </returns>
        public object Convert(object value, System.Type targetType, object parameter, CultureInfo culture)
        {
            // The parameter is cast to string, so a non-string ConverterParameter throws here. A
            // null or whitespace parameter is passed back unchanged. The binding value is ignored;
            // only the parameter decides the output.
            string translation = Utils.Translate((string)parameter);
            return translation;
        }

        /// <summary>
        /// Converts a value back - simply returns the converter parameter.
        /// </summary>
        /// <param name="value">The value that is produced by the binding target.</param>
        /// <param name="targetType">The type to convert to.</param>
        /// <param name="parameter">The converter parameter to use.</param>
        /// <param name="culture">The culture to use in the converter.</param>
        /// <returns>
        /// The converter parameter.
        /// </returns>
        public object ConvertBack(object value, System.Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // This returns the resource key, not the edited text, so a two-way binding writes the
            // key back to the source.
            return parameter;
        }
        #endregion

    }

    /// <summary>
    /// The "Translate" valueConverter
    /// This provides the translation of the text passed in to the converter as defined.
    /// (Should probably be a the way translation is executed, ultimately).
    /// </summary>
    [ValueConversion(typeof(string), typeof(string))]
    public class TranslateCapitaliseTextConverter : IValueConverter
    {
        /// <summary>
        /// This is held per converter instance. When one instance is shared by several bindings,
        /// ConvertBack returns whichever translation that instance produced last, not necessarily
        /// the one for the calling binding.
        /// </summary>
        protected string OrigValue;
        /// <summary>
        /// Converts a value - This simply resolves the converter parameter for translation.  
        /// I'll explain that further:
        /// In xaml software - you can define converters for a element/property.
        /// eg...
        /// 
        /// <Label Content="{Binding Converter={StaticResource translateConverter}, ConverterParameter=TEST}"></Label> <!-- Converter Definition-->
        /// 
        /// In this case - the converter is being called with the parameter "TEST".  The output of that method will set the content of the label
        /// the content of the "Translate" method.  These are all in the resource file.
        /// 
        /// Capitalise - capitalises the first letter of the translation.
        /// </summary>
        /// <param name="value">The value produced by the binding source.</param>
        /// <param name="targetType">The type of the binding target property.</param>
        /// <param name="parameter">The converter parameter to use.</param>
        /// <param name="culture">The culture to use in the converter.</param>
        /// <returns>
        /// A converted value.If the method returns null, the valid null value is used.A return value of null provides a way for the binding to use the fallback value specified with the TargetNullValue value or the fallback value
        /// </returns>
        public object Convert(object value, System.Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            
            // A null binding value blanks the label even when a key is supplied. The parameter is
            // not translated in that case, and OrigValue keeps its previous value.
            if (value == null)
            {
                return string.Empty;
            }

            // Utils.Translate returns the key itself when the resource is missing, so an
            // untranslated key is still capitalised, for example "name" becomes "Name". In DEBUG
            // builds a missing key returns "** key **" instead, and its first character '*' is
            // unchanged.
            OrigValue = Utils.Translate((string)parameter);
            var response = OrigValue.ToCharArray();
            // The translation must have at least one character, so the parameter must be a
            // non-empty key whose translation is not empty. Only the first character is
            // upper-cased using the current thread culture, and the rest is left as it is. For
            // example, "save file" becomes "Save file".
            response[0] = char.ToUpper(response[0]);
            return new string(response);
        }
        
        /// <summary>
        /// Converts a value back - simply returns the last translated value.
        /// </summary>
        /// <param name="value">The value that is produced by the binding target.</param>
        /// <param name="targetType">The type to convert to.</param>
        /// <param name="parameter">The converter parameter to use.</param>
        /// <param name="culture">The culture to use in the converter.</param>
        /// <returns>
        /// The last translated value.
        /// </returns>
        public object ConvertBack(object value, System.Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // This is null until Convert has translated at least once.
            return OrigValue;
        }
    }
}
