using System;
using System.Data;
using System.Linq;
using System.Threading;
using Caliburn.Micro;
using Fenmerex.WP.Applications.WorkshopSettings.Libraries.BL.Models;
using Fenmerex.WP.Applications.WorkshopSettings.Libraries.DA.DataProviders;
using Fenmerex.WP.Applications.WorkshopSettings.Libraries.PL.ViewModels.Pages;
using Fenmerex.WP.Tests.Shared;
using NUnit.Framework;

namespace Fenmerex.WP.Applications.WorkshopSettings.Tests
{
    /// <summary>
    /// The custom bench-test steps job through its speed and duty pages and the program's own data providers, with SQL
    /// Server replaced (SqlStandIn); the set-speed page's entry is the model call that page makes. Windows only: the
    /// pages and the steps hold WPF types (Button, Storyboard, SolidColorBrush, Visibility).
    /// </summary>
    [TestFixture, Category("WindowsOnly"), Apartment(ApartmentState.STA)]
    public class CustomBenchTestStepsTests
    {
        /// <summary>Rows of usp_BenchTestSteps_Select: step number, activity, speed (none for a duty step), time.</summary>
        private static DataTable Steps(params (short Number, byte Activity, int? Speed, int Time)[] steps)
        {
            var table = new DataTable();
            foreach (var column in new[] { ("StepNumber", typeof(short)), ("DriverActivity_ID", typeof(byte)), ("DriverResourceID", typeof(string)),
                ("CrewActivity_ID", typeof(byte)), ("CrewResourceID", typeof(string)), ("Instruction_ID", typeof(int)), ("Instruction", typeof(string)),
                ("InstructionResourceID", typeof(string)), ("Speed", typeof(int)), ("StepTime", typeof(int)) })
                table.Columns.Add(column.Item1, column.Item2);
            foreach (var s in steps)
                table.Rows.Add(s.Number, s.Activity, "Work", s.Activity, "Work", 0, DBNull.Value, DBNull.Value, (object)s.Speed ?? DBNull.Value, s.Time);
            return table;
        }

        [Test]
        public void StepChangedOnTheSpeedPageAndDeletedOnTheDutyPage_AreStoredAsTheNewSet()
        {
            var ea = new EventAggregator();
            Common.Helpers.CaliburnMicroExtensions.IoC.GetInstance = (type, key) => ea;
            var model = new CustomBenchTestModel(SqlStandIn.Of<PinNumberDataProvider>(out _), SqlStandIn.Of<BenchTestSettingsDataProvider>(out var sql));
            model.ClearLocalSteps(); // the step lists are shared: start from the stored ones, as after a cancel
            sql.Tables["usp_BenchTestSteps_Select"] = a => (byte)a["@benchTestStepType"] == 2
                ? Steps((1, 4, 30, 60), (2, 4, 40, 90))
                : Steps((26, 1, null, 30), (27, 3, null, 45));
            sql.Tables["usp_BenchTestType_Select"] = a => SqlStandIn.Table(new[] { "AnalogueBenchTestType_ID" }, new object[] { (short)1 });

            // speed page (custom steps stored): the second step chosen and entered anew, then Next through its pages
            var speed = new SpeedTestViewModel(model, new SpeedTestModel());
            speed.Populate();
            Assert.IsTrue(speed.BenchTestIsEnabled);
            speed.OptionSelected(speed.CustomBenchTestSpeedSteps.Single(step => step.Key == 2));
            model.UpdateSpeedStep(new CustomBenchSpeedTestStep { Speed = 50, Duration = 120, StepDescription = "50 km/h, 120 s" });
            speed.Populate();
            Assert.AreEqual(new[] { false, false, false, true }, Enumerable.Range(0, 4).Select(next => speed.CanWizardMoveForward()).ToArray());

            // duty page: the first duty step deleted, then Next saves
            var duty = new DutyTestViewModel(model, new SetDutyModel());
            duty.Populate();
            duty.OptionSelected(duty.CustomBenchTestSteps.Single(step => step.Key == 1));
            duty.DeleteContent("Visible");
            Assert.IsTrue(duty.CanWizardMoveForward());

            Assert.AreEqual(6, sql.Call("usp_BenchTestSteps_Clear")["@benchTestTypeID"]);
            var stored = sql.Calls.Where(call => call.Item1 == "usp_BenchTestSteps_Update").Select(call => call.Item2)
                .Select(p => new[] { p["@stepNumber"], p["@stepType"], p["@driverActivityID"], p["@speed"], p["@stepTime"] });
            Assert.That(stored, Is.EqualTo(new[]
            {
                new object[] { (short)1, (byte)2, (byte)4, 30, 60 },
                new object[] { (short)2, (byte)2, (byte)4, 50, 120 },
                new object[] { (short)26, (byte)1, (byte)3, DBNull.Value, 45 },
            }));
            Assert.AreEqual((short)1, sql.Call("usp_AnalogueBenchTestType_Update")["@benchTestTypeID"]);
        }
    }
}
