namespace Kline.Parameters.Additional.CompoundParameters
{
    /// <summary>
    /// GNSS related Info Parameter.
    /// </summary>
    public class GNSSInfoParameter
    {
        /// <summary>
        /// Latitude
        /// </summary>
        public decimal Latitude { get; set; }
        /// <summary>
        /// Longitude
        /// </summary>
        public decimal Longitude { get; set; }
        /// <summary>
        /// HDOP
        /// </summary>
        public decimal HDOP { get; set; }
        /// <summary>
        /// VehicleGNSSBasedSpeed
        /// </summary>
        public ushort VehicleGNSSBasedSpeed { get; set; }
    }
}
