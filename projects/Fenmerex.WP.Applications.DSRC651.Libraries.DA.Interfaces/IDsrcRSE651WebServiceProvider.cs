/*
 * Declares the RSE651 web service calls: void commands and configuration setters, plus Get methods
 * that each return the latest result of one kind.
 */
namespace Fenmerex.WP.Applications.DSRC651.Libraries.DA.Interfaces
{
    using System;

    /// <summary>HTTP calls to the RSE651 web service (implemented by DsrcRSE651WebServiceProvider).</summary>
    public interface IDsrcRSE651WebServiceProvider
    {
        void WebServiceOnline();
        void ClearWebStorage();
        void UpdateApplicationId(int applicationId);
        IHeartbeatModel GetLatestHeartbeat();
        IEchoModel GetLatestEchoTest();
        IRtmModel GetLatestRtmTransaction();
        IRtmExtendedModel GetLatestRtmExtendedTransaction();
        void SetEchoConfiguration();
        void SetRtmConfiguration();
        void SetRtmExtendedConfiguration();
        /// <summary>
        /// Takes no beacon id, unlike the RSE622 provider's IncrementBeaconId(int).
        /// </summary>
        void IncrementBeaconId();
    }
}
