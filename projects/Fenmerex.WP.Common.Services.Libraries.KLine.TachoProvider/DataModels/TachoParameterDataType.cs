/*
 * Describes one tacho parameter data type for values of type T. One class stands in for every
 * data-type interface it lists, and each of them is backed by the same pair of read and write
 * format providers given at construction, together with an identifier and a format variation.
 */
namespace Fenmerex.WP.Common.Services.Libraries.KLine.TachoProvider.DataModels
{
    using Fenmerex.WP.Common.Services.Contracts.KLine.Parameters.Enums;
    using Fenmerex.WP.Common.Services.Contracts.KLine.Parameters.ReadFormatProviders;
    using Fenmerex.WP.Common.Services.Contracts.KLine.Parameters.WriteFormatProviders;
    using Fenmerex.WP.Common.Services.Contracts.KLine.TachoProvider.DataModels;
    using Fenmerex.WP.Common.Services.Contracts.KLine.TachoProvider.DataModels.TachoParameterDataTypes;

    public class TachoParameterDataType<T> : ITachoByteParameterDataType<T>, ITachoShortIntParameterDataType<T>, ITachoIntParameterDataType<T>,
                                             ITachoByteArrayParameterDataType<T>, ITachoAsciiParameterDataType<T>, ITachoDateByteArray3V4ParameterDataType<T>,
                                             ITachoTimeDateOffsetByteArray8ParameterDataType<T>, ITachoDateAscii6ParameterDataType<T>, ITachoTimeDateIntParameterDataType<T>, ITachoTimeOffsetIntParameterDataType<T>
    {
        /// <summary>
        /// Both providers are stored as given and cannot be replaced afterwards because their
        /// setters are private. Id and FormatVariationId stay at their enum defaults until a caller
        /// sets them.
        /// </summary>
        public TachoParameterDataType(IReadDataTypeFormatProviderBase<T> readDataTypeFormatProvider, IWriteDataTypeFormatProviderBase<T> writeDataTypeFormatProvider)
        {
            this.ReadDataFormatProviderBase = readDataTypeFormatProvider;
            this.WriteDataFormatProviderBase = writeDataTypeFormatProvider;
        }

        public LookUpTachoParameterDataTypeId Id { get; set; }

        public LookUpTachoParameterDataTypeFormatVariationId FormatVariationId { get; set; }

        public IReadDataTypeFormatProviderBase<T> ReadDataFormatProviderBase { get; private set; }

        public IWriteDataTypeFormatProviderBase<T> WriteDataFormatProviderBase { get; private set; }
    }
}
