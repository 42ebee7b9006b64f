/*
 * Copies raw bytes between files and a MemMap with no record framing. LoadFile reads a window of a
 * file into the map starting at a base address, and SaveFile writes an address range of the map
 * out to a file. Both check that the range stays below the 32-bit limit before copying, and both
 * move data in fixed-size chunks so a large file never needs one large array.
 */
using Fenmerex.WP.Common.XCut.Enum;
using Fenmerex.WP.Common.XCut.SyleliaExceptions;

namespace Fenmerex.WP.Common.Services.Libraries.ECUMemory;

public static class BinaryParser
{
    /// <summary>
    /// Maps file byte offset to address, offset + 1 to address + 1, and so on; without length,
    /// reading stops at end of file or at the top of the address space, whichever comes first.
    /// </summary>
    public static void LoadFile(MemMap memMap, string fileName, uint address, uint offset = 0, uint? length = null)
    {
        byte[] buffer = new byte[65536];

        if (!File.Exists(fileName))
        {
            throw new SyleliaException($"File '{fileName}' does not exist", EnumErrorCode.EcumemFileDoesNotExist);
        }

        if (length.HasValue)
        {
            if (length.Value == 0)
            {
                throw new SyleliaException($"Load chunk size can't be zero", EnumErrorCode.EcumemLoadChunkSizeEqualsZero);
            }

            // Rejects a range whose last byte would pass 0xFFFFFFFF; for example, address
            // 0xFFFFFF00 with length 0x100 ends exactly at 0xFFFFFFFF and is accepted.
            if (address > uint.MaxValue - (length.Value - 1))
            {
                throw new SyleliaException("Address + length exceeds 32-bit boundary", EnumErrorCode.EcumemAddressLengthMoreThan32Bits);
            }
        }

        using var fileStream = new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.Read);
        using var reader = new BinaryReader(fileStream);

        if (reader.BaseStream.Length == 0)
        {
            // Allow empty file
            return;
        }

        if (offset >= reader.BaseStream.Length)
        {
            throw new SyleliaException("Offset is bigger than the size of the file", EnumErrorCode.EcumemOffsetBiggerThanFileSize);
        }

        uint lengthTotalRead;
        if (length.HasValue)
        {
            // The subtraction runs in long arithmetic, so a window that reaches past end of file
            // gives a negative value instead of wrapping around.
            if ((reader.BaseStream.Length - offset - length.Value) < 0)
            {
                throw new SyleliaException("Expected read length is bigger than size of the file", EnumErrorCode.EcumemExpReadLengthBigger);
            }

            lengthTotalRead = length.Value;
        }
        else
        {
            // Example: address 0xFFFF0000 leaves 0x10000 addressable bytes, so a 0x20000-byte file
            // read from offset 0 is cut to 0x10000 bytes.
            lengthTotalRead = (uint)Math.Min(uint.MaxValue - address + 1L, reader.BaseStream.Length - offset);
        }

        reader.BaseStream.Seek(offset, SeekOrigin.Begin); // seek to offset

        if (address > uint.MaxValue - lengthTotalRead + 1)
        {
            throw new SyleliaException("File '" + fileName + "' with offset does not fit into the 32-bit address space",
                EnumErrorCode.EcumemFileWithOffsetDoesntFitInto32Bits);
        }

        // Copies in 64 KiB pieces with a shorter last piece; 0x18000 bytes go as 0x10000 and then
        // 0x8000.
        for (uint i = 0; i < lengthTotalRead; i += (uint)buffer.Length)
        {
            var chunkSize = Math.Min((uint)buffer.Length, lengthTotalRead - i);
            reader.Read(buffer, 0, (int)chunkSize);
            memMap.WriteRange(address + i, buffer, 0, chunkSize);
        }
    }

    public static void SaveFile(MemMap memMap, string fileName, uint address, uint length, byte emptyByte)
    {
        var buffer = new byte[4096];

        // Same end-of-space rule as LoadFile: address + length - 1 must not pass 0xFFFFFFFF.
        if (address > uint.MaxValue - length + 1)
        {
            throw new SyleliaException("File '" + fileName + "' does not fit to 32-bit address space",
                EnumErrorCode.EcumemFileDoesntFitInto32Bits);
        }

        using var fileStream = new FileStream(fileName, FileMode.Create, FileAccess.Write, FileShare.Read);
        using var writer = new BinaryWriter(fileStream);

        for (uint i = 0; i < length; i += (uint)buffer.Length)
        {
            var chunkSize = Math.Min((uint)buffer.Length, length - i);
            // ReadRange replaces buffer with a new array exactly chunkSize long, with emptyByte at
            // unfilled addresses, so the final short chunk writes only its own bytes.
            memMap.ReadRange(address + i, chunkSize, out buffer, emptyByte);
            writer.Write(buffer);
        }

        writer.Close();
        fileStream.Close();
    }

}
