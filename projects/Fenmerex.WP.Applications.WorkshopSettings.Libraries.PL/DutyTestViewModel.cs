/*
 * Drives the duty-time page of a custom bench test sub-wizard. It loads duty steps from the bench
 * test settings model into a paged collection, lets the user select, animate and delete steps, and
 * decides whether the wizard may move on. Selection is kept in a static property shared by every
 * instance and also copied into the model. DeleteContent acts on that stored selection, so
 * OptionSelected must run before it. Leaving forward or by cancel publishes a
 * SubCbtWizardDoneMessage, except when a validation failure blocks moving forward.
 */
using System;
using System.Diagnostics;
using System.Linq.Expressions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using Fenmerex.WP.Applications.WorkshopSettings.BL.Interfaces.Models;
using Fenmerex.WP.Applications.WorkshopSettings.Libraries.BL.Models;
using Fenmerex.WP.Applications.WorkshopSettings.Libraries.BL.Models.Messages;
using Fenmerex.WP.Applications.WorkshopSettings.Libraries.PL.Interfaces;
using Fenmerex.WP.Common.Helpers.CaliburnMicroExtensions;
using Fenmerex.WP.Common.XCut.Enum;
using Fenmerex.WP.Frameworks.WizardFramework.Contracts.UI.ViewContexts.Enums;
using Fenmerex.WP.Frameworks.WizardFramework.Libraries.Messages;
using Fenmerex.WP.Frameworks.WizardFramework.Libraries.PL.Base.ViewModels.Pages.Generic;
using Fenmerex.WP.Resources.Properties;

namespace Fenmerex.WP.Applications.WorkshopSettings.Libraries.PL.ViewModels.Pages
{
    public class DutyTestViewModel : PageViewModel, IDutyTestViewModel
    {
        #region Member Variables
        private Button but;
        private bool benchTestIsEnabled;
        private Storyboard mySb;
        private CustomPaginObservableCollection<ICustomBenchTestDutyStep> customBenchTestSteps;
        public SetDutyViewModel SetDutyViewModel;
        private Visibility validationOneCompletedTestVisibility;
        private SetDutyModel setDutyModel;
        /// <summary>
        /// Static, so the selected step is shared across all instances of this page rather than
        /// held per page.
        /// </summary>
        private static ICustomBenchTestDutyStep selectedCustomBenchTestDutySteps;
        private CustomBenchTestModel benchTestSettings;
        #endregion

        #region Properties
        //SetDuty
        public SetDutyModel SetDutyModel
        {
            get { return setDutyModel; }

            set { setDutyModel = value; }
        }



        public static ICustomBenchTestDutyStep SelectedCustomBenchTestDutySteps
        {
            get { return selectedCustomBenchTestDutySteps; }

            set { selectedCustomBenchTestDutySteps = value; }
        }

        public CustomBenchTestModel BenchTestSettings
        {
            get { return benchTestSettings; }

            set { benchTestSettings = value; }
        }

        public string ValidationOneCompletedTestStepRequired
        {
            get { return WPResources.AtLeastOneCompletedTestStepRequired; }
        }

        /// <summary>
        /// The getter returns true whatever is set. The setter still forwards to the base, so the
        /// base's stored value changes.
        /// </summary>
        public override bool CanPrevious
        {
            get { return true; }
            protected set
            {
                base.CanPrevious = value;
            }
        }

        public System.Windows.Visibility ValidationOneCompletedTestVisibility
         {
             get
            {
                return validationOneCompletedTestVisibility;

            }

            set
            {
                validationOneCompletedTestVisibility = value;
                NotifyOfPropertyChange(() => ValidationOneCompletedTestVisibility);

            }
        }
        #endregion

        #region Constructor
        /// <summary>
        /// Starts with an empty collection until Populate loads the real steps. The help-section
        /// message is published once, at construction, not on each population.
        /// </summary>
        public DutyTestViewModel(CustomBenchTestModel benchTestSettings, SetDutyModel setDutyModel)
        {
            SetDutyModel = setDutyModel;
            BenchTestSettings = benchTestSettings;
           
            customBenchTestSteps = new CustomPaginObservableCollection<ICustomBenchTestDutyStep>();
            EA.Publish(new SetHelpFileSectionMessage(EnumHelpFileSection.SetDutyPart2));
            HomeButtonAction = EnumHomeButtonAction.WizardHome;
        }

        public override void Populate()
        {
            // Replaces the collection built in the constructor. The setter raises a change notice,
            // so the view rebinds to the new collection.
            CustomBenchTestSteps = BenchTestSettings.InitializeDutySteps();
            BenchTestIsEnabled = BenchTestSettings.SelectedBenchTestType.IsEnabled;

            Description = WPResources.wspDutyTimeSettings;
            base.Populate();

            // Any validation message shown by an earlier forward attempt is hidden again each time
            // the page is populated.
            ValidationOneCompletedTestVisibility = Visibility.Hidden;
        }
        #endregion

        #region Properties
        public bool BenchTestIsEnabled
        {
            get
            {
                return benchTestIsEnabled;

            }

            set
            {
                benchTestIsEnabled = value;
                NotifyOfPropertyChange(() => BenchTestIsEnabled);

            }
        }

        public CustomPaginObservableCollection<ICustomBenchTestDutyStep> CustomBenchTestSteps
        {
            get { return customBenchTestSteps; }

            set
            {
                customBenchTestSteps = value;
                NotifyOfPropertyChange(() => CustomBenchTestSteps);
            }
        }
        #endregion

        #region Methods
        /// <summary>
        /// Removes the step from the displayed collection only when one exists. It always returns
        /// the model's sorted speed-step collection, whatever was removed.
        /// </summary>
        public CustomPaginObservableCollection<ICustomBenchSpeedTestStep> DeleteStep(ICustomBenchTestDutyStep testDutySteps)
        {
            if(CustomBenchTestSteps != null)
            {
                CustomBenchTestSteps.Remove(testDutySteps);
            }
            
            return BenchTestSettings.SortSpeedSteps();
        }

        /// <summary>
        /// Begins the button's "sb" storyboard as controllable and keeps both the button and the
        /// storyboard. StopContent can then remove the animation from that same button.
        /// </summary>
        public void CreateContent(object sender, string b)
        {
            but = sender as Button;
            mySb = (Storyboard)but.TryFindResource("sb");
            mySb.Begin(but, true);
        }

        public void StopContent(object sender, string b)
        {
            // Does nothing if no animation has been started yet.
            if (mySb != null)
                mySb.Remove(but);
        }

        /// <summary>
        /// Any value other than "Collapsed" deletes, from the model, the step last stored by
        /// OptionSelected.
        /// </summary>
        public void DeleteContent(string vis)
        {
            if (vis == null)
                throw new ArgumentNullException("vis");
            
            if (vis != "Collapsed")
            {
                BenchTestSettings.RemoveDutyStep(SelectedCustomBenchTestDutySteps);
            }
        }

        public void SpeedOrDuty(string dutySpeed)
        {
            // The argument is not read: the same message with the set-duty model is published for
            // any input.
            EA.Publish(new CustomBenchTestDutyWizardMessage(SetDutyModel));
        }

        public void OptionSelected(ICustomBenchTestDutyStep selectedOption)
        {
            // Any exception from the two assignments is written to the trace and then rethrown
            // unchanged, so callers still receive it.
            try
            {
               SelectedCustomBenchTestDutySteps = selectedOption;
               BenchTestSettings.CurrentSelectedDutyStep = selectedOption;
            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex);
                throw;
            }          
        }

        /// <summary>
        /// Example: with the selected test type enabled and no valid step, the validation text
        /// becomes visible and false is returned. With a valid step, stored steps are cleared
        /// before the new ones are saved, then the done message goes out. With the type disabled,
        /// no steps are checked or saved.
        /// </summary>
        public override bool CanWizardMoveForward()
        {
            var canMove = true;

            if (BenchTestSettings.SelectedBenchTestType.IsEnabled)
            {
                if(BenchTestSettings.CheckValidStepExists())
                {
                    BenchTestSettings.ClearStoredTestSteps();
                    BenchTestSettings.SaveNewTestSteps();
                    EA.Publish(new SubCbtWizardDoneMessage());
                }
                else
                {
                    ValidationOneCompletedTestVisibility = Visibility.Visible;
                    canMove = false;
                }
            }
            else
            {
                EA.Publish(new SubCbtWizardDoneMessage());
            }

            // Runs on every path, including the blocked one, so the chosen test type is saved even
            // when the page refuses to advance.
            BenchTestSettings.SaveSelectedBenchTestType();
            return canMove;
        }

        public override bool Cancel()
        {
            // Local steps are discarded and the done message is published before the base decides
            // the result.
            BenchTestSettings.ClearLocalSteps();
            EA.Publish(new SubCbtWizardDoneMessage());
            return base.Cancel();
        }

        public override bool CanWizardMoveBackwards()
        {
            // Moving back is never blocked and needs no validation.
            return true;
        }
#endregion
    }
}
