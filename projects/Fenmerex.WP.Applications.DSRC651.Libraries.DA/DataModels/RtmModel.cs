/*
 * Holds one stream's RTM transaction: the encrypted tachograph payload and DSRC security data as
 * strings, plus a transaction time that cannot be null.
 */
using System;
using Fenmerex.WP.Applications.DSRC651.Libraries.DA.Interfaces;

namespace Fenmerex.WP.Applications.DSRC651.Libraries.DA.DataModels
{
  public class RtmModel: IRtmModel
  {
    public int StreamId { get; set; }

    public string EncryptedTachographPayload { get; set; }

    public string DsrcSecurityData { get; set; }

    public DateTime DsrcTransactionTime { get; set; }
  }
}
