/*
 * Runs the sensor settings flow: one digital sensor page over a SensorSettingsDigitalModel, then a
 * finish page. A SensorPairDigitalWizardRequestMessage starts the digital pairing sub-wizard with
 * this definition as parent. Any sub-wizard done message resumes the main wizard. The
 * constructor's subscription is what lets both handlers receive these messages.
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
    /// <summary>
    /// Sensor settings wizard chosen for QUARIREXActiaDTCO4 through the attribute. One digital sensor
    /// page is followed by a finish page, and pairing runs as a sub-wizard.
    /// </summary>
    [TachographWizardInfo(Tacho = EnumSupportedTachographModel.QUARIREXActiaDTCO4)]
    public class SensorSettingActiaWizardDefinition : SensorSettingWizardDefinition, IHandle<SensorPairDigitalWizardRequestMessage>, IHandle<ISubWizardDoneMessage>
    {
        public SensorSettingActiaWizardDefinition(WizardDefinitionBase previousDefinition)
           : base(previousDefinition)
        {
            // Without this subscription to the event aggregator, neither HandleAsync method is
            // called.
            EA.Subscribe(this);
            // Help for this wizard comes from the sensors section, not from the translations
            // section the rolling-road wizards use.
            HelpFileSection = EnumHelpFileSection.Sensors;
        }

        protected override IList<System.Lazy<IPageViewModel>> InitialisePages()
        {
            // Unlike the rolling-road wizards, only the model type is given here, with no instance
            // passed in. The finish page has an empty description.
            return MakeWizard()
                .WithModelOfType<SensorSettingsDigitalModel>()
                .AddPageOfType<SensorSettingsDigitalViewModel>()
                    .WithDescription("Sensor Information")
                .EndsWithFinishPageWithDescription(string.Empty);
        }

        public Task HandleAsync(SensorPairDigitalWizardRequestMessage message, CancellationToken cancellationToken)
        {
            // A diagnostic trace only; starting the sub-wizard does not depend on it.
            Trace.WriteLine("Digital Wizard Definition : for Actia : This is the message to start the sub wizard");
            // The request message goes to SensorPairDigitalWizardDefinition as it is, with this
            // definition as parent.
            InvokeSubWizard<SensorPairDigitalWizardDefinition>(this, message);
            return Task.CompletedTask;
        }

        public Task HandleAsync(ISubWizardDoneMessage message, CancellationToken cancellationToken)
        {
            Trace.WriteLine("Digital Wizard Definition : for Actia : This is the message to resume the main wizard");
            // Any ISubWizardDoneMessage triggers the resume, whichever sub-wizard sent it.
            ResumeMainWizard();
            return Task.CompletedTask;
        }
    }
}
