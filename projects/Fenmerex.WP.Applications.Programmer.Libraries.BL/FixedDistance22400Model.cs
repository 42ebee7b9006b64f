/*
 * Runs the fixed-distance calibration flow for one tachograph type, opening K-Line comms through
 * the comms helper only for the span of each tachograph read or write instead of at start-up.
 * Reading the existing W factor wraps the base read in a read-only open and a stop. Sending
 * results opens for writing, then sends the W factor and afterwards the K factor, each through
 * RollingRoadUtil.PerformRetryableAction with delegates that stop comms and reopen them in write
 * mode.
 */
using System;
using System.Diagnostics;
using Fenmerex.MkIII.Applications.Programmer.DA.Interfaces.DataProviders;
using Fenmerex.WP.Applications.Programmer.BL.Interfaces.Models;
using Fenmerex.WP.Applications.Programmer.Libraries.BL.Models.Utils;
using Fenmerex.WP.Applications.Programmer.Libraries.DA.Interfaces.DataModels;

namespace Fenmerex.WP.Applications.Programmer.Libraries.BL.Models
{
    public class FixedDistance22400Model : FixedDistance2Model
    {
        #region Constructors

        public FixedDistance22400Model(
            ISettingsDataProvider dataProvider,
            IFixedDistance2ModelCommsHelper commsHelper,
            IDILHandlerModel dilHelper
        )
            : base(dataProvider, commsHelper, dilHelper)
        {
        }

        #endregion

        #region Properties

        #endregion

        /// <summary>
        /// Only writes a trace line, so calling InitiateComms on this model leaves no link open;
        /// the read and send methods below open and close comms themselves.
        /// </summary>
        public override void InitiateComms()
        {
            Trace.WriteLine("[FixedDistance22400Model][InitiateComms] - Comms NOT Being Opened");
        }

        /// <summary>
        /// Opening with false makes the helper record a read state, so the StopCommsResources call
        /// below sends the read-state stop rather than the write-state one.
        /// </summary>
        public override void GetExistingWFactorFromTachograph()
        {
            myCommsHelper.InitiateComms(false);

            base.GetExistingWFactorFromTachograph();

            myCommsHelper.StopCommsResources();
        }

        public override void SendResultsToTachograph()
        {
            //copy the tacho to this local variable incase it is changed by another thread whilst this method is executing
            ITachoType theTacho = myDataProvider.CurrentTacograph;

            // A failed write open is not rethrown: resources are stopped and both sends below
            // still run, each holding the reopen delegate.
            try
            {
                myCommsHelper.InitiateComms(true);
            }
            catch (Exception)
            {
                myCommsHelper.StopCommsResources();
            }

            var cleanUp = new System.Func<bool>(() => myCommsHelper.StopCommsResources());
            var start = new System.Func<bool>(() => myCommsHelper.InitiateComms(true));

            this.SendWFactor(theTacho, cleanUp, start);
            // K is sent after W, and each send is skipped on its own when its CanBeUpdated flag is
            // false, so either, both or neither may be written.
            this.SendKFactor(theTacho, cleanUp, start);
        }

        private void SendWFactor(ITachoType theTacho, Func<bool> cleanUp, Func<bool> startComms)
        {
            if (this.CurrentTachographCanBeUpdatedWithWFactor)
            {
                RollingRoadUtil.PerformRetryableAction(() => myCommsHelper.SendWFactorToTachograph(theTacho, GetAveragedWFactor()), cleanUp, startComms);
            }
        }

        private void SendKFactor(ITachoType theTacho, Func<bool> cleanUp, Func<bool> startComms)
        {
            if (this.CurrentTachographCanBeUpdatedWithKFactor)
            {
                RollingRoadUtil.PerformRetryableAction(() => myCommsHelper.SendKFactorToTachograph(theTacho, GetCalculatedKFactor()), cleanUp, startComms);
            }
        }
    }

}
