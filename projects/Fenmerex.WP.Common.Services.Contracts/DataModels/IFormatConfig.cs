/*
 * Carries the settings a read format provider decodes a parameter with: tachograph model,
 * identifiers, byte size and order, format variation, packet reversal, start byte, normalised
 * software version, clock presence and customer type.
 */
using Fenmerex.WP.Common.Services.Contracts.KLine.Parameters.Enums;
using Fenmerex.WP.Common.XCut.Enum;

namespace Fenmerex.WP.Common.Services.Contracts.KLine.Parameters.DataModels
{
    public interface IFormatConfig
    {
        EnumSupportedTachographModel TachoId { get; set; }
        ushort ParameterId { get; set; }
        uint Rdi { get; set; }
        bool IsShortRdi { get; set; }
        byte Size { get; set; }
        bool IsLsbFirst { get; set; }
        LookUpTachoParameterDataTypeFormatVariationId FormatVariation { get; set; }
        bool IsReversedDataPacket { get; set; }
        ushort ParamDataStartByte { get; set; }
        string NormalisedSwVersion { get; set; }
        bool HasRtc { get; set; }
        byte CustomerType { get; set; }
    }
}
