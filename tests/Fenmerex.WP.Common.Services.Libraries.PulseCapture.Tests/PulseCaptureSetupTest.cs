/*
 * Fills a 51-byte buffer through PulseCaptureSetup.Setup and compares the first ten bytes and the
 * last four with hand-packed values.
 */
using System.Linq;
using NUnit.Framework;
using static Fenmerex.WP.Common.Services.Libraries.PulseCapture.PulseCaptureSetup;

namespace Fenmerex.WP.Common.Services.Libraries.PulseCapture.Tests
{
    public class PulseCaptureSetupTest
    {
        /// <summary>A wheel-pulse capture packs into the 51-byte settings block, big-endian.</summary>
        [Test]
        public void WheelCaptureIsPackedAtItsOffsets()
        {
            var packet = new byte[51];
            new PulseCaptureSetup().Setup(packet, new PulseCaptureMessage
            {
                interval = 1000,
                wFactorStart = PulseCaptureStartTypes.Immediately,
                wSource = PulseCapturePulseSource.OptoIsolatedInput,
                wFactorNumber = 8,
                wFactorDuration = 100000,
                f8400Duration = 0x01020304,
            });

            // 1000 is 03 E8 in bytes 0 and 1, the start type and source are 1 and 4, the count 8
            // takes two bytes, and 100000 is 00 01 86 A0 in bytes 6 to 9.
            Assert.AreEqual(new byte[] { 0x03, 0xE8, 1, 4, 0, 8, 0x00, 0x01, 0x86, 0xA0 }, packet.Take(10));
            // f8400Duration fills the final four bytes, 47 to 50.
            Assert.AreEqual(new byte[] { 1, 2, 3, 4 }, packet.Skip(47));
        }
    }
}
