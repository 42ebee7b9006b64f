/*
 * Drives the interface board during a fixed-distance test: switches the photocell between idle and
 * fixed-distance modes, and runs a background thread that sets up pulse capture and watches for
 * two measurement points. The worker walks a ThreadStates machine shared with its caller; it
 * advances the state itself after the first point and expects the second state to follow. Incoming
 * data is detected by polling the board's ReceivedMessageType, which the worker resets to
 * Undefined after each read. Each point raises an event carrying the W pulse width and the
 * sensor-to-W gap.
 */
using System;
using System.Linq;
using System.Threading;
using PCSetup = Fenmerex.WP.Common.Services.Libraries.PulseCapture.PulseCaptureSetup;
using Fenmerex.WP.Applications.Programmer.Libraries.DA.Interfaces.DataModels;
using IFBComms = Fenmerex.WP.Common.Services.Libraries.IFBoardComms;
using KlineHeader = Fenmerex.WP.Common.Services.Libraries.KLine.KlineHeader;
using Fenmerex.WP.Common.XCut;
using Fenmerex.WP.Common.XCut.Enum;
using Fenmerex.WP.Applications.Programmer.Libraries.DA.Interfaces.DataProviders;
using Fenmerex.WP.Applications.Programmer.BL.Interfaces.Models.Enum;
using Fenmerex.WP.Applications.Programmer.BL.Interfaces.Models;
using Fenmerex.WP.Common.Services.Contracts.KLine.Messaging;
using Fenmerex.WP.Common.Services.Libraries.KLine.Messaging;
using Fenmerex.WP.Common.XCut.ThreadManager;
using Fenmerex.WP.Common.XCut.SyleliaExceptions;
using Fenmerex.WP.Common.XCut.EventArgs;
using Fenmerex.WP.Common.XCut.ThreadingExtensions;
using Fenmerex.WP.Common.Services.Libraries.PulseCapture;
using Fenmerex.WP.Common.Services.Libraries.IFBoardComms;

namespace Fenmerex.WP.Applications.Programmer.Libraries.BL.Models
{
	public class FixedDistance2ModelCommsHelper : ModelCommsHelperBase, IFixedDistance2ModelCommsHelper
	{
		#region Private Fields

		/// <summary>
		/// Name under which the capture thread is registered with ThreadManager.
		/// </summary>
		private const string start_w_pulse_capture_thread_name = "StartWPulseCapture";
		private ITachoDataProvider myTachoProvider;

		#endregion

		#region Constructors

		public FixedDistance2ModelCommsHelper(
			IKLineMessageRoutines klineMessageRoutines, 
			ITachoDataProvider tachoDataProvider,
			Fenmerex.WP.Common.Services.Contracts.KLine.Messaging.IKLineFingerprint fingerprint
		)
			: base(klineMessageRoutines, tachoDataProvider, fingerprint)
		{
			// Checked after the base constructor runs, so the base also receives a null provider
			// before this throws.
			if (tachoDataProvider == null)
			{
				throw new ArgumentNullException("tachoDataProvider");
			}

			myTachoProvider = tachoDataProvider;
		}

		#endregion

		#region Events

		public event EventHandler<SensorPulseEventArgs> Point1SensorPulseReceived;

		/// <summary>
		/// Raises only when a handler is attached; handlers run on the capture thread.
		/// </summary>
		private void OnPoint1SensorPulseReceived(SensorPulseEventArgs e)
		{
			if (Point1SensorPulseReceived != null)
			{
				Point1SensorPulseReceived(this, e);
			}
		}

		public event EventHandler<SensorPulseEventArgs> Point2SensorPulseReceived;

		private void OnPoint2SensorPulseReceived(SensorPulseEventArgs e)
		{
			if (Point2SensorPulseReceived != null)
			{
				Point2SensorPulseReceived(this, e);
			}
		}

		#endregion

		#region Properties

		#endregion

		#region Methods

		/// <summary>
		/// Each array is sent as a 6-byte Canbus message, matching the length argument in the
		/// senders.
		/// </summary>
		private readonly byte[] PHOTOCELL_IDLE_MODE = { 0x36, 0x4D, 0x00, 0x01, 0x00, 0x84 };
		private readonly byte[] PHOTOCELL_FD_MODE = { 0x36, 0x4D, 0x00, 0x01, 0x01, 0x85 };


		public void SetPhotocellToFDMode()
		{
			// The tacho type is read from the database on every call; for Siemens2400 no photocell
			// message is sent at all.
			if (myTachoProvider.GetTachoTypeFromDB().TachoId != EnumSupportedTachographModel.Siemens2400)
			{
				this.myInterfaceComms.SendMessage(IFBComms.MessageTypes.Canbus, 6, PHOTOCELL_FD_MODE);
				// The wait result is not checked, so a missing ack does not stop the caller.
				this.MyInterfaceComms.WaitForResponse(IFBComms.MessageTypes.Response, 1000, "Waiting for ApplyPhotocellMode ack ");
			}
		}

		public void SetPhotocellToIdleMode()
		{
			if (myTachoProvider.GetTachoTypeFromDB().TachoId != EnumSupportedTachographModel.Siemens2400)
			{
				this.myInterfaceComms.SendMessage(IFBComms.MessageTypes.Canbus, 6, PHOTOCELL_IDLE_MODE);
				this.MyInterfaceComms.WaitForResponse(IFBComms.MessageTypes.Response, 1000, "Waiting for ApplyPhotocellMode ack ");
			}
		}

		/// <summary>
		/// Monitors "Roller 1 inward pulses and "W" pulses"
		/// </summary>
		public void StartSensorPulseAndWPulseCapture(ThreadStates theStates)
		{
			// Resetting first makes the worker start from the first state rather than wherever a
			// previous run ended.
			theStates.ResetState();


			// Registers the private overload below as the worker and the base
			// CleanUpPulseCaptureAndIB as its clean-up.
			ThreadManager.Instance.AddBackgroundThread
			(
				StartSensorPulseAndWPulseCapture,
				CleanUpPulseCaptureAndIB,
				theStates,
				start_w_pulse_capture_thread_name
			);
		}

		/// <summary>
		/// Setup failures and exceptions in the loop are caught at the end and handed to
		/// ThreadManager instead of propagating off the thread.
		/// </summary>
		private void StartSensorPulseAndWPulseCapture(CancellationToken cancellationToken, Action cleanUpWorkAndThread, ThreadStates theStates)
		{
			try
			{
				if (cancellationToken.IsCancellationRequested)
					return;

				// Starts from an all-stop message and enables only W-factor capture and roller
				// factor 1 capture on high-voltage pulses with the highest debounce.
				var pulseCaptureMessage = ModelCommsHelperBase.CreatePulseCaptureMessageAllStop();
				pulseCaptureMessage.interval = 0;
				pulseCaptureMessage.wFactorStart = PCSetup.PulseCaptureStartTypes.Start;
				pulseCaptureMessage.wFactorOnPulse = 0;
				pulseCaptureMessage.wFactorNumber = 0;    // ignore
				pulseCaptureMessage.wFactorDuration = 0;
				pulseCaptureMessage.wFactorBuzzer = 1;
				pulseCaptureMessage.wFactorBuzzerDuration = 20;
				pulseCaptureMessage.wSource = base.MyPulseCaptureSource;

				pulseCaptureMessage.rollerFactor1Start = PCSetup.PulseCaptureStartTypes.Start;
				pulseCaptureMessage.rollerOnPulse = PCSetup.PulseCaptureOnPulseTypes.High_Volt;
				pulseCaptureMessage.rollerDebounce = PCSetup.PulseCaptureDebounce.Highest;

				pulseCaptureMessage.rollerFactor1Number = 2;
				pulseCaptureMessage.rollerFactor1Duration = 0;

				this.MyInterfaceComms.SendMessage(IFBComms.MessageTypes.Pulse, PulseCaptureMessageLength, pulseCaptureMessage);

				// Waits up to 3000 for the board to acknowledge the capture setup before polling
				// for pulses.
				var waitResult = this.MyInterfaceComms.WaitForResponse(IFBComms.MessageTypes.Response, 3000, cancellationToken, "StartSensorPulseAndWPulseCapture");

				if (waitResult != IFBComms.EnumWaitForResponseResult.Success)
				{
					// A cancelled wait ends the thread quietly; any other failed wait throws,
					// which the catch below forwards.
					if (this.MyInterfaceComms.WaitForResponseResult == IFBComms.EnumWaitForResponseResult.ThreadCancelled)
					{
						return;
					}
					else
					{
						throw new SyleliaCommunicationException("No response to pulse capture message", EnumErrorCode.PulseCaptureMissingResponse, new SyleliaAppExtendedExceptionInfo());
					}
				}

				bool captureContinues = true;
				int oldPulseTime = 0;
				int newPulseTime = 0;
				int sensorPulseTime = 0;
				int wFactorCount = 0;

				// Polls with no delay while no pulse message is present; a cancellation request
				// ends the loop without raising any event.
				while (captureContinues)
				{
					if (cancellationToken.IsCancellationRequested)
						return;

					switch ((EnumFixedDistance2State)theStates.CurrentState)
					{
						case EnumFixedDistance2State.Point1FirstWPulse:
							// Only a Pulse message advances the state; other message types leave
							// it polling.
							if (this.MyInterfaceComms.ReceivedMessageType == IFBComms.MessageTypes.Pulse)
							{

								this.MyInterfaceComms.Wait(1);

								var pcData = this.MyInterfaceComms.GetPulseCaptureData();
								var capturedData = pcData.GetPulseData(this.MyInterfaceComms.ReceivedData);

								// Example: old 1000, new 1500, sensor 1800 give a W pulse width of
								// 500 and a flexi width of 300.
								oldPulseTime = (int)capturedData.wFactorOldPulseTime;
								newPulseTime = (int)capturedData.wFactorNewPulseTime;
								sensorPulseTime = (int)capturedData.rollerFactor1NewPulseTime;
								
								// Resetting the type stops the same pulse message from being read
								// again as the second point.
								this.MyInterfaceComms.ReceivedMessageType = IFBComms.MessageTypes.Undefined;
								this.MyInterfaceComms.Wait(10);

								// The state is advanced before the event is raised, so handlers
								// already see the next step.
								theStates.MoveToNextStep();

								// A wFactorCount of -1 marks this first-point event, which carries
								// no count.
								OnPoint1SensorPulseReceived
								(
									new SensorPulseEventArgs
									(
										wPulseWidth: newPulseTime - oldPulseTime,
										flexiPulseWidth: sensorPulseTime - newPulseTime,
										wFactorCount: -1
									)
								);
							}

							break;
						// The second point also reads the W-factor count and ends the loop; any
						// other state throws InvalidOperationException.
						case EnumFixedDistance2State.Point2WPulse3:
							if (this.MyInterfaceComms.ReceivedMessageType == IFBComms.MessageTypes.Pulse)
							{

								this.MyInterfaceComms.Wait(1);

								var pcData = this.MyInterfaceComms.GetPulseCaptureData();
								var capturedData = pcData.GetPulseData(this.MyInterfaceComms.ReceivedData);

								oldPulseTime = (int)capturedData.wFactorOldPulseTime;
								newPulseTime = (int)capturedData.wFactorNewPulseTime;
								sensorPulseTime = (int)capturedData.rollerFactor1NewPulseTime;
								wFactorCount = (int)capturedData.wFactorCount;

								captureContinues = false;
							}

							break;
						default:
							throw new InvalidOperationException("Unexpected EnumFixedDistance2State given in StartSensorPulseAndWPulseCapture ThreadStates.");
					}
				}
				
				//// There may be an issue with delayed responses from the IFB which cause
				//// the ReceivedMessageType to be incorrectly Pulse on subsequent calls.
				this.MyInterfaceComms.ReceivedMessageType = IFBComms.MessageTypes.Undefined;
				this.MyInterfaceComms.Wait(10);
				// Clean-up runs before the Point2 event, so capture is torn down by the time
				// handlers see the final values.
				cleanUpWorkAndThread();
				
				OnPoint2SensorPulseReceived
				(
					new SensorPulseEventArgs
					(
						wPulseWidth: newPulseTime - oldPulseTime,
						flexiPulseWidth: sensorPulseTime - newPulseTime,
						wFactorCount: wFactorCount
					)
				);

			}
			catch (Exception exc)
			{
				// Passes the token source found for this thread's token along with the exception
				// to ThreadManager.
				ThreadManager.Instance.InvokeThreadException(CancellationTokenFactory.Instance.GetTokenSource(cancellationToken), this, exc);
			}
		}

		#endregion


		#region IDisposable Methods

		/// <summary>
		/// Both dispose overrides only delegate to the base class.
		/// </summary>
		protected override void DisposeOfManagedObjects()
		{
			base.DisposeOfManagedObjects();
		}

		protected override void DisposeOfUnmanagedObjects()
		{
			base.DisposeOfUnmanagedObjects();
		}

		#endregion
	}
}
