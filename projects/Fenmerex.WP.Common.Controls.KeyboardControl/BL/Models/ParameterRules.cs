using System.Globalization;
using Fenmerex.WP.Resources;

#if NET
namespace Fenmerex.WP.Common.Controls.KeyboardControlNet6.BL.Models
#else
namespace Fenmerex.WP.Common.Controls.KeyboardControl.BL.Models
#endif
{
    /// <summary>
    /// The limits a Parameter puts on what is typed: its value range (MinParamValue..MaxParamValue) and its length
    /// (MinParamLength..MaxParamLength). Each check returns null when the input is accepted, or the message that
    /// tells the user why it is refused. Used by KeyboardViewModel's CheckMinMaxValue, CheckResourceSharedMinMaxValue
    /// and CheckMinMaxLength.
    /// </summary>
    internal static class ParameterRules
    {
        /// <summary>Value below the minimum or above the maximum: "cannot be less / more than".</summary>
        public static string CheckValue(Parameter parameter, double value)
        {
            if (value < parameter.MinParamValue)
                return Message("WPInputCannotBeLessThanParam", parameter.MinParamValue);
            if (value > parameter.MaxParamValue)
                return Message("WPInputCannotBeMoreThanParam", parameter.MaxParamValue);
            return null;
        }

        /// <summary>Same range, reported with the one message that names both limits.</summary>
        public static string CheckValueSharedResource(Parameter parameter, double value)
        {
            if (value < parameter.MinParamValue || value > parameter.MaxParamValue)
                return Message("WPMinMaxValue", parameter.MinParamValue, parameter.MaxParamValue);
            return null;
        }

        /// <summary>Text shorter than MinParamLength or longer than MaxParamLength.</summary>
        public static string CheckLength(Parameter parameter, string content)
        {
            int length = (content ?? string.Empty).Length;
            if (length < parameter.MinParamLength)
                return Message("WPInputCannotBeLessThanParam", parameter.MinParamLength);
            if (length > parameter.MaxParamLength)
                return Message("WPInputCannotBeMoreThanParam", parameter.MaxParamLength);
            return null;
        }

        /// <summary>The translated message filled with the limits (Utils.Translate gives the key when no text is found).</summary>
        internal static string Message(string resourceKey, params object[] limits)
        {
            return string.Format(CultureInfo.CurrentCulture, resourceKey.Translate(), limits);
        }
    }
}
