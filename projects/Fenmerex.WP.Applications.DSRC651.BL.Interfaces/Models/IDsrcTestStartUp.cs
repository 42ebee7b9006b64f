/*
 * Declares the start-up checks and the heartbeat poll. CanConnectToServer takes settings and
 * returns a bool, the remaining steps chain, and heartbeats arrive on HeartbeatResponseHandler.
 */
namespace Fenmerex.WP.Applications.DSRC651.BL.Interfaces.Models
{
    using System;
    using Fenmerex.WP.Applications.DSRC651.Libraries.DA.Enums;
    using Fenmerex.WP.Applications.DSRC651.Libraries.DA.Interfaces;
    using Fenmerex.WP.Applications.DSRC651.Libraries.DA.Messages;

    /// <summary>Reaching the DSRC server and web service, and the heartbeat poll (implemented by DsrcTestStartUp).</summary>
    public interface IDsrcTestStartUp
    {
        event EventHandler<HeartbeatModelEventArgs> HeartbeatResponseHandler;
        /// <summary>
        /// This is the only step that takes settings and returns a bool, so it cannot sit inside a
        /// chain.
        /// </summary>
        bool CanConnectToServer(IDsrcRSE651Settings dsrcRSE651Settings);
        IDsrcTestStartUp StartNodeWebServer();
        IDsrcTestStartUp CanConnectToWebService();
        IDsrcTestStartUp UpdateApplicationId();
        IDsrcTestStartUp UpdateApplicationModel();
        IDsrcTestStartUp UpdateBeaconId();
        IDsrcTestStartUp ClearWebStorage();
        void StartHeartbeatTest();
        void StopHeartbeatTest();
    }
}
