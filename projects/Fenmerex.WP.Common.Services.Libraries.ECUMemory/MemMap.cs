/*
 * Stores a sparse 32-bit address space as a list of Blocks, each a start address plus a list of
 * contiguous bytes. Write and WriteRange overwrite bytes already held, extend a neighbouring block
 * when the address touches it and the block is under MaxBlockSize, and otherwise insert a new
 * block; Remove trims or splits blocks. Lookups scan the list in order and rely on it being sorted
 * by First without overlap. Neighbouring blocks are never merged, so two blocks can touch, and
 * every reader here treats that the same as one block.
 */
using Fenmerex.WP.Common.XCut.Enum;
using Fenmerex.WP.Common.XCut.SyleliaExceptions;
using System.Runtime.CompilerServices;

namespace Fenmerex.WP.Common.Services.Libraries.ECUMemory;

public class MemMap
{
    /// <summary>
    /// Caps how far one block can grow; once a block reaches it, writes next to it open a new block
    /// instead.
    /// </summary>
    private const int MaxBlockSize = 1048576; // one megabyte
    private readonly List<Block> blocks = new List<Block>();

    public MemMap()
    {
    }

    /// <summary>
    /// Exposes the live block list; changing it from outside bypasses the ordering the write and
    /// remove methods keep.
    /// </summary>
    public List<Block> Blocks => this.blocks;

    /// <summary>
    /// Linear scan; costs one comparison per block.
    /// </summary>
    public bool ContainsAddress(uint address)
    {
        foreach (var block in blocks)
        {
            if (address >= block.First && address <= block.Last)
            {
                return true;
            }
        }

        return false;
    }

    /// <exception cref="ArgumentOutOfRangeException">If range exceeds 32-bit address space</exception>
    public bool IsFilled(uint address, uint length, out uint firstEmptyAddress)
    {
        // Kept as ulong so the running end of the checked span can reach 2^32 without wrapping.
        ulong currentAddress = address;

        if (length == 0)
        {
            throw new ArgumentOutOfRangeException("Can't check filled status of zero range");
        }

        if (address > uint.MaxValue - length + 1)
        {
            throw new ArgumentOutOfRangeException("Checking filled status outside the 32-bit address space");
        }

        foreach (var block in blocks)
        {
            if ((currentAddress >= block.First) && (currentAddress <= block.Last))
            {
                // Steps past the covered part of this block, then continues into the next one;
                // this handles blocks that touch. Example: blocks 0x100..0x10F and 0x110..0x11F,
                // checking 0x108 for 16 bytes, reaches 0x110 after the first block and 0x120 after
                // the second, so the range counts as filled.
                uint offset = (uint)(currentAddress - block.First);
                currentAddress += Math.Min(length, (block.Size - offset));
                if (currentAddress >= ((ulong)address + length))
                {
                    firstEmptyAddress = 0;
                    return true;
                }
            }
            else if (block.First > currentAddress)
            {
                // A block starting above the current position means a gap; for blocks 0x100..0x10F
                // and 0x120..0x12F, checking 0x108 for 16 bytes reports 0x110.
                firstEmptyAddress = (uint)currentAddress;
                return false;
            }
        }

        // Running out of blocks before the range is covered means the gap begins at
        // currentAddress.
        if (currentAddress < (ulong)address + length)
        {
            firstEmptyAddress = (uint)currentAddress;
            return false;
        }

        firstEmptyAddress = 0;
        return true;
    }

    /// <summary>
    /// Leaves address unchanged and returns true if it is already filled; otherwise moves it to the
    /// start of the next block, but only if that start is no higher than maxAddress. On false,
    /// address is left as passed.
    /// </summary>
    public bool CurrentOrNextFilledAddress(ref uint address, uint maxAddress = uint.MaxValue)
    {
        if (address > maxAddress)
        {
            return false;
        }

        foreach (var block in blocks)
        {
            if ((address >= block.First) && (address <= block.Last))
            {
                return true;
            }
            else if (block.First > address)
            {
                if (block.First <= maxAddress)
                {
                    address = block.First;
                    return true;
                }
                else
                {
                    // Blocks are sorted, so once one starts above maxAddress no later block can
                    // qualify.
                    break;
                }
            }
        }

        return false;
    }

    public void Clear()
    {
        blocks.Clear();
    }

    /// <summary>
    /// Single-byte version of WriteRange: overwrite if held, otherwise append to the block just
    /// below, prepend to the block just above, or insert a new one-byte block.
    /// </summary>
    public void Write(uint address, byte value)
    {
        int prevIndex = -1;
        int nextIndex = -1;

        // After the scan, prevIndex is the last block ending below address and nextIndex is the
        // first block starting above it; either stays -1 when no such block exists.
        for (int i = 0; i < blocks.Count; i++)
        {
            Block block = blocks[i];

            if (block.First <= address)
            {
                if (address <= block.Last)
                {
                    block.Data[(int)(address - block.First)] = value;
                    return;
                }
                else
                {
                    prevIndex = i;
                }
            }
            else if (blocks[i].First > address)
            {
                nextIndex = i;
                break;
            }
        }

        if (prevIndex >= 0)
        {
            // Writing right after a block grows it; if this also closes the gap to the next block,
            // the two now touch but stay separate.
            if (address == (blocks[prevIndex].Last + 1) && (blocks[prevIndex].Size < MaxBlockSize))
            {
                blocks[prevIndex].Data.Add(value);
                return;
            }
        }

        if (nextIndex >= 0)
        {
            if ((address == blocks[nextIndex].First - 1) && (blocks[nextIndex].Size < MaxBlockSize))
            {
                // Inserting at index 0 shifts every byte of the block, so prepending costs time in
                // proportion to the block size.
                blocks[nextIndex].Data.Insert(0, value);
                blocks[nextIndex].First--;
                return;
            }
        }

        Block newBlock = new Block(address);
        newBlock.Data.Add(value);
        // prevIndex + 1 is the sorted position, and 0 when no block lies below.
        blocks.Insert(prevIndex + 1, newBlock);
    }

    public void WriteRange(uint address, byte[] buffer)
    {
        WriteRange(address, buffer, 0, (uint)buffer.Length);
    }

    /// <summary>
    /// Copies buffer[start .. start + count - 1] to address onward; each loop pass handles the
    /// longest piece that fits one case, either overwriting a block, appending, prepending or
    /// creating a block, and then searches the blocks again for the next address.
    /// </summary>
    public void WriteRange(uint address, byte[] buffer, uint start, uint count)
    {
        if (count == 0)
        {
            return;
        }

        // Checked in long arithmetic, this requires start + count to be no more than
        // buffer.Length.
        if (start > (buffer.Length - count))
        {
            throw new ArgumentOutOfRangeException("Fetcing data outside of buffer");
        }

        // For a non-zero count this requires address + count - 1 to stay at or below 0xFFFFFFFF,
        // so address + handled never wraps in the loop.
        if (address > uint.MaxValue - count + 1)
        {
            throw new ArgumentOutOfRangeException("Writing outside the 32-bit address space");
        }

        uint handled = 0;
        while (handled < count)
        {
            int prevIndex = -1;
            int thisIndex = -1;
            int nextIndex = -1;

            // Same classification as in Write, but for the first address not yet written.
            for (int i = 0; i < blocks.Count; i++)
            {
                if (blocks[i].First <= address + handled)
                {
                    if (address + handled <= blocks[i].Last)
                    {
                        thisIndex = i;
                        break;
                    }
                    else
                    {
                        prevIndex = i;
                    }
                }
                else if (blocks[i].First > address + handled)
                {
                    nextIndex = i;
                    break;
                }
            }

            // range overlaps an existing block -> copy matching range into block
            if (thisIndex >= 0)
            {
                Block block = blocks[thisIndex];
                uint startInBlock = (address + handled) - block.First;
                // Overwrites only up to the block's end; any remainder is handled by later passes.
                uint size = Math.Min(count - handled, block.Size - startInBlock);
                for (uint i = 0; i < size; i++)
                {
                    block.Data[(int)(startInBlock + i)] = buffer[start + handled + i];
                }

                handled += size;

                continue;
            }

            // data can go into previous block -> append it
            if (prevIndex >= 0)
            {
                Block block = blocks[prevIndex];
                // Appending is capped by the free room under MaxBlockSize and by the gap to the
                // next block, so blocks never overlap.
                if ((address + handled == block.Last + 1) && (block.Size < MaxBlockSize))
                {
                    uint size = Math.Min(count - handled, MaxBlockSize - block.Size);
                    if (nextIndex >= 0)
                    {
                        // Example: appending 32 bytes at 0x110 when the next block starts at 0x118
                        // takes only 8 bytes here.
                        size = Math.Min(size, blocks[nextIndex].First - (address + handled));
                    }

                    block.Data.AddRange(buffer.Skip((int)(start + handled)).Take((int)size));
                    handled += size;

                    continue;
                }
            }

            // data can go into next block -> prepend it
            if (nextIndex >= 0)
            {
                Block block = blocks[nextIndex];
                uint size = Math.Min(count - handled, MaxBlockSize - block.Size);
                // Prepends only when the piece reaches the next block, and only up to that block's
                // start. Example: block 0x100..0x109 and a 32-byte write at 0xF0 prepends 16
                // bytes, the next pass overwrites 0x100..0x109, and the last 6 bytes are appended
                // at 0x10A.
                if (address + handled + size >= block.First)
                {
                    size = Math.Min(size, block.First - (address + handled));
                    block.Data.InsertRange(0, buffer.Skip((int)(start + handled)).Take((int)size));
                    block.First -= size;
                    handled += size;

                    continue;
                }
            }

            // data can't go into existing block -> create a new one

            var newBlock = new Block(address + handled);
            // A new block gets at most MaxBlockSize bytes and stops before the next block, so it
            // always holds at least one byte.
            uint currentLength = Math.Min(count - handled, MaxBlockSize);
            if (nextIndex >= 0)
            {
                currentLength = Math.Min(currentLength, blocks[nextIndex].First - (address + handled));
            }
            newBlock.Data.AddRange(buffer.Skip((int)(start + handled)).Take((int)currentLength));

            blocks.Insert(prevIndex + 1, newBlock);

            handled += currentLength;
        }
    }

    /// <summary>
    /// Returns false and defaultValue for an address no block holds.
    /// </summary>
    public bool Read(uint address, out byte value, byte defaultValue)
    {
        foreach (var block in blocks)
        {
            if (address >= block.First && address <= block.Last)
            {
                value = block.Data[(int)(address - block.First)];
                return true;
            }
        }

        value = defaultValue;
        return false;
    }

    /// <exception cref="ArgumentOutOfRangeException">If range to read is bigger than 2 GiB</exception>
    public bool ReadRange(uint address, uint length, out byte[] buffer, byte defaultValue)
    {
        // Result is true only if no byte of the range came from defaultValue.
        var filledByDefault = false;

        buffer = new byte[(int)length];

        // A zero-length read returns false with an empty array.
        if (length == 0)
        {
            return false;
        }

        if (length >= 0x80000000)
        {
            throw new ArgumentOutOfRangeException("Can't read more than 2GB at once");
        }

        if (address > uint.MaxValue - length + 1)
        {
            throw new ArgumentOutOfRangeException("Reading outside the 32-bit address space");
        }

        uint bufferComplete = 0;

        foreach (var block in blocks)
        {
            // does the block overlap with range?
            if ((block.First > (address + (length - 1))) || (block.Last < address))
            {
                // Skips blocks that lie entirely before or after the range; the end, address +
                // length - 1, cannot wrap after the check above.
                continue;
            }

            // set index in block to read from
            uint rangeReadIndex = 0;
            // rangeReadIndex is where copying starts inside the block, and rangeWriteIndex below
            // is where it lands in the output; at least one of them is 0.
            if (address > block.First)
            {
                rangeReadIndex = (address - block.First);
            }

            // set index in buffer to write to
            uint rangeWriteIndex = 0;
            if (address <= block.First)
            {
                rangeWriteIndex = block.First - address;
            }

            // set amount of bytes to copy
            uint copyLength = (block.Size - rangeReadIndex);
            // Limits the copy to what remains of the output. Example: blocks 0x100..0x10F and
            // 0x118..0x11F read from 0x108 for 20 bytes copy 8 bytes to index 0, fill indices
            // 8..15 with the default, then copy 4 bytes to index 16.
            if (copyLength > (length - rangeWriteIndex))
            {
                copyLength = (length - rangeWriteIndex);
            }

            // copy a chunk from the block
            block.Data.CopyTo((int)rangeReadIndex, buffer, (int)rangeWriteIndex, (int)copyLength);

            // fill any gap since the end of last block to the start of this
            if (rangeWriteIndex > bufferComplete)
            {
                // Fills the gap between the previous block's copied bytes and this block's first
                // copied byte.
                FillArray(buffer, bufferComplete, rangeWriteIndex - bufferComplete, defaultValue);
                filledByDefault = true;
            }

            // update amount of bytes filled
            bufferComplete = rangeWriteIndex + copyLength;
        }

        // fill the rest with the default value
        if (length > bufferComplete)
        {
            // Covers the tail past the last overlapping block, or the whole buffer when no block
            // overlaps.
            FillArray(buffer, bufferComplete, length - bufferComplete, defaultValue);
            filledByDefault = true;
        }

        return !filledByDefault;
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    private static void FillArray(byte[] array, uint start, uint length, byte value)
    {
        for (uint i = start; i < start + length; i++)
        {
            array[i] = value;
        }
    }

    /// <summary>
    /// Removes one held address; an address no block holds is ignored.
    /// </summary>
    public void Remove(uint address)
    {
        for (int i = 0; i < blocks.Count; i++)
        {
            Block block = blocks[i];
            // When First is above address this wraps to a large value, so the First > address test
            // below is what rejects such a block.
            uint blockOffset = address - block.First;

            if (block.First > address || blockOffset >= block.Size)
            {
                continue;
            }

            // A one-byte block is dropped, so no empty block remains in the list.
            if (block.Size == 1)
            {
                blocks.RemoveAt(i);
                return;
            }

            if (blockOffset == 0)
            {
                block.Data.RemoveAt(0);
                block.First++;
                return;
            }

            if (blockOffset == (block.Size - 1))
            {
                block.Data.RemoveAt((int)blockOffset);
                return;
            }

            // Removing from the middle splits the block. Example: block 0x100..0x10F with
            // Remove(0x104) leaves 0x100..0x103 and a new block 0x105..0x10F of 11 bytes.
            var newBlock = new Block(address + 1);
            newBlock.Data.AddRange(block.Data.Skip((int)blockOffset + 1));
            block.Data.RemoveRange((int)blockOffset, (int)(block.Size - blockOffset));

            // The loop does not return after a split, but the inserted block and all later ones
            // start above address and are skipped.
            blocks.Insert(i + 1, newBlock);
        }
    }

    /// <summary>
    /// Start and End are the lowest and highest held addresses, both 0 for an empty map, which is
    /// the same as a map holding only address 0.
    /// </summary>
    public uint Start => (blocks.Count > 0) ? blocks[0].First : 0;

    public uint End => (blocks.Count > 0) ? blocks.Last().Last : 0;

    /// <summary>
    /// Counts the whole span including gaps; blocks 0x100..0x10F and 0x200..0x20F give 0x110.
    /// </summary>
    public uint Length => (blocks.Count > 0) ? (End - Start + 1) : 0;

    public bool IsEmpty => (blocks.Count == 0);

    /// <summary>
    /// One run of contiguous bytes starting at First; MemMap gives each block it creates at least
    /// one byte before adding it to the list.
    /// </summary>
    public class Block
    {
        public uint First { get; internal set; }

        public List<byte> Data { get; internal set; }

        public uint Size => (uint)Data.Count;

        /// <summary>
        /// For an empty Data the count minus one wraps, giving First - 1.
        /// </summary>
        public uint Last => First + (uint)(Data.Count - 1);

        public Block(uint first)
        {
            First = first;
            Data = new List<byte>();
        }

        public override string ToString()
        {
            return $"0x{First:X} to 0x{Last:X} (total {Size})";
        }
    }
}
