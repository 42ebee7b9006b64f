/*
 * Reads the DescriptionAttribute on the EnumSupportedLanguage field named by the value and returns
 * its text. Every member must carry one, because the first attribute is read without a check.
 */
using System;
using System.ComponentModel;

namespace Fenmerex.WP.Common.XCut.Enum
{
    public static class SupportedLanguage
    {
        public static string GetIetfLanguageTag(EnumSupportedLanguage language)
        {
            var attrib =
                (DescriptionAttribute[])
                typeof(EnumSupportedLanguage).GetField(language.ToString()).GetCustomAttributes(
                    typeof(DescriptionAttribute), false);
            return attrib[0].Description;
        }
    }
}
