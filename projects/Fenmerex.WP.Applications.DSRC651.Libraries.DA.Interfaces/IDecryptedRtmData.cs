namespace Fenmerex.WP.Applications.DSRC651.Libraries.DA.Interfaces
{
    using System;

    /// <summary>The readable result of one decrypted remote tachograph message (implemented by DecryptedRtmData).</summary>
    public interface IDecryptedRtmData
    {
        string Vrn { get; set; }
        DateTime LastCalibrationDate { get; set; }
        DateTime TachoConnectionDate { get; set; }
        DateTime RtmDataTimestamp { get; set; }
        bool TimestampOk { get; set; }
        bool FrameRateOk { get; set; }
    }
}
