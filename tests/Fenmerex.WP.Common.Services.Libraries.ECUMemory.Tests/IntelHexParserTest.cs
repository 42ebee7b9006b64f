/*
 * Writes a small Intel-hex file and checks that it is detected as Intel hex. It then checks that
 * the file loads into a MemMap of separate blocks with the right bounds and reads.
 */
using System.IO;
using NUnit.Framework;

namespace Fenmerex.WP.Common.Services.Libraries.ECUMemory.Tests
{
    [TestFixture]
    public class IntelHexParserTest
    {
        [Test]
        public void IntelHexFileIsLoadedIntoAMemoryMap()
        {
            var file = Path.GetTempFileName();
            // Extended linear address 0x0800, four bytes at 0x08000010, two at 0x08000100, end of file.
            File.WriteAllLines(file, new[] { ":020000040800F2", ":0400100001020304E2", ":02010000AABB98", ":00000001FF" });
            try
            {
                FileHandling.DetectFileFormat(file, out var format);
                Assert.AreEqual(FileFormat.IntelHex, format);

                var memMap = new MemMap();
                FileHandling.LoadFile(memMap, file);

                // The four bytes end at 0x08000013 and the next two start at 0x08000100, so the
                // gap leaves two blocks rather than one.
                Assert.AreEqual(2, memMap.Blocks.Count);
                Assert.AreEqual(0x08000010u, memMap.Start);
                // End is the last filled address, inclusive: 0x08000100 plus one for the second
                // byte.
                Assert.AreEqual(0x08000101u, memMap.End);
                Assert.IsTrue(memMap.ReadRange(0x08000010, 4, out var data, 0xFF));
                Assert.AreEqual(new byte[] { 1, 2, 3, 4 }, data);
                Assert.IsTrue(memMap.Read(0x08000101, out var value, 0xFF));
                Assert.AreEqual(0xBB, value);
                // 0x08000014 is the first address after the first block, inside the gap, so Read
                // reports false instead of returning the 0xFF fill.
                Assert.IsFalse(memMap.Read(0x08000014, out _, 0xFF));
            }
            finally
            {
                File.Delete(file);
            }
        }
    }
}
