/*
 * Bench test model in which nearly every member forwards to the IBenchTestTachoCommands instance,
 * so speed, odometer, clock, driver duty and comms calls all reach one tacho commands object. The
 * constructor reads the current country once into Locale, and Locale then drives the title text,
 * the Logic string and the data provider chosen for the test steps. GetSteps and Title both branch
 * on whether a custom bench test is selected for a non-digital tacho. ErrorCode is shared state:
 * InitialiseBenchTestData clears it, GetTachoClock overwrites it, and CompareTimeToReferenceTime
 * may then set it to 1.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.Threading;
using Fenmerex.MkIII.Applications.Programmer.DA.Interfaces.DataProviders;
using Fenmerex.WP.Applications.Programmer.BL.Interfaces.Models;
using Fenmerex.WP.Applications.Programmer.Libraries.DA.Interfaces.DataModels;
using Fenmerex.WP.Applications.Programmer.Libraries.DA.Interfaces.DataProviders;
using Fenmerex.WP.Common.Helpers.CaliburnMicroExtensions;
using Fenmerex.WP.Common.Services.Libraries.ResourceDisposal;
using Fenmerex.WP.Common.XCut.Enum;
using Fenmerex.WP.Common.XCut.SyleliaExceptions;
using Fenmerex.WP.Frameworks.WizardFramework.Libraries.Messages;
using Fenmerex.WP.Resources;

namespace Fenmerex.WP.Applications.ProgrammerTest.Stubs.BL.Models
{
    /// <summary>
    /// Derives from DisposableObject, so disposal reaches the DisposeOfManagedObjects override
    /// below.
    /// </summary>
    public class BenchTestModelStub : DisposableObject, IBenchTestModel
    {
        #region Readonly & static fields

        private readonly IProgrammerDataProvider _programmerDataProvider;
        private readonly IBenchTestFactory _benchTestFactory;
        /// <summary>
        /// Decides between the custom step list and the factory-built one, both in GetSteps and in
        /// the title.
        /// </summary>
        private readonly ICustomBenchTestDataProvider _customBenchTestDataProvider;
        /// <summary>
        /// Protected so that derived models can forward their overrides to the same commands
        /// object.
        /// </summary>
        protected readonly IBenchTestTachoCommands _tachoCommands;

        #endregion

        #region Private Attributes

        private string _logic;

        #endregion
        #region Auto Properties

        /// <summary>
        /// Holds Locale.Description once InitialiseBenchTestData has run, and null before that.
        /// </summary>
        public string Logic
        {
            get { return _logic; }
            private set { _logic = value; }
        }

        private int _speedScale;

        /// <summary>
        /// Only the title reads it: a value above 0 switches to the speed-scale title template,
        /// while 0 or less uses the plain form.
        /// </summary>
        public int SpeedScale
        {
            get { return _speedScale; }
            set { _speedScale = value; }
        }

        private bool _isPassed;

        public bool IsPassed
        {
            get { return _isPassed; }
            private set { _isPassed = value; }
        }

        private byte _errorCode;

        /// <summary>
        /// Set by GetTachoClock from the byte returned with the clock, set to 1 by
        /// CompareTimeToReferenceTime when its result is negative, and reset to 0 by
        /// InitialiseBenchTestData.
        /// </summary>
        public byte ErrorCode
        {
            get { return _errorCode; }
            set { _errorCode = value; }
        }

        private int _digitalBenchTestType;

        /// <summary>
        /// Passed to the factory-built data provider in GetSteps to choose which steps that
        /// provider returns.
        /// </summary>
        public int DigitalBenchTestType
        {
            get { return _digitalBenchTestType; }
            private set { _digitalBenchTestType = value; }
        }

        /// <summary>
        /// Read live from the tacho commands on every access and never copied here; the same holds
        /// for Kfactor, CurrentSpeed and CurrentOdometer.
        /// </summary>
        public bool TestStarted 
        {
            get { return _tachoCommands.TestStarted; }
        }

        /// <summary>
        /// Integer K factor stored on the tacho commands object. GetKfactor returns a double from a
        /// separate call, and CurrentKFactor comes from the programmer data provider instead.
        /// </summary>
        public int Kfactor
        {
            get { return _tachoCommands.Kfactor; }
            set { _tachoCommands.Kfactor = value; }
        }

        private double _startOdometer;

        public double StartOdometer
        {
            get { return _startOdometer; }
            set { _startOdometer = value; }
        }

        private double _endOdometer;

        public double EndOdometer
        {
            get { return _endOdometer; }
            set { _endOdometer = value; }
        }

        public string Title
        {
            // Rebuilt on each read, so a change to SpeedScale or to the custom test selection
            // shows up on the next access.
            get { return BuildBenchTestTitle(); }
        }

        /// <summary>
        /// Nullable value passed straight through from the programmer data provider.
        /// </summary>
        public ushort? CurrentKFactor
        {
            get { return _programmerDataProvider.GetCurrentKFactor(); }
        }

        private ICountryType _locale;

        public ICountryType Locale
        {
            get { return _locale; }
            private set { _locale = value; }
        }

        #endregion

        #region Constructors

        /// <summary>
        /// Every dependency is checked before any field is assigned, so a null argument throws
        /// ArgumentNullException naming it. The settings provider is not kept: Locale is read from
        /// it once here, so this instance never sees a later country change.
        /// </summary>
        public BenchTestModelStub(IBenchTestTachoCommands tachoCommands, ISettingsDataProvider settingsDataProvider, ICustomBenchTestDataProvider customBenchTestDataProvider, IProgrammerDataProvider programmerDataProvider, IBenchTestFactory benchTestFactory)
        {
            if (tachoCommands == null) throw new ArgumentNullException("tachoCommands");
            if (settingsDataProvider == null) throw new ArgumentNullException("settingsDataProvider");
            if (customBenchTestDataProvider == null) throw new ArgumentNullException("customBenchTestDataProvider");
            if (programmerDataProvider == null) throw new ArgumentNullException("programmerDataProvider");
            if (benchTestFactory == null) throw new ArgumentNullException("benchTestFactory");

            _customBenchTestDataProvider = customBenchTestDataProvider;
            _programmerDataProvider = programmerDataProvider;
            _benchTestFactory = benchTestFactory;
            _tachoCommands = tachoCommands;

            Locale = settingsDataProvider.CurrentCountry;
            //Note that we do not want to send a logEvent here as we are NOT executing a command.
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Call at the start of a run. It copies the locale description into Logic and clears any
        /// ErrorCode left from an earlier clock read or comparison.
        /// </summary>
        public void InitialiseBenchTestData()
        {
            Logic = NationalLogic();
            ErrorCode = 0;
        }

        public void SetTachoSpeed(int toInt32, int time, bool stopPulses)
        {
            _tachoCommands.SetTachoSpeed(toInt32, time, stopPulses);
        }

        public void StartTest()
        {
            _tachoCommands.StartTest();
        }

        public void StopTest()
        {
            _tachoCommands.StopTest();
        }

        public double GetTachoSpeed()
        {
            return _tachoCommands.GetTachoSpeed();
        }

        /// <summary>
        /// Virtual, like GetSpeedScale, GetDriverDuty, CloseComms and GetTachoClock, so a derived
        /// model can replace the forwarding.
        /// </summary>
        public virtual void SetDriverDuty(int i, int driverMode)
        {
            _tachoCommands.SetDriverDuty(i, driverMode);
        }

        public virtual int GetSpeedScale()
        {
            return _tachoCommands.GetSpeedScale();
        }


        public double GetDetailedOdometer()
        {
            return _tachoCommands.GetDetailedOdometer();
        }

        public void SendTimeToTacho(string commandParam)
        {
            _tachoCommands.SendTimeToTacho(commandParam);
        }

        public int GetOdometer()
        {
            return _tachoCommands.GetOdometer();
        }

        public double GetKfactor()
        {
            return _tachoCommands.GetKfactor();
        }

        public bool OpenComms()
        {
            return _tachoCommands.OpenComms();
        }

        public virtual bool CloseComms(bool closeFlag)
        {
            // Marks each close request in the trace output before it is forwarded.
            Trace.WriteLine("public virtual bool CloseComms(bool closeFlag)");
            return _tachoCommands.CloseComms(closeFlag);
        }

        public void StopCollectingPulses()
        {
            _tachoCommands.StopCollectingPulses();
        }

        public void StopTachoSpeedBelgian()
        {
            _tachoCommands.StopTachoSpeedBelgian();
        }

        public void CloseInterfaceComms()
        {
            Trace.WriteLine("  public void CloseInterfaceComms()");
            _tachoCommands.CloseInterfaceComms();
        }

        public void StartClockTest()
        {
            _tachoCommands.StartClockTest();
        }

        public void CancelClockTest()
        {
            _tachoCommands.CancelClockTest();
        }

        public void SoundBuzzer()
        {
            _tachoCommands.SoundBuzzer();
        }

        public Programmer.Libraries.DA.DataModels.Annex1bTachoParameterBlock GetAnnex1bTachoParams(bool getK, bool getW, bool getL, bool getTyre, bool getVin, bool getVrn, bool getOdo, bool getSpAuth)
        {
            return _tachoCommands.GetAnnex1bTachoParams(getK, getW, getL, getTyre, getVin, getVrn, getOdo, getSpAuth);
        }

        public void SetWaitTime(int time, Action action)
        {
            _tachoCommands.SetWaitTime(time, action);
        }

        public void SetTachoSpeedIncrement(int updatePreviousSpeed)
        {
            _tachoCommands.SetTachoSpeedIncrement(updatePreviousSpeed);
        }

        public decimal GetBelgianTestMileage()
        {
            return _tachoCommands.GetBelgianTestMileage();
        }

        public void StartCollectingPulses()
        {
            _tachoCommands.StartCollectingPulses();
        }

        public virtual int GetDriverDuty(int driver)
        {
            return _tachoCommands.GetDriverDuty(driver);
        }

        public double CurrentSpeed
        {
            get { return _tachoCommands.CurrentSpeed; }
        }

        public double CurrentOdometer
        {
            get { return _tachoCommands.CurrentOdometer; }
        }

        public ITachoType TachoType()
        {
            return _tachoCommands.TachoType;
        }

        /// <summary>
        /// The tuple carries the clock time and a status byte. The byte replaces ErrorCode on every
        /// call, so a status of 0 clears any earlier code.
        /// </summary>
        public virtual DateTime GetTachoClock()
        {
            Tuple<DateTime, byte> result = _tachoCommands.GetTachoClock();
            ErrorCode = result.Item2;
            return result.Item1;
        }

        /// <summary>
        /// Returns the reference time minus the tacho time. It sets ErrorCode to 1 only when the
        /// result is negative and never clears it. Example: a reference of 10:00:05 against a tacho
        /// of 10:00:00 gives +5 s and leaves ErrorCode alone, while a tacho of 10:00:08 gives -3 s
        /// and sets ErrorCode to 1.
        /// </summary>
        public TimeSpan CompareTimeToReferenceTime(DateTime tachoClock, DateTime referenceTime)
        {
            TimeSpan temporaryIndicatedTimeSpan = referenceTime - tachoClock;
            Trace.WriteLine("Difference = " + temporaryIndicatedTimeSpan.TotalSeconds);

            if (temporaryIndicatedTimeSpan.TotalSeconds < 0)
            {
                ErrorCode = 1; //too slow
                Trace.WriteLine("ErrorCode = " + ErrorCode);
            }
            return temporaryIndicatedTimeSpan;
        }

        /// <summary>
        /// Blocks the calling thread for at least 3 s, so it must run off the UI thread. It waits 2
        /// s, then polls once a second until a speed is read. The first SyleliaException ends the loop,
        /// and a speed of 0 is still published in that case.
        /// </summary>
        public void GetTachoSpeedBackground()
        {
            bool beginPulseCollection = false;
            double tachoSpd = 0;

            int exceptionCount = 0;

            Thread.Sleep(2000);

            // Each pass ends the loop: a successful read sets beginPulseCollection, and a
            // SyleliaException raises exceptionCount to 1. Any other exception leaves the method
            // without publishing.
            while (!beginPulseCollection && exceptionCount == 0)
            {
                Thread.Sleep(1000);
                try
                {
                    tachoSpd = _tachoCommands.GetTachoSpeed();
                    beginPulseCollection = true;
                }
                catch (SyleliaException)
                {
                    exceptionCount++;
                }
            }
            EA.Publish(new TachoSpeedMessage(tachoSpd));
        }
        #endregion

        #region Private Methods

        /// <summary>
        /// A custom test on a non-digital tacho gives the CustomBenchTest text, a dash and the
        /// tacho name id. Otherwise three country descriptions map to fixed translation keys, and
        /// any other description is used as the key itself.
        /// </summary>
        private string BuildBenchTestTitle()
        {
            string temp = string.Empty;
            if (_customBenchTestDataProvider.GetCustomBenchTestSelected() && !_tachoCommands.TachoType.IsDigital)
            {
                return Utils.Translate("CustomBenchTest") + " - " + _tachoCommands.TachoType.TachoNameId;
            }

            string loc = string.Empty;
            switch (Locale.Description)
            {
                case "Czech Republic":
                    loc = Utils.Translate("CzechRepublic");
                    break;
                case "Russian Federation":
                    loc = Utils.Translate("Russia");
                    break;
                case "United Kingdom":
                    loc = Utils.Translate("UK");
                    break;
                default:
                    loc = Utils.Translate(Locale.Description);
                    break;
            }
            
            // With a SpeedScale of 125, the BenchTestEqualsSpeedScale text has {0} replaced by the
            // country text, {1} by the tacho name id and {2} by "125", formatted with the
            // invariant culture.
            if (SpeedScale > 0)
            {
                temp = Utils.Translate("BenchTestEqualsSpeedScale");


                temp = temp.Replace("{0}", loc);
                temp = temp.Replace("{1}", _tachoCommands.TachoType.TachoNameId);
                temp = temp.Replace("{2}", SpeedScale.ToString(CultureInfo.InvariantCulture));
            }
            else
            {
                // Without a speed scale the title is the country text, "; ", the BENCHTEST text, a
                // space and the tacho name id.
                temp = string.Format(loc + "; " + Utils.Translate("BENCHTEST") + " " + _tachoCommands.TachoType.TachoNameId);
            }

            return temp;
        }

        /// <summary>
        /// Uses the same custom, non-digital test as the title. The custom path also publishes a
        /// help section message for the custom bench test. The other path asks the factory for a
        /// data provider built from the tacho type and the locale's AlphaRefTag.
        /// </summary>
        public IList<IBenchTestStep> GetSteps()
        {
            IList<IBenchTestStep> temp;
            if (_customBenchTestDataProvider.GetCustomBenchTestSelected() && !_tachoCommands.TachoType.IsDigital)
            {
                EA.Publish(new SetHelpFileSectionMessage(EnumHelpFileSection.CustomBenchTest));
                temp = _customBenchTestDataProvider.GetCustomBenchTestSteps();
                // Only the custom list is altered: its last SetTachoSpeed step is set to stop
                // pulses.
                temp = SetStopPulsesOnFinalTachoSpeedCommand(temp);
            }
            else
            {
                Trace.WriteLine("********* :" + Locale.AlphaRefTag);
                IBenchTestDataProvider testDataProvider = _benchTestFactory.BuildDataProvider(_tachoCommands.TachoType, Locale.AlphaRefTag);
                temp = testDataProvider.GetTestSteps(DigitalBenchTestType);
            }
            return temp;
        }

        /// <summary>
        /// Scans from the end and flags only the last SetTachoSpeed step, changing that item in
        /// place and returning the same list. Example: for the commands SetTachoSpeed, other,
        /// SetTachoSpeed, other, index 2 gets StopPulses and index 0 is left as it was. An empty
        /// list, or one with no SetTachoSpeed, comes back unchanged.
        /// </summary>
        private IList<IBenchTestStep> SetStopPulsesOnFinalTachoSpeedCommand(IList<IBenchTestStep> steps)
        {
            for (int i = steps.Count - 1; i >= 0; i--)
            {
                if (StepIsSetTachoSpeed(steps[i]))
                {
                    steps[i].StopPulses = true;
                    break;
                }
            }
            return steps;
        }

        private bool StepIsSetTachoSpeed(IBenchTestStep benchTestStep)
        {
            return benchTestStep.Command == EnumBenchTestCommand.SetTachoSpeed;
        }

        /// <summary>
        /// Accepts every step, whatever its contents.
        /// </summary>
        public bool CheckStepIsValid(IBenchTestStep step)
        {
            return true;
        }

        /// <summary>
        /// Source of Logic: the country description read at construction.
        /// </summary>
        private string NationalLogic()
        {
            return Locale.Description;
        }

        protected override void DisposeOfManagedObjects()
        {
            // Unsubscribes this instance from EA before the base class disposal runs.
            EA.Unsubscribe(this);

            base.DisposeOfManagedObjects();
        }
        #endregion

    }
}
