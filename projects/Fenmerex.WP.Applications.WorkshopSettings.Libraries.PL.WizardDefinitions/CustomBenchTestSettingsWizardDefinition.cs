/*
 * Runs the custom bench test settings wizard over the bench test model: a PIN page, then a speed
 * test page, then a closing duty test page. While subscribed, a CustomBenchTestDutyWizardMessage
 * opens SetDutyWizardDefinition and a CustomBenchTestSpeedWizardMessage opens
 * SpeedTestWizardDefinition, each with this instance as the first argument. A
 * SetHelpFileSectionMessage replaces HelpFileSection, which starts as DigitalBenchTestSettings. A
 * SubCbtWizardDoneMessage only ends the subscription; unlike the calibration parents, nothing here
 * calls ResumeMainWizard.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Caliburn.Micro;
using Fenmerex.WP.Applications.WorkshopSettings.BL.Interfaces.Models;
using Fenmerex.WP.Applications.WorkshopSettings.Libraries.BL.Models;
using Fenmerex.WP.Applications.WorkshopSettings.Libraries.BL.Models.Messages;
using Fenmerex.WP.Applications.WorkshopSettings.Libraries.PL.Interfaces.WizardDefinitions;
using Fenmerex.WP.Applications.WorkshopSettings.Libraries.PL.ViewModels.Pages;
using Fenmerex.WP.Common.Helpers.CaliburnMicroExtensions;
using Fenmerex.WP.Frameworks.WizardFramework.Contracts.Messages;
using Fenmerex.WP.Frameworks.WizardFramework.Libraries.Messages;
using Fenmerex.WP.Frameworks.WizardFramework.Libraries.PL.Base.WizardDefinitions;
using Fenmerex.WP.Frameworks.WizardFramework.Contracts.PL.Pages.Generic;
using Fenmerex.WP.Frameworks.WizardFramework.Contracts.PL;
using Fenmerex.WP.Frameworks.WizardFramework.Contracts.UI.ViewContexts.Enums;
using Fenmerex.WP.Resources.Properties;

namespace Fenmerex.WP.Applications.WorkshopSettings.Libraries.PL.WizardDefinitions
{
    public class CustomBenchTestSettingsWizardDefinition : SubWizardDefinitionBase<ICustomBenchTestModel>, ICustomBenchTestSettingsWizardDefinition,
                                                           IHandle<CustomBenchTestDutyWizardMessage>, IHandle<CustomBenchTestSpeedWizardMessage>,
                                                           IHandle<SubCbtWizardDoneMessage>, IHandle<SetHelpFileSectionMessage>
    {
        /// <summary>
        /// Takes the concrete CustomBenchTestModel rather than ICustomBenchTestModel, so whoever
        /// builds this definition must supply that class, which is then passed on as the base
        /// model.
        /// </summary>
        public CustomBenchTestSettingsWizardDefinition(CustomBenchTestModel model)
            : base(model)
        {
            HelpFileSection = Common.XCut.Enum.EnumHelpFileSection.DigitalBenchTestSettings;
            // Subscribes here; this subscription is removed when a SubCbtWizardDoneMessage
            // arrives or the wizard is left through Home.
            EA.Subscribe(this);
        }

        protected override IList<Lazy<IPageViewModel>> InitialisePages()
        {
            // The PIN and speed pages pass EnumHomeButtonAction.ViewSetupMenu along with their
            // description, while the closing duty page passes only the description string. The
            // speed and duty pages share the WPResources.wspAnalogueBenchTestSettings text.
            return MakeWizard()
                .AddPageOfType<CustomBenchTestSettingsPinNumberViewModel>()
                        .WithDescription("", EnumHomeButtonAction.ViewSetupMenu)
                    .AddPageOfType<SpeedTestViewModel>()
                        .WithDescription(WPResources.wspAnalogueBenchTestSettings, EnumHomeButtonAction.ViewSetupMenu)
                    .EndsWithPageOfType<DutyTestViewModel>()
                        .WithDescription(WPResources.wspAnalogueBenchTestSettings);
        }

        /// <summary>
        /// Unsubscribes before the base cleanup so that, once left through Home (cancel, or the
        /// standard test's finish), this instance opens no further sub-wizard.
        /// </summary>
        public override void DoHomeActionCleanup()
        {
            EA.Unsubscribe(this);
            base.DoHomeActionCleanup();
        }

        public Task HandleAsync(CustomBenchTestDutyWizardMessage message, CancellationToken cancellationToken)
        {
            InvokeSubWizard<SetDutyWizardDefinition>(this, message);
            return Task.CompletedTask;
        }

        public Task HandleAsync(CustomBenchTestSpeedWizardMessage message, CancellationToken cancellationToken)
        {
            InvokeSubWizard<SpeedTestWizardDefinition>(this, message);
            return Task.CompletedTask;
        }

        /// <summary>
        /// Does no more than EA.Unsubscribe; the wizard pages and HelpFileSection stay as they are.
        /// </summary>
        public Task HandleAsync(SubCbtWizardDoneMessage message, CancellationToken cancellationToken)
        {
            EA.Unsubscribe(this);
            return Task.CompletedTask;
        }

        /// <summary>
        /// The most recent SetHelpFileSectionMessage handled wins. The value is not checked, so any
        /// section can be set, including the starting DigitalBenchTestSettings.
        /// </summary>
        public Task HandleAsync(SetHelpFileSectionMessage message, CancellationToken cancellationToken)
        {
            HelpFileSection = message.HelpFileSection;
            return Task.CompletedTask;
        }
    }
}
