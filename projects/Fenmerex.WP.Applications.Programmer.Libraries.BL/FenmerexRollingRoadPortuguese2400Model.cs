using Fenmerex.MkIII.Applications.Programmer.DA.Interfaces.DataProviders;
using System;
using Fenmerex.WP.Applications.Programmer.Libraries.DA;
using Fenmerex.WP.Applications.Programmer.Libraries.BL.Models.Messages;
using Fenmerex.WP.Applications.Programmer.Libraries.DA.Interfaces.DataModels;
using Fenmerex.WP.Applications.Programmer.Libraries.BL.Models.Utils;
using Fenmerex.WP.Common.XCut.SyleliaExceptions;
using Fenmerex.WP.Common.XCut.Enum;
using Fenmerex.WP.Applications.Programmer.BL.Interfaces.Models;
using System.Diagnostics;
namespace Fenmerex.WP.Applications.Programmer.Libraries.BL.Models
{
    /// <summary>
    /// A variant for 2400 tachographs. Comms stay closed on arrival, and the results are written
    /// with standard comms settings after the tachograph's power cycle.
    /// </summary>
    public class FenmerexRollingRoadPortuguese2400Model : FenmerexRollingRoadPortugueseModel
    {

        /// <summary>
        /// Constructs a new instance of <see cref="FenmerexRollingRoadPortuguese2400Model"/>
        /// </summary>
        /// <param name="dataProvider">A valid reference to a <see cref="ISettingsDataProvider"/></param>
        /// <param name="commsHelper">The valid communications helper for this model.</param>
        public FenmerexRollingRoadPortuguese2400Model(ISettingsDataProvider dataProvider, IFenmerexRollingRoadPortugueseModelCommsHelper commsHelper, WP.Applications.Programmer.BL.Interfaces.Models.IDILHandlerModel dilHelper, double lFactorCorrectionFactor)
            : base(dataProvider, commsHelper, dilHelper, lFactorCorrectionFactor)
        {
        }

        /// <summary>
        /// Initate comms override that we do NOT want to open comm in this phase
        /// </summary>
        public override void InitiateComms()
        {
            // Deliberately leaves comms closed. They are opened when the test starts or when
            // results are sent.
            Trace.WriteLine("[FenmerexRollingRoad2400Model][InitiateComms] - Comms NOT Being Opened");
        }

        /// <summary>
        /// Once the comms are fully open, we can send the results to the tachograph.
        /// </summary>
        public override void SendResultsToTachograph()
        {
            ITachoType theTacho = myDataProvider.CurrentTacograph;

            // On preparing the tachograph we opened comms with communication parameters
            // We need to set Comms to standard so that sending W and K Factors will use correct Comms settings
            // Specifically Bus Idle Time needs to be 50ms so we can send to 2400/g2 tachographs
            // Also this allows us to use SRE-OCXC similar to Primary Model
            try
            {
                myCommsHelper.InitiateComms(true);
            }
            catch (Exception)
            {
                myCommsHelper.StopCommsResources();
            }

            // Define the cleanup action and retry action
            System.Func<bool> cleanUp = () => myCommsHelper.StopCommsResources();
            // The retry path reopens comms with the same standard settings as the first open.
            System.Func<bool> startComms = () => myCommsHelper.InitiateComms(true);

            // The factors are sent W, then K, then L, each with its own retry. A failure that is
            // not retried stops the later sends.
            SendWFactor(theTacho, cleanUp, startComms);

            SendKFactor(theTacho, cleanUp, startComms);

            SendLFactor(theTacho, cleanUp, startComms);
        }
        private void SendWFactor(ITachoType theTacho, System.Func<bool> cleanUp, System.Func<bool> startComms)
        {
            if (CurrentTachographCanBeUpdatedWithWFactor)
                WP.Applications.Programmer.Libraries.BL.Models.Utils.RollingRoadUtil.PerformRetryableAction(() => myCommsHelper.SendWFactorToTachograph(theTacho, myWFactor), cleanUp, startComms);
        }
        private void SendKFactor(ITachoType theTacho, System.Func<bool> cleanUp, System.Func<bool> startComms)
        {
            if (CurrentTachographCanBeUpdatedWithKFactor)
                WP.Applications.Programmer.Libraries.BL.Models.Utils.RollingRoadUtil.PerformRetryableAction(() => myCommsHelper.SendKFactorToTachograph(theTacho, (int)myKFactor), cleanUp, startComms);
        }
        private void SendLFactor(ITachoType theTacho, System.Func<bool> cleanUp, System.Func<bool> startComms)
        {
            if (CurrentTachographCanBeUpdatedWithLFactor)
                WP.Applications.Programmer.Libraries.BL.Models.Utils.RollingRoadUtil.PerformRetryableAction(() => myCommsHelper.SendLFactorToTachograph(theTacho, myLFactor), cleanUp, startComms);

        }

        /// <summary>
        /// Overrides the VIn and LFactor as for Portuguese 2400, we need to get it again after a 'reset' as tachograph is subject to a power cycle
        /// </summary>
        public override void GetVINandECUInfoFromTachograph()
        {
            // A W factor of 0 means no test result yet, so the read is skipped until after the
            // power cycle that follows a completed test.
            if (GetCalculatedWFactor() != 0)
            {
                base.GetVINandECUInfoFromTachograph();
            }
        }
    }
}
