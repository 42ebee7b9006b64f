/*
 * Looks up the EnumSecondSourceOfMotionCANMessage field named by the value and returns its
 * Description attribute text. A value with no named field, or a field lacking the attribute, makes
 * the call throw.
 */
using System;
using System.ComponentModel;

namespace Fenmerex.WP.Common.XCut.Enum
{
    public static class SecondSourceOfMotionCANMessageResource
    {
        public static string ReturnSecondSourceOfMotionSupportedResource(EnumSecondSourceOfMotionCANMessage enumSecondSourceOfMotionCANMessage)
        {
            DescriptionAttribute[] attributes = (DescriptionAttribute[])typeof(EnumSecondSourceOfMotionCANMessage).GetField(enumSecondSourceOfMotionCANMessage.ToString()).
                                                    GetCustomAttributes(typeof(DescriptionAttribute), false);
            return attributes[0].Description;
        }
    }
}
