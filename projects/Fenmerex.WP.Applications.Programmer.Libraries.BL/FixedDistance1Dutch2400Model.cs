/*
 * Runs the fixed-distance calibration for tachographs handled by the 2400 variant, reusing every
 * measurement rule from FixedDistance1DutchModel. It changes only how comms are handled: no
 * connection is opened when the test starts, and at upload each factor send goes through
 * RollingRoadUtil.PerformRetryableAction together with delegates that stop and reopen comms.
 */
using System;
using Fenmerex.MkIII.Applications.Programmer.DA.Interfaces.DataProviders;
using Fenmerex.WP.Applications.Programmer.BL.Interfaces.Models;
using System.Diagnostics;
using Fenmerex.WP.Applications.Programmer.Libraries.BL.Models.Utils;
using Fenmerex.WP.Applications.Programmer.Libraries.DA.Interfaces.DataModels;

namespace Fenmerex.WP.Applications.Programmer.Libraries.BL.Models
{
    public class FixedDistance1Dutch2400Model : FixedDistance1DutchModel
    {
        public FixedDistance1Dutch2400Model(ISettingsDataProvider dataProvider, IFixedDistance1DutchModelCommsHelper commsHelper, IDILHandlerModel dilHelper)
            : base(dataProvider, commsHelper, dilHelper)
        {
        }

        /// <summary>
        /// Overrides the base method so that nothing is opened when the test starts; the connection
        /// is opened later, in SendResultsToTachograph.
        /// </summary>
        public override void InitiateComms()
        {
            Trace.WriteLine("[FixedDistance12400Model][InitiateComms] - Comms NOT Being Opened");
        }

        public override void SendResultsToTachograph()
        {
            var theTacho = myDataProvider.CurrentTacograph;

            try
            {
                // An exception from opening comms is caught here and only stops the comms
                // resources, so the factor sends below are still attempted.
                myCommsHelper.InitiateComms(true);
            }
            catch (Exception)
            {
                myCommsHelper.StopCommsResources();
            }
            // These delegates are handed to PerformRetryableAction as its cleanup and restart
            // actions for each send.
            Func<bool> cleanUp = () => myCommsHelper.StopCommsResources();
            Func<bool> startComms = () => myCommsHelper.InitiateComms(true);

            SendWFactor(theTacho, cleanUp, startComms);
            SendKFactor(theTacho, cleanUp, startComms);
        }

        private void SendWFactor(ITachoType theTacho, Func<bool> cleanUp, Func<bool> startComms)
        {
            // The same radio-style and model checks as the base class decide which factors are
            // sent; both getters throw unless the model is in the Complete state.
            if (CurrentTachographCanBeUpdatedWithWFactor)
                RollingRoadUtil.PerformRetryableAction(() => myCommsHelper.SendWFactorToTachograph(theTacho, GetAveragedWFactor()), cleanUp, startComms);
        }

        private void SendKFactor(ITachoType theTacho, Func<bool> cleanUp, Func<bool> startComms)
        {
            if (CurrentTachographCanBeUpdatedWithKFactor)
                RollingRoadUtil.PerformRetryableAction(() => myCommsHelper.SendKFactorToTachograph(theTacho, GetCalculatedKFactor()), cleanUp, startComms);
        }

    }
}
