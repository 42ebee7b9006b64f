namespace Fenmerex.WP.Applications.Programmer.BL.Interfaces.Models.Messages
{
    /// <summary>
    /// the ixladex rolling road calculated values message
    /// </summary>
    public interface IRollingRoadIxladexCalculatedValuesMessage
    {
        /// <summary>
        /// flag to indicate if the W factor has been calculated
        /// </summary>
        bool WCalculated { get; }

        /// <summary>
        /// flag to indicate if the speed is stable
        /// </summary>
        bool SpeedStable { get; }

        /// <summary>
        /// the W factor
        /// </summary>
        ushort WFactor { get; }

        /// <summary>
        /// the left L factor
        /// </summary>
        ushort LFactorLeft { get; }

        /// <summary>
        /// the right L factor
        /// </summary>
        ushort LFactorRight { get; }
    }
}
