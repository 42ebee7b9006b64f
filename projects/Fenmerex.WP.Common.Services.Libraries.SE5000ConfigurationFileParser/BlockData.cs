/*
 * Holds one parsed configuration record, a two-byte RDI with its data bytes and a length, and
 * writes them to the trace output as upper-case hex through Converter.
 */
namespace Fenmerex.WP.Common.Services.Libraries.SE5000ConfigurationFileParser
{
    using System;
    using System.Diagnostics;
    using System.Numerics;

    using static KLine.KlineMessage;

    public class BlockData
    {
        /// <summary>
        /// Counts the two RDI bytes plus the data bytes when set by CreateRDIBlocks, but only the
        /// data bytes when set by the file parsers or resizeRdiData.
        /// </summary>
        public int Length { get; set; }
        public byte[] Data { get; set; }
        public byte[] RDI = new byte[2];

        public KlineDigitalRDITypes KLineMsgType { get; set; }

        public void PrintRDIData()
        {
            Trace.WriteLine("RDI Block========================");
            Trace.WriteLine("RDI Length: " + Length);
            Trace.WriteLine("RDI RDI: " + Converter.ByteArrayToString(this.RDI));
            Trace.WriteLine("RDI DATA: " + Converter.ByteArrayToString(this.Data));
            Trace.WriteLine("");
        }
    }
}
