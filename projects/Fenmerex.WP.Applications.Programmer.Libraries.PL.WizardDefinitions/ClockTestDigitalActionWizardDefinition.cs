/*
 * Builds the digital clock test action sub-wizard, tagged ClockTest("ClockTestActionDigital"), on
 * an IClockTestActionModel passed in. It has only the ClockTestActionViewModel page and skips the
 * connection-check page that ClockTestActionWizardDefinition shows first.
 * ClockTestWizardDefinition opens it on a ClockTestDigitalActionMessage. It subscribes to EA on
 * construction, and its first sub-wizard done message makes it unsubscribe and resume the main
 * wizard.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Caliburn.Micro;
using Fenmerex.WP.Applications.Programmer.BL.Interfaces.Models;
using Fenmerex.WP.Applications.Programmer.Libraries.PL.ViewModels.Pages.MKIII;
using Fenmerex.WP.Common.Helpers.CaliburnMicroExtensions;
using Fenmerex.WP.Frameworks.WizardFramework.Contracts.Messages;
using Fenmerex.WP.Frameworks.WizardFramework.Contracts.PL;
using Fenmerex.WP.Frameworks.WizardFramework.Contracts.PL.Pages.Generic;
using Fenmerex.WP.Frameworks.WizardFramework.Contracts.PL.WizardDefinitions;
using Fenmerex.WP.Frameworks.WizardFramework.Libraries.PL.Base.WizardDefinitions;
using Fenmerex.WP.Resources.Properties;
using Fenmerex.WP.Common.Attributes;
using Fenmerex.WP.Applications.Programmer.Libraries.BL.Models.Messages;
using System.Diagnostics;

namespace Fenmerex.WP.Applications.Programmer.Libraries.PL.WizardDefinitions.MK
{
    [ClockTest("ClockTestActionDigital")]
    public class ClockTestDigitalActionWizardDefinition : XSubWizardDefinitionBase<IClockTestActionModel>, IHandle<ISubWizardDoneMessage>
    {
        public ClockTestDigitalActionWizardDefinition(IClockTestActionModel model)
          : base(model)
        {
            EA.Subscribe(this);
        }

        protected override IList<Lazy<IPageViewModel>> InitialisePages()
        {
            Trace.WriteLine("[ClockTestActionWizardDefinition][InitialisePages]");
            // A single page, so that page is both the first and the last.
            return MakeWizard()
              .EndsWithPageOfType<ClockTestActionViewModel>().WithDescription(WPResources.ClockTest);
        }

        /// <summary>
        /// Unsubscribing first keeps later done messages from resuming the main wizard a second
        /// time through this instance.
        /// </summary>
        public Task HandleAsync(ISubWizardDoneMessage message, CancellationToken cancellationToken)
        {
            EA.Unsubscribe(this);
            ResumeMainWizard();
            return Task.CompletedTask;
        }
    }
}
