namespace Fenmerex.WP.Applications.DSRC622.Libraries.DA.Interfaces
{
    using System;

    /// <summary>Workshop card access for decrypting RTM data (implemented by RSE622CardDataProvider).</summary>
    public interface IRSE622CardDataProvider : IDisposable
    {
        void ResetComms();
        void DeactivateCard();
        bool IsCardInserted();
        byte[] DecryptRtmData(IRtmModel rtmModel);
    }
}
