/*
 * Rolling-road model variant that does not open comms when InitiateComms is called and instead
 * opens them itself while sending results to the tachograph. SendResultsToTachograph reads the
 * current tachograph from the inherited data provider, tries to start comms, and then sends the W,
 * K and L factors in that order. Each send runs only if its matching inherited flag allows it, and
 * goes through RollingRoadUtil.PerformRetryableAction with the same stop and restart delegates.
 * The factor values, provider and comms helper all come from the base class.
 */
#region

using System;
using System.Diagnostics;
using Fenmerex.MkIII.Applications.Programmer.DA.Interfaces.DataProviders;
using Fenmerex.WP.Applications.Programmer.BL.Interfaces.Models;
using Fenmerex.WP.Applications.Programmer.BL.Interfaces.Models.Messages;
using Fenmerex.WP.Applications.Programmer.Libraries.BL.Models.Utils;
using Fenmerex.WP.Applications.Programmer.Libraries.DA.Interfaces.DataModels;
using Fenmerex.WP.Common.Services.Libraries.ResourceDisposal;

#endregion

namespace Fenmerex.WP.Applications.Programmer.Libraries.BL.Models
{
    public class FenmerexRollingRoad2400Model : FenmerexRollingRoadModel
    {
        #region Public Constructors

        public FenmerexRollingRoad2400Model(ISettingsDataProvider dataProvider, IFenmerexRollingRoadModelCommsHelper commsHelper, IDILHandlerModel dilHelper, double lFactorCorrectionFactor)
            : base(dataProvider, commsHelper, dilHelper, lFactorCorrectionFactor)
        {
        }

        #endregion Public Constructors

        #region Public Methods

        /// <summary>
        /// Overrides the base so that no connection is opened here; the connection is started in
        /// SendResultsToTachograph instead.
        /// </summary>
        public override void InitiateComms()
        {
            Trace.WriteLine($"[{typeof(FenmerexRollingRoad2400Model).Name}][{nameof(InitiateComms)}] - Comms NOT Being Opened");
        }

        public override void SendResultsToTachograph()
        {
            Trace.WriteLine("[Test] FenmerexRollingRoad2400Model");
            var theTacho = myDataProvider.CurrentTacograph;

            // If starting comms throws, its resources are stopped and the exception is swallowed,
            // so the three sends below still run.
            try
            {
                myCommsHelper.InitiateComms(true);
            }
            catch (Exception)
            {
                myCommsHelper.StopCommsResources();
            }

            // Both delegates are handed to every retryable send, so each send can stop and restart
            // comms through the same helper.
            Func<bool> cleanUp = () => myCommsHelper.StopCommsResources();
            Func<bool> startComms = () => myCommsHelper.InitiateComms(true);

            SendWFactor(theTacho, cleanUp, startComms);
            SendKFactor(theTacho, cleanUp, startComms);
            SendLFactor(theTacho, cleanUp, startComms);
        }

        #endregion Public Methods

        #region Private Methods

        private void SendWFactor(ITachoType theTacho, Func<bool> cleanUp, Func<bool> startComms)
        {
            if(CurrentTachographCanBeUpdatedWithWFactor)
                RollingRoadUtil.PerformRetryableAction(() => myCommsHelper.SendWFactorToTachograph(theTacho, myWFactor), cleanUp, startComms);
        }

        private void SendKFactor(ITachoType theTacho, Func<bool> cleanUp, Func<bool> startComms)
        {
            if(CurrentTachographCanBeUpdatedWithKFactor)
                RollingRoadUtil.PerformRetryableAction(() => myCommsHelper.SendKFactorToTachograph(theTacho, (int)myKFactor), cleanUp, startComms);
        }

        private void SendLFactor(ITachoType theTacho, Func<bool> cleanUp, Func<bool> startComms)
        {
            if(CurrentTachographCanBeUpdatedWithLFactor)
                RollingRoadUtil.PerformRetryableAction(() => myCommsHelper.SendLFactorToTachograph(theTacho, myLFactor), cleanUp, startComms);
        }

        #endregion Private Methods
    }
}
