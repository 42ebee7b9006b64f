using System.Globalization;

namespace Fenmerex.WP.Common.Services.Libraries.ECUMemory;

/// <summary>
/// Hex text helpers shared by the record parsers (written from the calls in IntelHexParser and MotorolaSRecordParser).
/// </summary>
internal static class Parser
{
    public static bool TryParseHex(string text, int index, out byte value)
    {
        value = 0;
        var ok = TryParseHex(text, index, 2, out var v);
        value = (byte)v;
        return ok;
    }

    public static bool TryParseHex(string text, int index, out ushort value)
    {
        var ok = TryParseHex(text, index, 4, out var v);
        value = (ushort)v;
        return ok;
    }

    public static bool TryParseHex(string text, int index, int digits, out uint value)
    {
        value = 0;
        return text != null && index >= 0 && index + digits <= text.Length
            && uint.TryParse(text.Substring(index, digits), NumberStyles.AllowHexSpecifier, CultureInfo.InvariantCulture, out value);
    }

    /// <summary>
    /// The lowest byteCount bytes of value, most significant first.
    /// </summary>
    public static List<byte> NumberToByteArray(uint value, int byteCount)
    {
        var bytes = new List<byte>(byteCount);
        for (int i = byteCount - 1; i >= 0; i--)
        {
            bytes.Add((byte)(value >> (8 * i)));
        }

        return bytes;
    }
}
