namespace Kline.Parameters.Additional.CompoundParameters
{
    /// <summary>
    /// A compound parameter class for Secondary DTC supply threshold.
    /// </summary>
    public class SecondaryDTCSupplyThresholdParameter
    {
        /// <summary>
        /// Under Voltage
        /// </summary>
        public byte UnderVoltage { get; set; }

        /// <summary>
        /// Over Voltage
        /// </summary>
        public byte OverVoltage { get; set; }
    }
}
