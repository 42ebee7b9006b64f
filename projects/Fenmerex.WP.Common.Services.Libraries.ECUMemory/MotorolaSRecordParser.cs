/*
 * Reads an S-record text file line by line and checks each record's hex digits, length and
 * checksum. The data bytes of S1, S2 or S3 records are then written into the given MemMap at the
 * address the record carries. Only the record type that matches the chosen style is accepted.
 * Header, count and start-address records are skipped. The first bad line throws a
 * SyleliaException carrying its line number and an error code, and records already written before
 * that line stay in the map.
 */
using Fenmerex.WP.Common.XCut.Enum;
using Fenmerex.WP.Common.XCut.SyleliaExceptions;
using System.Text;

namespace Fenmerex.WP.Common.Services.Libraries.ECUMemory;

/// <summary>
/// Loads a Motorola S-record file into a memory map (written from the calls in FileHandling, in the form of IntelHexParser).
/// </summary>
public static class MotorolaSRecordParser
{
    public static void LoadFile(MemMap memMap, string fileName, MotorolaSRecordStyle style)
    {
        string fileParsingInformation = "Motorola S-record load file \"" + fileName + "\"";
        if (!File.Exists(fileName))
        {
            throw new Exception(fileParsingInformation + " does not exist");
        }

        var lineNumber = 0;
        foreach (var rawLine in File.ReadLines(fileName, Encoding.ASCII))
        {
            lineNumber++;
            var line = rawLine.Trim();
            if (line.Length == 0)
            {
                continue;
            }

            // Ten characters is the shortest line accepted; a shorter line, or one not starting
            // with 'S', is rejected before any hex is read.
            if (line.Length < 10 || line[0] != 'S')
            {
                throw new SyleliaException($"{fileParsingInformation} line {lineNumber} is not a valid record", EnumErrorCode.EcumemInvalidRecordStart);
            }

            var type = line[1] - '0';
            // The count byte covers the address, data and checksum bytes, so the line needs 4 + 2
            // × count characters: a count of 0x13 needs 42.
            if (!Parser.TryParseHex(line, 2, out byte count) || line.Length < 4 + (count * 2))
            {
                throw new SyleliaException($"{fileParsingInformation} line {lineNumber} is incomplete", EnumErrorCode.EcumemLineIncomplete);
            }

            var bytes = new byte[count];
            uint sum = count;
            for (int i = 0; i < count; i++)
            {
                if (!Parser.TryParseHex(line, 4 + (i * 2), out bytes[i]))
                {
                    throw new SyleliaException($"{fileParsingInformation} line {lineNumber} has invalid data byte {i}", EnumErrorCode.EcumemInvalidDataByte);
                }

                // The last byte is the checksum, so it is left out of the running sum that began
                // with the count.
                sum += i < count - 1 ? bytes[i] : 0u;
            }

            // The checksum is the one's complement of the low byte of count plus address plus
            // data: a sum of 0x1FE gives 0x01.
            if (((~sum) & 0xFF) != bytes[count - 1])
            {
                throw new SyleliaException($"{fileParsingInformation} line {lineNumber} has invalid checksum", EnumErrorCode.EcumemInvalidCalculatedChecksum);
            }

            var addressLength = type switch { 1 => 2, 2 => 3, 3 => 4, _ => 0 };
            if (addressLength == 0)
            {
                // S0 header, S5/S6 counts and S7/S8/S9 start addresses carry no memory data.
                continue;
            }

            if ((style == MotorolaSRecordStyle.S19 && type != 1) || (style == MotorolaSRecordStyle.S28 && type != 2) || (style == MotorolaSRecordStyle.S37 && type != 3))
            {
                throw new SyleliaException($"{fileParsingInformation} line {lineNumber} contains unsupported record type (S{type})", EnumErrorCode.EcumemUnsupportedRecordType);
            }

            uint address = 0;
            for (int i = 0; i < addressLength; i++)
            {
                // Address bytes are big-endian: 12 34 56 in an S2 record give 0x123456.
                address = (address << 8) + bytes[i];
            }

            // Data begins after the address and stops before the checksum: an S1 record with count
            // 0x13 has 2 address bytes, 16 data bytes and 1 checksum byte.
            memMap.WriteRange(address, bytes, (uint)addressLength, (uint)(count - addressLength - 1));
        }
    }
}
