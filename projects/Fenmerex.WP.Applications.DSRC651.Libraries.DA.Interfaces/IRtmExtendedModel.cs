/*
 * Adds signal-noise figures and frame counts to IRtmModel, all of them nullable.
 */
namespace Fenmerex.WP.Applications.DSRC651.Libraries.DA.Interfaces
{
    using System;

    /// <summary>An extended remote tachograph message (implemented by RtmExtendedModel).</summary>
    public interface IRtmExtendedModel : IRtmModel
    {
        int? MinimumSignalNoise { get; set; }
        int? MaximumSignalNoise { get; set; }
        int? AverageSignalNoise { get; set; }
        /// <summary>
        /// Frame counts are long?, while the echo counts in IEchoModel are int?.
        /// </summary>
        long? FrameSent { get; set; }
        long? FrameReceived { get; set; }
    }
}
