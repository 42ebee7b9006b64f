/*
 * Builds the clock test action sub-wizard, tagged ClockTest("ClockTestAction"). It has a
 * connection-check page followed by the action page, both titled with the ClockTest resource, on
 * an IClockTestActionModel passed in. ClockTestWizardDefinition opens it on a
 * ClockTestActionMessage. It subscribes to EA on construction. On a sub-wizard done message it
 * unsubscribes and returns control with ResumeMainWizard, so an instance reacts only to the first
 * such message.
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
    [ClockTest("ClockTestAction")]
    public class ClockTestActionWizardDefinition : XSubWizardDefinitionBase<IClockTestActionModel>, IHandle<ISubWizardDoneMessage>
    {
        public ClockTestActionWizardDefinition(IClockTestActionModel model)
          : base(model)
        {
            // Without this subscription, HandleAsync would never run and the main wizard would not
            // be resumed.
            EA.Subscribe(this);
        }

        protected override IList<Lazy<IPageViewModel>> InitialisePages()
        {
            // Writes a trace line each time the pages are built.
            Trace.WriteLine("[ClockTestActionWizardDefinition][InitialisePages]");
            return MakeWizard()
              .AddPageOfType<ClockTestCheckConnViewModel>().WithDescription(WPResources.ClockTest)
              .EndsWithPageOfType<ClockTestActionViewModel>().WithDescription(WPResources.ClockTest);
        }

        public Task HandleAsync(ISubWizardDoneMessage message, CancellationToken cancellationToken)
        {
            // Unsubscribing before resuming means later done messages no longer reach this
            // instance, including those from other sub-wizards.
            EA.Unsubscribe(this);
            ResumeMainWizard();
            return Task.CompletedTask;
        }
    }
}
