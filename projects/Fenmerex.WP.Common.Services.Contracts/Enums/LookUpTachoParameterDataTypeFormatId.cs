using System.ComponentModel;

namespace Fenmerex.WP.Common.Services.Contracts.KLine.Parameters.Enums
{

    /// <summary>
    /// Defines the format types supported for certain parameter values.
    /// This enum is defined as the primary key for the LookUp_Tacho_ParameterDataTypeFormat table.
    /// </summary>
    public enum LookUpTachoParameterDataTypeFormatId : ushort
    {
        /// <summary>
        /// Values are table primary keys, so existing numbers must never be renumbered or reused;
        /// add new formats with new values.
        /// </summary>
        [Description("BYTE_DATA")] Byte = 1,
        [Description("BYTE_ARRAY")] ByteArray = 2,
        [Description("SHORT_INT_DATA")] ShortInt = 3,
        [Description("INT_DATA")] Int = 4,
        [Description("BYTE_ARRAY_INT")] ByteArrayInt = 5,
        [Description("BCD")] Bcd = 6,
        [Description("ASCII")] Ascii = 7,
    }
}
