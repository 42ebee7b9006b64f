/*
 * Bench-tests a tachograph for the programmer application, and most of the work is forwarded to
 * the injected IBenchTestTachoCommands. The locale and digital test type are read from settings
 * once, in the constructor. Together with the custom-bench-test choice and whether the tacho is
 * digital, they decide the title text and which step list GetSteps builds. ErrorCode is shared
 * state: InitialiseBenchTestData resets it, GetTachoClock overwrites it with the tacho's code, and
 * CompareTimeToReferenceTime sets it to 0x01 when the tacho clock is ahead. Messages are published
 * through EA, and disposal unsubscribes this instance from it.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading;
using Caliburn.Micro;
using Fenmerex.MkIII.Applications.Programmer.DA.Interfaces.DataProviders;
using Fenmerex.WP.Applications.Programmer.BL.Interfaces.Models;
using Fenmerex.WP.Applications.Programmer.Libraries.DA;
using Fenmerex.WP.Applications.Programmer.Libraries.DA.DataModels;
using Fenmerex.WP.Applications.Programmer.Libraries.DA.Interfaces.DataModels;
using Fenmerex.WP.Applications.Programmer.Libraries.DA.Interfaces.DataProviders;
using Fenmerex.WP.Common.Helpers.CaliburnMicroExtensions;
using Fenmerex.WP.Common.XCut.Enum;
using Fenmerex.WP.Frameworks.WizardFramework.Libraries.Messages;
using Fenmerex.WP.Resources;

namespace Fenmerex.WP.Applications.Programmer.Libraries.BL.Models
{
    public class BenchTestModel : Common.Services.Libraries.ResourceDisposal.DisposableObject, IBenchTestModel
    {
        private readonly IProgrammerDataProvider _programmerDataProvider;
        private readonly IBenchTestFactory _benchTestFactory;
        private readonly ICustomBenchTestDataProvider _customBenchTestDataProvider;
        /// <summary>
        /// Protected so that subclasses can issue tacho commands directly, alongside the virtual
        /// members they override.
        /// </summary>
        protected readonly IBenchTestTachoCommands _tachoCommands;

        public string Logic { get; private set; }
        public int SpeedScale { get; set; }
        public bool IsPassed { get; private set; }
        /// <summary>
        /// Reset to 0 by InitialiseBenchTestData. Set from the tacho's reply in GetTachoClock, and
        /// set to 0x01 by a negative clock difference. CompareTimeToReferenceTime never clears it.
        /// </summary>
        public byte ErrorCode { get; set; }

        public bool TestStarted
        {
            get
            {
                return _tachoCommands.TestStarted;
            }
        }

        /// <summary>
        /// Kfactor goes to the tacho command layer, but CurrentKFactor below is read from the
        /// programmer data provider. The two can come from different places.
        /// </summary>
        public int Kfactor
        {
            get
            {
                return _tachoCommands.Kfactor;
            }
            set
            {
                _tachoCommands.Kfactor = value;
            }
        }

        public double StartOdometer { get; set; }

        public double EndOdometer { get; set; }

        /// <summary>
        /// Rebuilt on every get, so a change to SpeedScale or to the custom-test selection shows on
        /// the next read.
        /// </summary>
        public string Title
        {
            get
            {
                return BuildBenchTestTitle();
            }
        }

        public ushort? CurrentKFactor
        {
            get
            {
                return _programmerDataProvider.GetCurrentKFactor();
            }
        }

        public ICountryType Locale { get; private set; }
        public int DigitalBenchTestType { get; private set; }

        /// <summary>
        /// All five dependencies are required. The settings provider is not kept: Locale and
        /// DigitalBenchTestType are copied from it here, so later settings changes don't reach this
        /// instance.
        /// </summary>
        public BenchTestModel(IBenchTestTachoCommands tachoCommands,
                              ISettingsDataProvider settingsDataProvider,
                              ICustomBenchTestDataProvider customBenchTestDataProvider,
                              IProgrammerDataProvider programmerDataProvider,
                              IBenchTestFactory benchTestFactory)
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

            DigitalBenchTestType = settingsDataProvider.DigitalBenchTestType;
        }

        /// <summary>
        /// Call before a test run: it sets Logic to the locale description and clears any error
        /// code left from an earlier clock check.
        /// </summary>
        public void InitialiseBenchTestData()
        {
            Logic = NationalLogic();
            ErrorCode = (byte) 0x00;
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
            var open = _tachoCommands.OpenComms();
            // The unit's scale, worked out when comms open, picks the script's speed rows unless a
            // script row has set one.
            if (SpeedScale == 0)
                SpeedScale = _tachoCommands.CurrentSpeedScale;
            return open;
        }

        public virtual bool CloseComms(bool closeFlag)
        {
            System.Diagnostics.Trace.WriteLine(@"public virtual bool CloseComms(bool closeFlag)");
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
            System.Diagnostics.Trace.WriteLine(@"  public void CloseInterfaceComms()");
            _tachoCommands.CloseInterfaceComms();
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
            get
            {
                return _tachoCommands.CurrentSpeed;
            }
        }

        public double CurrentOdometer
        {
            get
            {
                return _tachoCommands.CurrentOdometer;
            }
        }

        public ITachoType TachoType()
        {
            return _tachoCommands.TachoType;
        }

        /// <summary>
        /// The tacho returns a pair, the clock in Item1 and a status byte in Item2. The status
        /// replaces ErrorCode, including any earlier 0x01.
        /// </summary>
        public virtual DateTime GetTachoClock()
        {
            var result = _tachoCommands.GetTachoClock();

            ErrorCode = result.Item2;

            return result.Item1;
        }

        /// <summary>
        /// The difference is reference minus tacho. A tacho reading 12:00:05 against a reference of
        /// 12:00:00 gives −5 seconds, which marks the tacho as ahead.
        /// </summary>
        public TimeSpan CompareTimeToReferenceTime(DateTime tachoClock, DateTime referenceTime)
        {
            var deltaTime = referenceTime - tachoClock;

            Trace.WriteLine(@"Difference = " + deltaTime.TotalSeconds);

            if (deltaTime.TotalSeconds < 0)
            {
                ErrorCode = 0x01;

                Trace.WriteLine(@"ErrorCode = " + ErrorCode);
            }

            return deltaTime;
        }

        /// <summary>
        /// Blocks the calling thread for about three seconds before publishing, and always
        /// publishes a TachoSpeedMessage.
        /// </summary>
        public void GetTachoSpeedBackground()
        {
            bool result = false;
            double speed = 0.0;

            int attemptsCounter = 0;

            Thread.Sleep(2000);

            // The loop body runs once. A successful read sets result, and a failed read raises
            // attemptsCounter to 1; either ends the loop. After a failure the published speed is
            // 0.0.
            while ((result == false) && attemptsCounter == 0)
            {
                Thread.Sleep(1000);
              
                try
                {
                    speed = _tachoCommands.GetTachoSpeed();
                    result = true;
                }
                catch (Common.XCut.SyleliaExceptions.SyleliaException)
                {
                    attemptsCounter++;
                }
            }          

            EA.Publish(new TachoSpeedMessage(speed));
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

        public Annex1bTachoParameterBlock GetAnnex1bTachoParams(bool getK, 
                                                                bool getW, 
                                                                bool getL, 
                                                                bool getTyre, 
                                                                bool getVin, 
                                                                bool getVrn, 
                                                                bool getOdo, 
                                                                bool getSpAuth)
        {
            return _tachoCommands.GetAnnex1bTachoParams(getK, getW, getL, getTyre, getVin, getVrn, getOdo, getSpAuth);
        }

        /// <summary>
        /// Three cases in order: a custom test on an analogue tacho, then Germany with a fixed
        /// title, then a template that includes the speed scale when one is known, and otherwise a
        /// plain locale-and-tacho title.
        /// </summary>
        private string BuildBenchTestTitle()
        {
            string benchTestTitle = string.Empty;

            if (_customBenchTestDataProvider.GetCustomBenchTestSelected() && _tachoCommands.TachoType.IsDigital == false)
            {
                return Fenmerex.WP.Resources.Utils.Translate("CustomBenchTest") + " - " + _tachoCommands.TachoType.TachoNameId;
            }
            else
            {
                string localeDescription = string.Empty;
                // These three country descriptions are translated through their own resource keys.
                // Any other description is used directly as its own translation key.
                switch (Locale.Description)
                {
                    case @"Czech Republic":
                        localeDescription = "CzechRepublic".Translate();
                        break;

                    case @"Russian Federation":
                        localeDescription = "Russia".Translate();
                        break;

                    case @"United Kingdom":
                        localeDescription = "UK".Translate();
                        break;

                    default:
                        localeDescription = Locale.Description.Translate();
                        break;
                }

                // Germany gets a fixed title that leaves out the locale, tacho name and speed
                // scale.
                if (Locale.CountryId == EnumSupportedCountry.Germany)
                {
                    benchTestTitle = "WPIxladexTestSemiAutomatic".Translate();
                }
                else if (SpeedScale > 0)
                {
                    // The placeholders are filled with string Replace rather than formatting. With
                    // SpeedScale 120, "{2}" becomes "120" in invariant culture, whatever the UI
                    // culture.
                    benchTestTitle = "BenchTestEqualsSpeedScale".Translate();
                    benchTestTitle = benchTestTitle.Replace("{0}", localeDescription);
                    benchTestTitle = benchTestTitle.Replace("{1}", _tachoCommands.TachoType.TachoNameId);
                    benchTestTitle = benchTestTitle.Replace("{2}", SpeedScale.ToString(System.Globalization.CultureInfo.InvariantCulture));
                }
                else
                {
                    benchTestTitle = string.Format(localeDescription + "; " + Fenmerex.WP.Resources.Utils.Translate("BENCHTEST") + " " + _tachoCommands.TachoType.TachoNameId);
                }
            }

            return benchTestTitle;
        }

        /// <summary>
        /// Custom steps are used only for analogue tachos. A digital tacho always gets steps from
        /// the factory, even when a custom test is selected.
        /// </summary>
        public IList<IBenchTestStep> GetSteps()
        {
            IList<IBenchTestStep> benchTestSteps;

            if (_customBenchTestDataProvider.GetCustomBenchTestSelected() && _tachoCommands.TachoType.IsDigital == false)
            {
                // Points the help view at the custom bench test section before the custom steps
                // are loaded.
                EA.Publish(new SetHelpFileSectionMessage(EnumHelpFileSection.BenchTestCustomHtmlHelp));

                benchTestSteps = _customBenchTestDataProvider.GetCustomBenchTestSteps();

                // The last set-speed step of a custom script is made to stop the pulses, so the
                // simulated speed ends with the script.
                benchTestSteps = SetStopPulsesOnFinalTachoSpeedCommand(benchTestSteps);
            }
            else
            {
                System.Diagnostics.Trace.WriteLine(@"********* :" + Locale.AlphaRefTag);

                // The factory picks a data provider from the tacho type and the locale's
                // AlphaRefTag. DigitalBenchTestType then picks which step set that provider
                // returns.
                var benchTestDataProvider = _benchTestFactory.BuildDataProvider(_tachoCommands.TachoType, Locale.AlphaRefTag);

                benchTestSteps = benchTestDataProvider.GetTestSteps(DigitalBenchTestType);
            }

            return benchTestSteps;
        }

        /// <summary>
        /// Changes the list it is given and returns the same list. The scan runs from the end, so
        /// only the last TachoSpeedCommand step is changed. An empty list, or one with no speed
        /// step, comes back unchanged.
        /// </summary>
        private IList<IBenchTestStep> SetStopPulsesOnFinalTachoSpeedCommand(IList<IBenchTestStep> steps)
        {
           for (int i=steps.Count-1; i >= 0; i--)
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
            return benchTestStep.Command == EnumBenchTestCommand.TachoSpeedCommand;
        }

        /// <summary>
        /// Only a K-value step is ever rejected, and only for Germany or South Africa on a
        /// Continental Vision DESTOP tacho. Every other step is valid.
        /// </summary>
        public bool CheckStepIsValid(IBenchTestStep step)
        {
            bool result = true;

            if (step.Command == EnumBenchTestCommand.KValueCommand)
            {
                if ((Locale.CountryId == EnumSupportedCountry.Germany || Locale.CountryId == EnumSupportedCountry.SouthAfrica)
                    && (_tachoCommands.TachoType.TachoId == EnumSupportedTachographModel.ContinentalVisionDESTOP)) 
                {
                    result = false;
                }
            }

            return result;
        }

        private string NationalLogic()
        {
            return Locale.Description;
        }

        /// <summary>
        /// Unsubscribes this instance from EA before the base class disposes the remaining managed
        /// objects.
        /// </summary>
        protected override void DisposeOfManagedObjects()
        {
            EA.Unsubscribe(this);
            base.DisposeOfManagedObjects();
        }
    }
}
