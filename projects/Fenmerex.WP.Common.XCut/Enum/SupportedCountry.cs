using System;
using System.ComponentModel;

namespace Fenmerex.WP.Common.XCut.Enum
{
    public static class SupportedCountry
    {
        /// <summary>
        /// The field is looked up on EnumCountry by the value of the EnumSupportedCountry member (both enums
        /// share one numbering), so every supported country needs an EnumCountry member with the same value.
        /// </summary>
        public static string GetAnnex1BTag(EnumSupportedCountry supportedCountry)
        {
            DescriptionAttribute[] attributes = (DescriptionAttribute[])typeof(EnumCountry).GetField(((EnumCountry)supportedCountry).ToString()).
                                                    GetCustomAttributes(typeof(DescriptionAttribute), false);
            return attributes[0].Description;
        }
    }
}
