/*
 * Measures speed through an interface board's pulse capture, either from the rolling-road roller
 * or from the vehicle's L-factor input. Each measurement runs on a named background thread
 * registered with ThreadManager. The thread body sends a PulseCaptureSetup message that enables
 * the needed channels, then loops until cancelled. In each pass it waits up to 3000 for a capture
 * reply, converts its counts and times to a speed, and publishes a RollingRoadSpeedMessage. Both
 * threads share CleanUpPulseCaptureAndIB, which uses the token stored in _token. _token and
 * myLFactor are overwritten by each start, so the instance holds the values of the most recent run
 * only.
 */
#region

using System;
using System.Diagnostics;
using System.Threading;
using Fenmerex.MkIII.Applications.Programmer.DA.Interfaces.DataProviders;
using Fenmerex.WP.Applications.Programmer.BL.Interfaces.Models;
using Fenmerex.WP.Applications.Programmer.Libraries.BL.Models.Messages;
using Fenmerex.WP.Applications.Programmer.Libraries.DA.Interfaces.DataProviders;
using Fenmerex.WP.Common.Helpers.CaliburnMicroExtensions;
using Fenmerex.WP.Common.Services.Contracts.KLine.Messaging;
using Fenmerex.WP.Common.Services.Libraries.IFBoardComms;
using Fenmerex.WP.Common.Services.Libraries.KLine.Messaging;
using Fenmerex.WP.Common.Services.Libraries.PulseCapture;
using Fenmerex.WP.Common.XCut.ThreadingExtensions;
using Fenmerex.WP.Common.XCut.ThreadManager;

#endregion

namespace Fenmerex.WP.Applications.Programmer.Libraries.BL.Models
{
    public class SpeedVerificationModelCommsHelper : ModelCommsHelperBase, ISpeedVerificationModelCommsHelper
    {
        #region Public Constructors

        public SpeedVerificationModelCommsHelper(IKLineMessageRoutines klineMessageRoutines, ITachoDataProvider tachoDataProvider, IKLineFingerprint fingerprint,
            ISettingsDataProvider dataProvider) : base(klineMessageRoutines, tachoDataProvider, fingerprint)
        {
            // The provider is used immediately below to read the roller K factor, so a null
            // provider is rejected here.
            if(dataProvider == null)
            {
                throw new ArgumentNullException(nameof(dataProvider));
            }

            myDataProvider = dataProvider;

            // The roller K factor is read once, so a later change to the setting is not seen by
            // this instance. It is later used as a divisor in the roller speed calculation.
            myRollerK = (uint) myDataProvider.CurrentRollingRoadKFactor;
        }

        #endregion Public Constructors

        #region Public Methods

        /// <summary>
        /// Roller setup: the W factor and 8400 channels are disabled. Both roller channels count
        /// falling-to-rising edges, and both L-factor channels count rising-to-falling edges, all
        /// starting and stopping on successive messages.
        /// </summary>
        public void StartSpeedPulseCapture()
        {
            var pulseCaptureMessage = new PulseCaptureSetup.PulseCaptureMessage
            {
                interval = 0,
                wFactorStart = PulseCaptureSetup.PulseCaptureStartTypes.Disabled,
                wSource = PulseCaptureSetup.PulseCapturePulseSource.NoPulseCapture,
                wFactorOnPulse = 0,
                wFactorNumber = 0,
                wFactorDuration = 0,
                wFactorBuzzer = 0,
                wFactorBuzzerDuration = 0,

                rollerFactor1Start = PulseCaptureSetup.PulseCaptureStartTypes.StartAndStopOnSuccessiveMessages,
                rollerOnPulse = PulseCaptureSetup.PulseCaptureOnPulseTypes.FallingToRising,
                rollerDebounce = PulseCaptureSetup.PulseCaptureDebounce.NoDebounce,
                rollerFactor1Number = 0,
                rollerFactor1Duration = 0,
                rollerFactor2Start = PulseCaptureSetup.PulseCaptureStartTypes.StartAndStopOnSuccessiveMessages,
                rollerFactor2Number = 0,
                rollerFactor2Duration = 0,

                lFactor1Start = PulseCaptureSetup.PulseCaptureStartTypes.StartAndStopOnSuccessiveMessages,
                lFactor1OnPulse = PulseCaptureSetup.PulseCaptureOnPulseTypes.RisingToFalling,
                lFactor1Number = 0,
                lFactor1Duration = 0,
                lFactor1Buzzer = 0,
                lFactor1BuzzerDuration = 0,
                lFactor2Start = PulseCaptureSetup.PulseCaptureStartTypes.StartAndStopOnSuccessiveMessages,
                lFactor2OnPulse = PulseCaptureSetup.PulseCaptureOnPulseTypes.RisingToFalling,
                lFactor2Number = 0,
                lFactor2Duration = 0,
                lFactor2Buzzer = 0,
                lFactor2BuzzerDuration = 0,

                f8400Start = PulseCaptureSetup.PulseCaptureStartTypes.Disabled,
                f8400OnPulse = PulseCaptureSetup.PulseCaptureOnPulseTypes.FallingToRising,
                f8400Number = 0,
                f8400Duration = 0
            };

            // The setup goes out first, followed by a short wait, before the caller starts reading
            // capture replies.
            MyInterfaceComms.SendMessage(MessageTypes.PulseCaptureSetup, 51, pulseCaptureMessage);
            MyInterfaceComms.Wait(10);
        }

        /// <summary>
        /// Vehicle setup differs from the roller setup only in its W factor and roller channels.
        /// The W factor channel is enabled from MyPulseCaptureSource, and both roller channels are
        /// disabled. The L-factor channels are configured as before.
        /// </summary>
        public void StartVehiclePulseCapture()
        {
            var pulseCaptureMessage = new PulseCaptureSetup.PulseCaptureMessage
            {
                interval = 0,
                wFactorStart = PulseCaptureSetup.PulseCaptureStartTypes.StartAndStopOnSuccessiveMessages,
                wSource = MyPulseCaptureSource,
                wFactorOnPulse = 0,
                wFactorNumber = 0,
                wFactorDuration = 0,
                wFactorBuzzer = 0,
                wFactorBuzzerDuration = 0,

                rollerFactor1Start = PulseCaptureSetup.PulseCaptureStartTypes.Disabled,
                rollerOnPulse = PulseCaptureSetup.PulseCaptureOnPulseTypes.FallingToRising,
                rollerDebounce = PulseCaptureSetup.PulseCaptureDebounce.NoDebounce,
                rollerFactor1Number = 0,
                rollerFactor1Duration = 0,
                rollerFactor2Start = PulseCaptureSetup.PulseCaptureStartTypes.Disabled,
                rollerFactor2Number = 0,
                rollerFactor2Duration = 0,

                lFactor1Start = PulseCaptureSetup.PulseCaptureStartTypes.StartAndStopOnSuccessiveMessages,
                lFactor1OnPulse = PulseCaptureSetup.PulseCaptureOnPulseTypes.RisingToFalling,
                lFactor1Number = 0,
                lFactor1Duration = 0,
                lFactor1Buzzer = 0,
                lFactor1BuzzerDuration = 0,
                lFactor2Start = PulseCaptureSetup.PulseCaptureStartTypes.StartAndStopOnSuccessiveMessages,
                lFactor2OnPulse = PulseCaptureSetup.PulseCaptureOnPulseTypes.RisingToFalling,
                lFactor2Number = 0,
                lFactor2Duration = 0,
                lFactor2Buzzer = 0,
                lFactor2BuzzerDuration = 0,

                f8400Start = PulseCaptureSetup.PulseCaptureStartTypes.Disabled,
                f8400OnPulse = PulseCaptureSetup.PulseCaptureOnPulseTypes.FallingToRising,
                f8400Number = 0,
                f8400Duration = 0
            };

            MyInterfaceComms.SendMessage(MessageTypes.PulseCaptureSetup, 51, pulseCaptureMessage);
            MyInterfaceComms.Wait(10);
        }

        public void StartRollerPulseCapture()
        {
            // The roller thread runs StartVehicleRollerPulseCapture and registers
            // CleanUpPulseCaptureAndIB as its clean-up.
            ThreadManager.Instance.AddBackgroundThread(StartVehicleRollerPulseCapture, CleanUpPulseCaptureAndIB, null, roller_pulse_capture_thread_name);
        }

        /// <summary>
        /// Any exception from the measuring loop is caught and reported through ThreadManager,
        /// together with the token source looked up for this token.
        /// </summary>
        private void StartVehicleRollerPulseCapture(CancellationToken cancellationToken, Action cleanUpWorkAndThread, ThreadStates theState)
        {
            var timeout = false;

            try
            {
                CalculateRollerSpeed(cancellationToken, ref timeout);
            }
            catch(Exception e)
            {
                ThreadManager.Instance.InvokeThreadException(CancellationTokenFactory.Instance.GetTokenSource(cancellationToken), this, e);
            }
        }

        public void StartWheelPulseCapture(ushort lFactor)
        {
            // The L-factor is stored before the thread is queued so that CalculateWheelSpeed can
            // read it as its multiplier.
            myLFactor = lFactor;
            ThreadManager.Instance.AddBackgroundThread(StartVehicleWheelPulseCapture, CleanUpPulseCaptureAndIB, null, wheel_pulse_capture_thread_name);
        }

        private void StartVehicleWheelPulseCapture(CancellationToken cancellationToken, Action cleanUpWorkAndThread, ThreadStates theState)
        {
            var timeout = false;

            try
            {
                CalculateWheelSpeed(cancellationToken, ref timeout);
            }
            catch(Exception e)
            {
                ThreadManager.Instance.InvokeThreadException(CancellationTokenFactory.Instance.GetTokenSource(cancellationToken), this, e);
            }
        }

        /// <summary>
        /// The token is stored so that CleanUpPulseCaptureAndIB can pass it on when the thread is
        /// cleaned up. The loop runs until cancellation, and each received reply yields one
        /// published roller speed.
        /// </summary>
        public void CalculateRollerSpeed(CancellationToken token, ref bool timeout)
        {
            _token = token;

            ushort wheelSpeed = 0;
            uint pulseCount = 0;

            StartSpeedPulseCapture();
            while(!token.IsCancellationRequested)
            {
                var pulseData = new PulseCaptureData();
                var rx = WaitForPulseCaptureWithTimeout(true, 3000, ref timeout, token);

                // On timeout the loop waits again; on cancellation the loop condition ends it.
                if(timeout || token.IsCancellationRequested) continue;

                pulseCount = pulseData.GetPulseData(rx).rollerFactor1Count;

                var updateTime = pulseData.GetPulseData(rx).updateTime;
                // The update time is scaled to two thirds, multiplying before dividing.
                updateTime *= 2;
                updateTime /= 3;

                MyInterfaceComms.Wait(5);

                // 1000000 = From uSec to Sec
                // 3600 = From Sec to Hr
                // 10 for 10% from Kph to MPh, RollerK is in .01Rev/Mi
                var calculatedSpeed = pulseCount*1000000ul*3600ul;
                calculatedSpeed *= 10;
                // The cast applies to updateTime before the multiply by myRollerK. Worked example:
                // 100 pulses gives 100*1000000*3600*10 = 3.6e12. With a scaled time of 1000000 and
                // a RollerK of 1000, the divisor is 1e9, so the speed is 3600.
                calculatedSpeed /= (ulong) updateTime*myRollerK;

                // The unchecked ushort cast keeps only the low 16 bits of the result.
                wheelSpeed = (ushort) calculatedSpeed;
                Trace.WriteLine("Send roller speed");
                EA.Publish(new RollingRoadSpeedMessage(wheelSpeed, false, true));
            }
        }

        /// <summary>
        /// Like the roller loop, except that the interval comes from the difference between
        /// successive L-factor pulse times. Each pass consumes two capture replies: the first gives
        /// the speed, and the second re-bases the pulse time for the next pass.
        /// </summary>
        public void CalculateWheelSpeed(CancellationToken token, ref bool timeout)
        {
            _token = token;
            ushort wheelSpeed = 0;
            double calculatedSpeed = 0;
            uint counter;
            uint pulseCount = 0;
            uint oldNewPulseTime = 0;
            uint newPulseTime = 0;

            StartVehiclePulseCapture();
            while(!token.IsCancellationRequested)
            {
                var pulseData = new PulseCaptureData();
                var rx = WaitForPulseCaptureWithTimeout(true, 3000, ref timeout, token);

                if(timeout || token.IsCancellationRequested) continue;

                pulseCount = pulseData.GetPulseData(rx).lFactor1Count;
                newPulseTime = pulseData.GetPulseData(rx).lFactor1NewPulseTime;

                // Unsigned subtraction wraps modulo 2^32 if the pulse timer rolls over. On the
                // first pass oldNewPulseTime is 0, so the raw pulse time is used.
                counter = newPulseTime - oldNewPulseTime;
                oldNewPulseTime = newPulseTime;
                counter *= 2;
                counter /= 3;

                MyInterfaceComms.Wait(5);

                // 3600 = From Sec to Hr
                // 10 for 10% from Kph to MPh, LFactor is in Rev/Mi
                calculatedSpeed = (ulong) pulseCount*myLFactor*3600ul;
                calculatedSpeed *= 10;
                // Worked example: 10 pulses with L-factor 8000 gives 10*8000*3600*10 = 2.88e9. A
                // raw interval of 54000000 scales to 36000000, so the speed is 80.
                calculatedSpeed /= counter;

                wheelSpeed = (ushort) calculatedSpeed;

                // A second reply is awaited before publishing. If it times out or the token is
                // cancelled, this speed is dropped and oldNewPulseTime keeps the first reply's
                // time.
                rx = WaitForPulseCaptureWithTimeout(true, 3000, ref timeout, token);

                if(timeout || token.IsCancellationRequested) continue;

                // The next interval is measured from this second reply's pulse time, not from the
                // one used for the speed above.
                oldNewPulseTime = pulseData.GetPulseData(rx).lFactor1NewPulseTime;
                EA.Publish(new RollingRoadSpeedMessage(wheelSpeed, false, true));
            }
        }

        #endregion Public Methods

        #region Private Methods

        /// <summary>
        /// Waits for one more capture reply, using the token saved by the last calculation loop,
        /// and only then runs the base clean-up.
        /// </summary>
        protected override void CleanUpPulseCaptureAndIB()
        {
            Trace.WriteLine($"[{nameof(SpeedVerificationModelCommsHelper)}][{nameof(CleanUpPulseCaptureAndIB)}] - Waiting for next Pulse");
            WaitForPulseCapture(true, _token);
            Trace.WriteLine($"[{nameof(SpeedVerificationModelCommsHelper)}][{nameof(CleanUpPulseCaptureAndIB)}] - Pulse Received");
            base.CleanUpPulseCaptureAndIB();
        }

        protected override void DisposeOfManagedObjects()
        {
            Trace.WriteLine($"DisposeOfManagedObjects - {nameof(SpeedVerificationModelCommsHelper)}");
            base.DisposeOfManagedObjects();
        }

        protected override void DisposeOfUnmanagedObjects()
        {
            base.DisposeOfUnmanagedObjects();
        }

        #endregion Private Methods

        #region Private Data Member(s)

        /// <summary>
        /// Thread names given to ThreadManager when each capture thread is registered.
        /// </summary>
        private const string roller_pulse_capture_thread_name = "RollerPulseCapture";
        private const string wheel_pulse_capture_thread_name = "WheelPulseCapture";
        private readonly ISettingsDataProvider myDataProvider;

        /// <summary>
        /// Set by StartWheelPulseCapture, and read as the multiplier in CalculateWheelSpeed.
        /// </summary>
        private ushort myLFactor;
        private uint myRollerK;
        /// <summary>
        /// Set at the start of each calculation loop and read by CleanUpPulseCaptureAndIB.
        /// </summary>
        private CancellationToken _token;

        #endregion Private Data Member(s)
    }
}
