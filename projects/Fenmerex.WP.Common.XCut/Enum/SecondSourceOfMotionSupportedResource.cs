/*
 * Maps an EnumSecondSourceOfMotionSupported member to its Description text by reflecting on the
 * field of the same name and taking the first DescriptionAttribute, which must exist.
 */
using System;
using System.ComponentModel;

namespace Fenmerex.WP.Common.XCut.Enum
{
    public static class SecondSourceOfMotionSupportedResource
    {
        public static string ReturnSecondSourceOfMotionSupportedResource(EnumSecondSourceOfMotionSupported enumSecondSourceOfMotionSupported)
        {
            DescriptionAttribute[] attributes = (DescriptionAttribute[])typeof(EnumSecondSourceOfMotionSupported).GetField(enumSecondSourceOfMotionSupported.ToString()).
                                                    GetCustomAttributes(typeof(DescriptionAttribute), false);
            return attributes[0].Description;
        }
    }
}
