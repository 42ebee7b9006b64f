namespace Fenmerex.WP.Applications.Programmer.BL.Interfaces.Models
{
    /// <summary>
    /// One Thousand Meter Test LFactor Interface
    /// </summary>
    public interface IOneThousandMeterTestLFactor : IOneThousandMeterTestVRN
    {
        /// <summary>
        /// gets the LFactor
        /// </summary>
        int LFactor { get; }
    }
}
