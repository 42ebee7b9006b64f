using System.ComponentModel;

namespace Fenmerex.WP.Common.Services.Contracts.KLine.Parameters.Enums
{

    /// <summary>
    /// Defines the format types supported for certain parameter values - (1326, 1381 series)
    /// This enum is defined as the primary key for the LookUp_Tacho_ParameterDataTypeFormat table.
    /// </summary>
    public enum LookUpTachoParameterDataTypeFormatVariationId : ushort
    {
        /// <summary>
        /// Zero with an empty Description is the default, so an unset FormatVariation means no
        /// variation.
        /// </summary>
        [Description("")]NoFormatVariation = 0,

        #region field specific variations
        /// <summary>
        /// Each Description lists several formats, so one variation covers a field whose layout
        /// differs by case.
        /// </summary>
        [Description("BCD_DATE_TIME, BYTEARRAY_INT")] 
        BcdRwByteArray = 1,

        [Description("BYTEARRAY, INT, BYTEARRAY")] 
        ByteArrayIntRwByteArray = 2,

        [Description("BCDEnabled, BCD_DATE, BCD_DATE_TIME, BINARY_DATE")] 
        CondCTBcdDateRwDateByteArrayV4 = 3,

        [Description("BCD_DATE, BCD_DATE_TIME, BINARY_DATE")] 
        BcdDateRwDateByteArrayV4 = 4,
        #endregion,
        BCD = 5,
        HighLow = 6,
        None = NoFormatVariation,

    }
}
