/*
 * Runs the calibration sequence for one rolling-road tachograph model, which differs from its base
 * by opening comms late. Starting verification turns the specific factor off and selects the front
 * axle. It then opens base comms and starts the test only after a successful K-line reset; a
 * failed reset raises a communication exception. Sending results picks the W factor (plain or +1%)
 * and derives the K factor through the DIL helper when the tachograph has DIL switches. It then
 * writes W, K, L, time/date and, for suitable units, a service delay, each through RollingRoadUtil
 * with shared stop and re-open comms delegates.
 */
using System;
using System.Diagnostics;
using System.Globalization;

using Kline.Parameters.Additional;

using Fenmerex.MkIII.Applications.Programmer.DA.Interfaces.DataProviders;
using Fenmerex.WP.Applications.Programmer.BL.Interfaces.Models;
using Fenmerex.WP.Applications.Programmer.Libraries.BL.Models.Utils;
using Fenmerex.WP.Applications.Programmer.Libraries.DA.Interfaces.DataModels;
using Fenmerex.WP.Applications.Programmer.Libraries.DA.Interfaces.DataProviders;
using Fenmerex.WP.Common.XCut.Enum;
using Fenmerex.WP.Common.XCut.SyleliaExceptions;
using Fenmerex.WP.Resources;

namespace Fenmerex.WP.Applications.Programmer.Libraries.BL.Models
{
    public class RollingRoadIxladex2400Model : RollingRoadIxladexModel
    {
        /// <summary>
        /// Service delay value written to the tachograph: 2 × 52 weeks = 104.
        /// </summary>
        private const byte TWO_YEARS_IN_WEEKS = 104;

        public RollingRoadIxladex2400Model(ISettingsDataProvider settingsProvider, IRollingRoadIxladexModelCommsHelper commsHelper, IDILHandlerModel dilHelper, IProgrammerDataProvider programmerDataProvider)
            : base(settingsProvider, commsHelper, dilHelper, programmerDataProvider)
        {
        }

        public override void InitiateComms()
        {
            Trace.WriteLine("[RollingRoadIxladex2400Model][InitiateComms] - Comms NOT Being Opened");
            // Comms check occurs when starting the verification test instead of when this method is called since for the Ixladex 2400 we don't allow system test checks
        }

        /// <summary>
        /// Order matters: factor and axle are set before any comms, and base.InitiateComms runs
        /// only after a successful K-line reset, since this class's own InitiateComms opens
        /// nothing.
        /// </summary>
        public override void StartVerificationTest()
        {
            SetIxladexSpecificFactor(false);
            RequestChangeOfMeasuredAxle(EnumAxleSetting.FrontAxle);
            if (_commsHelper.ForceKlineReset())
            {
                base.InitiateComms();
                _commsHelper.StartVerificationTest();
            }
            else
            {
                // The exception carries the current tachograph id in its extended info alongside
                // ERR_255.
                throw new SyleliaCommunicationException("Failed to reset kline prior to initiate comms", EnumErrorCode.ERR_255,
                                                    new SyleliaAppExtendedExceptionInfo { TachoType = _settingsProvider.CurrentTacographTachoId });
            }
        }

        public override void SendResultsToTachograph()
        {
            Trace.WriteLine("[RollingRoadIxladex2400Model][SendResultsToTachograph]");

            var theTacho = _settingsProvider.CurrentTacograph;

            // Both are assigned in every branch below before use, so the zero starting values
            // never reach a send.
            ushort calculationKFactor = 0;
            ushort wFactor = 0;

            if (WPlus1Percent)
            {
                // w factor is the new calibrated w factor +1%,
                wFactor = CalculatedWPlus1Percent;
            }
            else
            {
                // w factor is the new calibrated w factor
                wFactor = CalculatedWFactor; 
            }
            
            bool[] savedDILSwitches;

            // With DIL switches the K factor comes from the DIL calculation for this W factor and
            // is narrowed to ushort, and the switch settings are captured with it.
            if (_settingsProvider.CurrentTachographHasDilSwitches)
            {
                var dil = _dilHelper.DILcalculate(_settingsProvider, wFactor, false);

                calculationKFactor = (ushort)dil.KFactor;
                savedDILSwitches = dil.SwitchSetting;
            }
            else
            {
                // Without switches the K factor equals the W factor; e.g. a W factor of 8000 gives
                // a K factor of 8000.
                calculationKFactor = wFactor;
                savedDILSwitches = new bool[] { };
            }

            // Stored on the model before any write, so the value is set even if a later send
            // throws.
            CalculatedKFactor = calculationKFactor;

            // A failure to open comms here is not rethrown: resources are stopped, and each send
            // is still attempted with the delegate that re-opens comms.
            try
            {
                _commsHelper.InitiateComms(true);
            }
            catch (Exception)
            {
                _commsHelper.StopCommsResources();
            }
            // Shared by all five sends; cleanUp stops comms resources and startuUp re-opens them
            // with the same true argument used above.
            Func<bool> cleanUp = () => _commsHelper.StopCommsResources();
            Func<bool> startuUp = () => _commsHelper.InitiateComms(true);

            // Writes happen in a fixed order: W, K, L, time/date, then the optional service delay.
            SendWFactor(theTacho, cleanUp, startuUp, wFactor);

            SendKFactor(theTacho, cleanUp, startuUp, calculationKFactor);

            SendLFactor(theTacho, cleanUp, startuUp, CalculatedLFactor);

            SendTimeDate(theTacho, cleanUp, startuUp);

            // byte.Parse with invariant culture throws if Version is not a whole number from 0 to
            // 255, which stops the method before the service delay step.
            byte tachoVersion = byte.Parse(theTacho.Version, CultureInfo.InvariantCulture);

            // Service delay needs both a fitted RTC and version 23 or later; e.g. version "22"
            // only traces, while "23" with an RTC sends 104 weeks.
            if(!theTacho.IsRtcFitted || tachoVersion < 23)
            {
                Trace.WriteLine("Unable to send Service delay due to no Rtc or SW version < 23");
            }
            else
            {
                SendServiceDelay(theTacho, cleanUp, startuUp);
            }
        }

        /// <summary>
        /// This and the K and L sends are skipped without error when the base model's capability
        /// flag for that factor is false.
        /// </summary>
        private void SendWFactor(ITachoType theTacho, Func<bool> cleanUp, Func<bool> startComms, int wFactor)
        {
            if (CurrentTachographCanBeUpdatedWithWFactor)
            {
                RollingRoadUtil.PerformRetryableAction(() => _commsHelper.SendWFactorToTachograph(theTacho, wFactor), cleanUp, startComms);
            }
        }

        private void SendKFactor(ITachoType theTacho, Func<bool> cleanUp, Func<bool> startComms, int kFactor)
        {
            if (CurrentTachographCanBeUpdatedWithKFactor)
            {
                RollingRoadUtil.PerformRetryableAction(() => _commsHelper.SendKFactorToTachograph(theTacho, kFactor), cleanUp, startComms);
            }
        }

        private void SendLFactor(ITachoType theTacho, Func<bool> cleanUp, Func<bool> startComms, UInt16 lFactor)
        {
            if (CurrentTachographCanBeUpdatedWithLFactor)
            {
                RollingRoadUtil.PerformRetryableAction(() => _commsHelper.SendLFactorToTachograph(theTacho, lFactor), cleanUp, startComms);
            }
        }

        private void SendTimeDate(ITachoType theTacho, Func<bool> cleanup, Func<bool> startComms)
        {
            string timeOffset = _commsHelper.GetLocalTimeOffsetFromTachograph();
            timeOffset = RemoveLeadingPlusSign(timeOffset);

            // The offset is read outside the retryable action, so only the time/date write itself
            // is wrapped; the string is the formatted UTC time/date, a space, then the offset.
            var dtString = FormatTimeDateForSending(UtcTimeDate) + " " + timeOffset;
            RollingRoadUtil.PerformRetryableAction(() => _commsHelper.SendTimeDateToTachograph(theTacho, dtString), cleanup, startComms);
        }

        private void SendServiceDelay(ITachoType theTacho, Func<bool> cleanup, Func<bool> startComms)
        {
            RollingRoadUtil.PerformRetryableAction(() => _commsHelper.SendServiceDelayToTachograph(theTacho, TWO_YEARS_IN_WEEKS), cleanup, startComms);
        }
    }
}
