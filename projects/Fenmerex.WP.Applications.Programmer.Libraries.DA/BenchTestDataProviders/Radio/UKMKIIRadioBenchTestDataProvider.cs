/*
 * Builds a fixed, ordered list of bench-test steps for this provider. The sequence is: a close
 * command, a K-factor comparison, duty-mode settings, front-dongle lock and unlock, paired speed
 * simulations, accumulated pulse simulations, a timed cycle through three duty modes, and final
 * manual checks. Each step is a BenchTestStep carrying a text key, display parameters, an OrderID,
 * a Command, a ValueList and optional wait or flag values. The list's insertion order is the only
 * sequence this code defines, and several steps share one OrderID.
 */
using Fenmerex.WP.Applications.Programmer.Libraries.DA.DataModels;
using System.Collections.Generic;
using Fenmerex.WP.Applications.Programmer.Libraries.DA.Interfaces.DataModels;
using Fenmerex.WP.Common.XCut.Enum;
using Fenmerex.WP.Resources;

namespace Fenmerex.WP.Applications.Programmer.Libraries.DA.BenchTestDataProviders.Radio
{
    /// <summary>
    /// Overrides only GetTestSteps from BenchTestDataProviderBase; it holds no fields, so every
    /// call yields an independent result.
    /// </summary>
    public class UKMKIIRadioBenchTestDataProvider : BenchTestDataProviderBase
    {
        /// <summary>
        /// Allocates a new list on every call, so a caller can add, remove or reorder steps without
        /// affecting later calls.
        /// </summary>
        public override List<IBenchTestStep> GetTestSteps(int benchTestType)
        {
            List<IBenchTestStep> benchTestSteps = new List<IBenchTestStep>();

            // Has no text key or OrderID and carries only the BenchTestClose command, so it sits
            // ahead of every step that has display text.
            benchTestSteps.Add(new BenchTestStep()
            {
                Command = EnumBenchTestCommand.BenchTestClose
            });

            // The parameter is the literal token @ActualValueText@; this code does nothing else
            // with it.
            benchTestSteps.Add(new BenchTestStep("KFactorEquals", new[] { "@ActualValueText@" })
            {
                OrderID = (int)EnumBenchTestSteps.KFactorCheck,
                Command = EnumBenchTestCommand.CompareValues
            });

            // Display parameters go through Utils.Translate, while ValueList keeps the
            // untranslated words "Both" and "Rest". Changing one of them does not change the
            // other.
            benchTestSteps.Add(new BenchTestStep("SettingDriverCrewDutyModes", new[] { Utils.Translate("Rest"), Utils.Translate("Rest") })
            {
                OrderID = (int)EnumBenchTestSteps.DriverCrewRestDuty,
                Command = EnumBenchTestCommand.SettingDriverCrewDutyModes,
                ValueList = new[] { "Both", "Rest" }
            });

            // Repeats the previous step's key, parameters, OrderID and ValueList but uses the
            // OpenCodedFlowTime command with AddStep set. The two steps therefore form a pair
            // under one OrderID. The same pairing recurs below for Work.
            benchTestSteps.Add(new BenchTestStep("SettingDriverCrewDutyModes", new[] { Utils.Translate("Rest"), Utils.Translate("Rest") })
            {
                OrderID = (int)EnumBenchTestSteps.DriverCrewRestDuty,
                Command = EnumBenchTestCommand.OpenCodedFlowTime,
                ValueList = new[] { "Both", "Rest" },
                AddStep = true
            });

            // Together with the unlock step below, this brackets the OrderID 3 step; moving either
            // one leaves that step outside the lock and unlock pair.
            benchTestSteps.Add(new BenchTestStep("FitTestChartsAndCloseDrawerCheck")
            {
                Command = EnumBenchTestCommand.WPLockFrontDongle
            });

            benchTestSteps.Add(new BenchTestStep("WPRemoveFrontDongle", new[] { Utils.Translate("Rest") })
            {
                // Uses a literal 3 instead of an EnumBenchTestSteps member, unlike the steps
                // around it.
                OrderID = 3,
                AddStep = true,
                AmberLight = 1
            });

            benchTestSteps.Add(new BenchTestStep("FitTestChartsAndCloseDrawerCheck")
            {
                Command = EnumBenchTestCommand.WPUnlockFrontDongle
            });

            benchTestSteps.Add(new BenchTestStep("SettingDriverCrewDutyModes", new[] { Utils.Translate("Work"), Utils.Translate("Work") })
            {
                OrderID = (int)EnumBenchTestSteps.DriverCrewWorkDuty,
                Command = EnumBenchTestCommand.SettingDriverCrewDutyModes,
                ValueList = new[] { "Both", "Work" }
            });

            benchTestSteps.Add(new BenchTestStep("SettingDriverCrewDutyModes", new[] { Utils.Translate("Work"), Utils.Translate("Work") })
            {
                OrderID = (int)EnumBenchTestSteps.DriverCrewWorkDuty,
                Command = EnumBenchTestCommand.OpenCodedFlowTime,
                ValueList = new[] { "Both", "Work" },
                AddStep = true
            });

            // Uses an empty text key and sets the odometer to "2400"; the same "2400" appears
            // again in the OpenEnumRemoteUserInterface step.
            benchTestSteps.Add(new BenchTestStep("")
            {
                ValueList = new[] { "2400" },
                Command = EnumBenchTestCommand.SetOdometerValue7Secs,
            });

            // Speed steps come in pairs for 125, 140 and 180. The first step of each pair holds
            // the speed in ValueList, Speed_Km and WaitWp 10. The second step lists {speed, "10",
            // "0", "10"} and holds "0" in ValueList. For example, at 125 the pair is 125 then 0,
            // each lasting 10.
            benchTestSteps.Add(new BenchTestStep("KmPerHForS", new[] { "125", "10" })
            {
                OrderID = (int)EnumBenchTestSteps.SimulateKPH_KmPerH,
                Command = EnumBenchTestCommand.KmPerHOrForSWP,
                ValueList = new[] { "125" },

                WaitWp = 10,
                Speed_Km = 125
            });

            // Keeps Speed_Km at 125 even though ValueList is "0"; only the ValueList entry differs
            // from the step before it.
            benchTestSteps.Add(new BenchTestStep("KmForSec2", new[] { "125", "10", "0", "10" })
            {
                OrderID = (int)EnumBenchTestSteps.SimulateKPH_KmPerH,
                Command = EnumBenchTestCommand.KmPerHOrForSWP,
                ValueList = new[] { "0" },

                WaitWp = 10,
                Speed_Km = 125
            });
            benchTestSteps.Add(new BenchTestStep("KmPerHForS", new[] { "140", "10" })
            {
                OrderID = (int)EnumBenchTestSteps.SimulateKPH_KmPerH,
                Command = EnumBenchTestCommand.KmPerHOrForSWP,
                ValueList = new[] { "140" },

                WaitWp = 10,
                Speed_Km = 140
            });

            benchTestSteps.Add(new BenchTestStep("KmForSec2", new[] { "140", "10", "0", "10" })
            {
                OrderID = (int)EnumBenchTestSteps.SimulateKPH_KmPerH,
                Command = EnumBenchTestCommand.KmPerHOrForSWP,
                ValueList = new[] { "0" },

                WaitWp = 10,
                Speed_Km = 140
            });

            benchTestSteps.Add(new BenchTestStep("KmPerHForS", new[] { "180", "10" })
            {
                OrderID = (int)EnumBenchTestSteps.SimulateKPH_KmPerH,
                Command = EnumBenchTestCommand.KmPerHOrForSWP,
                ValueList = new[] { "180" },

                WaitWp = 10,
                Speed_Km = 180
            });

            benchTestSteps.Add(new BenchTestStep("KmForSec2", new[] { "180", "10", "0", "10" })
            {
                OrderID = (int)EnumBenchTestSteps.SimulateKPH_KmPerH,
                Command = EnumBenchTestCommand.KmPerHOrForSWP,
                ValueList = new[] { "0" },

                WaitWp = 10,
                Speed_Km = 180
            });

            benchTestSteps.Add(new BenchTestStep("NoteOdometer")
            {
                OrderID = (int)EnumBenchTestSteps.NoteOdometer,
                AddStep = true,
                AmberLight = 1
            });

            // These three steps share the WSPulsesSimulation OrderID and raise ValueList from 40
            // to 80 to 100 with waits of 150, 150 and 180. Each step's display parameters list
            // every pair so far. The third step therefore reads {40, 150, 80, 150, 100, 180}.
            benchTestSteps.Add(new BenchTestStep("KmPerHForS", new[] { "40", "150" })
            {
                OrderID = (int)EnumBenchTestSteps.WSPulsesSimulation,
                Command = EnumBenchTestCommand.KmPerHOrForSWP,
                ValueList = new[] { "40" },

                WaitWp = 150
            });

            benchTestSteps.Add(new BenchTestStep("KmForSec2", new[] { "40", "150", "80", "150" })
            {
                OrderID = (int)EnumBenchTestSteps.WSPulsesSimulation,
                Command = EnumBenchTestCommand.KmPerHOrForSWP,
                ValueList = new[] { "80" },

                WaitWp = 150
            });

            // The only step that sets NoteTachoDrivenSpeed, and it is the last of the pulse steps.
            benchTestSteps.Add(new BenchTestStep("KmForSec3", new[] { "40", "150", "80", "150", "100", "180" })
            {
                OrderID = (int)EnumBenchTestSteps.WSPulsesSimulation,
                Command = EnumBenchTestCommand.KmPerHOrForSWP,
                ValueList = new[] { "100" },

                WaitWp = 180,
                NoteTachoDrivenSpeed = true
            });

            // A step with only StopPulseSimulation set, placed straight after the last pulse step
            // and before the waits that follow.
            benchTestSteps.Add(new BenchTestStep()
            {
                StopPulseSimulation = true
            });

            // Two five-unit SignalAndWaitSpeedingEvent waits surround the
            // OpenEnumRemoteUserInterface step.
            benchTestSteps.Add(new BenchTestStep()
            {
                Command = EnumBenchTestCommand.SignalAndWaitSpeedingEvent,
                WaitWp = 5
            });

            benchTestSteps.Add(new BenchTestStep()
            {
                ValueList = new[] { "2400" },
                Command = EnumBenchTestCommand.OpenEnumRemoteUserInterface
            });

            benchTestSteps.Add(new BenchTestStep()
            {
                Command = EnumBenchTestCommand.SignalAndWaitSpeedingEvent,
                WaitWp = 5
            });

            // Starts a cycle of Work, Available and Rest with literal OrderIDs 1 to 6. Each mode
            // has three steps: a SettingDriverCrewDutyModes step, a ForSecs step showing "120",
            // and a SignalAndWaitSpeedingEvent wait of 120.
            benchTestSteps.Add(new BenchTestStep("SettingDriverCrewDutyModes", new[] { Utils.Translate("Work"), Utils.Translate("Work") })
            {
                OrderID = 1,
                Command = EnumBenchTestCommand.SettingDriverCrewDutyModes,
                ValueList = new[] { "Both", "Work" }
            });

            // Has no Command; it shares only its ValueList with the setting step before it.
            benchTestSteps.Add(new BenchTestStep("ForSecs", new[] { Utils.Translate("Work"), "120" })
            {
                OrderID = 2,
                ValueList = new[] { "Both", "Work" }
            });

            benchTestSteps.Add(new BenchTestStep()
            {
                Command = EnumBenchTestCommand.SignalAndWaitSpeedingEvent,
                WaitWp = 120
            });

            benchTestSteps.Add(new BenchTestStep("SettingDriverCrewDutyModes", new[] { Utils.Translate("Available"), Utils.Translate("Available") })
            {
                OrderID = 3,
                Command = EnumBenchTestCommand.SettingDriverCrewDutyModes,
                ValueList = new[] { "Both", "Available" }
            });

            benchTestSteps.Add(new BenchTestStep("ForSecs", new[] { Utils.Translate("Available"), "120" })
            {
                OrderID = 4,
                ValueList = new[] { "Both", "Available" }
            });

            benchTestSteps.Add(new BenchTestStep()
            {
                Command = EnumBenchTestCommand.SignalAndWaitSpeedingEvent,
                WaitWp = 120
            });

            benchTestSteps.Add(new BenchTestStep("SettingDriverCrewDutyModes", new[] { Utils.Translate("Rest"), Utils.Translate("Rest") })
            {
                OrderID = 5,
                Command = EnumBenchTestCommand.SettingDriverCrewDutyModes,
                ValueList = new[] { "Both", "Rest" }
            });

            benchTestSteps.Add(new BenchTestStep("ForSecs", new[] { Utils.Translate("Rest"), "120" })
            {
                OrderID = 6,
                ValueList = new[] { "Both", "Rest" }
            });

            benchTestSteps.Add(new BenchTestStep()
            {
                Command = EnumBenchTestCommand.SignalAndWaitSpeedingEvent,
                WaitWp = 120
            });

            // Parameter "10" is the kilometre figure shown by CheckOdometerPlusKm.
            benchTestSteps.Add(new BenchTestStep("CheckOdometerPlusKm", new[] { "10" })
            {
                OrderID = (int)EnumBenchTestSteps.CheckOdometerPlus10Km,
                AddStep = true,
                AmberLight = 1
            });

            // The closing checks each set AddStep and AmberLight to 1 and carry no Command.
            benchTestSteps.Add(new BenchTestStep("CheckClock")
            {
                OrderID = (int)EnumBenchTestSteps.CheckClock,
                AddStep = true,
                AmberLight = 1
            });

            benchTestSteps.Add(new BenchTestStep("SetKExact")
            {
                OrderID = (int)EnumBenchTestSteps.SetKToKExact,
                AddStep = true,
                AmberLight = 1
            });

            benchTestSteps.Add(new BenchTestStep("OpenDrawerAndCompareChartWithThe")
            {
                OrderID = (int)EnumBenchTestSteps.OpenDrawerAndCompareChartWithThe,
                AddStep = true,
                AmberLight = 1
            });


            // The list ends on this command-only step, after the last manual check.
            benchTestSteps.Add(new BenchTestStep()
            {
                Command = EnumBenchTestCommand.OpenDrawerCheck
            });

            return benchTestSteps;
        }
    }
}
