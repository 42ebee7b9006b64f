/*
 * Declares device start-up as chained steps. Each step returns IInitializeDevice, so ping, stop,
 * time and status calls can follow one another. GetDeviceProperties ends the chain. CleanUp and
 * OnMessageReceived have the same shape as on the other step interfaces.
 */
namespace Fenmerex.WP.Applications.DSRC622.BL.Interfaces.Models
{
    using System;
    using Fenmerex.WP.Applications.DSRC622.Libraries.DA.DataModel;
    using Fenmerex.WP.Applications.DSRC622.Libraries.DA.Enums;
    using Fenmerex.WP.Applications.DSRC622.Libraries.DA.Interfaces;
    using Fenmerex.WP.Applications.DSRC622.Libraries.DA.Messages;
    using Fenmerex.WP.Common.Services.Libraries.DSRC622Comms.Interfaces;
    using Fenmerex.WP.Common.Services.Libraries.DSRC622Comms.JsonModels;
    using Fenmerex.WP.Common.Services.Libraries.DSRC622Comms.Models;

    /// <summary>Device start-up: ping, time, status and properties (implemented by InitializeDevice).</summary>
    public interface IInitializeDevice
    {
        IInitializeDevice Initialize();
        IInitializeDevice PingDevice();
        IInitializeDevice StopTransaction();
        IInitializeDevice SetDeviceTime();
        IInitializeDevice GetDeviceTime();
        IInitializeDevice GetDeviceStatus();
        /// <summary>
        /// This returns the properties object rather than the interface, so it has to be the last
        /// call in a chain.
        /// </summary>
        RSE622DeviceProperties GetDeviceProperties();
        void CleanUp();
        void OnMessageReceived(object sender, QMessageEventArgs e);
    }
}
