/*
 * Sensor settings wizard for the DTCO1381 tachograph, chosen through the attribute. It shows
 * SensorSettings1381ViewModel over a SensorSettingsDigitalModel and then a finish page. Once the
 * constructor subscribes to the event aggregator, a pairing request opens the digital pairing
 * sub-wizard, and a done message resumes this wizard.
 */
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
using Fenmerex.WP.Frameworks.WizardFramework.Contracts.PL.WizardDefinitions;
using Fenmerex.WP.Frameworks.WizardFramework.Libraries.PL.Base.WizardDefinitions;

namespace Fenmerex.WP.Applications.Programmer.Libraries.PL.WizardDefinitions.MK

{
    [TachographWizardInfo(Tacho = EnumSupportedTachographModel.DTCO1381)]
    public class SensorSettings1381WizardDefinition : SensorSettingWizardDefinition, IHandle<SensorPairDigitalWizardRequestMessage>, IHandle<ISubWizardDoneMessage>
    {
        public SensorSettings1381WizardDefinition(WizardDefinitionBase previousDefinition)
           : base(previousDefinition)
        {
            // Without this subscription neither handler below receives messages.
            EA.Subscribe(this);
            // Help is taken from the sensors section.
            HelpFileSection = EnumHelpFileSection.Sensors;
        }

        protected override IList<System.Lazy<IPageViewModel>> InitialisePages()
        {
            // Differs from the Actia and Efkon definitions only in its page type,
            // SensorSettings1381ViewModel in place of SensorSettingsDigitalViewModel.
            return MakeWizard()
                .WithModelOfType<SensorSettingsDigitalModel>()
                .AddPageOfType<SensorSettings1381ViewModel>()
                    .WithDescription("Sensor Information")
                .EndsWithFinishPageWithDescription(string.Empty);
        }

        public Task HandleAsync(SensorPairDigitalWizardRequestMessage message, CancellationToken cancellationToken)
        {
            // A diagnostic trace only; the sub-wizard starts whether or not a listener records it.
            Trace.WriteLine("Digital Wizard Definition : for QUARIREX 1381 : This is the message to start the sub wizard");
            // Starts the shared digital pairing sub-wizard with this definition as parent.
            InvokeSubWizard<SensorPairDigitalWizardDefinition>(this, message);
            return Task.CompletedTask;
        }

        public Task HandleAsync(ISubWizardDoneMessage message, CancellationToken cancellationToken)
        {
            Trace.WriteLine("Digital Wizard Definition : for QUARIREX 1381 : This is the message to resume the main wizard");
            // Any ISubWizardDoneMessage resumes this wizard, whichever sub-wizard sent it.
            ResumeMainWizard();
            return Task.CompletedTask;
        }
    }
}
