/*
 * Defines the digital sensor settings wizard: a settings page plus a finish page over
 * SensorSettingsDigitalModel. A pairing request message hands control to the digital pairing
 * sub-wizard, and a sub-wizard-done message resumes this wizard, with a trace line written at each
 * step.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading;
using System.Threading.Tasks;
using Caliburn.Micro;
using Fenmerex.WP.Applications.Programmer.Libraries.BL.Models;
using Fenmerex.WP.Applications.Programmer.Libraries.PL.Messages;
using Fenmerex.WP.Applications.Programmer.Libraries.PL.ViewModels.Pages.MKIII;
using Fenmerex.WP.Common.Attributes;
using Fenmerex.WP.Common.Helpers.CaliburnMicroExtensions;
using Fenmerex.WP.Common.XCut.Enum;
using Fenmerex.WP.Frameworks.WizardFramework.Contracts.Messages;
using Fenmerex.WP.Frameworks.WizardFramework.Contracts.PL.Pages.Generic;
using Fenmerex.WP.Frameworks.WizardFramework.Libraries.PL.Base.WizardDefinitions;

namespace Fenmerex.WP.Applications.Programmer.Libraries.PL.WizardDefinitions.MK
{
    /// <summary>
    /// Marked ALL and digital, so this digital variant applies to any digital tachograph model that
    /// has no more specific match.
    /// </summary>
    [TachographWizardInfo(Tacho = EnumSupportedTachographModel.ALL, IsDigital = true)]
    public class SensorSettingDigitalWizardDefinition : SensorSettingWizardDefinition,
        IHandle<SensorPairDigitalWizardRequestMessage>, IHandle<ISubWizardDoneMessage>
    {

        public SensorSettingDigitalWizardDefinition(WizardDefinitionBase previousDefinition) : base(previousDefinition)
        {
            // The subscription is made in the constructor, so it is in place before any page is
            // built.
            EA.Subscribe(this);
            HelpFileSection = EnumHelpFileSection.Accessories;
        }

        protected override IList<Lazy<IPageViewModel>> InitialisePages()
        {
            // Same page layout as the 1324 and 2400 variants; only the model and page types
            // differ.
            return MakeWizard()
              .WithModelOfType<SensorSettingsDigitalModel>()
              .AddPageOfType<SensorSettingsDigitalViewModel>().WithDescription("Sensor Information")
              .EndsWithFinishPageWithDescription("", false);
        }

        public Task HandleAsync(SensorPairDigitalWizardRequestMessage message, CancellationToken cancellationToken)
        {
            // Both handlers write a trace line before acting, so the trace output records each
            // hand-off and each return.
            Trace.WriteLine("Digital Wizard Definition : This is the message to start the sub wizard");
            // Passes this wizard and the message to InvokeSubWizard and returns a completed task.
            // The cancellation token is not used.
            InvokeSubWizard<SensorPairDigitalWizardDefinition>(this, message);

            return Task.CompletedTask;
        }

        public Task HandleAsync(ISubWizardDoneMessage message, CancellationToken cancellationToken)
        {
            Trace.WriteLine("Digital Wizard Definition : This is the message to resume the main wizard");
            // Resumes on any ISubWizardDoneMessage without checking which sub-wizard finished.
            ResumeMainWizard();

            return Task.CompletedTask;
        }
    }
}
