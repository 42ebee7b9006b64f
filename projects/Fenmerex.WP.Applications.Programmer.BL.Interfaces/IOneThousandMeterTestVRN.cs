namespace Fenmerex.WP.Applications.Programmer.BL.Interfaces.Models
{
    /// <summary>
    /// One Thousand Meter Test VRN Interface
    /// </summary>
    public interface IOneThousandMeterTestVRN
    {
        /// <summary>
        /// gets and sets the VRN
        /// </summary>
        string VRN { get; set; }

        /// <summary>
        /// gets a value indicating whether the VRN is required
        /// </summary>
        bool VRNRequired { get; }
    }
}
