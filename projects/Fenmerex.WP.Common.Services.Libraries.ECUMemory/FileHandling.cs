/*
 * Picks a loader for a file and fills a MemMap from it. DetectFileFormat looks only at the first
 * two bytes, the private LoadFile switches on the result to call the binary, Intel HEX or Motorola
 * S-record parser, and the public LoadFile chains the two. LoadBinary wraps that chain and turns a
 * missing file or any thrown exception into a false result.
 */
using Fenmerex.WP.Common.XCut.Enum;
using Fenmerex.WP.Common.XCut.SyleliaExceptions;
using System.Diagnostics.CodeAnalysis;

namespace Fenmerex.WP.Common.Services.Libraries.ECUMemory;

public static class FileHandling
{
    /// <summary>
    /// A colon followed by a digit means Intel HEX, a leading 'S' means mixed S-records, and
    /// anything else, including a file shorter than two bytes, falls back to raw binary.
    /// </summary>
    public static void DetectFileFormat(string fileName, out FileFormat fileFormat)
    {
        if (!File.Exists(fileName))
        {
            throw new SyleliaException($"{fileName} does not exist", EnumErrorCode.EcumemFileDoesNotExist);
        }

        byte[] startBytes;

        using (var stream = new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.Read))
        {
            using (var reader = new BinaryReader(stream))
            {
                startBytes = reader.ReadBytes(2);
                reader.Close();
            }

            stream.Close();
        }

        fileFormat = FileFormat.Binary;
        if (startBytes != null)
        {
            if (startBytes.Length == 2)
            {
                // Only the first byte and, for Intel HEX, char.IsNumber on the second are tested;
                // the rest of the file is not examined here.
                if (startBytes[0] == ':')
                {
                    if (char.IsNumber((char)startBytes[1]))
                    {
                        fileFormat = FileFormat.IntelHex;
                    }
                }
                else if (startBytes[0] == 'S')
                {
                    fileFormat = FileFormat.MotorolaMixed;
                }
            }
        }
    }

    public static bool LoadBinary(string filename, out MemMap binary, string binaryName = "binary")
    {
        // The out map is created before any check, so callers get a non-null map even on failure;
        // after an exception it may hold bytes written before the error.
        binary = new MemMap();
        if (!File.Exists(filename))
        {
            return false;
        }

        try
        {
            LoadFile(binary, filename);
        }
        catch (Exception)
        {
            // Any failure from detection or parsing becomes a false return; the exception itself
            // is dropped.
            return false;
        }

        return true;
    }

    private static void LoadFile(MemMap memMap, string fileName, FileFormat fileFormat)
    {
        switch (fileFormat)
        {
            case FileFormat.Binary:
                // Raw binary is always placed from address 0 with no offset or length limit.
                BinaryParser.LoadFile(memMap, fileName, 0);
                break;

            case FileFormat.IntelHex:
                IntelHexParser.LoadFile(memMap, fileName);
                break;

            case FileFormat.MotorolaS19:
                MotorolaSRecordParser.LoadFile(memMap, fileName, MotorolaSRecordStyle.S19);
                break;

            case FileFormat.MotorolaS28:
                MotorolaSRecordParser.LoadFile(memMap, fileName, MotorolaSRecordStyle.S28);
                break;

            case FileFormat.MotorolaS37:
                MotorolaSRecordParser.LoadFile(memMap, fileName, MotorolaSRecordStyle.S37);
                break;

            case FileFormat.MotorolaMixed:
                MotorolaSRecordParser.LoadFile(memMap, fileName, MotorolaSRecordStyle.Mixed);
                break;

            // A format without a case here leaves the map untouched and raises no error.
            default:
                break;
        }
    }

    /// <summary>
    /// Detection and loading are two separate file opens, so the file is read once to sniff and
    /// again to load.
    /// </summary>
    public static void LoadFile(MemMap memMap, string fileName)
    {
        DetectFileFormat(fileName, out var fileFormat);
        LoadFile(memMap, fileName, fileFormat);
    }
}
