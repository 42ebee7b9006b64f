namespace Fenmerex.WP.Common.Services.Libraries.ECUMemory;

public class MemMapBlockInformation
{
    public MemMapBlockInformation(uint address, uint length)
    {
        StartAddress = address;
        Length = length;
    }
    public uint StartAddress { get; }

    public uint Length { get; }
}

public static class MemMapExtension
{
    /// <summary>
    /// Tries to find the first block from the memory map that is not empty.
    /// Memory Map of non assigned block is assumed to be empty.
    /// The memory map is read as is, thus the assigned memory is never altered in this method.
    /// </summary>
    /// <param name="map">The memory map</param>
    /// <param name="startAddress">Address from which the read will be started (inclusive)</param>
    /// <param name="endAddress">Address at which the read will end (exclusive)</param>
    /// <param name="blockSize">Size of the block. Which will be used in the comparison during the read</param>
    /// <param name="splitByte">Optional value for empty space is blocks</param>
    /// <param name="blockAddress">Out param - Start address of the block</param>
    /// <param name="blockLength">Out param - Length of the block</param>
    /// <exception cref="System.Exception">If the read parameters are not valid</exception>
    public static bool FindFirstFilledBlock(this MemMap map, uint startAddress, uint endAddress, uint blockSize, byte? splitByte, out uint blockAddress, out uint blockLength)
    {
        // Without splitByte, any stored byte counts as filled; with it, stored bytes equal to
        // splitByte count as empty. Unstored memory is always empty.
        byte currentByteValue;
        byte splitValue = 0xFF;

        if (startAddress % blockSize != 0)
        {
            throw new Exception("Start address is not aligned with block size");
        }

        if (endAddress % blockSize != 0)
        {
            throw new Exception("End address is not aligned with block size");
        }

        bool checkSplit = splitByte.HasValue;

        if (checkSplit)
        {
            splitValue = splitByte.Value;
        }

        uint blockCounter;

        // Scans in blockSize steps. The first step containing a filled byte starts a run, which
        // grows until a step with no filled byte, or until endAddress.
        for (uint currentAddress = startAddress; currentAddress < endAddress;)
        {
            for (blockCounter = 0; blockCounter < blockSize; blockCounter++)
            {
                // The default value only matters when the byte is unstored, and then Read returns
                // false anyway.
                if (map.Read(currentAddress + blockCounter, out currentByteValue, splitValue))
                {
                    if (checkSplit && (currentByteValue == splitValue))
                    {
                        continue;
                    }

                    blockAddress = currentAddress;

                    currentAddress += blockSize;
                    while (currentAddress < endAddress)
                    {
                        bool foundAsEnd = true;

                        for (blockCounter = 0; blockCounter < blockSize; blockCounter++)
                        {
                            if (map.Read(currentAddress + blockCounter, out currentByteValue, splitValue))
                            {
                                if (checkSplit && (currentByteValue == splitValue))
                                {
                                    continue;
                                }

                                foundAsEnd = false;
                                break;
                            }
                        }

                        if (foundAsEnd)
                        {
                            break;
                        }

                        currentAddress += blockSize;
                    }

                    // Length is a multiple of blockSize. With blockSize 0x100, a run from 0x1000
                    // ending before the empty step at 0x1300 gives 0x300.
                    blockLength = currentAddress - blockAddress;
                    return true;
                }
            }

            currentAddress += blockSize;
        }

        blockAddress = 0;
        blockLength = 0;


        return false;
    }


    /// <summary>
    /// Method is looking for all blocks of filled data
    /// </summary>
    public static List<MemMapBlockInformation> FindFilledBlocks(this MemMap map, uint startAddress, uint endAddress, uint blockSize, byte? splitByte)
    {
        List<MemMapBlockInformation> buffer = new List<MemMapBlockInformation>();

        uint address;
        uint length;
        uint currentStartAddress = startAddress;

        while (FindFirstFilledBlock(map, currentStartAddress, endAddress, blockSize, splitByte, out address, out length))
        {
            buffer.Add(new MemMapBlockInformation(address, length));
            currentStartAddress = address + length;
        }

        return buffer;
    }

}
