/*
 * Runs a multi-step clock frequency calibration. For each of ten oscillator pull values, it runs a
 * background clock test through the data provider and turns the provider's pulse timestamps into a
 * stable time-error reading. After the last step, it interpolates the oscillator value whose error
 * is nearest zero. BeginFrequencyCalibrationTest resets state and calls start, which schedules
 * runFrequencyCalibrationTest for the current step; PulseFiredHandler raises ClockTestCompleted,
 * and the model's own handler stores that reading at the step's index.
 * CancelFrequencyCalibrationTest(true) moves to the next step by re-entering start, and once the
 * step counter passes the test count, start computes the adjustment and accuracy and raises
 * ClockTestsCompleted. Optional watchdog timers abandon the run with ClockTestFailed, and the
 * results can be saved through the data provider and as a one-page PDF report.
 */
using System;
using System.Linq;
using System.Threading;
using Fenmerex.WP.Applications.Calibration.Libraries.BL.Interfaces;
using Fenmerex.WP.Common.Helpers.CaliburnMicroExtensions;
using Fenmerex.WP.Common.Services.Libraries.IFBoardComms;
using Fenmerex.WP.Common.Services.Contracts.ComPort;
using Fenmerex.WP.Common.Services.Libraries.ResourceDisposal;
using Fenmerex.WP.Common.XCut.SyleliaExceptions;
using Fenmerex.WP.Common.XCut.ThreadManager;
using Fenmerex.WP.Common.XCut.Enum;
using Fenmerex.WP.Common.XCut.EventArgs;
using Fenmerex.WP.Applications.Calibration.Libraries.DA.Interfaces.DataProviders;
using Fenmerex.WP.Applications.Calibration.Libraries.BL.Interfaces.Models;
using Fenmerex.WP.Common.XCut.Messages;
using Fenmerex.WP.Resources.Properties;
using sharpPDF;
using sharpPDF.Enumerators;
using System.IO;
using System.Diagnostics;
using System.Globalization;
using System.Timers;

namespace Fenmerex.WP.Applications.Calibration.Libraries.BL
{
   public class FrequencyCalibrationModel : CommsDisposableObject, IFrequencyCalibrationModel
   {
      #region Private Constants

      /// <summary>
      /// Exclusive bounds for an accepted pulse width in PulseFiredHandler; a width equal to either
      /// bound is ignored.
      /// </summary>
      private const int MinPulseWidth = 998611;
      private const int MaxPulseWidth = 1001389;
      /// <summary>
      /// Number of consecutive averaged readings within plus or minus one of the reference that
      /// must be seen before a step reports its result.
      /// </summary>
      private const int StablePulseCount = 5;
      /// <summary>
      /// Counts every pulse with a non-zero old time, accepted or not; from the 120th such pulse
      /// on, each pulse raises ClockTestFailed instead of being measured.
      /// </summary>
      private const int MAX_PULSE_RETRIEVAL_ATTEMPTS = 120;

      /// <summary>
      /// Both intervals are in milliseconds, because they are assigned directly to
      /// System.Timers.Timer.Interval.
      /// </summary>
      private const int NO_PULSE_STOP_TIME = 20000;
      private const int TEST_LENGTH_STOP_TIME = 60000;

      /// <summary>
      /// These four values feed getValueRange and produce the oscillator steps 25, 50, ..., 250
      /// (ten values, 255 / 10 = 25, starting at 1 and never replaced by the maximum).
      /// </summary>
      private const int DEFAULT_NUMBER_OF_TESTS = 10;
      private const bool RANGE_START_AT_ZERO = false;
      private const int RANGE_MAX = 255;
      private const bool RANGE_INCLUDE_MAX = false;
      #endregion
      #region Private Members

      private IInterfaceComms myInterfaceComms;
      private IAllocationManager allocMan;

      private readonly IFrequencyCalibrationDataProvider myDataProvider;
      private CancellationTokenSource myToken;

      private int _numberOfTestsToRun = DEFAULT_NUMBER_OF_TESTS;
      /// <summary>
      /// Captured on the thread that constructs the model and reapplied on each background test
      /// thread, so number and text formatting there match the caller.
      /// </summary>
      private readonly CultureInfo _ci = Thread.CurrentThread.CurrentCulture;
      private byte myCalculatedAdjustmentValue = 0;
      private double myCalculatedClockAccuracy = 0;
      private DateTime myNextCalibrationDueDate = DateTime.MinValue;      //Rejection of calraw files is based on the MinValue on the wrappper
      #endregion
      #region Constructors

      /// <summary>
      /// The comms port is requested once here and reused for every step. The pulse and
      /// step-completed subscriptions made here are what drive each step to its result.
      /// </summary>
      public FrequencyCalibrationModel(IAllocationManager commsManager, IFrequencyCalibrationDataProvider dataProvider, ICredentials credentials)
      {
         if (dataProvider == null)
            throw new ArgumentNullException("dataProvider");

         if (credentials == null)
            throw new ArgumentNullException("credentials");

         myDataProvider = dataProvider;
         myCredentials = credentials;
         allocMan = commsManager;
         myInterfaceComms = allocMan.RequestComPort(this);
         myDataProvider.PulseFired += PulseFiredHandler;
         ClockTestCompleted += clockTestCompletedHandler;
      }

      #endregion
      #region IFrequencyCalibrationModel implementation

      /// <summary>
      /// Fixed at the default of ten. It sets the length of both the oscillator step array and the
      /// captured result array.
      /// </summary>
      public int NumberOfTestsToRun
      {
         get
         {
            return _numberOfTestsToRun;
         }
      }

      /// <summary>
      /// Holds the measured error closest to zero, and is only set when the final step completes
      /// and start computes the adjustment.
      /// </summary>
      public double ClockAccuracy
      {
         get
         {
            return myCalculatedClockAccuracy;
         }
      }

      public byte AdjustmentValue
      {
         get
         {
            return myCalculatedAdjustmentValue;
         }
      }

      public DateTime NextCalibrationDueDate
      {
         get
         {
            return myNextCalibrationDueDate;
         }
      }

      /// <summary>
      /// Runs with the no-pulse and maximum-duration watchdog timers enabled, starting again from
      /// step one.
      /// </summary>
      public void BeginFrequencyCalibrationTest()
      {
         _timerRequired = true;
         resetTest(false);
         start();
      }

      /// <summary>
      /// Replaces the stored comms with the given one only when it is non-null, and runs without
      /// the watchdog timers, so no timeout ever abandons this run.
      /// </summary>
      public void BeginFrequencyCalibrationTest(IInterfaceComms comms)
      {
         if (comms != null)
            myInterfaceComms = comms;

         _timerRequired = false;
         resetTest(false);
         start();
      }

      /// <summary>
      /// Passing false also detaches the pulse handler, so late pulses from the cancelled thread
      /// are ignored. Passing true keeps the handler, clears both timers and starts the next step,
      /// even if no token exists yet.
      /// </summary>
      public void CancelFrequencyCalibrationTest(bool performNextTest)
      {
         if (myToken != null)
            if (!myToken.IsCancellationRequested)
            {
               if (!performNextTest)
                  myDataProvider.PulseFired -= PulseFiredHandler;
               
               myToken.Cancel();
            }

         if(performNextTest)
         {
            StopPulseTimer();
            StopTestTimer();
            start();
         }
      }

      #endregion
      #region ICalibrationTestModel Implementation

      public event EventHandler<ClockTestResultsArgs> ClockTestCompleted;

      public event EventHandler ClockTestFailed;

      public event EventHandler<ClockTestsResultsArgs> ClockTestsCompleted;
      #endregion
      #region Private Members

      private readonly ICredentials myCredentials;

      private byte OscillatorValue { get; set; }
      #endregion
      #region Private Methods

      /// <summary>
      /// Each call is one step: measurement state is cleared and the counter is advanced, so step n
      /// uses oscillator value n-1. Once the counter exceeds the test count, the final calculation
      /// only runs when a ClockTestsCompleted handler is attached.
      /// </summary>
      private void start()
      {
         resetTest(true);
         _testCounter++;

         if (_testCounter <= NumberOfTestsToRun)
            myToken = ThreadManager.Instance.AddBackgroundThread(runFrequencyCalibrationTest,
                                                                    StopFrequencyCalibrationTest,
                                                                    null,
                                                                    "CT Thread");
         else
         {
            if (ClockTestsCompleted != null)
            {
               // The 25 passed here matches the increment that getValueRange produces for 255
               // split into ten steps.
               myCalculatedAdjustmentValue = calculateCalibrationValue(_oscillatorRangeSteps, _capturedOscillatorRangeSteps, 25, out myCalculatedClockAccuracy);
               ClockTestsCompleted(this, new ClockTestsResultsArgs(myCalculatedAdjustmentValue));
            }
         }
      }

      /// <summary>
      /// Executed on the background thread registered by start. The oscillator pull is set before
      /// the clock test begins, so every pulse of the step is measured at that pull value.
      /// </summary>
      private void runFrequencyCalibrationTest(CancellationToken token, Action cleanUp, ThreadStates states)
      {
         try
         {
            if (token.IsCancellationRequested)
               return;

            Thread.CurrentThread.CurrentUICulture = _ci;
            Thread.CurrentThread.CurrentCulture = _ci;

            // The counter was already incremented in start, hence the minus one; step 1 uses 25,
            // step 10 uses 250.
            OscillatorValue = (byte)_oscillatorRangeSteps[_testCounter - 1];
            myDataProvider.SetOscillatorPull(myInterfaceComms, new byte[] { OscillatorValue, 0 });

            if (_timerRequired)
            {
               StartPulseTimer();
               StartTestTimer();
            }

            myDataProvider.BeginTachoClockTest(token, myInterfaceComms);
         }
         catch (Exception e)
         {
            // Exceptions are handed to EA.Publish inside a ThreadingExceptionMessage instead of
            // escaping the background thread.
            EA.Publish(new ThreadingExceptionMessage(this, e));
         }
      }

      /// <summary>
      /// Registered as the stop callback for the background thread in start.
      /// </summary>
      public void StopFrequencyCalibrationTest()
      {
         myDataProvider.StopClockTest(myInterfaceComms);
      }

      /// <summary>
      /// True clears only the per-step pulse measurement state; false restarts the whole run.
      /// Removing the handler before adding it keeps exactly one subscription, even across repeated
      /// begins.
      /// </summary>
      private void resetTest(bool incrementalReset)
      {
         if (incrementalReset)
         {
            _retry = 0;
            _firstVal = 0.0;
            _isSecondPulse = false;
            _pulseWidthSum = 0.0;
            _count = 0;
            _stable = 0;
            _previousPulseWidth = 0;
         }
         else
         {
            _testCounter = 0;
            myDataProvider.PulseFired -= PulseFiredHandler;
            myDataProvider.PulseFired += PulseFiredHandler;
            _oscillatorRangeSteps = getValueRange(RANGE_START_AT_ZERO, RANGE_MAX, NumberOfTestsToRun, RANGE_INCLUDE_MAX);
            _capturedOscillatorRangeSteps = new double[NumberOfTestsToRun];
         }
      }

      /// <summary>
      /// Calculates the best calibration value for the clock test cycle
      /// </summary>
      /// <param name="range">The range of ocillator values</param>
      /// <param name="testResults">The clock test results for the associated ocillator valuea</param>
      /// <param name="clockAccuracy">The clock accuracy</param>
      /// <param name="incrementStep">The increment step used between taking the test results</param>
      /// <returns>The best ocillator adjustment value based on the clock test results</returns>
      private byte calculateCalibrationValue(int[] range, double[] testResults, int incrementStep, out double clockAccuracy)
      {
         #region Variables

         var resultsList = testResults.ToList();
         var ranges = range.ToList();
         #endregion

         if (!ranges.Count.Equals(resultsList.Count))
            throw new SyleliaException("Calibration test results do not match test ranges", EnumErrorCode.SRE_APPLICATION_ERROR, new SyleliaAppExtendedExceptionInfo());

         // DefaultIfEmpty yields 0.0 when one side has no values. With only non-negative results,
         // lowerBoundaryIndex is found only if some result is exactly 0.0; otherwise the next
         // check throws.
         var smallestNegative = resultsList.FindAll(x => x < 0.0).DefaultIfEmpty().Max();
         var smallestPositive = resultsList.FindAll(x => x >= 0.0).DefaultIfEmpty().Min();

         // FindIndex returns the first match, so with duplicate results the earliest step is used.
         var lowerBoundaryIndex = resultsList.FindIndex(x => x.Equals(smallestNegative));
         var upperBoundaryIndex = resultsList.FindIndex(x => x.Equals(smallestPositive));

         if (lowerBoundaryIndex.Equals(-1) || upperBoundaryIndex.Equals(-1))
            throw new SyleliaException("Invalid calibration range results", EnumErrorCode.SRE_APPLICATION_ERROR, new SyleliaAppExtendedExceptionInfo());

         //set the clock accuracy value
         if (Math.Abs(smallestNegative) <= smallestPositive)
         {
            clockAccuracy = smallestNegative;
         }
         else
         {
            clockAccuracy = smallestPositive;
         }

         // Example: steps 100 and 125 measured -2.0 and 3.0, so the denominator is 5 and the
         // result is 100 - abs(-2 / 5 * 25) = 90. Equal boundary results fall back to a
         // denominator of 1.
         var denominator = resultsList[upperBoundaryIndex] - testResults[lowerBoundaryIndex];
         denominator = denominator.Equals(0.0) ? 1.0 : denominator;
         var retval = (double)ranges[lowerBoundaryIndex] - Math.Abs(resultsList[lowerBoundaryIndex] / denominator * incrementStep);

         // The cast truncates toward zero. The value is always taken downward from the oscillator
         // step of the smallest negative result.
         return (byte)retval;
      }

      /// <summary>
      /// Calling this while a timer exists does nothing, so the existing countdown is not
      /// restarted. Each pulse stops this timer, and it is only recreated at the next step.
      /// </summary>
      public void StartPulseTimer()
      {
         if (_pulseTimer != null)
            return;

         // Elapsed is raised on a thread pool thread, so abandonTest runs off the test thread.
         _pulseTimer = new System.Timers.Timer { Interval = NO_PULSE_STOP_TIME };
         _pulseTimer.Elapsed += new ElapsedEventHandler(pulseTimerElapsed);
         _pulseTimer.Start();
      }

      public void StartTestTimer()
      {
         if (_testTimer != null) 
            return;

         // Stopped when ClockTestCompleted fires, so it limits how long a step may take to reach a
         // stable reading.
         _testTimer = new System.Timers.Timer { Interval = TEST_LENGTH_STOP_TIME };
         _testTimer.Elapsed += new ElapsedEventHandler(testTimerElapsed);
         _testTimer.Start();
      }

      private void pulseTimerElapsed(object sender, ElapsedEventArgs e)
      {
         abandonTest("Clock Test Timed out. No Pulses Received.");
      }

      private void testTimerElapsed(object sender, ElapsedEventArgs e)
      {
         abandonTest("Clock Test Timed out. Maximum test duration lapsed.");
      }

      /// <summary>
      /// The field is passed by ref and set to null, so the next Start call creates a fresh timer
      /// instead of returning early.
      /// </summary>
      private void stopTimer(ref System.Timers.Timer t)
      {
         if (t != null)
         {
            t.Stop();
            t = null;
         }
      }

      public void StopPulseTimer()
      {
         stopTimer(ref _pulseTimer);
      }

      public void StopTestTimer()
      {
         stopTimer(ref _testTimer);
      }

      /// <summary>
      /// Both timers are stopped first, so neither can fire again during the failure. Passing false
      /// detaches the pulse handler, and the failure event carries null event args.
      /// </summary>
      private void abandonTest(string reason)
      {
         Trace.WriteLine(reason);
         StopPulseTimer();
         StopTestTimer();
         CancelFrequencyCalibrationTest(false);

         if (ClockTestFailed != null)
            ClockTestFailed(this, null);
      }

      /// <summary>
      /// The PDF records the current time as the calibration date, while the data provider receives
      /// the due date set earlier, which stays DateTime.MinValue if never set.
      /// </summary>
      public void SaveCalibrationValues()
      {
         myDataProvider.SaveCalibrationValues(myCalculatedAdjustmentValue, myNextCalibrationDueDate);
         SaveCalibrationValuesToPdf(myCalculatedAdjustmentValue, myCalculatedClockAccuracy, DateTime.Now);
      }

      /// <summary>
      /// Stores the date without validation and always returns true.
      /// </summary>
      public bool SetNextCalibrationDueDate(DateTime nextCalibrationDueDate)
      {
         myNextCalibrationDueDate = nextCalibrationDueDate;

         return true;
      }
      #endregion
      #region Private Properties
      /// <summary>
      /// Parallel arrays: index i holds the oscillator step sent to the device and the time error
      /// captured for it. Both are rebuilt on every full reset.
      /// </summary>
      private int[] _oscillatorRangeSteps;
      private double[] _capturedOscillatorRangeSteps;
      #endregion
      #region Callbacks

      /// <summary>
      /// TestCount is the step counter at the time of the pulse. The error string is parsed with
      /// the invariant culture because PulseFiredHandler formats it that way.
      /// </summary>
      private void clockTestCompletedHandler(object sender, ClockTestResultsArgs e)
      {
         StopTestTimer();
         _capturedOscillatorRangeSteps[e.TestCount - 1] = Double.Parse(e.TimeErrorValue, CultureInfo.InvariantCulture);
      }

      /// <summary>
      /// Each pulse stops the no-pulse timer. Pulses whose old time is zero are skipped without
      /// counting toward the retry limit.
      /// </summary>
      public void PulseFiredHandler(object sender, ClockPulseEventArgs pulseData)
      {
         Trace.WriteLine("Pulse Received");
         StopPulseTimer();

         if (pulseData.OldPulseTime != 0)
         {
            _retry++;

            if (_retry < MAX_PULSE_RETRIEVAL_ATTEMPTS)
            {
               //for flexidock
               var pulseWidth = (double)(pulseData.NewPulseTime - pulseData.OldPulseTime);
               // Widths alternate: the first of a pair is checked as one third of its interval,
               // and the second as its own third plus the first's. Both halves go through the same
               // range check.
               pulseWidth = pulseWidth / 3;

               if (!_isSecondPulse)
               {
                  _firstVal = pulseWidth;
                  _isSecondPulse = true;
               }
               else
               {
                  pulseWidth += _firstVal;
                  _isSecondPulse = false;
                  Trace.WriteLine("Flexi Pulse Width : " + pulseWidth);
               }

               Trace.WriteLine("Pulse width must be within MIN : "
                              + MinPulseWidth + " and MAX : "
                              + MaxPulseWidth);

               if (pulseWidth < MaxPulseWidth && pulseWidth > MinPulseWidth)
               {
                  // Accepted widths feed a running average for the whole step, not only the latest
                  // pulse.
                  _count++;
                  _pulseWidthSum += pulseWidth;
                  pulseWidth = _pulseWidthSum / _count;

                  int sign;

                  // Example: an average of 1000100 gives 100 with sign 0. Then 100 * 864 / 1000 =
                  // 86.4 rounds to 86, which is reported as "-8.6".
                  if (pulseWidth >= 1000000)
                  {
                     pulseWidth -= 1000000;
                     sign = 0;
                  }
                  else
                  {
                     pulseWidth = 1000000 - pulseWidth;
                     sign = 1;
                  }

                  pulseWidth = Math.Round(pulseWidth, 0);
                  pulseWidth = pulseWidth * 864;
                  pulseWidth = pulseWidth / 1000;
                  pulseWidth = Math.Round(pulseWidth, 0);

                  Trace.WriteLine("Pulse Width 2 : " + pulseWidth);

                  // The first value unlikely to match the initial 0 becomes the reference. Any
                  // reading more than one away replaces the reference and restarts the stable
                  // count.
                  if (pulseWidth == _previousPulseWidth
                     || (pulseWidth == _previousPulseWidth - 1)
                     || (pulseWidth == _previousPulseWidth + 1))
                  {
                     Trace.WriteLine("[ClockTestModel] : Stable Pulse Found : " + pulseWidth);
                     _stable++;

                     // Fires on the fifth consecutive match and again on each further match while
                     // the streak continues, each time overwriting the same result slot.
                     if (_stable >= StablePulseCount)
                     {
                        if (ClockTestCompleted != null)
                        {
                           // The flag is true when the scaled width is below 1200. The error
                           // string is built with the invariant culture so
                           // clockTestCompletedHandler can parse it back.
                           ClockTestCompleted(this, new ClockTestResultsArgs((pulseWidth < 1200.0)
                                                                                   , (sign == 0 ? "-" : "+")
                                                                                     + (pulseWidth / 10.0).ToString(CultureInfo.InvariantCulture)
                                                                                   , _testCounter));
                        }
                     }
                  }
                  else
                  {
                     _previousPulseWidth = pulseWidth;
                     _stable = 0;
                  }
               }
            }
            else
            {
               Trace.WriteLine(string.Format("Clock Test Timed out. Exceeded {0} retries", MAX_PULSE_RETRIEVAL_ATTEMPTS.ToString(CultureInfo.InvariantCulture)));

               // The pulse handler stays attached here and the timers are not stopped, so each
               // further pulse raises the failure again.
               if (ClockTestFailed != null)
                  ClockTestFailed(this, null);
            }
         }
      }
      #endregion
      #region Private Fields

      private System.Timers.Timer _pulseTimer;
      private System.Timers.Timer _testTimer;
      /// <summary>
      /// Per-step measurement state, cleared by resetTest(true) at the start of every step.
      /// </summary>
      private int _retry;
      private int _count;
      private int _stable;
      private bool _isSecondPulse;
      private double _firstVal;
      private double _pulseWidthSum;
      private double _previousPulseWidth;
      /// <summary>
      /// Set by the Begin overloads, and decides whether runFrequencyCalibrationTest starts the
      /// watchdog timers.
      /// </summary>
      private bool _timerRequired;
      private int _testCounter;
      #endregion

      /// <summary>
      /// Creates integer array of included values.
      /// </summary>
      /// <param name="maxRange">Max value used in range.</param>
      /// <param name="stepCount">Desired amount of steps <remark>Must NOT be zero</remark>.</param>
      /// <param name="startAtZero">The returned array's min boundry is zero.</param>
      /// <param name="includeMaxValue">The resulting array includes the parameter max.</param>
      private static int[] getValueRange(bool startAtZero, int maxRange, int stepCount, bool includeMaxValue)
      {
         // Integer division: 255 / 10 = 25. A stepCount of zero throws DivideByZeroException.
         var increment = maxRange / stepCount;
         // Starting at 1 yields 25, 50, ..., 250. Starting at 0 maps the first element to 0 and
         // ends one increment lower.
         var range = Enumerable.Range(startAtZero ? 0 : 1, stepCount).Select(x => x.Equals(0) ? 0 : increment * x).ToList();

         // Only the last element is replaced, so the gap before the maximum can differ from the
         // increment.
         if (includeMaxValue && !range[range.Count - 1].Equals(maxRange))
            range[range.Count - 1] = maxRange;

         return range.ToArray();
      }

      private bool SaveCalibrationValuesToPdf(byte adjustmentValue, double clockAccuracy, DateTime calibrationDate)
      {
         var saveReportResult = false;

         try
         {
            var folderPath = @"c:\Your Documents";
            // The subfolder is created on demand, so the first save on a machine also creates it.
            var finalFolderPath = Path.Combine(folderPath, string.Format("OPTIMO_{0}", WPResources.Calibration.Trim()));

            if (!Directory.Exists(finalFolderPath))
            {
               Directory.CreateDirectory(finalFolderPath);
            }

            pdfDocument pdf = new pdfDocument("MyTitle", "MyAuthor", false);
            pdfPage page = pdf.addPage();
            // The date inside the report is day.month.year, while the filename puts year first so
            // report files sort by time.
            string dateString = string.Format("{0:00}.{1:00}.{2}", calibrationDate.Day, calibrationDate.Month, calibrationDate.Year);
            string timeString = calibrationDate.ToString("HH:mm:ss", CultureInfo.InvariantCulture);

            // Lines are placed from the y coordinate 700 downward in steps of 50, in a 16 point
            // Courier font.
            page.addText(string.Format("{0} = {1}", WPResources.WPDate, dateString), 50, 700, predefinedFont.csCourier, 16);
            page.addText(string.Format("{0} = {1}", WPResources.WPTime, timeString), 50, 650, predefinedFont.csCourier, 16);
            page.addText(string.Format(WPResources.ClockAccuracyEqualsSPerDay, clockAccuracy.ToString()), 50, 600, predefinedFont.csCourier, 16);
            page.addText(string.Format("{0} = {1}", WPResources.WPAdjustmentValue, adjustmentValue), 50, 550, predefinedFont.csCourier, 16);

            // The seconds in the name make collisions unlikely but possible: two saves in the same
            // second target the same file.
            var filename = string.Format(@"{0}{1}.{2:00}.{3:00}_{4}.pdf", WPResources.Calibration.Trim(), calibrationDate.Year, calibrationDate.Month, calibrationDate.Day, calibrationDate.ToString("HH.mm.ss", CultureInfo.InvariantCulture));
            var fileName = Path.Combine(finalFolderPath, filename);

            pdf.createPDF(fileName);

            saveReportResult = File.Exists(fileName);
         }
         catch (Exception ex)
         {
            // Any failure while building or writing the report is wrapped with the PDF error code
            // and the original exception.
            throw new SyleliaException("Calibration Result Error", ex, EnumErrorCode.SRE_PDF_GENERIC_ERROR, new SyleliaAppExtendedExceptionInfo());
         }

         // This check sits outside the try, so its exception is not wrapped a second time. The
         // method either returns true or throws.
         if (!saveReportResult)
         {
            throw new SyleliaException("The PDF was not created", EnumErrorCode.SRE_PDF_GENERIC_ERROR, new SyleliaAppExtendedExceptionInfo());
         }

         return true;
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
