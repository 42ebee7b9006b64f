/*
 * Returns the Description attribute text of the given EnumCountry member; a member without a
 * Description throws, as does a value that names no member.
 */
using System;
using System.ComponentModel;

namespace Fenmerex.WP.Common.XCut.Enum
{
    public static class Country
    {
        public static string GetAnnex1BTag(EnumCountry country)
        {
            DescriptionAttribute[] attributes = (DescriptionAttribute[])typeof(EnumCountry).GetField(country.ToString()).
                                                    GetCustomAttributes(typeof(DescriptionAttribute), false);
            return attributes[0].Description;
        }
    }
}
