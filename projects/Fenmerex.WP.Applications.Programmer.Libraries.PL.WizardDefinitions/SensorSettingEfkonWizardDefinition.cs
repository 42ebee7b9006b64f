/*
 * Runs the sensor settings flow over a SensorSettingsDigitalModel: the digital sensor page, then a
 * finish page with an empty description. The constructor subscribes to the event aggregator. A
 * pairing request then opens SensorPairDigitalWizardDefinition as a sub-wizard of this one, and a
 * done message hands control back to the main wizard.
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
    /// Sensor settings wizard chosen for QUARIREXEfkonDTCO1381 through the attribute. It has the same
    /// page flow as the Actia wizard.
    /// </summary>
    [TachographWizardInfo(Tacho = EnumSupportedTachographModel.QUARIREXEfkonDTCO1381)]
    public class SensorSettingEfkonWizardDefinition : SensorSettingWizardDefinition, IHandle<SensorPairDigitalWizardRequestMessage>, IHandle<ISubWizardDoneMessage>
    {
        public SensorSettingEfkonWizardDefinition(WizardDefinitionBase previousDefinition)
           : base(previousDefinition)
        {
            // The subscription is what routes pairing requests and done messages to the two
            // handlers below.
            EA.Subscribe(this);
            // Help is taken from the sensors section.
            HelpFileSection = EnumHelpFileSection.Sensors;
        }

        protected override IList<System.Lazy<IPageViewModel>> InitialisePages()
        {
            // Same pages and model type as the Actia wizard; only the attribute's tachograph value
            // differs between the two classes.
            return MakeWizard()
                .WithModelOfType<SensorSettingsDigitalModel>()
                .AddPageOfType<SensorSettingsDigitalViewModel>()
                    .WithDescription("Sensor Information")
                .EndsWithFinishPageWithDescription(string.Empty);
        }

        public Task HandleAsync(SensorPairDigitalWizardRequestMessage message, CancellationToken cancellationToken)
        {
            // Writes a diagnostic trace line before the sub-wizard starts.
            Trace.WriteLine("Digital Wizard Definition for EFKON : This is the message to start the sub wizard");
            // This definition is passed as the parent and the request message is passed on
            // unchanged.
            InvokeSubWizard<SensorPairDigitalWizardDefinition>(this, message);
            return Task.CompletedTask;
        }

        public Task HandleAsync(ISubWizardDoneMessage message, CancellationToken cancellationToken)
        {
            Trace.WriteLine("Digital Wizard Definition for EFKON : This is the message to resume the main wizard");
            // Resumes on any ISubWizardDoneMessage, with no check of which sub-wizard finished.
            ResumeMainWizard();
            return Task.CompletedTask;
        }
    }
}
