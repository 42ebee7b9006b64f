using Fenmerex.MkIII.Applications.Programmer.DA.Interfaces.DataProviders;
using Fenmerex.WP.Applications.Programmer.Libraries.BL.Models.Utils;
using Fenmerex.WP.Applications.Programmer.BL.Interfaces.Models;
using Fenmerex.WP.Applications.Programmer.Libraries.DA.Interfaces.DataModels;
using System;
using System.Diagnostics;

namespace Fenmerex.WP.Applications.Programmer.Libraries.BL.Models
{
    /// <summary>
    /// The model for the Hartridge 2400 rolling road device
    /// </summary>
    public class RollingRoadHartridge2400Model : RollingRoadHartridgeModel
    {
        /// <summary>
        /// The constructor
        /// </summary>
        /// <param name="dataProvider">The Data interface </param>
        /// <param name="commsHelper">The comms Helper</param>
        /// <param name="dilHelper">The DIL Helper</param>
        public RollingRoadHartridge2400Model(ISettingsDataProvider dataProvider,
                                             IRollingRoadHartridgeModelCommsHelper commsHelper,
                                             IDILHandlerModel dilHelper) :
           base(dataProvider, commsHelper, dilHelper)
        {
        }

        /// <summary>
        /// The method to initiate comms--This does nothing as there are no external connections.
        /// </summary>
        public override void InitiateComms()
        {
            Trace.WriteLine("[RollingRoadHartridge2400Model][InitiateComms] - Comms NOT Being Opened");
        }

        /// <summary>
        /// A routine to send the results to the tahcograph
        /// </summary>
        public override void SendResultsToTachograph()
        {
            // The tachograph is read once, so both factors are written to the same unit.
            var theTacho = myDataProvider.CurrentTacograph;

            // Comms are opened here rather than in InitiateComms, which for this model
            // deliberately opens nothing; both sends below depend on this link being open.
            try
            {
                myCommsHelper.InitiateComms(true);
            }
            catch (Exception)
            {
                myCommsHelper.StopCommsResources();
            }

            // Tears down the comms resources between retries; its bool result is passed back to
            // PerformRetryableAction, which decides whether to carry on.
            Func<bool> cleanUp = () => myCommsHelper.StopCommsResources();
            // Restarts comms in the same mode as the initial open above, so a retried send runs on
            // the same kind of link it first tried.
            Func<bool> startComms = () => myCommsHelper.InitiateComms(true);

            //Send the calculated W Factor to the tachograph
            SendWFactor(theTacho, cleanUp, startComms);

            //Send the Calculated K Factor to the tachograph
            SendKFactor(theTacho, cleanUp, startComms);
        }

        private void SendWFactor(ITachoType theTacho, Func<bool> cleanUp, Func<bool> startComms)
        {
            // When the flag is false, the W factor is skipped silently and the K factor is still
            // sent.
            if (CurrentTachographCanBeUpdatedWithWFactor)
                RollingRoadUtil.PerformRetryableAction(() => myCommsHelper.SendWFactorToTachograph(theTacho, myWFactor), cleanUp, startComms);
        }

        private void SendKFactor(ITachoType theTacho, Func<bool> cleanUp, Func<bool> startComms)
        {
            if (CurrentTachographCanBeUpdatedWithKFactor)
                RollingRoadUtil.PerformRetryableAction(() => myCommsHelper.SendKFactorToTachograph(theTacho, myCalculatedKFactor), cleanUp, startComms);
        }
    }
}
