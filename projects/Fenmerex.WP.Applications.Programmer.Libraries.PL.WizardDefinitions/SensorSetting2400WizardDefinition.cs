/*
 * Defines the sensor settings wizard tagged for the MK III 2400 tachograph: a settings page plus a
 * finish page over SensorSettings2400Model. A pairing request message hands control to the 2400
 * pairing sub-wizard, and a sub-wizard-done message resumes this wizard.
 */
using System;
using System.Collections.Generic;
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
using Fenmerex.WP.Frameworks.WizardFramework.Contracts.PL;
using Fenmerex.WP.Frameworks.WizardFramework.Contracts.PL.Pages.Generic;
using Fenmerex.WP.Frameworks.WizardFramework.Libraries.PL.Base.WizardDefinitions;

namespace Fenmerex.WP.Applications.Programmer.Libraries.PL.WizardDefinitions.MK
{
    [TachographWizardInfo(Tacho = EnumSupportedTachographModel.MK_III_2400)]
    public class SensorSetting2400WizardDefinition : SensorSettingWizardDefinition,
        IHandleSubWizard<SensorPair2400WizardRequestMessage>, IHandle<ISubWizardDoneMessage>
    {

        public SensorSetting2400WizardDefinition(WizardDefinitionBase previousDefinition) : base(previousDefinition)
        {
            // The subscription is made in the constructor, before InitialisePages has created any
            // page.
            EA.Subscribe(this);
            HelpFileSection = EnumHelpFileSection.Accessories;
        }

        protected override IList<Lazy<IPageViewModel>> InitialisePages()
        {
            return MakeWizard()
              .WithModelOfType<SensorSettings2400Model>()
              .AddPageOfType<SensorSettings2400ViewModel>().WithDescription("Sensor Information")
              .EndsWithFinishPageWithDescription("", false);
        }

        public Task HandleAsync(SensorPair2400WizardRequestMessage message, CancellationToken cancellationToken)
        {
            // Hands this wizard and the request message to InvokeSubWizard. Nothing is awaited, so
            // a completed task is returned and the cancellation token goes unused.
            InvokeSubWizard<SensorPair2400WizardDefinition>(this, message);

            return Task.CompletedTask;
        }

        public Task HandleAsync(ISubWizardDoneMessage message, CancellationToken cancellationToken)
        {
            // Resumes on any ISubWizardDoneMessage without checking its content or which
            // sub-wizard finished.
            ResumeMainWizard();

            return Task.CompletedTask;
        }
    }
}
