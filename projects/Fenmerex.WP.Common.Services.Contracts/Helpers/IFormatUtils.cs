/*
 * Declares helpers turning bytes into ASCII text and swapping bit order.
 */
namespace Fenmerex.WP.Common.Services.Contracts.KLine.Parameters.Helpers
{
    public interface IFormatUtils
    {
        string ConvertToAscii(byte[] result);

        byte[] SwapBitOrder(byte[] bytesToBitSwap);
    }
}
