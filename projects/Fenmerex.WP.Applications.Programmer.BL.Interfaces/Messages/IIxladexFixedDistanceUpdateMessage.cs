namespace Fenmerex.WP.Applications.Programmer.BL.Interfaces.Models.Messages
{
    /// <summary>
    /// the ixladex fixed distance update status message
    /// </summary>
    public interface IIxladexFixedDistanceUpdateMessage
    {
        /// <summary>
        ///  the pulses
        /// </summary>
        double WPulseCount { get; }

        /// <summary>
        /// the pulses
        /// </summary>
        ushort LPulseCount { get; }

        /// <summary>
        /// the calculated W factor
        /// </summary>
        ushort CalculatedWFactor { get; }

        /// <summary>
        /// the calculated L factor
        /// </summary>
        ushort CalculatedLFactor { get; }

        /// <summary>
        /// flag to indicate an L factor calculation
        /// </summary>
        bool LCalculation { get; }
    }
}
