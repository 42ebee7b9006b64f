/*
 * Holds one border crossing record: raw timestamp bytes, integer latitude and longitude, and the
 * byte codes of the countries left and entered.
 */
namespace Kline.Parameters.Additional.CompoundParameters
{
    public class BorderCrossingPosition
    {
        public byte[] TimeStamp { get; set; }
        public int Latitude { get; set; }
        public int Longitude { get; set; }
        public byte CountryLeft { get; set; }
        public byte CountryEntered { get; set; }
    }
}
