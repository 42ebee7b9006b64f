/*
 * Reads and writes Intel HEX text against a MemMap. LoadFile reads line by line, has ParseLine
 * check each record's layout and checksum, then applies it: data goes into the map at the current
 * upper address plus the record's 16-bit offset, address records change that upper address, and
 * start-address records are returned to the caller. SaveFile walks filled addresses in order,
 * writing rows of up to rowSize contiguous bytes, an extended linear address record whenever the
 * upper 16 bits change, and a final end-of-file record.
 */
using Fenmerex.WP.Common.XCut.Enum;
using Fenmerex.WP.Common.XCut.SyleliaExceptions;
using System.Text;

namespace Fenmerex.WP.Common.Services.Libraries.ECUMemory;

// See http://en.wikipedia.org/wiki/Intel_HEX for details on the file format.
public static class IntelHexParser
{
    /// <exception cref="System.Exception">On parse error and if file doesn't exist</exception>
    public static void LoadFile(MemMap memMap, string fileName)
    {
        // Start segment and start linear addresses found in the file are discarded by this
        // overload.
        LoadFile(memMap, fileName, out var ssa, out var sla);
    }

    /// <exception cref="System.Exception">on parse error and if file doesn't exist</exception>
    public static void LoadFile(MemMap memMap, string fileName, out uint? startSegmentAddress, out uint? startLinearAddress)
    {
        // highAddress holds the base set by the last type 2 or type 4 record and stays 0 until one
        // appears.
        var lineNumber = 0;
        uint highAddress = 0;

        startSegmentAddress = null;
        startLinearAddress = null;
        string fileParsingInformation = "Intel HEX load file \"" + fileName + "\"";

        if (!File.Exists(fileName))
        {
            throw new Exception(fileParsingInformation + " does not exist");
        }

        // Once an end-of-file record is seen, any further record throws; text after it is not
        // silently ignored.
        var eofFound = false;
        using var fileStream = new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.Read);
        using var reader = new StreamReader(fileStream, Encoding.ASCII);

        string line;
        while ((line = reader.ReadLine()) != null)
        {
            lineNumber++; // 1-based numbering for output/error messages

            // ParseLine either returns true or throws, so every line that reaches the switch is a
            // checked record; a blank line in the middle of the file throws as too short.
            if (ParseLine(fileParsingInformation, lineNumber, line, out var address, out var type, out var data))
            {
                if (eofFound)
                {
                    throw new SyleliaException($"{fileParsingInformation} line {lineNumber} should not appear after End-of-File record", EnumErrorCode.EcumemEofRecordNotAppear);
                }

                switch (type)
                {
                    case 0:
                        // Example: after a type 4 record with data 00 08, highAddress is
                        // 0x00080000, so a data record at 0x1234 is written from 0x00081234.
                        memMap.WriteRange(highAddress + (ushort)address, data);
                        break;

                    case 1:
                        eofFound = true;
                        break;

                    case 2:
                        if (data.Length == 2)
                        {
                            // Extended segment address: the 16-bit big-endian value times 16, so
                            // data 12 34 gives a base of 0x00012340.
                            highAddress = (((uint)data[0]) << 8) + data[1];
                            highAddress = highAddress << 4;
                        }
                        else
                        {
                            throw new SyleliaException($"{fileParsingInformation} line {lineNumber} has invalid extended segment address", EnumErrorCode.EcumemExtSegAddressByteCount);
                        }

                        break;

                    case 3:
                        if (data.Length == 4)
                        {
                            // The four data bytes are read big-endian, so 00 00 12 34 becomes
                            // 0x00001234.
                            var sa = (((uint)data[0]) << 24) + ((uint)data[1] << 16) + ((uint)data[2] << 8) + data[3];
                            startSegmentAddress = sa;
                        }
                        else
                        {
                            throw new SyleliaException($"{fileParsingInformation} line {lineNumber} has invalid start segment address", EnumErrorCode.EcumemStartSegAddressByteCount);
                        }

                        break;

                    case 4:
                        if (data.Length == 2)
                        {
                            // Extended linear address: the 16-bit value becomes the upper half of
                            // the address, so data 00 08 gives 0x00080000.
                            highAddress = (((uint)data[0]) << 8) + data[1];
                            highAddress = highAddress << 16;
                        }
                        else
                        {
                            throw new SyleliaException($"{fileParsingInformation} line {lineNumber} has invalid extended linear address", EnumErrorCode.EcumemExtLinearAddressByteCount);
                        }

                        break;

                    case 5:
                        if (data.Length == 4)
                        {
                            var sa = (((uint)data[0]) << 24) + ((uint)data[1] << 16) + ((uint)data[2] << 8) + data[3];
                            startLinearAddress = sa;
                        }
                        else
                        {
                            throw new SyleliaException($"{fileParsingInformation} line {lineNumber} has invalid start linear address", EnumErrorCode.EcumemStartExtLinearAddressByteCount);
                        }

                        break;

                    default:
                        // Only types 0 to 5 are accepted; any other type stops the load.
                        throw new SyleliaException($"{fileParsingInformation} line {lineNumber} contains unsupported record type ({type})", EnumErrorCode.EcumemUnsupportedRecordType);
                }
            }
        }

        reader.Close();
        fileStream.Close();
    }

    /// <exception cref="Exception">If the line is invalid</exception>
    /// <returns>True if this line has data to add to the memory map</returns>
    private static bool ParseLine(string filePath, int lineNumber, string line, out ushort address, out byte type, out byte[] data)
    {
        // Eleven characters is the shortest possible record: colon, two for the byte count, four
        // for the address, two for the type and two for the checksum, with no data.
        if (line.Length < 11)
        {
            throw new SyleliaException($"{filePath} line {lineNumber} is too short to be a valid record", EnumErrorCode.EcumemRecordTooShort);
        }

        if (line[0] != ':')
        {
            throw new SyleliaException($"{filePath} line {lineNumber} has invalid line start (\"{line[0]}\" is not :)", EnumErrorCode.EcumemInvalidRecordStart);
        }

        if (!Parser.TryParseHex(line, 1, out byte length))
        {
            throw new SyleliaException($"{filePath} line {lineNumber} has invalid length (not a number)", EnumErrorCode.EcumemInvalidLengthOfData);
        }

        if (!Parser.TryParseHex(line, 3, out address))
        {
            throw new SyleliaException($"{filePath} line {lineNumber} has invalid address (not a number)", EnumErrorCode.EcumemInvalidAddressFormat);
        }

        if (!Parser.TryParseHex(line, 7, out type))
        {
            throw new SyleliaException($"{filePath} line {lineNumber} has invalid type (not a number)", EnumErrorCode.EcumemInvalidType);
        }

        // The byte count field sizes the data array, and data starts at index 9 with two hex
        // characters per byte.
        data = new byte[length];
        for (int i = 0; i < length; i++)
        {
            if (!Parser.TryParseHex(line, 9 + (i * 2), out data[i]))
            {
                throw new SyleliaException(filePath + " line " + lineNumber + " has invalid data byte " + i, EnumErrorCode.EcumemInvalidDataByte);
            }
        }

        // A record with n data bytes needs at least 11 + 2n characters; characters after the
        // checksum are not examined.
        if (line.Length < 11 + (length * 2))
        {
            throw new SyleliaException($"{filePath} line {lineNumber} is incomplete", EnumErrorCode.EcumemLineIncomplete);
        }

        if (!Parser.TryParseHex(line, 9 + (length * 2), out byte checksum))
        {
            throw new SyleliaException($"{filePath} line {lineNumber} has invalid checksum byte", EnumErrorCode.EcumemInvalidChecksumByte);
        }

        // Because & binds looser than +, the 0xFF mask applies to the whole header sum, which is
        // the byte count plus both address bytes plus the type.
        uint calculatedChecksum = (uint)(length + (address >> 8)) + (address & 0xFFu) + type & 0xFF;
        for (int i = 0; i < length; i++)
        {
            calculatedChecksum = calculatedChecksum + data[i];
        }

        // The checksum is the two's complement of the low byte of the sum; for :0300300002337A1E
        // the sum is 0xE2, which gives 0x1E.
        calculatedChecksum = (calculatedChecksum ^ 0xFF) + 1 & 0xFF;
        if (checksum != calculatedChecksum)
        {
            throw new SyleliaException($"{filePath} line {lineNumber} has invalid checksum (is 0x{checksum:X2}, should be 0x{calculatedChecksum:X2}", EnumErrorCode.EcumemInvalidCalculatedChecksum);
        }

        return true;
    }

    /// <exception cref="Exception">On I/O error</exception>
    public static void SaveFile(MemMap memMap, string fileName, uint rowSize)
    {
        // Writes data and address records only; no start-address records are emitted.
        SaveFile(memMap, fileName, rowSize, null, null);
    }

    /// <summary>
    /// Example with rowSize 16 and bytes filled from 0x00012340 to 0x00012357: the first pass
    /// writes a type 4 record for 0x0001 and then 16 data bytes at 0x2340, and the second writes
    /// only 8 data bytes at 0x2350 because the upper half is unchanged.
    /// </summary>
    public static void SaveFile(MemMap memMap, string fileName, uint rowSize, uint? startSegmentAddress, uint? startLinearAddress)
    {
        List<byte> buffer = new List<byte>();
        var memStart = memMap.Start;
        var memEnd = memMap.End;
        var currentAddress = memStart;
        uint? lastRecordAddress = null;

        using var fileStream = new FileStream(fileName, FileMode.Create, FileAccess.Write, FileShare.Read);
        using var writer = new StreamWriter(fileStream, Encoding.ASCII);

        // Jumps currentAddress over gaps to the next filled address and ends the loop once nothing
        // filled remains up to memEnd.
        while (memMap.CurrentOrNextFilledAddress(ref currentAddress, memEnd))
        {
            uint bufferedLength = 0;
            buffer.Clear();
            // A row stops at rowSize bytes or at the first unfilled address, so one record never
            // covers a gap.
            while ((bufferedLength < rowSize) && memMap.Read(currentAddress + bufferedLength, out byte value, 0))
            {
                buffer.Add(value);
                bufferedLength++;
            }

            // An address record is written before the first row and again whenever the upper 16
            // bits differ from the previous row's.
            if (!lastRecordAddress.HasValue || ((currentAddress >> 16) != (lastRecordAddress >> 16)))
            {
                writer.WriteLine(CreateIntelHexRecord(currentAddress & 0xFFFF, 4, Parser.NumberToByteArray(currentAddress >> 16, 2)));
            }

            // The record's address field holds only the low 16 bits; a reader combines it with the
            // upper half from the last type 4 record.
            writer.WriteLine(CreateIntelHexRecord(currentAddress & 0xFFFF, 0, buffer));

            lastRecordAddress = currentAddress;
            currentAddress += bufferedLength;
        }

        // Start-address records go after all data and before the end-of-file record, with an
        // address field of zero.
        if (startSegmentAddress.HasValue)
        {
            writer.WriteLine(CreateIntelHexRecord(0x0000, 3, Parser.NumberToByteArray(startSegmentAddress.Value, 4)));
        }

        if (startLinearAddress.HasValue)
        {
            writer.WriteLine(CreateIntelHexRecord(0x0000, 5, Parser.NumberToByteArray(startLinearAddress.Value, 4)));
        }

        // With no data, type 1 and address 0, this produces :00000001FF.
        writer.WriteLine(CreateIntelHexRecord(0, 1, new List<byte>()));

        writer.Close();
        fileStream.Close();
    }

    /// <summary>
    /// Builds one line as colon, byte count, four-digit address, type, data bytes and checksum, all
    /// in uppercase hex.
    /// </summary>
    private static string CreateIntelHexRecord(uint address, uint type, List<byte> data)
    {
        StringBuilder stringBuilder = new StringBuilder();

        stringBuilder.Append($":{data.Count:X2}{address:X4}{type:X2}");

        uint checksum = (uint)data.Count + ((address >> 8) & 0xFF) + (address & 0xFF) + (type & 0xFF);
        foreach (byte dataByte in data)
        {
            stringBuilder.Append(dataByte.ToString("X2"));
            checksum += dataByte;
        }

        // Same two's-complement rule that ParseLine checks, so files written here pass its
        // checksum test.
        checksum = ((checksum ^ 0xFF) + 1) & 0xFF;
        stringBuilder.Append(checksum.ToString("X2"));

        return stringBuilder.ToString();
    }

}
