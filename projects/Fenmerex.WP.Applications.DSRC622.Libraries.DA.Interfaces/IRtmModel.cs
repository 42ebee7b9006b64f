namespace Fenmerex.WP.Applications.DSRC622.Libraries.DA.Interfaces
{
    using System;

    /// <summary>One encrypted remote tachograph message (implemented by RtmModel).</summary>
    public interface IRtmModel
    {
        string EncryptedTachographPayload { get; set; }
        string DsrcSecurityData { get; set; }
        DateTime DsrcTransactionTime { get; set; }
    }
}
