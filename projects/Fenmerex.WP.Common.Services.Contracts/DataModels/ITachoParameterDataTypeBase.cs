using Fenmerex.WP.Common.Services.Contracts.KLine.Parameters.Enums;
using Fenmerex.WP.Common.Services.Contracts.KLine.Parameters.ReadFormatProviders;
using Fenmerex.WP.Common.Services.Contracts.KLine.Parameters.WriteFormatProviders;

namespace Fenmerex.WP.Common.Services.Contracts.KLine.TachoProvider.DataModels
{
    /// <summary>
    /// Binds a parameter data type id and format variation to the typed read and write format
    /// providers for T. The two ids together select the byte layout.
    /// </summary>
    public interface ITachoParameterDataTypeBase<T>
    {
        /// <summary>
        /// Provides access to the tacho parameter data type Id correlates to:
        ///  <para><b>* Output as Reg 121 File DataTypeId</b></para>
        ///  <para><b>* Bespoke data sourcing constraints as required by testing as at 22nd June 2015</b></para>
        ///<see cref="LookUpTachoParameterDataTypeId"/>
        //// <remarks>Getting / SetHexString methods read/write strongly typed value of type T
        //// to an underlying byte array. If set or get hex string is invoked specific
        /// checks to be sure input/output data types compatible and will throw system
        /// exceptions otherwise.</remarks>
        /// </summary>
         LookUpTachoParameterDataTypeId Id { get; set; }

        /// <summary>
        /// Provides access to the tacho parameter data type format variation Id which corr-
        /// elates to:
        ///  <para><b>* Output as Reg 121 File dataFormatVariationId</b></para>
        ///  <para><b>* Bespoke data sourcing constraints as required by testing as at 22nd June 2015</b></para>
        ///  <see cref="LookUpTachoParameterDataTypeId"/>
        /// </summary>
        LookUpTachoParameterDataTypeFormatVariationId FormatVariationId { get; set; }

        /// <summary>
        /// Retrieves an IReadDataTypeFormatProviderBase of type T from the UnderlyingObjects member
        /// for the genral use of the caller.
        /// <para>Suggested use is to generate Reg 121 style file output</para>
        /// </summary>
        IReadDataTypeFormatProviderBase<T> ReadDataFormatProviderBase { get; }

        /// <summary>
        /// Retrieves an IWriteDataTypeFormatProviderBase of type T from the UnderlyingObjects member
        /// for the genral use of the caller.
        /// <para>Suggested use is for serialization to stream</para>
        /// </summary>
        IWriteDataTypeFormatProviderBase<T> WriteDataFormatProviderBase { get; }
    }
}
