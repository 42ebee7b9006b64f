namespace Fenmerex.WP.Applications.DSRC651.Libraries.DA.Interfaces
{
    using System;

    /// <summary>One encrypted remote tachograph message (implemented by RtmModel).</summary>
    public interface IRtmModel
    {
        int StreamId { get; set; }
        string EncryptedTachographPayload { get; set; }
        string DsrcSecurityData { get; set; }
        DateTime DsrcTransactionTime { get; set; }
    }
}
