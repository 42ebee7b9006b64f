using System.Linq;
using NUnit.Framework;

namespace Fenmerex.WP.Common.Services.Libraries.ECUMemory.Tests
{
    [TestFixture]
    public class MemMapTest
    {
        /// <summary>Data written over the gap before a full 1 MiB block ends at that block; the rest goes into it.</summary>
        [Test]
        public void DataWrittenIntoAGapBeforeAFullBlockDoesNotOverlapIt()
        {
            var memMap = new MemMap();
            memMap.WriteRange(0x10, new byte[0x100000]);

            memMap.WriteRange(0, Enumerable.Repeat((byte)0xAA, 0x20).ToArray());

            Assert.AreEqual(new uint[] { 0x0F, 0x10000F }, memMap.Blocks.Select(block => block.Last).ToArray());
            Assert.AreEqual(0xAA, memMap.Blocks[1].Data[0x0F]);
        }
    }
}
