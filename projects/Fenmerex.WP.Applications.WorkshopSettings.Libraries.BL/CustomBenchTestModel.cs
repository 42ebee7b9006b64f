/*
 * Keeps the custom bench test's editable speed and duty step lists and its selected test type,
 * loading them from the bench test settings data provider and saving them back to it. The lists,
 * the selections and the type all live in static fields, so every instance of the model shares one
 * set of state. The Initialize methods fill a fixed number of slots with stored steps followed by
 * hidden empty placeholders. Clear, Update and Remove then swap or renumber those slots by Key.
 * SaveNewTestSteps writes only the slots that carry a description, and ClearLocalSteps empties the
 * lists so the next Initialize call reloads them from storage.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Windows;
using Fenmerex.WP.Applications.WorkshopSettings.BL.Interfaces.Models;
using Fenmerex.WP.Applications.WorkshopSettings.Libraries.DA.DataModels;
using Fenmerex.WP.Applications.WorkshopSettings.Libraries.DA.Interfaces.DataModels;
using Fenmerex.WP.Common.XCut.Enum;
using Fenmerex.WP.Resources;
using Fenmerex.WP.Applications.WorkshopSettings.Libraries.DA.Interfaces.DataProviders;
using Fenmerex.WP.Resources.Properties;
using Fenmerex.WP.Common.XCut;

namespace Fenmerex.WP.Applications.WorkshopSettings.Libraries.BL.Models
{
    public class CustomBenchTestModel : PinNumberModel, ICustomBenchTestModel
    {
        #region private properties
        private readonly IBenchTestSettingsDataProvider benchTestSettingsDataProvider;
        /// <summary>
        /// Static, like the selection and list fields below, so a value set through one instance is
        /// seen by every instance.
        /// </summary>
        private static IBenchTestType selectedBenchTestType;
        private static ICustomBenchTestDutyStep currentSelectedDutyStep;
        private static ICustomBenchSpeedTestStep currentSelectedSpeedStep;
        private static CustomPaginObservableCollection<ICustomBenchTestDutyStep> currentDutySteps = new CustomPaginObservableCollection<ICustomBenchTestDutyStep>();
        private static CustomPaginObservableCollection<ICustomBenchSpeedTestStep> currentSpeedSteps = new CustomPaginObservableCollection<ICustomBenchSpeedTestStep>();
        #endregion

        #region constructor

        public CustomBenchTestModel(IPinNumberDataProvider pinNumberDataProvider, 
            IBenchTestSettingsDataProvider benchTestSettingsProvider)
            : base(pinNumberDataProvider)
        {
            this.pinNumberDataProvider = pinNumberDataProvider;
            // Slot limits on the shared lists: the duty list holds 5, and InitializeSpeedSteps
            // seeds TotalMaxItems + 1 = 25 speed slots.
            CurrentDutySteps.TotalMaxItems = 5;
            CurrentSpeedSteps.TotalMaxItems = 24;
            benchTestSettingsDataProvider = benchTestSettingsProvider;
        }

        #endregion

        #region public properties

        public IBenchTestType SelectedBenchTestType
        {
            get { return selectedBenchTestType; }
            set { selectedBenchTestType = value; }
        }

        public ICustomBenchTestDutyStep CurrentSelectedDutyStep
        {
            get { return currentSelectedDutyStep; }
            set { currentSelectedDutyStep = value; }
        }

        public static CustomPaginObservableCollection<ICustomBenchTestDutyStep> CurrentDutySteps
        {
            get { return currentDutySteps; }
            set { currentDutySteps = value; }
        }

        public ICustomBenchSpeedTestStep CurrentSelectedSpeedStep
        {
            get { return currentSelectedSpeedStep; }
            set { currentSelectedSpeedStep = value; }
        }

        public static CustomPaginObservableCollection<ICustomBenchSpeedTestStep> CurrentSpeedSteps
        {
            get { return currentSpeedSteps; }
            set { currentSpeedSteps = value; }
        }

        #endregion

        #region Pin number
        /// <summary>
        /// The count argument is ignored, and the custom bench PIN comes straight from the data
        /// provider.
        /// </summary>
        protected override string ReturnPinNumber(byte count)
        {
            return pinNumberDataProvider.ReturnCustomBenchPinNumber();
        }
        #endregion

        #region Speed
        /// <summary>
        /// The title is built from the step's Key, so Key must be set before this call; the step is
        /// appended without re-sorting.
        /// </summary>
        public void AddSpeed(CustomBenchSpeedTestStep newStep)
        {
            newStep.StepTitle = string.Format(CultureInfo.InvariantCulture, WPResources.wspSpeedTestStep, newStep.Key);
            CurrentSpeedSteps.Add(newStep);
        }

        /// <summary>
        /// Loads only while the shared list is empty, so a later call just re-sorts and returns the
        /// existing list. The arguments 6 and 2 match the BenchTestTypeID and StepType that
        /// SaveNewTestSteps writes for speed steps.
        /// </summary>
        public CustomPaginObservableCollection<ICustomBenchSpeedTestStep> InitializeSpeedSteps()
        {
            List<IBenchTestStep> speedStepsRead = new List<IBenchTestStep>();
            if (CurrentSpeedSteps.Count == 0)
            {
                speedStepsRead = benchTestSettingsDataProvider.GetBenchTestSteps(6, 2);

                // Runs TotalMaxItems + 1 times, and stored rows fill the first slots. A stored row
                // missing Speed or Duration is skipped, and no slot is added for it. For example,
                // 3 valid rows give visible keys 1–3 and hidden placeholders with keys 4–25.
                for (int stepCounter = 0; stepCounter < CurrentSpeedSteps.TotalMaxItems + 1; stepCounter++)
                {
                    CustomBenchSpeedTestStep customBenchSpeedTestStep = new CustomBenchSpeedTestStep();
                    if (stepCounter < speedStepsRead.Count)
                    {
                        if (speedStepsRead[stepCounter].Speed != null && speedStepsRead[stepCounter].Duration != null)
                        {
                            customBenchSpeedTestStep.Duration = (int)speedStepsRead[stepCounter].Duration;
                            customBenchSpeedTestStep.Speed = (int)speedStepsRead[stepCounter].Speed;
                            // Key is the number of items added so far plus one, so keys run 1, 2,
                            // 3 without gaps even when rows are skipped.
                            customBenchSpeedTestStep.Key = CurrentSpeedSteps.TotalItemsCount() + 1;
                            customBenchSpeedTestStep.StepDescription = string.Format(CultureInfo.InvariantCulture, WPResources.CBTKmPerHForS,
                                customBenchSpeedTestStep.Speed, customBenchSpeedTestStep.Duration);
                            customBenchSpeedTestStep.ButtonVisibility = Visibility.Visible;
                            AddSpeed(customBenchSpeedTestStep);
                        }
                    }
                    else
                    {
                        // No StepDescription is set on a placeholder, and CheckValidStepExists and
                        // SaveNewTestSteps read that as an empty slot.
                        customBenchSpeedTestStep.Key = CurrentSpeedSteps.TotalItemsCount() + 1;
                        customBenchSpeedTestStep.ButtonVisibility = Visibility.Hidden;
                        AddSpeed(customBenchSpeedTestStep);
                    }
                }
            }
            return SortSpeedSteps();
        }

        public CustomPaginObservableCollection<ICustomBenchSpeedTestStep> SortSpeedSteps()
        {
            CurrentSpeedSteps.Sort(x => x.Key, ListSortDirection.Ascending);
            return CurrentSpeedSteps;
        }

        /// <summary>
        /// Keeps the slot's Key and StepTitle so the emptied slot sorts back into the same
        /// position. The re-sort is needed because Add appends at the end.
        /// </summary>
        public void ClearSpeedStep(ICustomBenchSpeedTestStep oldSpeedStep)
        {
            ICustomBenchSpeedTestStep newEmptyStep = new CustomBenchSpeedTestStep();

            newEmptyStep.Key = oldSpeedStep.Key;
            newEmptyStep.StepTitle = oldSpeedStep.StepTitle;
            
            CurrentSpeedSteps.Remove(oldSpeedStep);
            CurrentSpeedSteps.Add(newEmptyStep);
            SortSpeedSteps();
        }

        /// <summary>
        /// Does nothing if either step is null. The replacement takes the old Key and title and is
        /// appended, so key order returns only after a later SortSpeedSteps call.
        /// </summary>
        public void UpdateSpeedStep(ICustomBenchSpeedTestStep oldSpeedStep, ICustomBenchSpeedTestStep newSpeedStep)
        {
            if (newSpeedStep == null || oldSpeedStep == null) return;

            newSpeedStep.Key = oldSpeedStep.Key;
            newSpeedStep.StepTitle = oldSpeedStep.StepTitle;
            CurrentSpeedSteps.Remove(oldSpeedStep);
            CurrentSpeedSteps.Add(newSpeedStep);
        }

        /// <summary>
        /// Replaces whichever step is currently selected. With no selection, the null check in the
        /// two-argument overload makes this a no-op.
        /// </summary>
        public void UpdateSpeedStep(ICustomBenchSpeedTestStep updatedSpeedTest)
        {
            UpdateSpeedStep(CurrentSelectedSpeedStep, updatedSpeedTest);
        }

        /// <summary>
        /// Removing shifts later steps up. For example, with keys 1–25, removing key 3 renumbers
        /// the remaining 24 steps to keys 1–24, regenerates their titles, and appends a hidden
        /// placeholder with key 25, so the slot count stays the same.
        /// </summary>
        public void RemoveSpeedStep(ICustomBenchSpeedTestStep oldSpeedStep)
        {
            CurrentSpeedSteps.Remove(oldSpeedStep);
            // Sorting first is required so that the renumbering below follows the old key order.
            SortSpeedSteps();

            int counter = 0;
            foreach (var speedTest in CurrentSpeedSteps.AllItems())
            {
                counter++;
                speedTest.Key = counter;
                speedTest.StepTitle = string.Format(WPResources.wspSpeedTestStep, speedTest.Key);
            }
            ICustomBenchSpeedTestStep newTestStep = new CustomBenchSpeedTestStep
            {
                Key = counter + 1, 
                ButtonVisibility = Visibility.Hidden,
                StepTitle = string.Format(WPResources.wspSpeedTestStep, counter + 1)
            };
            CurrentSpeedSteps.Add(newTestStep);
            SortSpeedSteps();
        }
        #endregion
        #region Duty
        public CustomPaginObservableCollection<ICustomBenchTestDutyStep> SortDutySteps()
        {
            CurrentDutySteps.Sort(x => x.Key, ListSortDirection.Ascending);
            return CurrentDutySteps;
        }

        /// <summary>
        /// Follows the same pattern as InitializeSpeedSteps, but with TotalMaxItems (5) slots and
        /// StepType 1. A stored row is skipped only when its Duration is null.
        /// </summary>
        public CustomPaginObservableCollection<ICustomBenchTestDutyStep> InitializeDutySteps()
        {
            List<IBenchTestStep> dutyStepsRead = new List<IBenchTestStep>();
            if (CurrentDutySteps.Count == 0)
            {
                dutyStepsRead = benchTestSettingsDataProvider.GetBenchTestSteps(6, 1);

                for (int stepCounter = 0; stepCounter < CurrentDutySteps.TotalMaxItems; stepCounter++)
                {
                    CustomBenchTestDutyStep customBenchTestDutyStep = new CustomBenchTestDutyStep();
                    if (stepCounter < dutyStepsRead.Count)
                    {
                        if (dutyStepsRead[stepCounter].Duration != null)
                        {
                            customBenchTestDutyStep.Duration = (int)dutyStepsRead[stepCounter].Duration;
                            customBenchTestDutyStep.Key = CurrentDutySteps.TotalItemsCount() + 1;
                            // The duty text is translated from the stored resource ID. DutyType
                            // keeps the numeric activity ID, which SaveNewTestSteps writes back as
                            // both driver and crew activity.
                            customBenchTestDutyStep.Duty = Utils.Translate(dutyStepsRead[stepCounter].DriverActivityResourceID);
                            customBenchTestDutyStep.DutyType = (EnumBenchTestActivityType)dutyStepsRead[stepCounter].DriverActivityID;
                            customBenchTestDutyStep.StepDescription = string.Format(WPResources.wspDutyForSecounds,
                                customBenchTestDutyStep.Duty, customBenchTestDutyStep.Duration);
                            customBenchTestDutyStep.ButtonVisibility = Visibility.Visible;
                            AddDuty(customBenchTestDutyStep);
                        }
                    }
                    else
                    {
                        customBenchTestDutyStep.Key = CurrentDutySteps.TotalItemsCount() + 1;
                        customBenchTestDutyStep.ButtonVisibility = Visibility.Hidden;
                        AddDuty(customBenchTestDutyStep);
                    }
                }
            }
            return SortDutySteps();
        }

        /// <summary>
        /// As with AddSpeed, the title comes from Key, so Key must be set first.
        /// </summary>
        public void AddDuty(ICustomBenchTestDutyStep customBenchTestDutyStep)
        {
            customBenchTestDutyStep.StepTitle = string.Format(WPResources.wspDutyTestStep, customBenchTestDutyStep.Key);
            CurrentDutySteps.Add(customBenchTestDutyStep);
        }

        /// <summary>
        /// oldDutyStep must not be null, since its Key is read. Only Key is copied; the replacement
        /// keeps its own StepTitle and is appended unsorted.
        /// </summary>
        public void UpdateDutyStep(ICustomBenchTestDutyStep oldDutyStep, ICustomBenchTestDutyStep newDutyStep)
        {
            CurrentDutySteps.Remove(oldDutyStep);
            newDutyStep.Key = oldDutyStep.Key;
            CurrentDutySteps.Add(newDutyStep);
        }

        public ICustomBenchTestDutyStep GetSelectedDutyStep()
        {
            return CurrentSelectedDutyStep;
        }

        /// <summary>
        /// This is a no-op when no duty step is selected.
        /// </summary>
        public void UpdateDutyStep(ICustomBenchTestDutyStep newDutyStep)
        {
            if(CurrentSelectedDutyStep != null)
                UpdateDutyStep(CurrentSelectedDutyStep, newDutyStep);
        }

        /// <summary>
        /// Replaces the step with a hidden empty slot that keeps its Key and StepTitle, then
        /// re-sorts so the slot sits where the old step was.
        /// </summary>
        public void ClearDutyStep(ICustomBenchTestDutyStep oldDutyStep)
        {
            ICustomBenchTestDutyStep newEmptyStep = new CustomBenchTestDutyStep();

            newEmptyStep.Key = oldDutyStep.Key;
            newEmptyStep.ButtonVisibility = Visibility.Hidden;
            newEmptyStep.StepTitle = oldDutyStep.StepTitle;

            CurrentDutySteps.Remove(oldDutyStep);
            CurrentDutySteps.Add(newEmptyStep);
            SortDutySteps();
        }

        /// <summary>
        /// Renumbers the remaining duty steps from 1 in sorted order and appends a hidden
        /// placeholder after them, keeping the slot count. For example, removing key 2 from slots
        /// 1–5 leaves keys 1–4 plus a new empty slot 5.
        /// </summary>
        public void RemoveDutyStep(ICustomBenchTestDutyStep oldDutyStep)
        {
            CurrentDutySteps.Remove(oldDutyStep);
            SortDutySteps();
            int counter = 0;
            foreach (var dutyTest in CurrentDutySteps)
            {
                counter++;
                dutyTest.Key = counter;
                dutyTest.StepTitle = string.Format(WPResources.wspDutyTestStep, dutyTest.Key);
            }
            ICustomBenchTestDutyStep newTestStep = new CustomBenchTestDutyStep
            {
                Key = counter + 1, 
                ButtonVisibility = Visibility.Hidden,
                StepTitle = string.Format(WPResources.wspDutyTestStep, counter + 1)
            };
            CurrentDutySteps.Add(newTestStep);
        }


        #endregion
        #region General
        /// <summary>
        /// Reads the stored custom flag and builds either the Custom or the Standard type. The
        /// third constructor argument is true only for Custom.
        /// </summary>
        public void InitializeBenchTestType()
        {
            BenchTestType btType;
            bool isCustomBenchSelected = benchTestSettingsDataProvider.GetCustomBenchTestSelected();
            if (isCustomBenchSelected)
            {
                btType = new BenchTestType(WPResources.Custom,"Custom", true);
            }
            else
            {
                btType = new BenchTestType(WPResources.STANDARD,"Standard", false);
            }
            SelectedBenchTestType = btType;
        }

        /// <summary>
        /// Lazy: loads from storage on the first call, and again after ClearLocalSteps sets the
        /// type back to null.
        /// </summary>
        public IBenchTestType GetBenchTestType()
        {
            if (SelectedBenchTestType == null)
            {
                InitializeBenchTestType();
            }
            return SelectedBenchTestType;
        }

        public void SetBenchTestType(BenchTestType btType)
        {
            SelectedBenchTestType = btType;
        }

        /// <summary>
        /// Removes the stored rows for bench test type 6, the same ID that SaveNewTestSteps writes.
        /// SaveNewTestSteps does not delete old rows itself.
        /// </summary>
        public void ClearStoredTestSteps()
        {
            benchTestSettingsDataProvider.ClearBenchTestSteps(6);
        }

        /// <summary>
        /// Returns true as soon as any speed step (searched in AllItems) or any duty step has a
        /// description; placeholder and cleared slots have none. Duty steps are checked only when
        /// no speed step matched.
        /// </summary>
        public bool CheckValidStepExists()
        {
            bool result = false;
            CustomPaginObservableCollection<ICustomBenchSpeedTestStep> allSpeedSteps = CurrentSpeedSteps.AllItems();
            foreach (var speedStep in allSpeedSteps)
            {
                if (speedStep.StepDescription != null)
                {
                    result = true;
                    break;
                }
            }
            if (!result)
            {
                foreach (var dutyStep in CurrentDutySteps)
                {
                    if (dutyStep.StepDescription != null)
                    {
                        result = true;
                        break;
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Writes every slot that has a description. Speed steps use their Key as StepNumber, with
        /// StepType 2.
        /// </summary>
        public void SaveNewTestSteps()
        {
            foreach (ICustomBenchSpeedTestStep speedStep in CurrentSpeedSteps.AllItems())
            {
                if (speedStep.StepDescription != null)
                {
                    IBenchTestStep step = new BenchTestStep
                    {
                        BenchTestTypeID = 6,
                        StepNumber = (short)speedStep.Key,
                        StepType = 2,
                        DriverActivityID = 4,
                        CrewActivityID = 4,
                        InstructionID = 0,
                        Speed = speedStep.Speed,
                        Duration = speedStep.Duration
                    };
                    benchTestSettingsDataProvider.StoreBenchTestStep(step);
                }
            }
            foreach (ICustomBenchTestDutyStep dutyStep in CurrentDutySteps)
            {
                if (dutyStep.StepDescription != null)
                {
                    // Duty steps are numbered after all speed slots: with 25 speed slots, duty key
                    // 2 is stored as StepNumber 27.
                    IBenchTestStep step = new BenchTestStep
                    {
                        BenchTestTypeID = 6,
                        StepNumber = (short)(CurrentSpeedSteps.AllItems().Count + dutyStep.Key),
                        StepType = 1,
                        DriverActivityID = (byte)dutyStep.DutyType,
                        CrewActivityID = (byte)dutyStep.DutyType,
                        InstructionID = 0,
                        Speed = null,
                        Duration = dutyStep.Duration
                    };
                    benchTestSettingsDataProvider.StoreBenchTestStep(step);
                }
            }
        }

        public void SaveSelectedBenchTestType()
        {
            // SelectedBenchTestType must be set first, for example through GetBenchTestType or
            // SetBenchTestType. Convert.ToInt16 stores IsEnabled as 1 or 0.
            benchTestSettingsDataProvider.SaveSelectedBenchTestType(Convert.ToInt16(SelectedBenchTestType.IsEnabled));
        }

        /// <summary>
        /// Empties both shared lists so the next Initialize call reloads them from storage, and
        /// clears the type so GetBenchTestType reads it again.
        /// </summary>
        public void ClearLocalSteps()
        {
            CurrentSpeedSteps.RemoveAllItems();
            CurrentDutySteps.RemoveAllItems();
            SelectedBenchTestType = null;
        }

        #endregion

    }
}
