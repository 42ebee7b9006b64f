namespace Fenmerex.WP.Applications.WorkshopSettings.Libraries.PL.ViewModels.Pages
{
    using System.Collections.ObjectModel;
    using System.Windows.Controls;

    using Caliburn.Micro;


    using Fenmerex.WP.Applications.WorkshopSettings.BL.Interfaces.Models;
    using Fenmerex.WP.Applications.WorkshopSettings.Libraries.BL.Models;
    using Fenmerex.WP.Applications.WorkshopSettings.Libraries.BL.Models.Messages;
    using Fenmerex.WP.Common.Helpers.CaliburnMicroExtensions;
    using Fenmerex.WP.Frameworks.WizardFramework.Libraries.Messages;
    using Fenmerex.WP.Frameworks.WizardFramework.Libraries.PL.Base.ViewModels.Pages.Generic;
    using System.Windows;
    using Enum = Fenmerex.WP.Common.XCut.Enum;
    using System.Windows.Controls.Primitives;
    using System.Windows.Media.Animation;
    using System.Windows.Media;
    using System;
    using System.Diagnostics;
    using System.Linq;
    using System.Timers;
    using Fenmerex.WP.Common.Controls.KeyboardControl.PL.ViewModels;
    using Fenmerex.WP.Common.Controls.ControlsXCut.KeyBoardControl.Enums;
    using Fenmerex.WP.Applications.WorkshopSettings.Libraries.DA.Interfaces.DataModels;

    /// <summary>
    /// View model for the speed test page.
    /// </summary>
    public class SpeedTestViewModel : PageViewModel
    {

        private IBenchTestType selectedBenchTestType;

        /// <summary>
        /// The selected speed step.
        /// </summary>
        private static ICustomBenchSpeedTestStep selectedCustomSpeedTestSteps;

        /// <summary>
        /// The custom bench tes speedt steps.
        /// </summary>
        private CustomPaginObservableCollection<ICustomBenchSpeedTestStep> customBenchTesSpeedtSteps = new CustomPaginObservableCollection<ICustomBenchSpeedTestStep>();

        public string Custom
        {
            get
            {
                return Resources.Properties.WPResources.Custom;
            }
        }

        public string Standard
        {
            get
            {
                return Resources.Properties.WPResources.STANDARD;
            }
        }

        /// <summary>
        /// Holds the current speed test types
        /// </summary>
        private CustomBenchTestModel benchTestSettings;

        /// <summary>
        /// The speed test model
        /// </summary>
        private SpeedTestModel speedTestModel;

        /// <summary>
        /// Gets or sets the bench test settings.
        /// </summary>
        /// <value>The bench test settings.</value>
        protected CustomBenchTestModel BenchTestSettings { get => benchTestSettings; set => benchTestSettings = value; }


        /// <summary>
        /// Gets or sets the speed test model.
        /// </summary>
        /// <value>The speed test model.</value>
        protected SpeedTestModel SpeedTestModel { get => speedTestModel; set => speedTestModel = value; }

        public string SelectBenchTest
        {
            get
            {
                return Resources.Properties.WPResources.wspSelectBenchTestType;
            }
        }

        private SolidColorBrush standardBorderBrush;

        public SolidColorBrush StandardBorderBrush
        {
            get
            {
                return standardBorderBrush;
            }
            set
            {
                standardBorderBrush= value;
                this.NotifyOfPropertyChange(() => this.StandardBorderBrush);
            }
        }

        private SolidColorBrush customBorderBrush;

        public SolidColorBrush CustomBorderBrush
        {
            get
            {
                return customBorderBrush;
            }

            set
            {
                customBorderBrush = value;
                this.NotifyOfPropertyChange(() => this.CustomBorderBrush);
            }
        }

        private SolidColorBrush standardButtonBackground;

        public SolidColorBrush StandardButtonBackground
        {
            get
            {
                return standardButtonBackground;
            }
            set
            {
                standardButtonBackground= value;
                this.NotifyOfPropertyChange(() => this.StandardButtonBackground);
            }
        }

        private SolidColorBrush customButtonBackground;

        public SolidColorBrush CustomButtonBackground
        {
            get
            {
                return customButtonBackground;
            }
            set
            {
                customButtonBackground = value;
                this.NotifyOfPropertyChange(() => this.CustomButtonBackground);
            }
        }

        public IBenchTestType SelectedBenchTestType
        {
            get { return selectedBenchTestType; }
            set
            {
                selectedBenchTestType = value;
                this.NotifyOfPropertyChange(() => this.SelectedBenchTestType);
            }
        }

        private bool benchTestIsEnabled;

        public bool BenchTestIsEnabled
        {
            get { return benchTestIsEnabled; }
            set
            {
                benchTestIsEnabled = value;
                this.NotifyOfPropertyChange(() => this.BenchTestIsEnabled);
            }
        }

        private ObservableCollection<IBenchTestType> benchTestType;

        /// <summary>
        /// Bench test types
        /// </summary>
        public ObservableCollection<IBenchTestType> BenchTestType
        {
            get { return benchTestType; }
            set
            {
                benchTestType = value;
                this.NotifyOfPropertyChange(() => this.BenchTestType);
            }
        }

        /// <summary>
        /// Gets or sets the selected custom speed test steps.
        /// </summary>
        /// <value>The selected custom speed test steps.</value>
        public static ICustomBenchSpeedTestStep SelectedCustomSpeedTestSteps { get => selectedCustomSpeedTestSteps; set => selectedCustomSpeedTestSteps = value; }


        /// <summary>
        /// Gets or sets the custom bench test speed steps.
        /// </summary>
        /// <value>The custom bench test speed steps.</value>
        public CustomPaginObservableCollection<ICustomBenchSpeedTestStep> CustomBenchTestSpeedSteps
        {
            get { return customBenchTesSpeedtSteps; }
            set
            {
                customBenchTesSpeedtSteps = value;
                this.NotifyOfPropertyChange(() => this.CustomBenchTestSpeedSteps);
            }
        }

        private Visibility showTestTypeBar;

        public Visibility ShowTestTypeBar
        {
            get { return showTestTypeBar; }
            set
            {
                showTestTypeBar = value;
                this.NotifyOfPropertyChange(() => this.ShowTestTypeBar);
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="SpeedTestViewModel"/> class.
        /// </summary>
        public SpeedTestViewModel(CustomBenchTestModel benchTestSettings, SpeedTestModel speedTestModel)
        {

            // The help section is published as soon as the page is built, before any settings are
            // loaded, so help reflects this page even if construction fails later.
            EA.Publish(new SetHelpFileSectionMessage(Enum.EnumHelpFileSection.speedTest));

            this.BenchTestSettings = benchTestSettings;
            this.CustomBenchTestSpeedSteps = new CustomPaginObservableCollection<ICustomBenchSpeedTestStep> { TotalMaxItems = 25 };
            // This replaces the collection created just above, so its TotalMaxItems of 25 does not
            // carry over; the collection returned by InitializeSpeedSteps is the one that gets
            // paged.
            this.CustomBenchTestSpeedSteps = this.BenchTestSettings.InitializeSpeedSteps();

            this.SpeedTestModel = speedTestModel;

            // The first view shows 7 steps, one fewer than the 8 used by later pages, which leaves
            // room for the test type bar that is visible on the first page only.
            this.CustomBenchTestSpeedSteps.First(7);
            // Previous is enabled only when the first visible step is not the very first item, so
            // it is false right after First(7).
            this.CanPrevious = !(this.customBenchTesSpeedtSteps.FirstItemIndex() == 0);
            this.Description = Resources.Properties.WPResources.wspAnalogueBenchTestSettings;
        }

        /// <summary>
        /// This is used to populate the bench tests
        /// </summary>
        public override void Populate()
        {
            // Replaces the paged collection with a freshly sorted one, so any page position set in
            // the constructor is not carried over to this collection.
            this.CustomBenchTestSpeedSteps = this.BenchTestSettings.SortSpeedSteps();

            this.BenchTestIsEnabled = this.BenchTestSettings.GetBenchTestType().IsEnabled;
            // Passing the stored type name through the same routine as the buttons keeps the
            // highlight brushes and BenchTestIsEnabled in step with the saved choice.
            SetBenchTestTypeTextBoxProperties(this.BenchTestSettings.GetBenchTestType().Type);

            base.Populate();
        }

        /// <summary>
        /// Determines what should happen when an item is selected.
        /// </summary>
        /// <param name="selectedOption">The selected speed step.</param>
        public void OptionSelected(ICustomBenchSpeedTestStep selectedOption)
        {
            try
            {
                // Stored in a static field, so the selection is shared by every instance of this
                // page and outlives it; DeleteContent and GetSelectedSpeedStep read it from there.
                SelectedCustomSpeedTestSteps = selectedOption;
                this.BenchTestSettings.CurrentSelectedSpeedStep = selectedOption;
            }
            catch (Exception exception)
            {
                Trace.WriteLine(exception);
                throw;
            }
        }

        /// <summary>
        /// Publishes the message that opens the custom bench test speed wizard for the speed test model.
        /// </summary>
        /// <param name="dutySpeed">
        /// Indicates whether the speed or the time is to be set.
        /// </param>
        public void SpeedOrDuty(string dutySpeed)
        {
            EA.Publish(new CustomBenchTestSpeedWizardMessage(this.SpeedTestModel));
        }

        Button but;
        Storyboard mySb;

        /// <summary>
        /// Starts the "sb" storyboard on the pressed button and keeps both so StopContent can
        /// remove the same storyboard from the same button.
        /// </summary>
        public void CreateContent(object sender, string s)
        {
            but = sender as Button;

            mySb = (Storyboard)but.TryFindResource("sb");

            mySb.Begin(but, true);
        }

        public void StopContent(object sender, string s)
        {
            // Guarded on mySb only; StopContent before any CreateContent does nothing.
            if (mySb != null)
                mySb.Remove(but);
        }


        public void DeleteContent(string vis)
        {
            // The argument is a visibility name compared as text; anything other than exactly
            // "Collapsed" removes the currently selected step.
            if (vis != "Collapsed")
            {
                BenchTestSettings.RemoveSpeedStep(SelectedCustomSpeedTestSteps);
            }
        }

        /// <summary>
        /// Instructs the Wizard Container if it can move to the previous page.
        /// ViewModel classes that are owned by a specific Wizard or Sub-Wizard should override this method
        /// and provide their own custom implementation.
        /// </summary>
        /// <remarks> If the method determines it cannot go back it shows the previous page of speed steps.
        /// This method is also called on several other page events and if false it will prevent 
        /// navigation to the previous page.  </remarks>
        /// <returns>
        /// True, if the current step allows Previous.
        /// </returns>
        public override bool CanWizardMoveBackwards()
        {

            // In custom mode Back pages through the speed steps instead of leaving the page, and
            // always returns false; only standard mode lets the wizard go back.
            if (this.BenchTestSettings.SelectedBenchTestType.IsEnabled)
            {
                // More than one page in: step back by a page of 8. Otherwise return to the first
                // 7-step view, show the test type bar again and disable Previous, matching the
                // constructor's start state.
                if (this.CustomBenchTestSpeedSteps.CurrentPage().FirstItemIndex() > 8)
                {
                    this.CustomBenchTestSpeedSteps.PrevoiusPage(8);
                }
                else
                {
                    this.CustomBenchTestSpeedSteps.First(7);
                    ShowTestTypeBar = Visibility.Visible;
                    CanPrevious = false;
                }
                this.Description = Resources.Properties.WPResources.wspAnalogueBenchTestSettings;
                ParentRefresh();
                return false;
            }
            else
            {
                this.ParentRefresh();
                ShowTestTypeBar = Visibility.Collapsed;
                return true;
            }
        }

        /// <summary>
        /// Instructs the Wizard Container if it can move to the next page.
        /// ViewModel classes that are owned by a specific Wizard or Sub-Wizard should override this method
        /// and provide their own custom implementation.
        /// </summary>
        /// <remarks> If the method determines it cannot go forward it shows the next page of speed steps
        /// or finishes the wizard. This method is also called on several other page events and if false it will prevent 
        /// navigation to the next page.  </remarks>
        /// <returns>
        /// True, if the current step allows next.
        /// </returns>
        public override bool CanWizardMoveForward()
        {
            // In custom mode Next pages forward through the steps and returns false while more
            // remain; true is returned only once the last page is shown.
            if (this.BenchTestSettings.SelectedBenchTestType.IsEnabled)
            {
                if (this.CustomBenchTestSpeedSteps.CanNext)
                {

                    this.CanPrevious = true;
                    this.CustomBenchTestSpeedSteps.NextPage(8);

                    ShowTestTypeBar = Visibility.Collapsed;
                    this.Description = Resources.Properties.WPResources.wspSpeedTimeSettings;
                    this.ParentRefresh();
                    return false;
                }
                else
                    return true;
            }
            else
            {
                // Standard mode finishes the wizard from here: the type is saved and a finish
                // message published, and false keeps the container from also moving on.
                this.BenchTestSettings.SaveSelectedBenchTestType();
                this.CanFinish = true;
                EA.Publish(new WizardFinishedMessage());

                return false;
            }
        }

        /// <summary>
        /// Gets the selected speed step.
        /// </summary>
        /// <returns>
        /// The selected speed step <see cref="ICustomBenchSpeedTestStep"/>.
        /// </returns>
        public ICustomBenchSpeedTestStep GetSelectedSpeedStep()
        {
            return SelectedCustomSpeedTestSteps;
        }

        public void SetBenchTestType(TextBox btType)
        {
            SetBenchTestTypeTextBoxProperties(btType.Name);
        }

        /// <summary>
        /// The selected option is not selected.
        /// </summary>
        private readonly SolidColorBrush highlightValue = new SolidColorBrush(Colors.LightGray);

        /// <summary>
        /// The selected option is selected.
        /// </summary>
        private readonly SolidColorBrush nonHighlightValue = new SolidColorBrush(Colors.Transparent);

        private readonly SolidColorBrush borderHighlightValue = new SolidColorBrush(Color.FromArgb(255, 13, 135, 201));


        private void SetBenchTestTypeTextBoxProperties(string btType)
        {
            // The names compared here must match the TextBox names in the view and the type keys
            // passed to BenchTestType; any other value changes no brushes but still refreshes
            // BenchTestIsEnabled.
            if (btType == "Standard")
            {
                this.BenchTestSettings.SetBenchTestType(new BenchTestType(Resources.Properties.WPResources.STANDARD, "Standard", false));

                // The chosen option gets a transparent background and the blue border; the other
                // gets light gray for both.
                this.CustomButtonBackground = highlightValue;
                this.StandardButtonBackground = nonHighlightValue;

                CustomBorderBrush = highlightValue;
                StandardBorderBrush = borderHighlightValue;
            }

            else if (btType == "Custom")
            {
                this.BenchTestSettings.SetBenchTestType(new BenchTestType(Resources.Properties.WPResources.Custom, "Custom", true));

                this.CustomButtonBackground = nonHighlightValue;
                this.StandardButtonBackground = highlightValue;

                CustomBorderBrush = borderHighlightValue;
                StandardBorderBrush = highlightValue;
            }

            this.BenchTestIsEnabled = this.BenchTestSettings.GetBenchTestType().IsEnabled;
        }

        public override bool Cancel()
        {
            // Local step edits are dropped before the sub-wizard is told it is done, so nothing
            // unsaved survives a cancel.
            this.BenchTestSettings.ClearLocalSteps();
            EA.Publish(new SubCbtWizardDoneMessage());
            return base.Cancel();
        }

    }
}
