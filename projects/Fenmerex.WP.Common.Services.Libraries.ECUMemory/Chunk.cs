/*
 * Wraps a dictionary of uint keys to bytes, with initial capacity set to chunkSize.
 */
namespace Fenmerex.WP.Common.Services.Libraries.ECUMemory;

internal class Chunk
{
    private Dictionary<uint, byte> data;

    public Chunk(uint chunkSize)
    {
        data = new Dictionary<uint, byte>((int)chunkSize);
    }

    public Dictionary<uint, byte> Data => data;
}
