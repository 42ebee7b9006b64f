using Unity;
using Unity.Injection;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Diagnostics.Contracts;
using System.Linq;
using System.Threading;

using Fenmerex.WP.Applications.Taximeter.BL.Interfaces.Models;
using Fenmerex.WP.Applications.Taximeter.Libraries.BL.Models.Messages;
using Fenmerex.WP.Applications.Taximeter.Libraries.DA.Interfaces;
using Fenmerex.WP.Common.Helpers.CaliburnMicroExtensions;
using Fenmerex.WP.Common.Services.Contracts;
using Fenmerex.WP.Common.Services.Contracts.ResourceDisposal;
using Fenmerex.WP.Common.Services.Libraries.IFBoardComms;
using Fenmerex.WP.Common.Services.Libraries.PulseCapture;
using Fenmerex.WP.Common.Services.Libraries.ResourceDisposal;
using Fenmerex.WP.Common.XCut.Enum;
using Fenmerex.WP.Common.XCut.SyleliaExceptions;
using Fenmerex.WP.Common.XCut.ThreadingExtensions;
using Fenmerex.WP.Common.XCut.ThreadManager;
using Fenmerex.WP.Resources.Properties;
using Fenmerex.WP.Applications.Taximeter.BL.Interfaces.Models.Enums;

namespace Fenmerex.WP.Applications.Taximeter.Libraries.BL.Models
{
    /// <summary>
    /// Taximeter rolling road model: captures roller and wheel pulses from the interface board
    /// and calculates speed, L factor, correction factor, distance and elapsed time.
    /// </summary>
    public class TaximeterModel : CommsDisposableObject, ITaximeterModel
    {
        #region ========[FIELDS]========
        /// <summary>
        /// The pulse capture message length
        /// </summary>
        private const int PULSE_CAPTURE_MESSAGE_LENGTH = 51;
        /// <summary>
        /// The speed capture thread name
        /// </summary>
        private const string speed_capture_thread_name = "SpeedAndWheelPulseCapture";
        /// <summary>
        /// The real time timeupdate thread name
        /// </summary>
        private const string real_time_time_update_thread_name = "RealTimeTimeUpdate";
        /// <summary>
        /// The real time distance update thread name
        /// </summary>
        private const string real_time_distance_update_thread_name = "RealTimeDistanceUpdate";
        /// <summary>
        /// If Board Communication
        /// </summary>
        private IInterfaceComms myInterfaceComms = null;
        /// <summary>
        /// My CancellationTokenSource
        /// </summary>
        private CancellationTokenSource calculateSpeedCTSource = new CancellationTokenSource();
        /// <summary>
        /// LFacor CancellationTokenSource
        /// </summary>
        private CancellationTokenSource calculateLFactorCTSource = new CancellationTokenSource();
        /// <summary>
        /// Distance CancellationTokenSource
        /// </summary>
        private CancellationTokenSource calculateDistanceCTSource = new CancellationTokenSource();
        /// <summary>
        /// The update time c t source
        /// </summary>
        private CancellationTokenSource updateTimeCTSource = new CancellationTokenSource();
        /// <summary>
        /// The taximeter thread states
        /// </summary>
        private ThreadStates taximeterThreadStates = new ThreadStates(new List<int>() { 1, 2 });
        /// <summary>
        /// The taximeter data provider
        /// </summary>
        private ITaximeterDataProvider myTaximeterDataProvider = null;
        /// <summary>
        /// The calculated distance
        /// </summary>
        private double calculatedDistance;
        /// <summary>
        /// The l factor correction factor
        /// </summary>
        private double lFactorCorrectionFactor = (double)0;
        /// <summary>
        /// The l factor track
        /// </summary>
        private UInt16 lFactorTrack = 0;
        /// <summary>
        /// The l factor roller
        /// </summary>
        private UInt16 lFactorRoller = 0;
        /// <summary>
        /// The corrected l factor
        /// </summary>
        private UInt16 correctedLFactor = 0;
        /// <summary>
        /// The real time update lock
        /// </summary>
        private ManualResetEvent realTimeUpdateLock = new ManualResetEvent(false);
        /// <summary>
        /// The number of tariffs
        /// </summary>
        private byte numberOfTariffs = 0;
        /// <summary>
        /// The current taximeter state
        /// </summary>
        private EnumTaximeterState currentTaximeterState = EnumTaximeterState.Unknown;
        /// <summary>
        /// The sw
        /// </summary>
        Stopwatch sw = new Stopwatch();
        /// <summary>
        /// The taximeter serial number
        /// </summary>
        private string taximeterSerialNumber = string.Empty;
        /// <summary>
        /// The vrn
        /// </summary>
        private string vrn = string.Empty;
        /// <summary>
        /// The distance1
        /// </summary>
        private double distance1 = 0;
        /// <summary>
        /// The distance2
        /// </summary>
        private double distance2 = 0;
        /// <summary>
        /// The distance3
        /// </summary>
        private double distance3 = 0;
        /// <summary>
        /// The distance4
        /// </summary>
        private double distance4 = 0;
        /// <summary>
        /// The distance5
        /// </summary>
        private double distance5 = 0;
        /// <summary>
        /// The distance6
        /// </summary>
        private double distance6 = 0;
        /// <summary>
        /// The error1
        /// </summary>
        private double error1 = 0;
        /// <summary>
        /// The error2
        /// </summary>
        private double error2 = 0;
        /// <summary>
        /// The error3
        /// </summary>
        private double error3 = 0;
        /// <summary>
        /// The error4
        /// </summary>
        private double error4 = 0;
        /// <summary>
        /// The error5
        /// </summary>
        private double error5 = 0;
        /// <summary>
        /// The error6
        /// </summary>
        private double error6 = 0;
        #endregion
        #region ========[PROPERTIES]========
        /// <summary>
        /// Gets or sets the distance1.
        /// </summary>
        /// <value>The distance1.</value>
        public double Distance1
        {
            get { return distance1; }
            set { distance1 = value; }
        }
        /// <summary>
        /// Gets or sets the distance2.
        /// </summary>
        /// <value>The distance2.</value>
        public double Distance2
        {
            get { return distance2; }
            set { distance2 = value; }
        }
        /// <summary>
        /// Gets or sets the distance3.
        /// </summary>
        /// <value>The distance3.</value>
        public double Distance3
        {
            get { return distance3; }
            set { distance3 = value; }
        }
        /// <summary>
        /// Gets or sets the distance4.
        /// </summary>
        /// <value>The distance4.</value>
        public double Distance4
        {
            get { return distance4; }
            set { distance4 = value; }
        }
        /// <summary>
        /// Gets or sets the distance5.
        /// </summary>
        /// <value>The distance5.</value>
        public double Distance5
        {
            get { return distance5; }
            set { distance5 = value; }
        }
        /// <summary>
        /// Gets or sets the distance6.
        /// </summary>
        /// <value>The distance6.</value>
        public double Distance6
        {
            get { return distance6; }
            set { distance6 = value; }
        }
        /// <summary>
        /// Gets or sets the error1.
        /// </summary>
        /// <value>The error1.</value>
        public double Error1
        {
            get { return error1; }
            set { error1 = value; }
        }
        /// <summary>
        /// Gets or sets the error2.
        /// </summary>
        /// <value>The error2.</value>
        public double Error2
        {
            get { return error2; }
            set { error2 = value; }
        }
        /// <summary>
        /// Gets or sets the error3.
        /// </summary>
        /// <value>The error3.</value>
        public double Error3
        {
            get { return error3; }
            set { error3 = value; }
        }
        /// <summary>
        /// Gets or sets the error4.
        /// </summary>
        /// <value>The error4.</value>
        public double Error4
        {
            get { return error4; }
            set { error4 = value; }
        }
        /// <summary>
        /// Gets or sets the error5.
        /// </summary>
        /// <value>The error5.</value>
        public double Error5
        {
            get { return error5; }
            set { error5 = value; }
        }
        /// <summary>
        /// Gets or sets the error6.
        /// </summary>
        /// <value>The error6.</value>
        public double Error6
        {
            get { return error6; }
            set { error6 = value; }
        }
        /// <summary>
        /// Checks if the unit has had a calibration applied to it.
        /// If not the unit should not be allowed to be in service.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance has unit been calibrated; otherwise, <c>false</c>.
        /// </value>
        public bool HasUnitBeenCalibrated
        {
            get
            {
                // Calibrated means the data provider returned any adjustment value; a null result
                // means uncalibrated regardless of the value itself.
                byte? I2AValue = myTaximeterDataProvider.GetCalibrationAdjustmentValue();
                int? calibrationValue = I2AValue.HasValue == true ? (int)I2AValue.Value : (int?)null;
                return calibrationValue.HasValue;
            }
        }
        #endregion
        #region ========[CONSTRUCTOR]========
        /// <summary>
        /// Initializes a new instance of the <see cref="TaximeterModel" /> class.
        /// </summary>
        /// <param name="taximeterDataProvider">The taximeter data provider.</param>
        /// <exception cref="System.ArgumentNullException">taximeterDataProvider</exception>
        [InjectionConstructor]
        public TaximeterModel(ITaximeterDataProvider taximeterDataProvider)
        {
            if (taximeterDataProvider == null)
            {
                throw new ArgumentNullException("taximeterDataProvider");
            }

            this.myTaximeterDataProvider = taximeterDataProvider;

            // The interface board port is taken at construction, so every pulse capture method
            // depends on this allocation.
            this.myInterfaceComms = CommsAllocationManager.RequestComPort(this);
            // The state is set to Startup here, separate from the ThreadStates object that drives
            // the speed thread.
            currentTaximeterState = EnumTaximeterState.Startup;

        }
        #endregion
        #region ========[PUBLIC]========
        /// <summary>
        /// Gets the description.
        /// </summary>
        /// <value>The description.</value>
        public string Description
        {
            get
            {
                return string.Format(WPResources.Taximeter);
            }
        }
        /// <summary>
        /// Gets the get rolling road k factor.
        /// </summary>
        /// <value>The get rolling road k factor.</value>
        public uint GetRollingRoadKFactor
        {
            // The stored K factor is cast to uint; the speed and L factor formulas divide by it.
            get { return (uint)myTaximeterDataProvider.CurrentRollingRoadDetails.CurrentRollingRoadKFactor; }
        }
        /// <summary>
        /// Gets the get automatic correction factor setting.
        /// </summary>
        /// <value>The get automatic correction factor setting.</value>
        public bool GetAutoCorrectionFactorSetting
        {
            get
            {
                // The setting is stored as text; it must parse as an integer, any non-zero value
                // meaning true, or Int32.Parse throws.
                bool autoCorrectionFactor = Convert.ToBoolean(Int32.Parse(myTaximeterDataProvider.CurrentWorkshopSettings.TyreCorrectionFactor));

                return autoCorrectionFactor;
            }

        }
        /// <summary>
        /// Gets or sets the l factor correction factor.
        /// </summary>
        /// <value>The l factor correction factor.</value>
        public double LFactorCorrectionFactor
        {
            get { return lFactorCorrectionFactor; }
            set { lFactorCorrectionFactor = value; }
        }

        /// <summary>
        /// Gets or sets the l factor track.
        /// </summary>
        /// <value>The l factor track.</value>
        public UInt16 LFactorTrack
        {
            get { return lFactorTrack; }
            set { lFactorTrack = value; }
        }

        /// <summary>
        /// Gets or sets the l factor roller.
        /// </summary>
        /// <value>The l factor roller.</value>
        public UInt16 LFactorRoller
        {
            get { return lFactorRoller; }
            set { lFactorRoller = value; }
        }

        /// <summary>
        /// Gets or sets the corrected l factor.
        /// </summary>
        /// <value>The corrected l factor.</value>
        public UInt16 CorrectedLFactor
        {
            get { return correctedLFactor; }
            set { correctedLFactor = value; }
        }
        /// <summary>
        /// Gets or sets the number of tariffs.
        /// </summary>
        /// <value>The number of tariffs.</value>
        public byte NumberOfTariffs
        {
            get { return this.numberOfTariffs; }
            set { this.numberOfTariffs = value; }
        }
        /// <summary>
        /// Gets or sets the state of the current taximeter.
        /// </summary>
        /// <value>The state of the current taximeter.</value>
        public EnumTaximeterState CurrentTaximeterState
        {
            get { return currentTaximeterState; }
            set { currentTaximeterState = value; }
        }
        /// <summary>
        /// Gets or sets the taximeter serial number.
        /// </summary>
        /// <value>The taximeter serial number.</value>
        public string TaximeterSerialNumber
        {
            get { return taximeterSerialNumber; }
            set { taximeterSerialNumber = value; }
        }
        /// <summary>
        /// Gets or sets the VRN.
        /// </summary>
        /// <value>The VRN.</value>
        public string Vrn
        {
            get { return vrn; }
            set { vrn = value; }
        }
        /// <summary>
        /// Starts the speed and l factor thread.
        /// </summary>
        public void StartSpeedAndLFactorThread()
        {
            Trace.WriteLine(this.GetType().Name + ": StartingSpeedAndLFactorThread");
            // The returned source replaces the field, so StopSpeedAndLFactorThread cancels the
            // most recently started thread only.
            calculateSpeedCTSource = ThreadManager.Instance.AddBackgroundThread(
                StartPulseCaptureAndCalculateSpeedAndLFactor, StopAllPulseCapture, taximeterThreadStates, speed_capture_thread_name);

        }
        /// <summary>
        /// Stops the speed and l factor thread.
        /// </summary>
        public void StopSpeedAndLFactorThread()
        {
            calculateSpeedCTSource.Cancel();
        }
        /// <summary>
        /// Starts the real time capture threads.
        /// </summary>
        public void StartRealTimeCaptureThreads()
        {
            // Both sources are replaced on each start, so StopRealTimeCaptureThreads cancels only
            // the latest pair.
            updateTimeCTSource = ThreadManager.Instance.AddBackgroundThread(
               UpdateTimeInRealTime, real_time_time_update_thread_name);

            // StopAllPulseCapture is the clean-up action passed to the thread manager for this
            // thread.
            calculateDistanceCTSource = ThreadManager.Instance.AddBackgroundThread(
               StartWheelPulseCaptureAndCalculateDistance, StopAllPulseCapture, taximeterThreadStates, real_time_distance_update_thread_name);
        }
        /// <summary>
        /// Stops the real time capture threads.
        /// </summary>
        public void StopRealTimeCaptureThreads()
        {
            updateTimeCTSource.Cancel();
            calculateDistanceCTSource.Cancel();
            realTimeUpdateLock.Set();
        }
        /// <summary>
        /// Pauses the real time updates.
        /// </summary>
        public void PauseRealTimeUpdates()
        {
            // Both real-time threads block at their next WaitOne until the event is set again.
            realTimeUpdateLock.Reset();
        }
        /// <summary>
        /// Restarts the real time updates.
        /// </summary>
        public void RestartRealTimeUpdates()
        {
            realTimeUpdateLock.Set();
        }
        /// <summary>
        /// IFs the board comms disposal.
        /// </summary>
        public void InterfaceCommsDisposal()
        {
            this.Dispose();
        }
        /// <summary>
        /// Resets the capture values.
        /// </summary>
        public void ResetCaptureValues()
        {
            // Restarts distance accumulation and the elapsed-time stopwatch together so both
            // readings share a starting point.
            calculatedDistance = 0;
            sw.Reset();
            sw.Start();
        }
        /// <summary>
        /// Increments the state of the thread.
        /// </summary>
        public void IncrementThreadState()
        {
            // Moves the speed thread from the Startup step to the Service step that measures the L
            // factor.
            taximeterThreadStates.MoveToNextStep();
        }
        #endregion
        #region ========[THREADS]========
        /// <summary>
        /// Starts the pulse capture and calculate speed.
        /// </summary>
        /// <param name="cancellationToken">The cancellation token.</param>
        /// <param name="cleanUpWorkAndThread">The clean up work and thread.</param>
        /// <exception cref="Common.XCut.SyleliaExceptions.SyleliaException"></exception>
        private void StartPulseCaptureAndCalculateSpeedAndLFactor(CancellationToken cancellationToken, Action cleanUpWorkAndThread, ThreadStates theState)
        {
            Trace.WriteLine(GetType().Name + ": Enter Thread");
            try
            {
                bool done = false;
                UInt16 speed = 0;
                UInt16 measuredLFactor = 0;

                // If thread cancelled exit
                if (cancellationToken.IsCancellationRequested)
                {
                    return;
                }

                // Roller and track (lFactor1) inputs are started together because the L factor
                // needs both counts.
                StartPulseCapture();

                while (!done)
                {
                    if (cancellationToken.IsCancellationRequested)
                    {
                        Trace.WriteLine(String.Format("[SYLELIA_RR][ThreadID = {0}][Speed Thread()] Cancellation Requested",
                            Thread.CurrentThread.ManagedThreadId));
                        return;
                    }

                    // The shared thread state picks the work: Startup keeps publishing speed until
                    // IncrementThreadState moves to Service, which runs a single L factor
                    // measurement and ends the loop.
                    switch ((EnumTaximeterState)theState.CurrentState)
                    {
                        case EnumTaximeterState.Startup:
                            // True consumes each capture message so every speed reading uses a new
                            // one.
                            speed = CalculateSpeed(true, GetRollingRoadKFactor, cancellationToken);

                            EA.Publish(new RollingRoadSpeedMessage(speed, false, false));
                            break;

                        case EnumTaximeterState.Service:
                            measuredLFactor = CalculateLFactorWithSpeedMessages(GetRollingRoadKFactor, cancellationToken);
                            if (measuredLFactor != 0)
                            {
                                LFactorRoller = measuredLFactor;
                            }
                            done = true;
                            break;

                        default:
                            // Any other state ends the thread through the exception handler below.
                            throw new SyleliaException("Taximeter Model in invalid state", EnumErrorCode.Unknown_Error, new SyleliaAppExtendedExceptionInfo());
                    }
                }

                // Capture is stopped before the result is published so the board is idle once the
                // L factor is announced.
                cleanUpWorkAndThread();

                // A cancelled or timed out measurement is not reported as a calculated L factor.
                if (!cancellationToken.IsCancellationRequested && measuredLFactor != 0)
                {
                    EA.Publish(new RollingRoadLFactorCalculatedMessage(LFactorRoller, true));
                }
            }
            catch (Exception ex)
            {
                // Exceptions are handed to ThreadManager with the source that owns this token
                // rather than rethrown on the background thread.
                ThreadManager.Instance.InvokeThreadException(CancellationTokenFactory.Instance.GetTokenSource(cancellationToken), this, ex);
            }
        }
        /// <summary>
        /// Starts the wheel pulse capture and calculate distance.
        /// </summary>
        /// <param name="cancellationToken">The cancellation token.</param>
        /// <param name="cleanUpWorkAndThread">The clean up work and thread.</param>
        private void StartWheelPulseCaptureAndCalculateDistance(CancellationToken cancellationToken, Action cleanUpWorkAndThread, ThreadStates theState)
        {
            try
            {
                bool done = true;
                double distance = 0;

                // If thread cancelled exit
                if (cancellationToken.IsCancellationRequested)
                {
                    return;
                }

                StartWheelPulseCapture();

                // Start Running
                realTimeUpdateLock.Set();

                // The flag is never cleared, so this loop ends only through cancellation or an
                // exception.
                while (done)
                {
                    if (cancellationToken.IsCancellationRequested)
                    {
                        return;
                    }
                    // Blocks while PauseRealTimeUpdates has reset the event;
                    // RestartRealTimeUpdates or the Set above lets it run.
                    realTimeUpdateLock.WaitOne();

                    distance = CalculateDistanceFromWheel(lFactorTrack, cancellationToken);

                    // Calculated Distance will be in millimeters - LFactor is in millimeters - Convert to KMs
                    distance /= 1000;

                    EA.Publish(new RollingRoadDistanceMessage(distance));
                }

            }
            catch (Exception ex)
            {
                ThreadManager.Instance.InvokeThreadException(CancellationTokenFactory.Instance.GetTokenSource(cancellationToken), this, ex);
            }
        }
        /// <summary>
        /// Updates the time in real time.
        /// </summary>
        /// <param name="cancellationToken">The cancellation token.</param>
        /// <param name="cleanUpWorkAndThread">The clean up work and thread.</param>
        private void UpdateTimeInRealTime(CancellationToken cancellationToken, Action cleanUpWorkAndThread, ThreadStates theState)
        {
            try
            {
                bool shouldUpdateTime = true;

                // Waits for the distance thread to open the event so the stopwatch does not start
                // before wheel capture does.
                realTimeUpdateLock.WaitOne();
                // ResetCaptureValues also restarts this stopwatch, so the published time counts
                // from the later of the two.
                sw.Start();

                while (shouldUpdateTime)
                {
                    if (cancellationToken.IsCancellationRequested)
                    {
                        // The stopwatch is stopped only on cancellation; an exception leaves it
                        // running.
                        sw.Stop();
                        return;
                    }

                    realTimeUpdateLock.WaitOne();
                    EA.Publish(new RollingRoadTimeMessage(sw.ElapsedMilliseconds));

                    // Publishes elapsed time about 20 times a second.
                    Thread.Sleep(50);
                }
            }
            catch (Exception ex)
            {
                ThreadManager.Instance.InvokeThreadException(CancellationTokenFactory.Instance.GetTokenSource(cancellationToken), this, ex);
            }
        }

        /// <summary>
        /// Calculates the speed.
        /// </summary>
        /// <param name="rollerK">The roller k.</param>
        /// <param name="token">The token.</param>
        /// <returns></returns>
        public ushort CalculateSpeed(bool consumeMessage, uint rollerK, CancellationToken token)
        {
            UInt32 totalCount = 0;
            UInt32 totalTime = 0;
            UInt64 prelimResult = 0;
            UInt16 calculatedSpeed = 0;
            Boolean timedOut = false;

            // get next pulse capture message
            Byte[] receivedData = WaitForPulseCaptureWithTimeout(consumeMessage, 3000, ref timedOut, token);

            // On timeout or cancellation the speed stays 0, so callers publish a zero speed rather
            // than skip the update.
            if (timedOut == false && !token.IsCancellationRequested)
            {
                // unpack pulse capture message
                PulseCaptureData pulseCaptureResult = new PulseCaptureData();

                // The message is unpacked twice with the same buffer; both fields come from the
                // same capture, so the count and time are consistent.
                totalCount = pulseCaptureResult.GetPulseData(receivedData).rollerFactor1Count;

                totalTime = pulseCaptureResult.GetPulseData(receivedData).updateTime;

                // Convert Capture time tics to Microseconds
                totalTime *= 2;
                totalTime /= 3;

                myInterfaceComms.Wait(5);

                // Speed = pulses per hour divided by pulses per unit distance: count * 1e6 us/s *
                // 3600 s/h / (time_us * K). With 500 pulses in 750000 us and K 1000 this gives
                // 500*3.6e9/(7.5e8) = 2400 before the final cast.
                prelimResult = ((UInt64)totalCount * 1000000 * 3600);
                // A zero update time or a zero K factor makes this divisor zero and throws
                // DivideByZeroException, which the calling thread hands to ThreadManager.
                prelimResult /= ((ulong)totalTime * (ulong)rollerK);
                // The cast keeps only the low 16 bits, so a result above 65535 wraps instead of
                // saturating.
                calculatedSpeed = (UInt16)prelimResult;

            }
            else
            {
                Trace.WriteLine(String.Format("[SYLELIA_RR][ThreadID = {0}][Calculated Speed()] Timed out or cancelled",
                   Thread.CurrentThread.ManagedThreadId, 3000));
            }

            return calculatedSpeed;
        }

        /// <summary>
        /// Calculates the l factor with speed messages.
        /// </summary>
        /// <param name="rollerK">The roller k.</param>
        /// <param name="token">The token.</param>
        /// <returns></returns>
        public ushort CalculateLFactorWithSpeedMessages(uint rollerK, CancellationToken token)
        {
            UInt32 totalRollerCount = 0;
            UInt32 totalTrackCount = 0;
            uint speed;

            UInt64 prelimResult = 0;
            UInt16 calculatedLFactor = 0;
            Boolean timedOut = false;
            Byte[] receivedData;
            PulseCaptureData pulseCaptureResult;

            // wait for track pick up - any count above 0
            do
            {
                // Passing false leaves the capture message unconsumed, so the
                // WaitForPulseCaptureWithTimeout call below reads and consumes the same message.
                speed = CalculateSpeed(false, GetRollingRoadKFactor, token);
                
                EA.Publish(new RollingRoadSpeedMessage((UInt16)speed, false, false));
            
                // get next pulse capture message
                receivedData = WaitForPulseCaptureWithTimeout(true, 3000, ref timedOut, token);

                if (!timedOut && !token.IsCancellationRequested)
                {
                    // unpack pulse capture message
                    pulseCaptureResult = new PulseCaptureData();

                    // get track count
                    totalTrackCount += pulseCaptureResult.GetPulseData(receivedData).lFactor1Count;
                }
                
            } while (totalTrackCount < 1 && !timedOut && !token.IsCancellationRequested);

            // Counting restarts here so partial pulses seen while waiting for pick-up are not
            // included in the measurement.
            totalTrackCount = 0;

            if (!timedOut && !token.IsCancellationRequested)
            {
                // Roller and track counts accumulate across messages until at least 5 track pulses
                // are seen; a 3000 ms gap between messages or cancellation ends the loop early.
                do
                {
                    speed = CalculateSpeed(false, GetRollingRoadKFactor, token);

                    EA.Publish(new RollingRoadSpeedMessage((UInt16)speed, false, false));
                    // get next pulse capture message
                    receivedData = WaitForPulseCaptureWithTimeout(true, 3000, ref timedOut, token);


                    if (!timedOut && !token.IsCancellationRequested)
                    {
                        // unpack pulse capture message
                        pulseCaptureResult = new PulseCaptureData();

                        // get track and roller counts
                        totalTrackCount += pulseCaptureResult.GetPulseData(receivedData).lFactor1Count;
                        totalRollerCount += pulseCaptureResult.GetPulseData(receivedData).rollerFactor1Count;

                    }

                } while (totalTrackCount < 5 && !timedOut && !token.IsCancellationRequested);

                if (!timedOut && !token.IsCancellationRequested)
                {
                    // L factor = roller pulses scaled to distance by the roller K factor, divided
                    // by track pulses. For 5000 roller pulses, K 1000 and 5 track pulses:
                    // 5000*1e6/1000/5 = 1000000, which the 16-bit cast below then truncates.
                    prelimResult = ((UInt64)totalRollerCount * 1000000);
                    prelimResult /= rollerK;
                    // The loop above only exits without timeout or cancellation once
                    // totalTrackCount is at least 5, so this division is never by zero on this
                    // path.
                    prelimResult /= totalTrackCount;

                    // The cast keeps only the low 16 bits of the result.
                    calculatedLFactor = (UInt16)prelimResult;
                }
                else
                {
                    Trace.WriteLine(String.Format("[SYLELIA_RR][ThreadID = {0}][Calculate L Factor()] Timed out or cancelled",
                        Thread.CurrentThread.ManagedThreadId, 3000));
                }
            }
            else
            {
                Trace.WriteLine(String.Format("[SYLELIA_RR][ThreadID = {0}][Calculate L Factor()] Timed out or cancelled",
                       Thread.CurrentThread.ManagedThreadId, 3000));
            }

            // Returns 0 when timed out or cancelled.
            return calculatedLFactor;
        }


        /// <summary>
        /// Calculates the correction factor.
        /// </summary>
        public void CalculateCorrectionFactor()
        {
            // Correction is the percentage difference of the track L factor from the roller L
            // factor, sign reversed. With track 1010 and roller 1000: -((10)*100/1000) = -1.0. The
            // subtraction is done in int, so a track value below the roller gives a positive
            // result. A roller value of 0 divides by zero in double arithmetic and gives infinity
            // or NaN rather than throwing.
            lFactorCorrectionFactor = -((lFactorTrack - lFactorRoller)* (double)100 / lFactorRoller);
        }

        /// <summary>
        /// Applies the correction factor.
        /// </summary>
        public void ApplyCorrectionFactor()
        {
            // Scales the roller L factor by (100 - correction)% in thousandths. With roller 1000
            // and correction -1.0: 1000*(1000+10) = 1010000, divided by 1000 below gives 1010.
            UInt64 prelimResult = (ulong)((double)lFactorRoller * (1000 - (lFactorCorrectionFactor *10)));

            // The cast keeps only the low 16 bits if the result exceeds 65535.
            correctedLFactor = (UInt16)(prelimResult / 1000);
        }

        /// <summary>
        /// Waits for pulse capture with timeout.
        /// </summary>
        /// <param name="consumeMessage">if set to <c>true</c> [consume message].</param>
        /// <param name="timeout">The timeout.</param>
        /// <param name="timedOut">if set to <c>true</c> [timed out].</param>
        /// <param name="token">The token.</param>
        /// <returns></returns>
        public Byte[] WaitForPulseCaptureWithTimeout(Boolean consumeMessage, UInt16 timeout, ref Boolean timedOut, CancellationToken token)
        {
            Stopwatch stopWatch = new Stopwatch();
            Byte[] receivedData;

            stopWatch.Start();

            // wait for Read data message or time out
            do
            {
                // Polls every 10 ms; the loop ends when a pulse capture message is flagged, the
                // timeout elapses or cancellation is requested.
                Thread.Sleep(10);

                Byte[] defaultData = new Byte[1];
                // On cancellation a one-byte buffer is returned instead of the board data; callers
                // check the token before unpacking it.
                receivedData = token.IsCancellationRequested == true ? defaultData :  myInterfaceComms.ReceivedData;
                
            }
            // The loop checks the message type after reading the data, so the returned buffer is
            // the one read in the same pass that saw the pulse capture type.
            while (myInterfaceComms.ReceivedMessageType != MessageTypes.PulseCaptureReadDataMessageType 
                    && stopWatch.ElapsedMilliseconds < timeout 
                    && !token.IsCancellationRequested);

            stopWatch.Stop();

            if (!token.IsCancellationRequested)
            {
                // if command timed out     

                if (stopWatch.ElapsedMilliseconds >= timeout)
                {
                    // timedOut is only ever set here and never cleared, so callers must initialise
                    // it to false.
                    timedOut = true;
                }
                else
                {
                    // If requested to consume the message then clear the receive message type to no message received
                    if (consumeMessage == true)
                    {
                        // Clearing the type makes the next wait block until a new capture message
                        // arrives; without it the same message would be read again.
                        myInterfaceComms.ReceivedMessageType = MessageTypes.NoMessageReceived;
                    }


                }
            }

            return receivedData;

        }

        /// <summary>
        /// Calculates the distance from wheel.
        /// </summary>
        /// <param name="lFactor">The l factor.</param>
        /// <param name="token">The token.</param>
        /// <returns></returns>
        public double CalculateDistanceFromWheel(UInt16 lFactor, CancellationToken token)
        {
            UInt32 totalWheelDistance = 0;
            Boolean timedOut = false;

            // get next pulse capture message
            Byte[] receivedData = WaitForPulseCaptureWithTimeout(true, 3000, ref timedOut, token);

            if (timedOut == false && !token.IsCancellationRequested)
            {
                // unpack pulse capture message
                PulseCaptureData pulseCaptureResult = new PulseCaptureData();

                totalWheelDistance += pulseCaptureResult.GetPulseData(receivedData).lFactor1Count;
            }

            // Distance accumulates across calls in calculatedDistance in the units of lFactor; on
            // timeout nothing is added and the previous total is returned. totalWheelDistance *
            // lFactor is computed in UInt32 and wraps for large products.
            calculatedDistance += (totalWheelDistance * lFactor);

            return calculatedDistance;
        }

        /// <summary>
        /// Starts the pulse capture.
        /// </summary>
        public void StartPulseCapture()
        {
            PulseCaptureSetup.PulseCaptureMessage thePulseCaptureMessage = new PulseCaptureSetup.PulseCaptureMessage();

            thePulseCaptureMessage.interval = 0;
            thePulseCaptureMessage.wFactorStart = PulseCaptureSetup.PulseCaptureStartTypes.Disable;
            thePulseCaptureMessage.wSource = PulseCaptureSetup.PulseCapturePulseSource.Input_0;
            thePulseCaptureMessage.wFactorOnPulse = (int)PulseCaptureSetup.PulseCaptureOnPulseTypes.PositiveEdge;
            thePulseCaptureMessage.wFactorNumber = (int)PulseCaptureSetup.PulseCaptureNumberPulses.Disable;
            thePulseCaptureMessage.wFactorBuzzer = 0x00;
            thePulseCaptureMessage.wFactorBuzzerDuration = (int)PulseCaptureSetup.PulseCaptureNumberPulses.Disable; ;

            thePulseCaptureMessage.rollerFactor1Start = PulseCaptureSetup.PulseCaptureStartTypes.Start;
            thePulseCaptureMessage.rollerDebounce = PulseCaptureSetup.PulseCaptureDebounce.Zero;
            thePulseCaptureMessage.rollerOnPulse = PulseCaptureSetup.PulseCaptureOnPulseTypes.PositiveEdge;
            thePulseCaptureMessage.rollerFactor1Number = (int)PulseCaptureSetup.PulseCaptureNumberPulses.Disable;
            thePulseCaptureMessage.rollerFactor1Duration = 0x00000000;
            thePulseCaptureMessage.rollerFactor2Start = PulseCaptureSetup.PulseCaptureStartTypes.Start;
            thePulseCaptureMessage.rollerFactor2Number = (int)PulseCaptureSetup.PulseCaptureNumberPulses.Disable;
            thePulseCaptureMessage.rollerFactor2Duration = 0x00000000;

            thePulseCaptureMessage.lFactor1Start = PulseCaptureSetup.PulseCaptureStartTypes.Start;
            // Track input lFactor1 counts continuously so each capture message carries the pulses
            // since the last one.
            thePulseCaptureMessage.lFactor1OnPulse = PulseCaptureSetup.PulseCaptureOnPulseTypes.Continuous;
            thePulseCaptureMessage.lFactor1Number = (int)PulseCaptureSetup.PulseCaptureNumberPulses.Disable;
            thePulseCaptureMessage.lFactor1Duration = 0x00000000;
            thePulseCaptureMessage.lFactor1Buzzer = 0x00;
            thePulseCaptureMessage.lFactor1BuzzerDuration = (int)PulseCaptureSetup.PulseCaptureNumberPulses.Disable;
            thePulseCaptureMessage.lFactor2Start = PulseCaptureSetup.PulseCaptureStartTypes.Disable;
            thePulseCaptureMessage.lFactor2OnPulse = PulseCaptureSetup.PulseCaptureOnPulseTypes.PositiveEdge;
            thePulseCaptureMessage.lFactor2Number = (int)PulseCaptureSetup.PulseCaptureNumberPulses.Disable;
            thePulseCaptureMessage.lFactor2Duration = 0x00000000;
            thePulseCaptureMessage.lFactor2Buzzer = 0x00;
            thePulseCaptureMessage.lFactor2BuzzerDuration = (int)PulseCaptureSetup.PulseCaptureNumberPulses.Disable;
            thePulseCaptureMessage.f8400Start = PulseCaptureSetup.PulseCaptureStartTypes.Disable;
            thePulseCaptureMessage.f8400OnPulse = PulseCaptureSetup.PulseCaptureOnPulseTypes.PositiveEdge;
            thePulseCaptureMessage.f8400Number = (int)PulseCaptureSetup.PulseCaptureNumberPulses.Disable;
            thePulseCaptureMessage.f8400Duration = 0x00000000;

            // The same message length is used for start, wheel start, stop wheel and stop all.
            myInterfaceComms.SendMessage(MessageTypes.SendDataMessageType, PULSE_CAPTURE_MESSAGE_LENGTH, thePulseCaptureMessage);
            myInterfaceComms.WaitForResponse(MessageTypes.SendDataMessageType, timeOut: 1000, waitDesc: null, removeLock: false);
        }

        /// <summary>
        /// Starts the wheel pulse capture.
        /// </summary>
        public void StartWheelPulseCapture()
        {
            PulseCaptureSetup.PulseCaptureMessage thePulseCaptureMessage = new PulseCaptureSetup.PulseCaptureMessage();

            thePulseCaptureMessage.interval = 0;
            thePulseCaptureMessage.wFactorStart = PulseCaptureSetup.PulseCaptureStartTypes.Disable;
            thePulseCaptureMessage.wSource = PulseCaptureSetup.PulseCapturePulseSource.Input_0;
            thePulseCaptureMessage.wFactorOnPulse = (int)PulseCaptureSetup.PulseCaptureOnPulseTypes.PositiveEdge;
            thePulseCaptureMessage.wFactorNumber = (int)PulseCaptureSetup.PulseCaptureNumberPulses.Disable;
            thePulseCaptureMessage.wFactorDuration = 0x00000000;
            thePulseCaptureMessage.wFactorBuzzer = 0x00;
            thePulseCaptureMessage.wFactorBuzzerDuration = (int)PulseCaptureSetup.PulseCaptureNumberPulses.Disable; ;

            thePulseCaptureMessage.rollerFactor1Start = PulseCaptureSetup.PulseCaptureStartTypes.Disable;
            thePulseCaptureMessage.rollerDebounce = PulseCaptureSetup.PulseCaptureDebounce.Zero;
            thePulseCaptureMessage.rollerOnPulse = PulseCaptureSetup.PulseCaptureOnPulseTypes.PositiveEdge;
            thePulseCaptureMessage.rollerFactor1Number = (int)PulseCaptureSetup.PulseCaptureNumberPulses.Disable;
            thePulseCaptureMessage.rollerFactor1Duration = 0x00000000;
            thePulseCaptureMessage.rollerFactor2Start = PulseCaptureSetup.PulseCaptureStartTypes.Disable;
            thePulseCaptureMessage.rollerFactor2Number = (int)PulseCaptureSetup.PulseCaptureNumberPulses.Disable;
            thePulseCaptureMessage.rollerFactor2Duration = 0x00000000;

            thePulseCaptureMessage.lFactor1Start = PulseCaptureSetup.PulseCaptureStartTypes.Start;
            thePulseCaptureMessage.lFactor1OnPulse = PulseCaptureSetup.PulseCaptureOnPulseTypes.Continuous;
            thePulseCaptureMessage.lFactor1Number = (int)PulseCaptureSetup.PulseCaptureNumberPulses.Disable;
            thePulseCaptureMessage.lFactor1Duration = 0x00000000;
            thePulseCaptureMessage.lFactor1Buzzer = 0x00;
            thePulseCaptureMessage.lFactor1BuzzerDuration = (int)PulseCaptureSetup.PulseCaptureNumberPulses.Disable;
            // Wheel capture enables both track inputs and disables the roller inputs; only
            // lFactor1 is read for distance.
            thePulseCaptureMessage.lFactor2Start = PulseCaptureSetup.PulseCaptureStartTypes.Start;
            thePulseCaptureMessage.lFactor2OnPulse = PulseCaptureSetup.PulseCaptureOnPulseTypes.Continuous;
            thePulseCaptureMessage.lFactor2Number = (int)PulseCaptureSetup.PulseCaptureNumberPulses.Disable;
            thePulseCaptureMessage.lFactor2Duration = 0x00000000;
            thePulseCaptureMessage.lFactor2Buzzer = 0x00;
            thePulseCaptureMessage.lFactor2BuzzerDuration = (int)PulseCaptureSetup.PulseCaptureNumberPulses.Disable;
            thePulseCaptureMessage.f8400Start = PulseCaptureSetup.PulseCaptureStartTypes.Disable;
            thePulseCaptureMessage.f8400OnPulse = PulseCaptureSetup.PulseCaptureOnPulseTypes.PositiveEdge;
            thePulseCaptureMessage.f8400Number = (int)PulseCaptureSetup.PulseCaptureNumberPulses.Disable;
            thePulseCaptureMessage.f8400Duration = 0x00000000;

            myInterfaceComms.SendMessage(MessageTypes.SendDataMessageType, PULSE_CAPTURE_MESSAGE_LENGTH, thePulseCaptureMessage);
            // This start waits for the invalid command reply type with a 1002 ms period, unlike
            // StartPulseCapture.
            myInterfaceComms.WaitForResponse(MessageTypes.InvalidCommandReplyMessageType, timeOut: 1002, waitDesc: null, removeLock: false);

        }
        /// <summary>
        /// Stops the wheel pulse capture.
        /// </summary>
        public void StopWheelPulseCapture()
        {
            PulseCaptureSetup.PulseCaptureMessage thePulseCaptureMessage = new PulseCaptureSetup.PulseCaptureMessage();

            // Only the stop-wheel message sets a non-zero interval.
            thePulseCaptureMessage.interval = 500;
            thePulseCaptureMessage.wFactorStart = PulseCaptureSetup.PulseCaptureStartTypes.Disable;
            thePulseCaptureMessage.wSource = PulseCaptureSetup.PulseCapturePulseSource.Input_0;
            thePulseCaptureMessage.wFactorOnPulse = (int)PulseCaptureSetup.PulseCaptureOnPulseTypes.PositiveEdge;
            thePulseCaptureMessage.wFactorNumber = (int)PulseCaptureSetup.PulseCaptureNumberPulses.Disable;
            thePulseCaptureMessage.wFactorDuration = 0x00000000;
            thePulseCaptureMessage.wFactorBuzzer = 0x00;
            thePulseCaptureMessage.wFactorBuzzerDuration = (int)PulseCaptureSetup.PulseCaptureNumberPulses.Disable; ;

            thePulseCaptureMessage.rollerFactor1Start = PulseCaptureSetup.PulseCaptureStartTypes.Disable;
            thePulseCaptureMessage.rollerDebounce = PulseCaptureSetup.PulseCaptureDebounce.Zero;
            thePulseCaptureMessage.rollerOnPulse = PulseCaptureSetup.PulseCaptureOnPulseTypes.PositiveEdge;
            thePulseCaptureMessage.rollerFactor1Number = (int)PulseCaptureSetup.PulseCaptureNumberPulses.Disable;
            thePulseCaptureMessage.rollerFactor1Duration = 0x00000000;
            thePulseCaptureMessage.rollerFactor2Start = PulseCaptureSetup.PulseCaptureStartTypes.Disable;
            thePulseCaptureMessage.rollerFactor2Number = (int)PulseCaptureSetup.PulseCaptureNumberPulses.Disable;
            thePulseCaptureMessage.rollerFactor2Duration = 0x00000000;

            thePulseCaptureMessage.lFactor1Start = PulseCaptureSetup.PulseCaptureStartTypes.Stop;
            thePulseCaptureMessage.lFactor1OnPulse = PulseCaptureSetup.PulseCaptureOnPulseTypes.PositiveEdge;
            thePulseCaptureMessage.lFactor1Number = (int)PulseCaptureSetup.PulseCaptureNumberPulses.Disable;
            thePulseCaptureMessage.lFactor1Duration = 0x00000000;
            thePulseCaptureMessage.lFactor1Buzzer = 0x00;
            thePulseCaptureMessage.lFactor1BuzzerDuration = (int)PulseCaptureSetup.PulseCaptureNumberPulses.Disable;
            thePulseCaptureMessage.lFactor2Start = PulseCaptureSetup.PulseCaptureStartTypes.Stop;
            thePulseCaptureMessage.lFactor2OnPulse = PulseCaptureSetup.PulseCaptureOnPulseTypes.PositiveEdge;
            thePulseCaptureMessage.lFactor2Number = (int)PulseCaptureSetup.PulseCaptureNumberPulses.Disable;
            thePulseCaptureMessage.lFactor2Duration = 0x00000000;
            thePulseCaptureMessage.lFactor2Buzzer = 0x00;
            thePulseCaptureMessage.lFactor2BuzzerDuration = (int)PulseCaptureSetup.PulseCaptureNumberPulses.Disable;
            thePulseCaptureMessage.f8400Start = PulseCaptureSetup.PulseCaptureStartTypes.Disable;
            thePulseCaptureMessage.f8400OnPulse = PulseCaptureSetup.PulseCaptureOnPulseTypes.PositiveEdge;
            thePulseCaptureMessage.f8400Number = (int)PulseCaptureSetup.PulseCaptureNumberPulses.Disable;
            thePulseCaptureMessage.f8400Duration = 0x00000000;

            myInterfaceComms.SendMessage(MessageTypes.SendDataMessageType, PULSE_CAPTURE_MESSAGE_LENGTH, thePulseCaptureMessage);
            myInterfaceComms.WaitForResponse(MessageTypes.SendDataMessageType, timeOut: 2000, waitDesc: null, removeLock: false);

        }
        /// <summary>
        /// Stops all pulse capture.
        /// </summary>
        private void StopAllPulseCapture()
        {
            PulseCaptureSetup.PulseCaptureMessage thePulseCaptureMessage = new PulseCaptureSetup.PulseCaptureMessage();

            thePulseCaptureMessage.interval = 0;
            // Every start field is set to Stop so all inputs halt, whichever capture was started.
            thePulseCaptureMessage.wFactorStart = PulseCaptureSetup.PulseCaptureStartTypes.Stop;
            thePulseCaptureMessage.wSource = PulseCaptureSetup.PulseCapturePulseSource.Input_0;
            thePulseCaptureMessage.wFactorOnPulse = (int)PulseCaptureSetup.PulseCaptureOnPulseTypes.PositiveEdge;
            thePulseCaptureMessage.wFactorNumber = (int)PulseCaptureSetup.PulseCaptureNumberPulses.Disable;
            thePulseCaptureMessage.wFactorDuration = 0x00000000;
            thePulseCaptureMessage.wFactorBuzzer = 0x00;
            thePulseCaptureMessage.wFactorBuzzerDuration = (int)PulseCaptureSetup.PulseCaptureNumberPulses.Disable; ;

            thePulseCaptureMessage.rollerFactor1Start = PulseCaptureSetup.PulseCaptureStartTypes.Stop;
            thePulseCaptureMessage.rollerDebounce = PulseCaptureSetup.PulseCaptureDebounce.Zero;
            thePulseCaptureMessage.rollerOnPulse = PulseCaptureSetup.PulseCaptureOnPulseTypes.PositiveEdge;
            thePulseCaptureMessage.rollerFactor1Number = (int)PulseCaptureSetup.PulseCaptureNumberPulses.Disable;
            thePulseCaptureMessage.rollerFactor1Duration = 0x00000000;
            thePulseCaptureMessage.rollerFactor2Start = PulseCaptureSetup.PulseCaptureStartTypes.Stop;
            thePulseCaptureMessage.rollerFactor2Number = (int)PulseCaptureSetup.PulseCaptureNumberPulses.Disable;
            thePulseCaptureMessage.rollerFactor2Duration = 0x00000000;

            thePulseCaptureMessage.lFactor1Start = PulseCaptureSetup.PulseCaptureStartTypes.Stop;
            thePulseCaptureMessage.lFactor1OnPulse = PulseCaptureSetup.PulseCaptureOnPulseTypes.PositiveEdge;
            thePulseCaptureMessage.lFactor1Number = (int)PulseCaptureSetup.PulseCaptureNumberPulses.Disable;
            thePulseCaptureMessage.lFactor1Duration = 0x00000000;
            thePulseCaptureMessage.lFactor1Buzzer = 0x00;
            thePulseCaptureMessage.lFactor1BuzzerDuration = (int)PulseCaptureSetup.PulseCaptureNumberPulses.Disable;
            thePulseCaptureMessage.lFactor2Start = PulseCaptureSetup.PulseCaptureStartTypes.Stop;
            thePulseCaptureMessage.lFactor2OnPulse = PulseCaptureSetup.PulseCaptureOnPulseTypes.PositiveEdge;
            thePulseCaptureMessage.lFactor2Number = (int)PulseCaptureSetup.PulseCaptureNumberPulses.Disable;
            thePulseCaptureMessage.lFactor2Duration = 0x00000000;
            thePulseCaptureMessage.lFactor2Buzzer = 0x00;
            thePulseCaptureMessage.lFactor2BuzzerDuration = (int)PulseCaptureSetup.PulseCaptureNumberPulses.Disable;
            thePulseCaptureMessage.f8400Start = PulseCaptureSetup.PulseCaptureStartTypes.Stop;
            thePulseCaptureMessage.f8400OnPulse = PulseCaptureSetup.PulseCaptureOnPulseTypes.PositiveEdge;
            thePulseCaptureMessage.f8400Number = (int)PulseCaptureSetup.PulseCaptureNumberPulses.Disable;
            thePulseCaptureMessage.f8400Duration = 0x00000000;

            myInterfaceComms.SendMessage(MessageTypes.SendDataMessageType, PULSE_CAPTURE_MESSAGE_LENGTH, thePulseCaptureMessage);
            // Waits up to 1000 ms for the invalid command reply type after sending the stop.
            myInterfaceComms.WaitForResponse(MessageTypes.InvalidCommandReplyMessageType, timeOut: 1000, waitDesc: null, removeLock: false);

        }
        #endregion
        #region ========[DISPOSAL]========
        /// <summary>
        /// Dispose
        /// </summary>
        protected override void DisposeOfManagedObjects()
        {
            base.DisposeOfManagedObjects();
        }

        /// <summary>
        /// Dispose of unmanaged objects
        /// </summary>
        protected override void DisposeOfUnmanagedObjects()
        {
            base.DisposeOfUnmanagedObjects();
        }
        #endregion
    }
}
