/*
 * Plain settable holder that implements IFormatConfig for the per-parameter settings the format
 * providers read. These include the RDI and parameter ID that choose a decoding branch, the byte
 * size, the byte-order and BCD flags, the format variation, and details of the connected
 * tachograph.
 */
using Fenmerex.WP.Common.XCut.Enum;
using Fenmerex.WP.Common.Services.Contracts.KLine.Parameters.DataModels;
using Fenmerex.WP.Common.Services.Contracts.KLine.Parameters.Enums;
using Fenmerex.WP.Common.Services.Contracts.KLine.TachoProvider.DataModels;

namespace Fenmerex.WP.Common.Services.Libraries.KLine.Parameters.DataModels
{
    public class FormatConfig : IFormatConfig
    {
        public EnumSupportedTachographModel TachoId { get; set; }

        public ushort ParameterId { get; set; }

        /// <summary>
        /// In ByteArrayDisplayFormatProvider.Format this value picks the decoding routine, and
        /// ParameterId then picks which byte of the shared buffer is shown.
        /// </summary>
        public uint Rdi { get; set; }

        public bool IsShortRdi { get; set; }

        public byte Size { get; set; }

        public bool IsLsbFirst { get; set; }

        public bool IsBcd { get; set; }

        public LookUpTachoParameterDataTypeFormatVariationId FormatVariation { get; set; }

        public bool IsReversedDataPacket { get; set; }

        public ushort ParamDataStartByte { get; set; }

        public ITachographInformation ConnectedTacho { get; set; }

        public string NormalisedSwVersion { get; set; }

        public bool HasRtc { get; set; }

        public byte CustomerType { get; set; }
    }
}
