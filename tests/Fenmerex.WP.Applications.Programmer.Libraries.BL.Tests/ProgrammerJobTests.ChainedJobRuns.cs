using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Xml;
using Caliburn.Micro;
using DataCaptureForThirdParty;
using Fenmerex.WP.Applications.Programmer.BL.Interfaces.Models.Enum;
using Fenmerex.WP.Applications.Programmer.BL.Interfaces.Models.Messages;
using Fenmerex.WP.Applications.Programmer.Libraries.BL.Models;
using Fenmerex.WP.Applications.Programmer.Libraries.PL.Messages;
using Fenmerex.WP.Applications.Programmer.Libraries.PL.ViewModels.Pages.MKIII;
using WorkshopCountry = Fenmerex.WP.Applications.WorkshopSettings.Libraries.DA.DataModels.Country;
using Fenmerex.WP.Applications.WorkshopSettings.Libraries.DA.Interfaces.DataModels;
using Fenmerex.WP.Common.Controls.KeyboardControl.BL.Models;
using Fenmerex.WP.Common.Services.Libraries.IFBoardComms;
using Fenmerex.WP.Common.Services.Libraries.KLine.Messaging;
using Fenmerex.WP.Common.XCut.Enum;
using Fenmerex.WP.Frameworks.WizardFramework.Libraries.Messages;
using Fenmerex.WP.Resources.Properties;
using NUnit.Framework;

namespace Fenmerex.WP.Applications.Programmer.Libraries.BL.Tests
{
    public partial class ProgrammerJobTests
    {
        /// <summary>Waits (up to 10 s) for the model's state the page waits for.</summary>
        private static bool Reaches<TState>(Func<TState> state, TState wanted) => SpinWait.SpinUntil(() => Equals(state(), wanted), 10000);

        /// <summary>
        /// Fixed distance 1 (FixedDistance1RunViewModel): per run, the stop at point 1 waits for the box's W pulse,
        /// the distance past it is keyed in, the stop at point 2 hands the point-2 capture the box's final message and
        /// pulse count; after the last run the page's Next waits for Complete.
        /// </summary>
        [Test]
        public void FixedDistance1_BothPointsOfEachRunGiveTheWFactorAndThePageItsComplete()
        {
            // 40 pulses in the last batch, 199 in all: the first of the batch is the 160th, over the 20 m track.
            bench.IfData = Bench.Capture((2, 40), (3, 199));
            var tacho = Tacho("SE5000");
            var model = new FixedDistance1Model(Settings(tacho, EnumSupportedCountry.United_Kingdom),
                new FixedDistance1ModelCommsHelper(new KLineMessageRoutines(), tacho, Fingerprint), new DilHandlerModel());
            model.InitiateComms();

            DriveFixedDistance1(model, model.StopStepCompleted, distance => model.SetDistanceMeasured(int.Parse(distance)));

            Assert.AreEqual(EnumFixedDistance1State.Complete, model.CurrentState);
            Assert.AreEqual(8000, model.GetAveragedWFactor());
        }

        /// <summary>Send after the runs, before anything asked for the average: the average is written, not the not-yet-computed marker.</summary>
        [Test]
        public void FixedDistance1_SendWritesTheAverageThoughNoPageAskedForItFirst()
        {
            bench.IfData = Bench.Capture((2, 40), (3, 199));
            var tacho = Tacho("SE5000");
            var model = new FixedDistance1Model(Settings(tacho, EnumSupportedCountry.United_Kingdom),
                new FixedDistance1ModelCommsHelper(new KLineMessageRoutines(), tacho, Fingerprint), new DilHandlerModel());
            model.InitiateComms();
            DriveFixedDistance1(model, model.StopStepCompleted, distance => model.SetDistanceMeasured(int.Parse(distance)));

            model.SendResultsToTachograph();

            Assert.IsTrue(bench.KLineRequests.Any(r => BitConverter.ToString(r).StartsWith("2E-F9-1D-1F-40")));
        }

        /// <summary>Two runs over the 20 m track, each point stopped at and 120 mm keyed in past it.</summary>
        private void DriveFixedDistance1(FixedDistance1Model model, Action stop, Action<string> distance)
        {
            for (var run = 0; run < 2; run++)
            {
                bench.IfType = MessageTypes.PulseCounterInfo;
                stop();
                Assert.IsTrue(Reaches(() => model.CurrentState, EnumFixedDistance1State.TransmittingPoint1FinalMessage));
                stop();
                bench.IfType = null;
                distance("120");
                stop();
                bench.IfType = MessageTypes.PulseCounterInfo;
                Assert.IsTrue(Reaches(() => model.CurrentState, EnumFixedDistance1State.TransmittingPointTwoFinalMessage));
                stop();
                distance("120");
            }
        }

        /// <summary>
        /// Fixed distance 1's run page: each distance is keyed in on the keypad page, which reactivates the run page
        /// before it hands the value back (KeyboardPageViewModel), so the distance that completes the runs enables Next
        /// and advances to the results, whose Send writes the W factor. WindowsOnly: the pages hold WPF Visibility values.
        /// </summary>
        [Test, Category("WindowsOnly")]
        public void FixedDistance1_RunPageAdvancesToTheResultsOnTheLastDistance()
        {
            bench.IfData = Bench.Capture((2, 40), (3, 199));
            var tacho = Tacho("SE5000");
            var model = new FixedDistance1Model(Settings(tacho, EnumSupportedCountry.United_Kingdom),
                new FixedDistance1ModelCommsHelper(new KLineMessageRoutines(), tacho, Fingerprint), new DilHandlerModel());
            var page = new FixedDistance1RunViewModel(model);
            ((IActivate)page).ActivateAsync().Wait();

            DriveFixedDistance1(model, page.StopStepCompleted, distance =>
            {
                page.DistanceTextBoxSelected();
                ((IDeactivate)page).DeactivateAsync(false).Wait();
                ((IActivate)page).ActivateAsync().Wait();
                ((ParameterEx)bench.Published.OfType<InvokeKeyboardSubWizardMessage>().Last().Model).EnterPressed(distance);
            });

            Assert.IsTrue(page.CanNext);
            Assert.AreEqual(1, bench.Published.OfType<AutoAdvanceWizardMessage>().Count());
            // The results page as shown: its average text, then Send.
            var results = new FixedDistance1ResultsViewModel(model);
            StringAssert.Contains("8000", results.AverageValueText);
            results.SendResultsToTachograph();
            Assert.IsTrue(bench.KLineRequests.Any(r => BitConverter.ToString(r).StartsWith("2E-F9-1D-1F-40")));
        }

        /// <summary>
        /// Fixed distance 2 (FixedDistance2RunViewModel): the capture the page starts reads the box's W and roller
        /// pulses at both points of each run; after the last stop the page advances on WaitDrive2Complete.
        /// </summary>
        [Test]
        public void FixedDistance2_EachRunIsCapturedAtBothPointsAndThePageAdvances()
        {
            // 160 W pulses; the last W pulse 400 long, the roller pulse 200 into it (half a pulse at each end).
            bench.IfType = MessageTypes.PulseCapture;
            bench.IfData = Bench.Capture((2, 160), (4, 1000), (5, 600), (8, 1200));
            bench.Sql["usp_CurrentPulsar_Select"] = Bench.Row(("PulsarValue", 8));
            var tacho = Tacho("SE5000");
            var model = new FixedDistance2Model(Settings(tacho, EnumSupportedCountry.United_Kingdom),
                new FixedDistance2ModelCommsHelper(new KLineMessageRoutines(), tacho, Fingerprint), new DilHandlerModel());
            model.InitiateComms();

            model.StartFixedDistance2Test();
            for (var run = 0; run < 2; run++)
            {
                Assert.IsTrue(Reaches(() => model.CurrentState, EnumFixedDistance2State.StopStep));
                model.StopStepCompleted();
            }

            Assert.AreEqual(EnumFixedDistance2State.WaitDrive2Complete, model.CurrentState);
            Assert.AreEqual(8000, model.GetAveragedWFactor());
        }

        /// <summary>
        /// Fixed distance 2 with the unit's W factor keyed in (FixedDistance2GetWFactorViewModel): the pad the keypad page
        /// opens (KeyboardPageViewModel) refuses a W under the model's minimum. WindowsOnly: the pad is WPF.
        /// </summary>
        [Test, Category("WindowsOnly"), Apartment(ApartmentState.STA)]
        public void FixedDistance2_ExistingWFactorUnderTheMinimumIsRefusedByThePad()
        {
            var tacho = Tacho("SE5000", radioStyle: false);
            var model = new FixedDistance2Model(Settings(tacho, EnumSupportedCountry.Poland),
                new FixedDistance2ModelCommsHelper(new KLineMessageRoutines(), tacho, Fingerprint), new DilHandlerModel());
            new FixedDistance2GetWFactorViewModel(model).wFactorTextBoxSelected();
            var keyboard = new KeyboardPageViewModel((ParameterEx)bench.Published.OfType<InvokeKeyboardSubWizardMessage>().Last().Model).Keyboard;
            var pad = (Common.Controls.KeyboardControl.PL.ViewModels.KeyboardViewModel)keyboard.ActiveItem;

            pad.OutputContent = "1000";
            pad.Enter();

            Assert.AreEqual(string.Format(WPResources.WPInputCannotBeLessThanParam, model.MinWFactor), pad.ErrorMessage);
        }

        /// <summary>
        /// Ixladex rolling road (RollingRoadIxladexCalculateViewModel's start) with a 2.5 m wheel: each packet is 4 s
        /// of 50 m on the rollers (5000 pulses at 100000 a km) while both wheels turn 20 times.
        /// </summary>
        [Test]
        public void IxladexRollingRoad_TwoAndAHalfMetreWheelGivesItsLFactorAndTheRollerSpeed()
        {
            var tacho = Tacho("SE5000", radioStyle: false);
            var settings = Settings(tacho, EnumSupportedCountry.France);
            var rollingRoad = bench.Sql["usp_CurrentRollingRoadDetails_Select"].Rows[0];
            rollingRoad["KFactor"] = 100000;
            rollingRoad["GlobalFact"] = 20000;
            bench.Sql["usp_CurrentIxladexTyreSizeRange_Select"] = Bench.Row(("TyreSize", (byte)EnumIxladexSelectedTyreSize.Between900And1000mm));
            bench.Sql["usp_IxladexSpecificFactor_Select"] = Bench.Row(("Factor", (short)10000));
            bench.IfType = MessageTypes.PulseCapture;
            bench.IfData = Bench.Capture((0, 6000000), (2, 400), (3, 400), (4, 3000), (5, 1500), (6, 5000), (8, 3000), (9, 1500),
                (14, 20), (15, 20), (16, 3000), (17, 1500), (18, 20), (19, 20), (20, 3000), (21, 1500));
            var model = new RollingRoadIxladexModel(settings, new RollingRoadIxladexModelCommsHelper(new KLineMessageRoutines(), tacho, Fingerprint, settings),
                new DilHandlerModel(), new Bench.ProgrammerOnSql());
            model.InitiateComms();
            model.SetIxladexSpecificFactor(false);
            model.SetIxladexSpecificFactorFromSelectedAxle(false);

            model.StartRollingRoadCalculations();

            var values = bench.WaitFor<IRollingRoadIxladexCalculatedValuesMessage>();
            Assert.AreEqual(2500, values.LFactorLeft);
            Assert.AreEqual(2500, values.LFactorRight);
            Assert.IsTrue(model.CheckTyreSizeWithinSelectedLimits(values.LFactorRight));
            Assert.AreEqual(450f, bench.WaitFor<IRollingRoadSpeedMessage>().Speed);
        }

        /// <summary>
        /// French rolling road, manual L factor: the L-factor page's keypad entries, then leaving it (it makes the
        /// calibration file), then the calculation page's three W runs on the box, the third of which it writes to
        /// that file. WindowsOnly: both pages hold WPF Visibility values.
        /// </summary>
        [Test, Category("WindowsOnly")]
        public void FrenchRollingRoad_TheThirdWRunIsWrittenToTheFileTheLFactorPageMade()
        {
            // The workshop's country normally comes from SQL Server.
            typeof(XmlBuilder).GetField("GetCurrentCountry", BindingFlags.NonPublic | BindingFlags.Static)
                .SetValue(null, (Func<ICountry>)(() => new WorkshopCountry { CountryDescription = "France", CountryRef = 2 }));
            var file = Path.GetFullPath("OptimoData_France_" + XmlBuilder.ProcessName.LFactorCalibration + ".xml");
            var tacho = Tacho("SE5000");
            var settings = Settings(tacho, EnumSupportedCountry.France);
            var model = new RollingRoadFrenchModel(settings, new RollingRoadFrenchModelCommsHelper(new KLineMessageRoutines(), tacho, Fingerprint, settings),
                new DilHandlerModel(), new Bench.ProgrammerOnSql());
            void Keypad(string entry) => ((ParameterEx)bench.Published.OfType<InvokeKeyboardSubWizardMessage>().Last().Model).EnterPressed(entry);
            try
            {
                model.ManualLFactorConfirmed();
                var lFactorPage = new RollingRoadFrenchAcceptLFactorViewModel(model);
                ((IActivate)lFactorPage).ActivateAsync().Wait();
                lFactorPage.LeftWheelLFactorSelected();
                Keypad("3000");
                lFactorPage.RightWheelLFactorSelected();
                Keypad("3000");
                lFactorPage.HandleAsync(bench.WaitFor<IRollingRoadLFactorCalculatedMessage>(), CancellationToken.None).Wait();
                ((IDeactivate)lFactorPage).DeactivateAsync(false).Wait();

                // 10 wheel pulses of 3 m each 2.16 ms (50 km/h) and 240 W pulses a packet: 4 packets a run, W 8000.
                uint packet = 0;
                bench.Comms.Returns["get_ReceivedData"] = a => Bench.Capture((2, 240), (14, 10), (16, ++packet * 3240000));
                bench.IfType = MessageTypes.PulseCapture;
                var calculatePage = new RollingRoadFrenchCalculateViewModel(model);
                calculatePage.VehicleConfirmed();
                Assert.AreEqual(8000, bench.WaitFor<IRollingRoadWFactorCalculatedMessage>().WFactor);
                calculatePage.HandleAsync(bench.Published.OfType<IRollingRoadFrenchStateMessage>().Last(m => m.State == EnumRollingRoadFrenchState.CalculatingIfWFactor),
                    CancellationToken.None).Wait();

                var doc = new XmlDocument();
                doc.Load(file);
                Assert.AreEqual("3000", doc.SelectSingleNode("/OptimoData/Process/parameter[key='LFactor Right']/value").InnerText);
                Assert.AreEqual("8000", doc.SelectSingleNode("/OptimoData/Process/parameter[key='WFactor Run3']/value").InnerText);
            }
            finally
            {
                File.Delete(file);
            }
        }
    }
}
