/*
 * Holds the result of decrypting one RTM record: a Vrn, three timestamps, and pass/fail flags for
 * the timestamp and frame rate checks.
 */
using System;
using Fenmerex.WP.Applications.DSRC651.Libraries.DA.Interfaces;

namespace Fenmerex.WP.Applications.DSRC651.Libraries.DA.DataModels
{
  public class DecryptedRtmData : IDecryptedRtmData
  {
    public string Vrn { get; set; }
    public DateTime LastCalibrationDate { get; set; }
    public DateTime TachoConnectionDate { get; set; }
    public DateTime RtmDataTimestamp { get; set; }
    public bool TimestampOk { get; set; }
    public bool FrameRateOk { get; set; }
  }
}
