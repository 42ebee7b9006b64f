/*
 * Runs a background K factor test that has the interface board generate a fixed pulse train and
 * reports the ratio of sent to received pulses as a W factor. The sent pulses are counted as
 * wFactor totals and the received ones as flexi totals. The public StartKFactorTest hands the
 * worker and a cleanup action to the thread manager. The worker starts pulse capture, then pulse
 * generation, then reads capture messages; after a settling period it takes a baseline, and it
 * stops once enough further received pulses arrive or pulses stop coming. Results go out through
 * TestCompleted, and failures, including no-pulse timeouts, go to the thread manager's exception
 * handler.
 */
using System;
using System.Threading;
using Fenmerex.WP.Common.Helpers.CaliburnMicroExtensions;
using Fenmerex.WP.Common.Services.Contracts.KLine.Messaging;
using Fenmerex.WP.Common.Services.Libraries.IFBoardComms;
using Fenmerex.WP.Common.Services.Libraries.KLine.Messaging;
using Fenmerex.WP.Common.Services.Libraries.PulseCapture;
using Fenmerex.WP.Common.XCut.ThreadManager;
using Fenmerex.WP.Common.XCut.SyleliaExceptions;
using Fenmerex.WP.Common.XCut.Enum;
using Fenmerex.WP.Common.XCut.EventArgs;
using Fenmerex.WP.Common.XCut.ThreadingExtensions;
using Fenmerex.WP.Applications.Programmer.Libraries.BL.Models.Messages;
using Fenmerex.WP.Applications.Programmer.BL.Interfaces.Models;
using Fenmerex.WP.Applications.Programmer.BL.Interfaces.Models.Messages;
using Fenmerex.WP.Applications.Programmer.Libraries.DA.Interfaces.DataProviders;

namespace Fenmerex.WP.Applications.Programmer.Libraries.BL.Models
{
	public class KFactorModelCommsHelper : ModelCommsHelperBase, IKFactorModelCommsHelper
	{
		private const ushort pulse_capture_interval = 250;
        private const int pulse_capture_intervals_timeout = 14; // 14 * 250 = 3.5 seconds
		/// <summary>
		/// Instance field, raised to 300/400/600 by a test and reset to 200 at the start of each
		/// test.
		/// </summary>
		private int _requiredPulseCount = 200;

        private const string start_rpm_sensor_test_thread_name = "StartRpmSensorTest";

		public KFactorModelCommsHelper(IKLineMessageRoutines klineMessageRoutines,
			ITachoDataProvider tachoDataProvider,
			IKLineFingerprint fingerprint)
			: base(klineMessageRoutines, tachoDataProvider, fingerprint) 
		{ }

		
		#region Test Completed Event
		private void OnTestCompleted(PulseCountEventArgs e)
		{
			if (TestCompleted != null)
			{
				TestCompleted(this, e);
			}
		}
		/// <summary>
		/// Raised only from the worker, and only with a success flag of true.
		/// </summary>
		public event EventHandler<PulseCountEventArgs> TestCompleted;
		
		#endregion

		public void StartKFactorTest(ThreadStates theStates)
		{
			// The cleanup action reaches the worker as cleanUpWorkAndThread, which calls it before
			// reporting a result or error.
			ThreadManager.Instance.AddBackgroundThread(
                StartKFactorTest,
                CleanUpPulseCaptureGenerateAndIB,
                theStates,
                start_rpm_sensor_test_thread_name);
		}

		private void StartKFactorTest(CancellationToken cancellationToken, Action cleanUpWorkAndThread, ThreadStates theStates)
		{
			int kFactorErrorStartCount = 0;
			int wFactorErrorStartCount = 0;
			int flexiTotalCount = 0;
			int wFactorTotalCount = 0;
			int numberOfTimesCallbackMessageWasNotReceived = 0;
            int flexiFinalCount = 0;
            bool loopFirstTimeResult = true;

			UInt32 kFactorPulseTimeDiff;
			UInt32 theflexiPulseTime = 0;
			UInt32 thewFactorPulseTime = 0;
			UInt32 theflexiPulseTimeDiff = 0;
			UInt32 thewFactorPulseTimeDiff = 0;
			UInt32 thewFactorTotalTime = 0;

			double theFeedbackFraction = 0.0;
			double thewFactorFraction = 0.0;
			double thewFactor = 0.0;
			// Reset here so a target raised by an earlier run does not carry into this one.
			_requiredPulseCount = 200;


			if (cancellationToken.IsCancellationRequested)
				return;

			try
			{
				// Starts from the all-stop message, sets the capture interval to 250 and marks
				// both capture channels as starting.
				PulseCaptureSetup.PulseCaptureMessage pulseMessage = CreatePulseCaptureMessageAllStop();
				pulseMessage.interval = pulse_capture_interval;
				pulseMessage.f8400Start = PulseCaptureSetup.PulseCaptureStartTypes.pulse_capture_starting;
				pulseMessage.wFactorStart = PulseCaptureSetup.PulseCaptureStartTypes.pulse_capture_starting;

			    UInt16 pulse_amount = 7964;
                byte pulse_width = 66;      // ~167us of On then Off

			    // Construct pulse generation message
        	    ushort pulseCount;
                byte pulseOnTime;

                pulseCount = pulse_amount; // Number of pulses to generate
                pulseOnTime = pulse_width;       // (Pulse Width (66) / 6.6us) * 2 = ~ 167uS  HW bug doubles OnTime writing and reading

                // With 7964 pulses (0x1F1C) the packet is 1, 0x1F, 0x1C, 66: channel, count high
                // byte, count low byte, on time.
                Byte[] falsePulseData = new Byte[]
                {
                    1,                                      // Sensor 1 = 8400 PWM Out (Backlight pin)
                    (Byte)((pulseCount & 0xFF00) >> 8),     // Byte 1 of Pulse Count Generation
                    (Byte)(pulseCount & 0x00FF),            // Byte 2 of Pulse Count Generation
                    pulseOnTime                             // Pulse On time (Pulse Width)
                };

				// Send pulse capture message to start pulse capture. Does not kick off pulse generation at this stage.
				MyInterfaceComms.SendMessage(MessageTypes.PULSE_DATA_CAPTURE, PulseCaptureMessageLength, pulseMessage);

                // Send pulse generation message
                MyInterfaceComms.Wait(50);
                // Sent after the capture message, so capture has been started before generation is
                // requested.
                MyInterfaceComms.SendMessage(MessageTypes.IF_PULSE_GENERATION, falsePulseData.Length, falsePulseData);

                // Wait for the PulseGeneration Reponse Ack message
                bool responseResult = MyInterfaceComms.WaitForResponse(MessageTypes.IF_PULSE_GENERATION_ACK, 5000,"Waiting for PulseGeneration Ack", false);
                // The measuring loop runs only when the acknowledgement wait returns false; a true
                // result takes the else branch, which cleans up and throws the no-pulses error.
                if (!responseResult)
				{
					while (loopFirstTimeResult)
					{
						if (cancellationToken.IsCancellationRequested)
						{
							return;
						}
						ResponseMessageType response = MyInterfaceComms.ResponseMessage;
						// Polls until a capture message arrives; other message types are passed
						// over.
						while (response.ReceivedMessageType != MessageTypes.PULSE_DATA_CAPTURE)
						{
							if (cancellationToken.IsCancellationRequested)
							{
								cleanUpWorkAndThread();
								return;
							}
							response = MyInterfaceComms.ResponseMessage;
						}
						IPulseCaptureData pulseData = MyInterfaceComms.GetPulseCaptureData();

                        PulseCaptureData.CapturedPulseData theCapturedPulseData = pulseData.GetPulseData(response.ReceivedData);

                        MyInterfaceComms.ReceivedMessageType = MessageTypes.NONE;

						// kFactorErrorStartCount counts capture messages read.
						// numberOfTimesCallbackMessageWasNotReceived counts them too, but is reset
						// below whenever a capture holds pulses.
						kFactorErrorStartCount++;
						numberOfTimesCallbackMessageWasNotReceived++;

						if (cancellationToken.IsCancellationRequested)
						{
							cleanUpWorkAndThread();
							return;
						}

						//deal here with the data first time time around
						if (kFactorErrorStartCount == pulse_capture_intervals_timeout)
						{
							// Baseline at the 14th capture: wFactorErrorStartCount takes the
							// received flexi total and flexiTotalCount the sent wFactor total, and
							// the final counts are measured from these.
							wFactorErrorStartCount = (int) theCapturedPulseData.flexiTotalCount;
							flexiTotalCount = (int) theCapturedPulseData.wFactorTotalCount;


							thewFactorPulseTimeDiff = (theCapturedPulseData.wFactorNewPulseTime - theCapturedPulseData.wFactorOldPulseTime);

							theflexiPulseTimeDiff = (theCapturedPulseData.flexiNewPulseTime -
							                         theCapturedPulseData.flexiOldPulseTime);
							theflexiPulseTime = (theCapturedPulseData.flexiNewPulseTime);
							thewFactorPulseTime = (theCapturedPulseData.wFactorNewPulseTime);
							thewFactorTotalTime = theCapturedPulseData.totalTime;

							// Each fraction is minus the share of a pulse period that elapsed
							// between the last pulse and the capture time, e.g. 30 units since the
							// last pulse with a 100-unit period gives -0.3. The end fraction is
							// added later, so counts include partial pulses at both ends.
							theFeedbackFraction = ((double) (thewFactorTotalTime - theflexiPulseTime)/theflexiPulseTimeDiff)*
							                      -1.0;

							System.Diagnostics.Trace.WriteLine("feedback Fraction: " + theFeedbackFraction);

							thewFactorFraction = ((double) (thewFactorTotalTime - thewFactorPulseTime)/
							                      thewFactorPulseTimeDiff)*-1.0;

							System.Diagnostics.Trace.WriteLine("wPulse Fraction: " + thewFactorFraction);
	
							//figure out the number of pulses needed
							if (theCapturedPulseData.flexiCount >= 9)
							{
								_requiredPulseCount = 600;
							}
							else if ((theCapturedPulseData.flexiCount >= 5) && (theCapturedPulseData.flexiCount < 9))
							{
								_requiredPulseCount = 400;
							}
							else if ((theCapturedPulseData.flexiCount >= 3) && (theCapturedPulseData.flexiCount < 5))
							{
								_requiredPulseCount = 300;
							}				
						}


						int PulseCount = (int) theCapturedPulseData.flexiCount;
						flexiFinalCount = (int) theCapturedPulseData.flexiTotalCount;
						wFactorTotalCount = (int) theCapturedPulseData.wFactorTotalCount;
						//Test for termination of loop
						if (kFactorErrorStartCount >= pulse_capture_intervals_timeout && flexiFinalCount >= (_requiredPulseCount + wFactorErrorStartCount))
						{
							loopFirstTimeResult = false;
							// have done enough pulses so stop now

							thewFactorPulseTimeDiff = (theCapturedPulseData.wFactorNewPulseTime -
							                           theCapturedPulseData.wFactorOldPulseTime);
							theflexiPulseTimeDiff = (theCapturedPulseData.flexiNewPulseTime -
							                         theCapturedPulseData.flexiOldPulseTime);
							theflexiPulseTime = (theCapturedPulseData.flexiNewPulseTime);
							thewFactorPulseTime = (theCapturedPulseData.wFactorNewPulseTime);
							kFactorPulseTimeDiff = theCapturedPulseData.totalTime;

							theFeedbackFraction += ((double) (kFactorPulseTimeDiff - theflexiPulseTime)/theflexiPulseTimeDiff);
							System.Diagnostics.Trace.WriteLine("********** Fraction: " + theFeedbackFraction);

							thewFactorFraction += ((double) (kFactorPulseTimeDiff - thewFactorPulseTime)/
							                       thewFactorPulseTimeDiff);
							System.Diagnostics.Trace.WriteLine("wPulse Fraction: " + thewFactorFraction);
						}
						// A capture with pulses resets the no-pulse counter; more than 14 captures
						// in a row without pulses end the loop.
						if (PulseCount > 0)
						{
							numberOfTimesCallbackMessageWasNotReceived = 0;
						}
						// if the special timeout counter is exceeded then stop
						if (numberOfTimesCallbackMessageWasNotReceived > pulse_capture_intervals_timeout)
						{
							loopFirstTimeResult = false; //terminate loop

						}
					}

					cleanUpWorkAndThread();
					// If the loop stopped on the no-pulse timeout, a no-pulses error is reported.
					if (flexiFinalCount >= (_requiredPulseCount + wFactorErrorStartCount))
					{ 
                        // Worked case: sent 4000.2 against received 500.1 gives a W factor of
                        // about 7998.8, truncated to 7998 when reported.
                        double sentPulseCount = wFactorTotalCount - flexiTotalCount + thewFactorFraction;
                        double recPulseCount = flexiFinalCount - wFactorErrorStartCount + theFeedbackFraction;

						System.Diagnostics.Trace.WriteLine("theSentPulseCount              : " + sentPulseCount);
						System.Diagnostics.Trace.WriteLine("theTotalSentPulseCount         : " + wFactorTotalCount);
						System.Diagnostics.Trace.WriteLine("theInitialSentPulseCount       : " + flexiTotalCount);
						System.Diagnostics.Trace.WriteLine("theReceivedPulseCount          : " + recPulseCount);
						System.Diagnostics.Trace.WriteLine("theTotalReceivedPulseCount     : " + flexiFinalCount);
						System.Diagnostics.Trace.WriteLine("theInitialReceivedPulseCount   : " + wFactorErrorStartCount);

						thewFactor = ((sentPulseCount/recPulseCount)*1000);
                        

						System.Diagnostics.Trace.WriteLine("wFactor    : " + thewFactor);

						OnTestCompleted(new PulseCountEventArgs((int)thewFactor, true));
					}
					else
					{
						var info = new SyleliaAppExtendedExceptionInfo();
						throw new SyleliaCommunicationException("Timed out waiting for pulses", EnumErrorCode.SYLELIA_ERROR_NO_PULSES_GENERATED, info);
					}
				}
				else
				{
					cleanUpWorkAndThread();
					var info = new SyleliaAppExtendedExceptionInfo();
					throw new SyleliaCommunicationException("Timed out waiting for pulses", EnumErrorCode.SYLELIA_ERROR_NO_PULSES_GENERATED, info);
				}
			}
			catch (Exception exc)
			{
				// Any exception, including the no-pulses errors thrown above, goes to the thread
				// manager together with the token source for this cancellation token.
				var token = CancellationTokenFactory.Instance.GetTokenSource(cancellationToken);
				ThreadManager.Instance.InvokeThreadException(token, this, exc);
			}
		}
		
		protected override void DisposeOfManagedObjects()
		{
			base.DisposeOfManagedObjects();
		}

		protected override void DisposeOfUnmanagedObjects()
		{
			base.DisposeOfUnmanagedObjects();
		}
	}
}
