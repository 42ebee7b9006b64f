/*
 * Holds an RTM record with extra link data: the encrypted payload and security data, nullable
 * signal noise statistics, 64-bit sent and received frame counters, and a transaction time that
 * cannot be null.
 */
using System;
using Fenmerex.WP.Applications.DSRC651.Libraries.DA.Interfaces;

namespace Fenmerex.WP.Applications.DSRC651.Libraries.DA.DataModels
{
  public class RtmExtendedModel: IRtmExtendedModel
  {
    public int StreamId { get; set; }

    public string EncryptedTachographPayload { get; set; }

    public string DsrcSecurityData { get; set; }

    public int? MinimumSignalNoise { get; set; }

    public int? MaximumSignalNoise { get; set; }

    public int? AverageSignalNoise { get; set; }

    public long? FrameSent { get; set; }

    public long? FrameReceived { get; set; }

    public DateTime DsrcTransactionTime { get; set; }
  }
}
