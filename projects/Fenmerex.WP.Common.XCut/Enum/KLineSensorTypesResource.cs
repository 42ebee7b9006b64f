/*
 * Returns the Description text attached to a KLineSensorTypes member via reflection. Every member
 * needs a DescriptionAttribute, because the first array entry is read unchecked.
 */
using System;
using System.ComponentModel;

namespace Fenmerex.WP.Common.XCut.Enum
{
    public static class KLineSensorTypesResource
    {
        public static string ReturnKLineSensorTypesResource(KLineSensorTypes kLineSensorTypes)
        {
            DescriptionAttribute[] attributes = (DescriptionAttribute[])typeof(KLineSensorTypes).GetField(kLineSensorTypes.ToString()).
                                                    GetCustomAttributes(typeof(DescriptionAttribute), false);
            return attributes[0].Description;
        }
    }
}
