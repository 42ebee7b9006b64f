/*
 * Writes an unsigned 32-bit value with IntWriteFormatProvider and embeds it in a reply after four
 * header bytes. It reads the value back with IntReadFormatProvider, then checks the byte order for
 * a reversed packet. The same FormatConfig drives both providers.
 */
using Fenmerex.WP.Common.Services.Libraries.KLine.Parameters.DataModels;
using Fenmerex.WP.Common.Services.Libraries.KLine.Parameters.ReadFormatProviders;
using Fenmerex.WP.Common.Services.Libraries.KLine.Parameters.WriteFormatProviders;
using NUnit.Framework;

namespace Fenmerex.WP.Common.Services.Libraries.KLine.Parameters.Tests
{
    [TestFixture]
    public class IntFormatProviderTest
    {
        [Test]
        public void Int_WrittenThenReadFromReply_GivesValueBack()
        {
            // A 4-byte value whose data starts at byte 5 of the tachograph's reply.
            var config = new FormatConfig { Rdi = 0xF950, Size = 4, ParamDataStartByte = 5 };

            byte[] written = new IntWriteFormatProvider(config).Format(100000u);
            // 100000 is 0x000186A0, so the normal order puts the most significant byte first.
            Assert.AreEqual(new byte[] { 0x00, 0x01, 0x86, 0xA0 }, written);

            var reply = new byte[] { 0x80, 0xF1, 0xEE, 0x62 }; // header bytes before the data
            // Four header bytes, four data bytes and one extra trailing byte; the reader must take
            // only Size bytes from the fifth byte, index 4, to get 100000.
            var received = new byte[reply.Length + written.Length + 1];
            reply.CopyTo(received, 0);
            written.CopyTo(received, reply.Length);

            var reader = new IntReadFormatProvider(config);
            uint value = reader.Format(received);
            Assert.AreEqual(100000u, value);
            Assert.AreEqual("100000", reader.GetDisplayFormat(value));

            // Reversed packets are written and read least significant byte first.
            config.IsReversedDataPacket = true;
            Assert.AreEqual(new byte[] { 0xA0, 0x86, 0x01, 0x00 }, new IntWriteFormatProvider(config).Format(100000u));
        }
    }
}
