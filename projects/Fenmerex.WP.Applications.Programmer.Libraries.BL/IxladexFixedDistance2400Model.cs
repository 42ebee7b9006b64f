/*
 * Model for a fixed-distance Ixladex calibration that writes its results to the current
 * tachograph. SendResultsToTachograph picks the W factor and derives the K factor, either from the
 * DIL switch calculation or equal to W. It then opens comms once and sends W, K, an optional L
 * factor, time/date and a service delay. Each send goes through
 * RollingRoadUtil.PerformRetryableAction with delegates that stop and re-open comms. The
 * InitiateComms override only writes a trace, so comms are opened here and not by the base flow.
 */
using System;
using Fenmerex.MkIII.Applications.Programmer.DA.Interfaces.DataProviders;
using System.Diagnostics;
using Fenmerex.WP.Applications.Programmer.BL.Interfaces.Models;
using Fenmerex.WP.Applications.Programmer.Libraries.BL.Models.Utils;
using Fenmerex.WP.Applications.Programmer.Libraries.DA.Interfaces.DataModels;
using Fenmerex.WP.Applications.Programmer.Libraries.DA.Interfaces.DataProviders;
using System.Globalization;

namespace Fenmerex.WP.Applications.Programmer.Libraries.BL.Models
{
    public class IxladexFixedDistance2400Model : IxladexFixedDistanceModel
    {
        /// <summary>
        /// 104 weeks is 2 × 52. This value is passed unchanged as the service delay.
        /// </summary>
        private const byte TWO_YEARS_IN_WEEKS = 104;
        public IxladexFixedDistance2400Model(
            ISettingsDataProvider settingsProvider,
            IIxladexFixedDistanceModelCommsHelper commsHelper,
            IDILHandlerModel dilHelper,
            IProgrammerDataProvider programmerDataProvider)
            : base(settingsProvider, commsHelper, dilHelper, programmerDataProvider)
        {
        }

        public override void InitiateComms()
        {
            Trace.WriteLine("[IxladexFixedDistance2400Model][InitiateComms] - Comms NOT Being Opened");
        }

        public override void SendResultsToTachograph()
        {
            Trace.WriteLine("[IxladexFixedDistance2400Model][SendResultsToTachograph]");

            var theTacho = _settingsProvider.CurrentTacograph;

            ushort kFactor = 0;
            int wFactor = 0;
            // The W+1% value replaces the plain W factor when that option is set. The K factor
            // below is derived from whichever one is chosen.
            if (WPlus1Percent)
            {
                wFactor = (ushort)CalculatedWPlus1Percent;
            }
            else
            {
                wFactor = (ushort)CalculatedWFactor;
            }

            bool[] dipResult;
            if (_settingsProvider.CurrentTachographHasDilSwitches)
            {
                var dipDetails = _dilHelper.DILcalculate(_settingsProvider, wFactor, false);

                // With DIL switches, K comes from the switch calculation for this W, so it can
                // differ from W.
                kFactor = (ushort)dipDetails.KFactor;
                dipResult = dipDetails.SwitchSetting;
            }
            else
            {
                // Without DIL switches, K equals W. For example, W = 8000 gives K = 8000.
                kFactor = (ushort)wFactor;
                dipResult = new bool[0];
            }

            // The K factor is stored on the model before any send, so it is kept even if the sends
            // fail.
            CalculatedKFactor = kFactor;

            // Comms are opened once up front. If that throws, resources are released and the sends
            // still run, each with its own restart delegate.
            try
            {
                _commsHelper.InitiateComms(true);
            }
            catch (Exception)
            {
                _commsHelper.StopCommsResources();
            }

            
            Func<bool> cleanUp = () => _commsHelper.StopCommsResources();
            Func<bool> startComms = () => _commsHelper.InitiateComms(true);

            SendWFactor(theTacho, cleanUp, startComms, wFactor);
            SendKFactor(theTacho, cleanUp, startComms, kFactor);

            // The L factor is sent only when the first entry of LFactors is non-zero, but the
            // value sent is CalculatedLFactor.
            if (LFactors[0] != 0)
            {
                SendLFactor(theTacho, cleanUp, startComms, CalculatedLFactor);
            }
                
            SendTimeDate(theTacho, cleanUp, startComms);

            // Version must parse as a byte under invariant culture. Non-numeric text or a value
            // above 255 throws here, after all earlier values were already sent.
            var swVersion = byte.Parse(theTacho.Version, System.Globalization.CultureInfo.InvariantCulture);
            // The service delay needs both an RTC and software version 23 or later. For example,
            // version "22" with an RTC skips it.
            if (theTacho.IsRtcFitted == false || swVersion < 23)
            {
                Trace.WriteLine("Unable to send Service delay due to no Rtc or SW version < 23");
            }
            else
            {
                SendServiceDelay(theTacho, cleanUp, startComms);
            }
        }
        /// <summary>
        /// Each Send method is gated by the matching CurrentTachographCanBeUpdatedWith flag. When
        /// the flag is false, nothing is sent for that value.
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

        private void SendLFactor(ITachoType theTacho, Func<bool> cleanUp, Func<bool> startComms, ushort lFactor)
        {
            if (CurrentTachographCanBeUpdatedWithLFactor)
            {
                RollingRoadUtil.PerformRetryableAction(() => _commsHelper.SendLFactorToTachograph(theTacho, lFactor), cleanUp, startComms);
            }
        }

        /// <summary>
        /// The tachograph's own local offset, with any leading plus removed, follows the formatted
        /// UTC time after a space.
        /// </summary>
        private void SendTimeDate(ITachoType theTacho, Func<bool> cleanup, Func<bool> startComms)
        {
            var offset = _commsHelper.GetLocalTimeOffsetFromTachograph();
            offset = RemoveLeadingPlusSign(offset);

            var dtString = FormatTimeDateForSending(UtcTimeDate) + " " + offset;

            RollingRoadUtil.PerformRetryableAction(() => _commsHelper.SendTimeDateToTachograph(theTacho, dtString), cleanup, startComms);
        }

        private void SendServiceDelay(ITachoType theTacho, Func<bool> cleanup, Func<bool> startComms)
        {
            RollingRoadUtil.PerformRetryableAction(() => _commsHelper.SendServiceDelayToTachograph(theTacho, TWO_YEARS_IN_WEEKS), cleanup, startComms);
        }
    }
}
