using System;

namespace Kline.Parameters.Additional.CompoundParameters
{
    /// <summary>
    /// A compound parameter class for GNSS Fix Type
    /// </summary>
    public class GNSSFixTypeParameter
    {
        /// <summary>
        /// Fix Type
        /// </summary>
        public byte FixType { get; set; }

        /// <summary>
        /// No. of Satellites
        /// </summary>
        public byte NoOfSatellites { get; set; }
    }
}
