using System;

namespace Kline.Parameters.Additional.CompoundParameters
{
    /// <summary>
    /// GNSS Current State
    /// </summary>
    public class GNSSCurrentStateParameter
    {
        /// <summary>
        /// Error State
        /// </summary>
        public byte ErrorState { get; set; }
        /// <summary>
        /// Data Valid
        /// </summary>
        public byte DataValid { get; set; }
        /// <summary>
        /// Satellite View
        /// </summary>
        public byte SatelliteView { get; set; }
        /// <summary>
        /// Satellite Used
        /// </summary>
        public byte SatelliteUsed { get; set; }
        /// <summary>
        /// Accuracy
        /// </summary>
        public byte Accuracy { get; set; }
        /// <summary>
        /// Fix Type
        /// </summary>
        public byte FixType { get; set; }
        /// <summary>
        /// Date Time
        /// </summary>
        public UInt32 DateTime { get; set; }
        /// <summary>
        /// Latitude
        /// </summary>
        public int Latitude { get; set; }
        /// <summary>
        /// Longitude
        /// </summary>
        public int Longitude { get; set; }
    }
}
