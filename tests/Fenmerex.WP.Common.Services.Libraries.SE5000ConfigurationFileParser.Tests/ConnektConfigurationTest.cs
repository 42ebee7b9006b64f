/*
 * Writes a six-parameter Connekt configuration file with ASCII, hex and decimal values. It then
 * checks the RDI blocks that ConfigurationDataParser makes for a SMART2: their order, which RDIs
 * are dropped, and each block's data.
 */
using System.IO;
using System.Linq;
using System.Text;
using Fenmerex.WP.Common.XCut.Enum;
using NUnit.Framework;

namespace Fenmerex.WP.Common.Services.Libraries.SE5000ConfigurationFileParser.Tests
{
    [TestFixture]
    public class ConnektConfigurationTest
    {
        [Test]
        public void ConfigurationFileIsParsedIntoRdiBlocks()
        {
            var file = Path.GetTempFileName();
            // The parameters are written in a different order from the expected output, so the
            // test checks that the parser reorders them rather than keeping file order.
            File.WriteAllText(file,
                "<parameters>" +
                "<parameter RDI_ID=\"F190\"><size>3</size><dataAscii>VIN</dataAscii></parameter>" +
                "<parameter RDI_ID=\"FD51\"><size>1</size><dataHex>02</dataHex></parameter>" +
                "<parameter RDI_ID=\"F1A6\"><size>1</size><dataHex>00</dataHex></parameter>" +
                "<parameter RDI_ID=\"F187\"><size>11</size><dataAscii>12345678901</dataAscii></parameter>" +
                "<parameter RDI_ID=\"FD45\"><size>1</size><dataDecimal>1</dataDecimal></parameter>" +
                "<parameter RDI_ID=\"F9C0\"><size>2</size><dataDecimal>4660</dataDecimal></parameter>" +
                "</parameters>");
            try
            {
                var blocks = new ConfigurationDataParser(EnumSupportedTachographModel.SMART2).ParseSE5000ConnektConfigData(file);

                // Diagnostic variant first, identifier version second, excluded (F1A6) and read-only (F9C0) RDIs dropped.
                Assert.AreEqual(new[] { "FD45", "FD51", "F190", "F187" }, blocks.Select(b => Converter.ByteArrayToString(b.RDI)).ToArray());
                // The decimal value 1 becomes the single byte 01.
                Assert.AreEqual(new byte[] { 1 }, blocks[0].Data);
                Assert.AreEqual("VIN", Encoding.ASCII.GetString(blocks[2].Data));
                // The spare part number is cut to the length of this variant (1) and identifier version (2).
                Assert.AreEqual(7, blocks[3].Length);
                // Data holds the first seven of the eleven characters given, matching Length.
                Assert.AreEqual("1234567", Encoding.ASCII.GetString(blocks[3].Data));
            }
            finally
            {
                File.Delete(file);
            }
        }
    }
}
