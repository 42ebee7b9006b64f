/*
 * Holds one load or unload record: raw timestamp bytes, an operation type byte, and integer
 * latitude and longitude.
 */
namespace Kline.Parameters.Additional.CompoundParameters
{
    public class LoadUnloadPosition
    {
        public byte[] TimeStamp { get; set; }
        public byte OperationType { get; set; }
        public int Latitude { get; set; }
        public int Longitude { get; set; }
    }
}
