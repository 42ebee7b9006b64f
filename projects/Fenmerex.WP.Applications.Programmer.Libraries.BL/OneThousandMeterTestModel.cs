/*
 * Runs a 1000 m test that feeds the tachograph generated pulses and then checks how far its
 * odometer moved. InitialiseCommsForPulseInput opens K-line pulse input. GatherInitalValuesAsync
 * then reads the k-factor and starting odometer in a background task. StartTestAsync uses that
 * task's result to send one km of pulses, counts down while publishing progress, and finally
 * rereads the odometer for PublishTestResults. StopTest cancels the current token and stops the
 * pulse output. Faults in any of these tasks are published by CleanUpTasks.
 */
using System;
using System.Linq;
using System.Reactive.Concurrency;
using System.Reactive.Linq;
using System.Threading;
using System.Threading.Tasks;
using Fenmerex.MkIII.Applications.Programmer.DA.Interfaces.DataProviders;
using Fenmerex.WP.Applications.Programmer.BL.Interfaces.Models;
using Fenmerex.WP.Applications.Programmer.Libraries.BL.Models.Messages;
using Fenmerex.WP.Applications.Programmer.Libraries.DA.Interfaces.DataProviders;
using Fenmerex.WP.Common.Helpers.CaliburnMicroExtensions;
using Fenmerex.WP.Common.Services.Contracts.KLine.Parameters.Legal;
using Fenmerex.WP.Common.Services.Libraries.IFBoardComms;
using Fenmerex.WP.Common.Services.Libraries.KLine;
using Fenmerex.WP.Common.Services.Libraries.KLine.Messaging;
using Fenmerex.WP.Common.Services.Libraries.PulseCapture;
using Fenmerex.WP.Common.Services.Libraries.ResourceDisposal;
using Fenmerex.WP.Common.XCut.Enum;
using Fenmerex.WP.Common.XCut.Messages;
using Fenmerex.WP.Common.XCut.SyleliaExceptions;
using Fenmerex.WP.Common.XCut.ThreadingTpl;
using Fenmerex.WP.Resources;

namespace Fenmerex.WP.Applications.Programmer.Libraries.BL.Models
{
   public class OneThousandMeterTestModel : CommsDisposableObject, IOneThousandMeterTestModel
   {
      #region class constants

      private const byte DefaultSpeed = 50;
      /// <summary>
      /// The countdown moves in 500 ms steps, so 71500 gives 143 progress ticks.
      /// </summary>
      private const int DefaultTestDuration = 71500; //In milliseconds should take 71.5 seconds to complete
      private const decimal TestLengthInMeters = 1000.00m;
      /// <summary>
      /// These are static so that the static PublishTestResults can read them. The constructor
      /// raises the band to 2.0 for Portugal.
      /// </summary>
      private static decimal Tolerance = 1.0m;

      #endregion

      #region class attributes

      private readonly Fenmerex.WP.Common.Services.Libraries.KLine.Messaging.IKLineMessageRoutines klineRoutine;
      private readonly Fenmerex.WP.Common.Services.Libraries.IFBoardComms.IInterfaceComms comms;
      private readonly IFormatDisplayAnnex1bParameters annexParameters;
      private readonly string tachoNameId;

      /// <summary>
      /// Must have been created by GatherInitalValuesAsync before StartTestAsync runs, because
      /// StartTestAsync reads its Result.
      /// </summary>
      private Task<Tuple<ushort, decimal>> initValuesTask;
      private CancellationTokenSource tokenSource;
      private CancellationToken token;
      private ManualResetEvent resetEvent;
      private static EnumSupportedCountry currentCountry;

      #endregion

      #region constructors, destructor

      public OneThousandMeterTestModel( IKLineMessageRoutines klineRoutine, ITachoDataProvider tachoType, IFormatDisplayAnnex1bParameters annexParameters )
      {
         this.klineRoutine = klineRoutine;
         this.comms = CommsAllocationManager.RequestComPort(this);
         this.annexParameters = annexParameters;
         tachoNameId = tachoType.GetTachoTypeFromDB().TachoNameId;
         currentCountry = IoC.Get<Fenmerex.MkIII.Applications.Programmer.DA.Interfaces.DataProviders.ISettingsDataProvider>().CurrentCountryId;
         resetEvent = new ManualResetEvent( false );

         if( currentCountry == EnumSupportedCountry.PortugalTyreValue )
         {
            Tolerance = 2.0m;
         }
      }

      #endregion

      #region public properties - from IOneThousandMeterTestModel

      public string Title
      {
         get { return "One Thousand Meter Test"; }
      }

      #endregion

      #region public methods - from IOneThousandMeterTestModel

      public void InitialiseCommsForPulseInput()
      {
         EnumErrorCode ecComs = EnumErrorCode.sreNoError;

         Fenmerex.WP.Common.Services.Libraries.KLine.KlineHeader.responseMesssage resBody = klineRoutine.InitiateComms( comms, Fenmerex.WP.Common.Services.Libraries.KLine.KlineMessage.KlineIoControlTypes.openPulseInput );

         // A false status is turned into an error code and thrown, so callers never continue with
         // pulse input closed.
         if( resBody.status == false )
         {
            ecComs = klineRoutine.DetermineKlineResponseError( resBody, true );

            throw new SyleliaCommunicationException( "Unable to start comms or open tachograph pulse input",
                                 ecComs,
                                 new SyleliaAppExtendedExceptionInfo( ) );
         }
      }

      public void StopComms()
      {
         klineRoutine.StopCommsResources( comms, tachoNameId );
      }

      public void GatherInitalValuesAsync()
      {
         tokenSource = new CancellationTokenSource();
         token = tokenSource.Token;

         // Each call replaces tokenSource and token, so a later StopTest cancels only the newest
         // one.
         initValuesTask = Task<Tuple<ushort, decimal>>.Factory.StartNew( () => GatherInitialValues(), token );

         //If there is a problem then we want to send the cancel messages.
         Task.Factory.ContinueWhenAll( new Task[] { initValuesTask }, CleanUpTasks, TaskContinuationOptions.None );
      }

      private Tuple<ushort, decimal> GatherInitialValues()
      {
         //Get kFactor
         var kFactor = annexParameters.FormatKfactor( comms, tachoNameId );

         //Get odometer
         var odo = annexParameters.WirelessSafeReadOdometer( comms, tachoNameId );
         // Turns the read's tenths of a km into km, giving the start value that EndOfTest later
         // passes to PublishTestResults.
         var odoBeforeTest = odo / 10;

         EA.Publish( new OneThousandMeterTestInitialValuesMessage( kFactor, odoBeforeTest ) );

         return Tuple.Create( kFactor, odoBeforeTest );
      }

      public void StartTestAsync()
      {
         tokenSource = new CancellationTokenSource();
         token = tokenSource.Token;

         // Result blocks this task until the initial values are gathered, and rethrows as
         // AggregateException if gathering faulted.
         var begin = Task.Factory.StartNew( () => BeginTest( initValuesTask.Result.Item1 ), token );

         // These continuations take the token, so cancelling skips them, and CleanUpTasks ignores
         // tasks that were cancelled.
         var running = begin.ContinueWith( RunningTest, token );

         var end = running.ContinueWith( _ => EndOfTest( initValuesTask.Result.Item2 ), token );

         Task.Factory.ContinueWhenAll( new[] { begin, running, end }, CleanUpTasks, TaskContinuationOptions.None );
      }

      private void BeginTest( ushort kFactor )
      {
         // Sends one km of pulses using the k-factor read by GatherInitialValues.
         comms.SendOneKmOfPulses( kFactor, 500 );
      }

      private void RunningTest( Task task )
      {
         if( token.IsCancellationRequested )
            return;

         EA.Publish( new OneThousandMeterTestInProgressMessage( DefaultTestDuration / 1000 ) );

         // Emits 71500, 71000, … down to 500, one value every 500 ms, and stops early when the
         // token is cancelled. Wait blocks this task until the sequence ends, so EndOfTest runs
         // only after the countdown. Each message carries whole seconds, for example 71500 / 1000
         // = 71.
         Observable.Generate(
            DefaultTestDuration,
            duration => duration > 0 && !token.IsCancellationRequested,
            duration => duration - 500,
            duration => duration,
            _ => TimeSpan.FromMilliseconds( 500 ),
            Scheduler.TaskPool )
            .SubscribeOn( Scheduler.TaskPool )
            .ForEachAsync( duration => EA.Publish( new OneThousandMeterTestInProgressMessage( duration / 1000 ) ) ).Wait();
      }

      private void EndOfTest( decimal odoBeforeTest )
      {
         if( token.IsCancellationRequested )
            return;

         var odo = annexParameters.WirelessSafeReadOdometer( comms, tachoNameId );

         PublishTestResults( odoBeforeTest, odo );
      }

      internal static void PublishTestResults( decimal odoBeforeTest, decimal odo )
      {
         // Both odometer readings must be in the same unit for the subtraction: the read's tenths of a km to km.
         var odoAfterTest = odo / 10;
         // For example, 123.4 km before and 124.4 km after gives 1.0 km, which is 1000 m. A zero
         // difference throws DivideByZeroException in the accuracy step.
         var actualDistanceInKms = odoAfterTest - odoBeforeTest;
         var actualDistanceInMetres = actualDistanceInKms * 1000;

         try
         {
            // The ratio is expected length over measured length. For example, 1100 m gives
            // 90.909…, rounded to 90.91, which fails.
            var testAccuracy = Math.Round( TestLengthInMeters / actualDistanceInMetres * 100, 2, MidpointRounding.AwayFromZero ); // -- > SCR#3935 changed to 2 decimal places
            var testResult = testAccuracy >= ( 100 - Tolerance ) && testAccuracy <= ( 100 + Tolerance );

            if( currentCountry == EnumSupportedCountry.PortugalTyreValue )
            {
               // Portugal reverses the sign and keeps one decimal place: 90.91 becomes 9.1,
               // whereas other countries get -9.09.
               testAccuracy = Math.Round( 100 - testAccuracy, 1, MidpointRounding.AwayFromZero ); //Sets 100.3 to -0.3, 99.7 to 0.3
            }
            else
            {
               testAccuracy -= 100; //Sets 100.3 to 0.3, 99.7 to -0.3
            }

            EA.Publish( new OneThousandMeterTestResultsMessage( odoAfterTest, actualDistanceInMetres, testAccuracy, testResult ) );
         }
         catch( DivideByZeroException /*ex*/ )
         {
            //This is an acceptable exception.  We do not want to bring down the programmer.
            EA.Publish( new OneThousandMeterTestResultsMessage( odoAfterTest, 0, 0, false ) );
         }
      }

      public void StopTest()
      {
         tokenSource.Cancel();
         // Pulse output is stopped directly, because cancelling only prevents continuations that
         // have not yet started and does not end a send already in progress.
         comms.StopSendingKFactorPulses();
      }

      #endregion

      #region private methods

      //Exceptions from pending tasks are not published by default (sadly)
      //http://stackoverflow.com/questions/18304385/catch-exception-on-a-task-continuewhenall
      private void CleanUpTasks( Task[] tasks )
      {
         // Only the first faulted task's first inner exception is published.
         foreach( var task in tasks.Where( task => task.IsFaulted && task.Exception != null && task.Exception.InnerExceptions.Count > 0 ) )
         {
            EA.Publish( new ThreadingExceptionMessage( this, task.Exception.InnerExceptions[ 0 ] ) );
            break;
         }
      }

      #endregion

      #region resource disposal members

      /// <summary>
      /// Dispose of all manageable resources contained within this class.  
      /// </summary>
      protected override void DisposeOfManagedObjects()
      {
         base.DisposeOfManagedObjects();
      }

      /// <summary>
      /// Dispose of all unmanageable resources contained within this class.
      /// .NET will not be able to do this when the objects go out of scope.
      /// </summary>
      protected override void DisposeOfUnmanagedObjects()
      {
         base.DisposeOfUnmanagedObjects();
      }

      #endregion
   }
}
