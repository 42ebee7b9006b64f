/*
 * Runs a rolling-road distance test that compares wheel pulses captured by the interface board
 * with how far the tachograph odometer advances. StartTestAsync puts the photocell in wheel mode
 * and then chains background tasks that share one cancellation token. WaitForAppropriateSpeed
 * waits for the wheel to turn and reach the configured speed. MeasureDistance adds up pulse
 * distance to one million millimetres, and TaskCleanup always runs last to shut down tacho comms
 * and report a fault. StopTest cancels the token and blocks on resetEvent until that cleanup has
 * finished.
 */
using System;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Caliburn.Micro;
using Fenmerex.MkIII.Applications.Programmer.DA.Interfaces.DataProviders;
using Fenmerex.WP.Applications.Programmer.BL.Interfaces.Models;
using Fenmerex.WP.Applications.Programmer.Libraries.BL.Models.Messages;
using Fenmerex.WP.Applications.Programmer.Libraries.DA.Interfaces.DataModels;
using Fenmerex.WP.Applications.Programmer.Libraries.DA.Interfaces.DataProviders;
using Fenmerex.WP.Common.Helpers.CaliburnMicroExtensions;
using Fenmerex.WP.Common.Services.Contracts.ComPort;
using Fenmerex.WP.Common.Services.Contracts.KLine.Parameters.Legal;
using Fenmerex.WP.Common.Services.Libraries.DateTimeConversion;
using Fenmerex.WP.Common.Services.Libraries.IFBoardComms;
using Fenmerex.WP.Common.Services.Libraries.KLine;
using Fenmerex.WP.Common.Services.Libraries.KLine.Messaging;
using Fenmerex.WP.Common.Services.Libraries.PulseCapture;
using Fenmerex.WP.Common.Services.Libraries.ResourceDisposal;
using Fenmerex.WP.Common.XCut.Enum;
using Fenmerex.WP.Common.XCut.SyleliaExceptions;
using Fenmerex.WP.Common.XCut.ThreadingTpl;
using Fenmerex.WP.Resources;

namespace Fenmerex.WP.Applications.Programmer.Libraries.BL.Models
{
   public partial class OneThousandMeterTestFranceItalyPortugalRollingRoadModel : CommsDisposableObject, IOneThousandMeterTestFranceItalyPortugalRollingRoadModel
   {
      #region class constants

      /// <summary>
      /// SpeedWithinTolerance needs the difference from the target speed to be strictly less than
      /// this, so a reading exactly 5 away still counts as out of tolerance.
      /// </summary>
      private const int SpeedTolerence = 5;
      /// <summary>
      /// Percentage band for PublishResults: accuracies from 98.00 to 102.00, both ends included,
      /// pass.
      /// </summary>
      private const decimal Tolerance = 2.0m;
      /// <summary>
      /// MeasureDistance stops once the accumulated pulse distance reaches this many millimetres.
      /// </summary>
      private const int OneMillionMillimetres = 1000000;
      /// <summary>
      /// Used by GetLFactor when the data provider has no stored L-factor.
      /// </summary>
      private const UInt16 LFactorDefaultValue = 3000;

      // PhotoCell
      private readonly byte[] PHOTOCELL_WHEEL_MODE = new byte[] { (byte)'6', (byte)'M', 0, 1, 2, 134 }; // 134 = Sum These bytes (54 + 77 + 0 + 1 + 2)
      private readonly byte[] PHOTOCELL_IDLE_MODE = new byte[] { (byte)'6', (byte)'M', 0, 1, 0, 132 }; // 132 = Sum These bytes (54 + 77 + 0 + 1 + 0)

      #endregion

      #region private attributes

      private readonly IKLineMessageRoutines klineRoutine;
      private readonly IInterfaceComms comms;
      private readonly IFormatDisplayAnnex1bParameters annexParameters;

      private readonly IProgrammerDataProvider programmerDataProvider;
      private readonly ITachoType tachoType;
      private readonly Fenmerex.MkIII.Applications.Programmer.DA.Interfaces.DataProviders.ISettingsDataProvider settings;

      /// <summary>
      /// There is one source per instance, created in the constructor. Once StopTest cancels it, it
      /// stays cancelled.
      /// </summary>
      private readonly CancellationTokenSource tokenSource;
      /// <summary>
      /// CleanUpTachoComms sets this in its finally block and nothing resets it. StopTest waits on
      /// it, so StopTest cannot return before the tacho cleanup has run.
      /// </summary>
      private readonly ManualResetEventSlim resetEvent;

      private CancellationToken token;
      /// <summary>
      /// TaskCleanup records the faulted task here so that CleanupExceptionHandler can still report
      /// it if the cleanup itself throws.
      /// </summary>
      private Task faultedTaskWithInnerException = null;

      private string hw;
      private int hx;
      private int hy;
      private int hz;

      #endregion

      #region constructors, destructor

      /// <summary>
      /// The comm port is requested, and the tachograph type and L-factor are read, once at
      /// construction. Later changes to the settings are not seen by this instance.
      /// </summary>
      public OneThousandMeterTestFranceItalyPortugalRollingRoadModel( IKLineMessageRoutines klineRoutine, Fenmerex.MkIII.Applications.Programmer.DA.Interfaces.DataProviders.ISettingsDataProvider settings, IFormatDisplayAnnex1bParameters annexParameters, IProgrammerDataProvider programmerDataProvider )
      {
         this.klineRoutine = klineRoutine;
         this.comms = this.CommsAllocationManager.RequestComPort( (ICommsDisposableObject)this );
         this.annexParameters = annexParameters;
         this.programmerDataProvider = programmerDataProvider;
         this.settings = settings;
         this.tachoType = this.settings.CurrentTacograph;
         this.tokenSource = new CancellationTokenSource();

         this.LFactor = GetLFactor();
         this.Country = this.settings.CurrentCountry.Description;

         this.resetEvent = new ManualResetEventSlim( false );
      }

      #endregion

      #region public properties

      public string Country
      {
         get { return hw; }
         private set { hw = value; }
      }

      public int LFactor
      {
         get { return hx; }
         private set { hx = value; }
      }

      public int LeftWheelCircumference
      {
         get { return hy; }
         private set { hy = value; }
      }

      public int RightWheelCircumference
      {
         get { return hz; }
         private set { hz = value; }
      }

      //This should return false if any circumference is zero.
      public bool CircumferencesWithinTolerance( int leftWheel, int rightWheel )
      {
         // Uses integer arithmetic, so the right wheel must lie within about ±10% of the left
         // wheel. For example, left 3000 allows right 2700 to 3300, and right 3350 fails. Each
         // wheel must also pass LFactorInRange.
         return LFactorInRange( leftWheel ) && LFactorInRange( rightWheel ) && rightWheel >= leftWheel * 9 / 10 && rightWheel <= leftWheel * 11 / 10;
      }

      /// <summary>
      /// Returns false and changes nothing when the pair fails the tolerance check. Otherwise it
      /// stores both circumferences and derives the L-factor from them.
      /// </summary>
      public bool UpdateLFactor( int leftWheel, int rightWheel )
      {
         if( this.CircumferencesWithinTolerance( leftWheel, rightWheel ) == false )
            return false;

         this.LeftWheelCircumference = leftWheel;
         this.RightWheelCircumference = rightWheel;
         // Integer division truncates, so 3000 and 3001 give an L-factor of 3000.
         this.LFactor = ( this.LeftWheelCircumference + this.RightWheelCircumference ) / 2;
         return true;
      }

      public int LFactorMin
      {
         get { return this.tachoType.LFactorMin; }
      }

      public int LFactorMax
      {
         get { return this.tachoType.LFactorMax; }
      }

      public bool LFactorInRange( int lf )
      {
         // Both bounds are inclusive and come from the tachograph type that was read at
         // construction.
         return lf >= this.LFactorMin && lf <= this.LFactorMax;
      }

      public decimal RollingRoadSpeed
      {
         get { return ( decimal )this.settings.CurrentRollingRoadTestSpeed; }
      }

      #endregion

      #region public methods

      public void SetPhotocellToWheelMode()
      {
         // Blocks for up to 1000 ms waiting for the acknowledgement.
         this.comms.SendMessage( MessageTypes.CMD_SET_PHOTO_CELL_MODE, 6, PHOTOCELL_WHEEL_MODE );
         this.comms.WaitForResponse( MessageTypes.ACK_SET_PHOTO_CELL_MODE, 1000, @"Waiting for ApplyPhotocellMode ack ");
      }

      public void SetPhotocellToIdleMode()
      {
         this.comms.SendMessage( MessageTypes.CMD_SET_PHOTO_CELL_MODE, 6, PHOTOCELL_IDLE_MODE );
         this.comms.WaitForResponse( MessageTypes.ACK_SET_PHOTO_CELL_MODE, 1000, @"Waiting for ApplyPhotocellMode ack ");
      }

      public void StartTestAsync()
      {
         // Runs on the caller's thread before any task starts, so the caller waits for the
         // photocell acknowledgement.
         this.SetPhotocellToWheelMode();

         token = tokenSource.Token;

         var taskWhenFor = Task.Factory.StartNew( WaitForAppropriateSpeed, token );
         // Because it is given the token, this continuation is itself cancelled and never runs if
         // StopTest fires before the speed wait ends. MeasureDistance also returns at once when
         // the speed wait faulted.
         var taskAfterSpeedDetermined = taskWhenFor.ContinueWith( MeasureDistance, token );
         // This continuation gets no token and no "only on" option, so cleanup runs after
         // cancellation and faults as well. StopTest depends on this, because it waits for the
         // event that cleanup sets.
         var taskCleanUpAfterAllTasks = Task.Factory.ContinueWhenAll( new[] { taskWhenFor, taskAfterSpeedDetermined }, TaskCleanup, TaskContinuationOptions.None );
         // This runs only when TaskCleanup itself throws.
         taskCleanUpAfterAllTasks.ContinueWith( CleanupExceptionHandler, TaskContinuationOptions.OnlyOnFaulted );
      }

      //This handles exceptions thrown in CleanUpTachographComms.
      private void TaskCleanup( Task[] tasks )
      {
         SyleliaException innerException = null;

         Trace.WriteLine( this.GetType() + ".TaskCleanup() ---> entered." );

         // Takes the first faulted task in array order, so a fault in the speed wait wins over one
         // in MeasureDistance.
         foreach( var task in tasks.Where( task => task.IsFaulted && task.Exception != null && task.Exception.InnerExceptions.Count > 0 ) )
         {
            faultedTaskWithInnerException = task;
            // Any exception that is not a SyleliaException becomes null here, and a null value
            // makes CleanUpTachoComms run the full shutdown.
            innerException = task.Exception.InnerException as SyleliaException;
            break;
         }

         // Cleanup runs before the fault is reported, so the tacho and photocell are shut down
         // first.
         CleanUpTachoComms( innerException );

         //CleanupExceptionHandler handles any exception from the previous task that is not null.

         if( faultedTaskWithInnerException != null )
         {
            ThreadTaskFactory.Instance.InvokeTaskException( faultedTaskWithInnerException, this, faultedTaskWithInnerException.Exception );
         }
      }

      //This is to catch exceptions in the case where the task that has a problem is not from calling CleanUpTachoComms
      private void CleanupExceptionHandler( Task task )
      {
         // If TaskCleanup threw inside CleanUpTachoComms, the stored task's fault was never
         // reported, so it is reported here. Otherwise the cleanup task's own fault is reported.
         if( faultedTaskWithInnerException != null )
         {
            ThreadTaskFactory.Instance.InvokeTaskException( faultedTaskWithInnerException, this, faultedTaskWithInnerException.Exception );
            faultedTaskWithInnerException = null;
         }
         else if( task.IsFaulted && task.Exception != null && task.Exception.InnerExceptions.Count > 0 )
         {
            ThreadTaskFactory.Instance.InvokeTaskException( task, this, task.Exception );
         }
      }

      public void StopTest()
      {
         tokenSource.Cancel();
         // A default token cannot be cancelled, so calling StopTest before StartTestAsync does not
         // block forever on an event that nothing will set.
         if( token.CanBeCanceled )
            resetEvent.Wait();
      }

      #endregion

      #region private methods

      private ushort GetLFactor()
      {
         // A null from the provider falls back to 3000.
         return this.programmerDataProvider.GetCurrentLFactor() ?? LFactorDefaultValue;
      }

      private void WaitForAppropriateSpeed()
      {
         // Comms are opened only for K-line tachographs other than DataWitness.
         if( this.tachoType.KLine && this.tachoType.TachoId != EnumSupportedTachographModel.DataWitness )
            klineRoutine.InitiateComms( comms, Fenmerex.WP.Common.Services.Libraries.KLine.KlineMessage.KlineIoControlTypes.openComms );

         // Fixes tacho freezing at end of test.
         klineRoutine.StopTesterPresent();

         //SCR_3872 - 20 millisecond delay required by the IFBoard in order to start pulse capture within 500 millisecond test performed by FranceItalyPortugal.
         this.comms.SendMessage( MessageTypes.CMD_CLEAR_PULSES, 1, new byte[] { 1 } );
         this.comms.Wait( 50 ); // added 50 to catch 20ms delay set by the if board.

         this.comms.StartWheelPulseCapture();
         EnumWaitForResponseResult responseResult;

         // Each wait lasts up to 3000 ms. Timeouts and other non-data results simply loop again.
         // The first capture with at least one pulse ends this phase.
         while( !this.token.IsCancellationRequested )
         {
            responseResult = this.comms.WaitForResponse( MessageTypes.CMD_RESPOND_PULSE_CAPTURE, 3000, this.token);
            if( responseResult == EnumWaitForResponseResult.DataReceived )
            {
               PulseCaptureData.CapturedPulseData pulseData = this.CapturedPulseData( this.comms );
               if( pulseData.lFactor1Count >= 1 )
                  break;
            }
         }
         // Publishes every speed reading and returns once one is within tolerance. When the token
         // is cancelled, both loops end and the method returns normally instead of throwing.
         while( !this.token.IsCancellationRequested )
         {
            responseResult = this.comms.WaitForResponse( MessageTypes.CMD_RESPOND_PULSE_CAPTURE, 3000, this.token);
            if( responseResult == EnumWaitForResponseResult.DataReceived )
            {
               PulseCaptureData.CapturedPulseData pulseData = this.CapturedPulseData( this.comms );

               var speedTuple = this.SpeedWithinTolerance( pulseData );
               if( !this.token.IsCancellationRequested )
               {
                  // Convert.ToUInt16 rounds the decimal and throws OverflowException outside 0 to
                  // 65535, which would fault this task.
                  EA.Publish( new RollingRoadSpeedMessage( Convert.ToUInt16( speedTuple.Item2 ), false, false ) );
               }
               if( speedTuple.Item1 )
               {
                  return;
               }
            }
         }
      }

      //Distance is in mm
      private void MeasureDistance( Task obj )
      {
         // A faulted predecessor is left for TaskCleanup to report.
         if( obj.IsFaulted )
            return;

         // The odometer is read before any pulses are counted so that it serves as the starting
         // value. The value is already in km.
         var distance = this.PublishOdometerReading();

         var timeouts = 0;
         var actualDistance = new decimal( 0 );
         var timedOut = false;

         if( this.token.IsCancellationRequested )
            return;

         do
         {
            // The returned result is not used; the TimeoutState check below decides whether this
            // round counts.
            this.comms.WaitForResponse( MessageTypes.CMD_RESPOND_PULSE_CAPTURE, 3000, this.token);

            //IOControl 718 can still return responseResult == EnumWaitForResponseResult.DataReceived
            //This is not acceptable for the rolling road test as the data is 0.
            //We either need to retry the command so that we get valid data or mark the test as failed.
            //Scon v1 marks test as failed if timeout state occurs.
            //So we count the number of timeouts.  0 is fail (exception handled below).  If 3 is failed within speed tolerance.
            if( this.comms.TimeoutState )
            {
               // The counter goes 0→1→2→3 across three consecutive timeouts, and a fourth timeout
               // sets timedOut and ends the loop.
               if( timeouts < 3 )
               {
                  timeouts++;
                  // In a do-while loop, continue jumps to the loop condition, so cancellation or
                  // reaching the distance still ends the loop.
                  continue;
               }
               else
               {
                  timedOut = true;
                  break;
               }
            }

            // Resetting here means only consecutive timeouts count towards the limit.
            timeouts = 0;

            // Parse out the pulses, set next bool flag
            var pulseData = CapturedPulseData( this.comms );

            var speedTuple = SpeedWithinTolerance( pulseData );
            if( !this.token.IsCancellationRequested )
            {
               EA.Publish( new RollingRoadSpeedMessage( Convert.ToUInt16( speedTuple.Item2 ), false, false ) );
            }
            if( !speedTuple.Item1 )
            {
               if( !this.token.IsCancellationRequested )
               {
                  EA.Publish( new SpeedOutOfToleranceMessage( speedTuple.Item2, speedTuple.Item3 ) );
               }
               // Leaving the loop early is not treated as a failure here: unless the test is
               // cancelled, results are still published for the partial distance.
               break;
            }

            // For example, 2 pulses with an L-factor of 3000 add 6000 mm.
            actualDistance += CalcDistance( pulseData );
            if( !this.token.IsCancellationRequested )
            {
               EA.Publish( new OneThousandMeterTestDistanceTravelledMessage( actualDistance ) );
            }

         } while( !this.token.IsCancellationRequested && actualDistance < OneMillionMillimetres );

         this.comms.StopWheelPulseCapture();

         // This exception's error code is not sreTimeoutError, so CleanUpTachoComms still runs the
         // full tacho shutdown after it.
         if( timedOut || this.comms.TimeoutState )
            throw new SyleliaCommunicationException( "Timed out waiting for pulse data", EnumErrorCode.sreExceptionLinkError, new SyleliaAppExtendedExceptionInfo{TachoType = this.tachoType.TachoId } );

         if( !this.token.IsCancellationRequested )
            this.PublishResults( distance, actualDistance );
      }

      private void CleanUpTachoComms( SyleliaException sreEx )
      {
         try
         {
            // After a timeout error, talking to the tacho again is skipped.
            if( sreEx == null || sreEx.ErrorCode != EnumErrorCode.sreTimeoutError )
            {
               this.klineRoutine.StopCommsResources( this.comms, this.tachoType.TachoNameId );
               SetPhotocellToIdleMode();
               this.comms.SendMessage( MessageTypes.CMD_CLEAR_PULSES, 1, new byte[] { 0 } );
               this.comms.Wait( 50 ); //added 50 to catch 20ms delay set by the if board.
            }
            else
            {
               Trace.WriteLine( "Timeout detected - clean up tacho comms aborted" );
            }
         }
         finally
         {
            // The finally block releases StopTest even when the shutdown steps throw.
            resetEvent.Set();
         }
      }

      private decimal PublishOdometerReading()
      {
         // Returns tenths of a km.
         var odoBeforeTest = this.annexParameters.RetryingFormatOdometerToKm( this.comms, this.tachoType.TachoNameId );
         // The read gives tenths of a km, as the end reading below; both are taken to km before subtracting.
         var odoKmBeforeTest = odoBeforeTest / 10;

         EA.Publish( new OneThousandMeterTestInitialValuesMessage( 0, odoKmBeforeTest ) );

         return odoKmBeforeTest;
      }

      private void PublishResults( decimal odoBeforeTest, decimal distanceMeasured )
      {
         // Convert mm to m 
         distanceMeasured /= 1000;

         var odoAfterTest = this.annexParameters.RetryingFormatOdometerToKm( this.comms, this.tachoType.TachoNameId );
         var vin = annexParameters.FormatVin( comms, this.tachoType.TachoNameId );

         var odoKmAfterTest = odoAfterTest / 10;
         // odoBeforeTest is already in km, so both operands use the same unit.
         var mDist = odoKmAfterTest - odoBeforeTest; // Distance as per Tacho
         var expectedDistance = mDist * 1000; // Convert km to m

         try
         {
            // For example, 1,002,000 mm becomes 1002 m. Against a 1.0 km tacho difference (1000 m)
            // that gives 100.20, which passes and is published as 0.20. A zero tacho difference
            // throws DivideByZeroException.
            var testAccuracy = Math.Round( distanceMeasured / expectedDistance * 100, 2, MidpointRounding.AwayFromZero );
            var testResult = testAccuracy >= 100 - Tolerance && testAccuracy <= 100 + Tolerance;
            testAccuracy -= 100; //Sets 100.3 to 0.3, 99.7 to -0.3

            EA.Publish( new OneThousandMeterTestRollingRoadResultsMessage( odoKmAfterTest, distanceMeasured, expectedDistance, testAccuracy, testResult, vin ) );
         }
         catch( DivideByZeroException /*ex*/ )
         {
            //This is an acceptable exception.  We do not want to bring down the programmer.
            EA.Publish( new OneThousandMeterTestRollingRoadResultsMessage( odoKmAfterTest, distanceMeasured, expectedDistance, 0, false, string.Empty ) );
         }
      }

      /// <summary>Calculate distance travelled</summary>
      /// <returns>Calculated distance in millimetres</returns>
      private decimal CalcDistance( PulseCaptureData.CapturedPulseData pulseData )
      {
         // The number of pulses times the L-factor gives millimetres.
         var lFactor1Pulses = ( decimal )pulseData.lFactor1Count;
         return lFactor1Pulses * this.LFactor;
      }

      private Tuple<bool, decimal, bool> SpeedWithinTolerance( PulseCaptureData.CapturedPulseData pulseData )
      {
         var speed = this.CalcSpeed( pulseData );
         var distanceFromSelectedSpeed = this.RollingRoadSpeed - speed;
         // The first item is whether the speed is within tolerance, the second is the speed, and
         // the third is true when the speed is above the target. For example, a target of 40 with
         // a speed of 46 gives (false, 46, true), and a speed of 36 gives (true, 36, false).
         return Tuple.Create( Math.Abs( distanceFromSelectedSpeed ) < SpeedTolerence, speed, distanceFromSelectedSpeed < 0 );
      }

      /// <summary>Calculate speed in kilometres per hour</summary>
      /// <returns>Calculated speed in kilometres per hour</returns>
      private decimal CalcSpeed( PulseCaptureData.CapturedPulseData pulseData )
      {
         // Identical old and new pulse times make the division below throw DivideByZeroException,
         // which faults the calling task.
         var timeInMs = ( pulseData.lFactor1NewPulseTime - pulseData.lFactor1OldPulseTime ) / 1.5m;
         var calcDistance = this.CalcDistance( pulseData );
         var mph = ( calcDistance / timeInMs ) * 3600;
         return mph;
      }

      private PulseCaptureData.CapturedPulseData CapturedPulseData( IInterfaceComms ic )
      {
         var pulseDataCapture = new PulseCaptureData();
         // Parses the frame most recently received by comms, so it must follow a WaitForResponse
         // that returned data.
         return pulseDataCapture.GetPulseData( ic.ReceivedData );
      }

      #endregion

      #region IDisposable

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
