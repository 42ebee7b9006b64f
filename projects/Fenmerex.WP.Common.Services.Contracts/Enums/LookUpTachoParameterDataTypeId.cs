using System.ComponentModel;

namespace Fenmerex.WP.Common.Services.Contracts.KLine.Parameters.Enums
{

    /// <summary>
    /// Defines the datatypes supported for certain parameter values.
    /// This enum is defined as the primary key for the LookUp_Tacho_ParameterDataType table.
    /// </summary>
    public enum LookUpTachoParameterDataTypeId : ushort
    {
        /// <summary>
        /// Table primary keys: keep existing numbers stable. Descriptions differ from the format
        /// enum, so the two enums are not interchangeable by value.
        /// </summary>
        [Description("BYTE_DATA")] TachoByte = 1,
        [Description("SHORT_INT_DATA")] TachoShortInt = 2,
        [Description("INT_DATA")] TachoInt = 3,
        [Description("BYTE_ARRAY")] TachoByteArray = 4,
        [Description("ASCII")] TachoAscii = 5,


        // Time format specific types 
        [Description("BINARY_DATE(3)")] TachoDateByteArray3V4 = 6,
        [Description("TIME_DATE_OFFSET(8)")] TachoTimeDateOffsetByteArray8 = 7,
        [Description("DATE_ASCII(6)")] TachoDateAscii6 = 8,
        [Description("TIME_DATE")] TachoTimeDateInt = 9,
        [Description("TIME_OFFSET")] TachoTimeOffsetInt = 10,
        Ascii = TachoAscii,
        Byte = TachoByte,
        ByteArray = TachoByteArray,
        DateAscii6 = TachoDateAscii6,
        DateByteArray3V4 = TachoDateByteArray3V4,
        Int = TachoInt,
        ShortInt = TachoShortInt,
        TimeDateInt = TachoTimeDateInt,
        TimeDateOffsetByteArray8 = TachoTimeDateOffsetByteArray8,
        TimeOffsetInt = TachoTimeOffsetInt,
    }
}
