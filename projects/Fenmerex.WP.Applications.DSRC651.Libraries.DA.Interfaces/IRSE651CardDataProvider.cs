namespace Fenmerex.WP.Applications.DSRC651.Libraries.DA.Interfaces
{
    using System;

    /// <summary>Workshop card access for decrypting RTM data (implemented by RSE651CardDataProvider).</summary>
    public interface IRSE651CardDataProvider
    {
        void ResetComms();
        void DeactivateCard();
        bool IsCardInserted();
        byte[] DecryptRtmData(IRtmModel rtmModel);
    }
}
