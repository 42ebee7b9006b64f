/*
 * Declares the RSE651 echo test as chained set-up steps, each returning IDsrcEchoTest, followed by
 * StartEchoTest. Results arrive on EchoTestResponseHandler as EchoModelEventArgs.
 */
namespace Fenmerex.WP.Applications.DSRC651.BL.Interfaces.Models
{
    using System;
    using Fenmerex.WP.Applications.DSRC651.Libraries.DA.Enums;
    using Fenmerex.WP.Applications.DSRC651.Libraries.DA.Interfaces;
    using Fenmerex.WP.Applications.DSRC651.Libraries.DA.Messages;

    /// <summary>The echo (signal) test against the RSE651 web service (implemented by DsrcEchoTest).</summary>
    public interface IDsrcEchoTest
    {
        event EventHandler<EchoModelEventArgs> EchoTestResponseHandler;
        IDsrcEchoTest UpdateApplicationId();
        IDsrcEchoTest UpdateApplicationModel();
        IDsrcEchoTest IncrementBeaconId();
        IDsrcEchoTest ClearWebStorage();
        void StartEchoTest();
        /// <summary>
        /// Paired with StartEchoTest. Neither method returns a result.
        /// </summary>
        void StopEchoTest();
    }
}
