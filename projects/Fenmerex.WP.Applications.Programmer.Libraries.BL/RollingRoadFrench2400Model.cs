namespace Fenmerex.WP.Applications.Programmer.Libraries.BL.Models
{
    #region

    using System;
    using System.Diagnostics;

    using Fenmerex.MkIII.Applications.Programmer.DA.Interfaces.DataProviders;
    using Fenmerex.WP.Applications.Programmer.BL.Interfaces.Models;
    using Fenmerex.WP.Applications.Programmer.Libraries.BL.Models.Utils;
    using Fenmerex.WP.Applications.Programmer.Libraries.DA.Interfaces.DataModels;
    using Fenmerex.WP.Applications.Programmer.Libraries.DA.Interfaces.DataProviders;
    using Fenmerex.WP.Common.XCut.Enum;
    using Fenmerex.WP.Common.XCut.SyleliaExceptions;

    #endregion

    /// <summary>
    /// RollingRoadFrench2400Model
    /// </summary>
    public class RollingRoadFrench2400Model : RollingRoadFrenchModel
    {
        #region Constructors and Destructors

        /// <summary>
        /// Initializes a new instance of the <see cref="RollingRoadFrench2400Model"/> class.
        /// </summary>
        /// <param name="dataProvider">
        /// The data provider.
        /// </param>
        /// <param name="commsHelper">
        /// The comms helper.
        /// </param>
        /// <param name="dilHelper">
        /// The DIL Helper.
        /// </param>
        /// <param name="programmerDataProvider">
        /// The programmer data provider.
        /// </param>
        public RollingRoadFrench2400Model(
            ISettingsDataProvider dataProvider,
            IRollingRoadFrenchModelCommsHelper commsHelper,
            IDILHandlerModel dilHelper,
            IProgrammerDataProvider programmerDataProvider)
            : base(dataProvider, commsHelper, dilHelper, programmerDataProvider)
        {
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Prepeares the comms.
        /// <remarks>Due to the use of a diagnostics interface in this test recipe as the result of a BT upgrade to the S80 box, 
        /// and a refactor to separate comms, we only actually initiate comms after all the data 
        /// for this test recipe has been collected.</remarks>
        /// </summary>
        public override void InitiateComms()
        {
            // Comms to be intentionally NOT opened
            Trace.WriteLine("[RollingRoadFrench2400Model][InitiateComms] - Comms NOT Being Opened");
        }

        /// <summary>
        /// Sends the results to tachograph.
        /// </summary>
        public override void SendResultsToTachograph()
        {
            // get the current tacho so we can flog it to within an inch of its life!
            ITachoType theTacho = this.myDataProvider.CurrentTacograph;

            // Comms are opened here and not in InitiateComms, which deliberately leaves them
            // closed; all test data must already be collected before this method runs.
            try
            {
                this.myCommsHelper.InitiateComms(true);
            }
            catch (Exception)
            {
                this.myCommsHelper.StopCommsResources();
            }

            // Each send gets the same pair of callbacks: one closes the comms resources and the
            // other reopens them with the same argument as the opening call, so a retry can run on
            // a freshly opened link rather than on the one that failed.
            this.SendWFactor(
                theTacho,
                () => this.myCommsHelper.StopCommsResources(),
                () => this.myCommsHelper.InitiateComms(true));

            // The sends run in a fixed order: W, then K, then L. If a write throws, the later
            // factors are not sent and the closing call below is not reached.
            this.SendKFactor(
                theTacho,
                () => this.myCommsHelper.StopCommsResources(),
                () => this.myCommsHelper.InitiateComms(true));

            this.SendLFactor(
                theTacho,
                () => this.myCommsHelper.StopCommsResources(),
                () => this.myCommsHelper.InitiateComms(true));

            // did we get here?
            var success = this.myCommsHelper.StopCommsResources();

            // The return value of the final close is the only failure check made here; a false
            // result becomes a communication exception even if all three writes went through, so
            // callers cannot treat completion of the sends as success.
            if (!success)
            throw new SyleliaCommunicationException(
                   "Failed to send results to tachograph",
                           EnumErrorCode.NotSet,
                   new SyleliaAppExtendedExceptionInfo()
                   {
                       TachoType = theTacho.TachoId,
                       SupportingData = "Unable to get exact error due to code abstraction"
                   });
        }
        #endregion

        #region Methods

        /// <summary>
        /// Sends the W factor.
        /// </summary>
        /// <param name="theTacho">The tachograph.</param>
        /// <param name="cleanUp">The clean up.</param>
        /// <param name="startComms">The start comms.</param>
        private void SendWFactor(ITachoType theTacho, Func<bool> cleanUp, Func<bool> startComms)
        {
            // When the current tachograph does not accept a W factor, nothing is sent and no retry
            // or cleanup runs; the same rule holds for the K and L sends.
            if (this.CurrentTachographCanBeUpdatedWithWFactor)
            {
                // retry the entire operation
                RollingRoadUtil.PerformRetryableAction(
                    () => this.myCommsHelper.SendWFactorToTachograph(theTacho, this.myAverageWFactor),
                        cleanUp,
                        startComms);
            }
        }

        /// <summary>
        /// Sends the K factor.
        /// </summary>
        /// <param name="theTacho">The tachograph.</param>
        /// <param name="cleanUp">The clean up.</param>
        /// <param name="startComms">The start comms.</param>
        private void SendKFactor(ITachoType theTacho, Func<bool> cleanUp, Func<bool> startComms)
        {
            // The K factor is cast to int before sending, so any fractional part is dropped and
            // the value is not rounded; for example, 7999.8 is sent as 7999.
            if (this.CurrentTachographCanBeUpdatedWithKFactor)
            {
                // retry the entire operation
                RollingRoadUtil.PerformRetryableAction(
                    () => this.myCommsHelper.SendKFactorToTachograph(theTacho, (int)this.myKFactor),
                    cleanUp,
                    startComms);
            }
        }

        /// <summary>
        /// Sends the L factor.
        /// </summary>
        /// <param name="theTacho">The tachograph.</param>
        /// <param name="cleanUp">The clean up.</param>
        /// <param name="startComms">The start comms.</param>
        private void SendLFactor(ITachoType theTacho, Func<bool> cleanUp, Func<bool> startComms)
        {
            // The L factor is sent as stored, with no conversion, unlike the K factor.
            if (this.CurrentTachographCanBeUpdatedWithLFactor)
            {
                // retry the entire operation
                RollingRoadUtil.PerformRetryableAction(
                    () => this.myCommsHelper.SendLFactorToTachograph(theTacho, this.myLFactor),
                        cleanUp,
                        startComms);
            }
        }
        #endregion
    }
}
