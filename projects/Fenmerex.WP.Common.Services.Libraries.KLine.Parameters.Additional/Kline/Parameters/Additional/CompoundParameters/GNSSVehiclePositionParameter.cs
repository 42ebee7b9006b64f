/*
 * Holds a GNSS vehicle position entry: a timestamp plus byte-sized authentication status, place
 * and region identifiers.
 */
using System;

namespace Kline.Parameters.Additional.CompoundParameters
{
    public class GNSSVehiclePositionParameter
    {
        public DateTime TimeStamp { get; set; }
        public byte AuthStatus { get; set; }
        public byte PlaceID { get; set; }
        public byte RegionID { get; set; }
    }
}
