/*
 * Calls the private static ReadFileData of C8051FirmwareUpgrader by reflection on a one-record
 * Intel-hex file and checks where the bytes land.
 */
using System.IO;
using System.Linq;
using System.Reflection;
using NUnit.Framework;

namespace Fenmerex.WP.Common.Services.Libraries.InterfaceFirmwareUpgrader.Tests
{
    public class C8051HexFileTest
    {
        /// <summary>An Intel-hex data record lands at its address in the 64512-byte image; the rest stays 0xFF.</summary>
        [Test]
        public void DataRecordIsPlacedAtItsAddress()
        {
            string file = Path.Combine(Path.GetTempPath(), "c8051-test.hex");
            File.WriteAllText(file, ":0400100001020304E2\r\n:00000001FF\r\n");

            // Looked up by name, so if the method is renamed this returns null and the Invoke
            // throws.
            var readFileData = typeof(C8051FirmwareUpgrader).GetMethod("ReadFileData", BindingFlags.NonPublic | BindingFlags.Static);
            var image = (byte[])readFileData.Invoke(null, new object[] { file });

            Assert.AreEqual(64512, image.Length);
            // Bytes 0x0F to 0x14: the fill on each side of the four data bytes at 0x10 to 0x13.
            Assert.AreEqual(new byte[] { 0xFF, 1, 2, 3, 4, 0xFF }, image.Skip(0x0F).Take(6));
            File.Delete(file);
        }
    }
}
