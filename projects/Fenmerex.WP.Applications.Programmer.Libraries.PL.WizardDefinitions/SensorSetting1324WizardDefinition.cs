/*
 * Defines the sensor settings wizard tagged for the MK III 1324 tachograph: a settings page plus a
 * finish page over SensorSettings1324Model. A pairing request message hands control to the 1324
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
    [TachographWizardInfo(Tacho = EnumSupportedTachographModel.MK_III_1324)]
    public class SensorSetting1324WizardDefinition : SensorSettingWizardDefinition,
        IHandleSubWizard<SensorPair1324WizardRequestMessage>, IHandle<ISubWizardDoneMessage>
    {

        public SensorSetting1324WizardDefinition(WizardDefinitionBase previousDefinition) : base(previousDefinition)
        {
            // The instance is handed to EA.Subscribe in the constructor, so this happens before
            // InitialisePages builds any page.
            EA.Subscribe(this);
            HelpFileSection = EnumHelpFileSection.Accessories;
        }

        protected override IList<Lazy<IPageViewModel>> InitialisePages()
        {
            return MakeWizard()
              .WithModelOfType<SensorSettings1324Model>()
              .AddPageOfType<SensorSettings1324ViewModel>().WithDescription("Sensor Information")
              .EndsWithFinishPageWithDescription("", false);
        }

        public Task HandleAsync(SensorPair1324WizardRequestMessage message, CancellationToken cancellationToken)
        {
            // Passes this wizard and the request message to InvokeSubWizard. Nothing is awaited,
            // so Task.CompletedTask is returned and the cancellation token is not used.
            InvokeSubWizard<SensorPair1324WizardDefinition>(this, message);

            return Task.CompletedTask;
        }

        public Task HandleAsync(ISubWizardDoneMessage message, CancellationToken cancellationToken)
        {
            // Any ISubWizardDoneMessage resumes this wizard. The message content is not inspected,
            // and a completed task is returned at once.
            ResumeMainWizard();

            return Task.CompletedTask;
        }
    }
}
