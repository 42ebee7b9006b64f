/*
 * Builds the clock test send sub-wizard, tagged ClockTest("ClockTestSend"). It is a single
 * ClockTestSendToTachoViewModel page on an IClockTestModel passed in, titled with the ClockTest
 * resource. ClockTestWizardDefinition opens it on a ClockTestSendToTachoMessage. It subscribes to
 * EA on construction. The first sub-wizard done message makes it unsubscribe and resume the main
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

namespace Fenmerex.WP.Applications.Programmer.Libraries.PL.WizardDefinitions.MK
{
  [ClockTest("ClockTestSend")]
  public class ClockTestSendWizardDefinition : XSubWizardDefinitionBase<IClockTestModel>, IHandle<ISubWizardDoneMessage>
  {
    public ClockTestSendWizardDefinition(IClockTestModel model)
      : base(model)
    {
      EA.Subscribe(this);
      // Uses the same KalCheck help section as ClockTestWizardDefinition.
      HelpFileSection = Common.XCut.Enum.EnumHelpFileSection.KalCheck;
    }

    protected override IList<Lazy<IPageViewModel>> InitialisePages()
    {
      return MakeWizard()
        .EndsWithPageOfType<ClockTestSendToTachoViewModel>().WithDescription(WPResources.ClockTest);
    }

    /// <summary>
    /// Unsubscribes before ResumeMainWizard, so each instance resumes the main wizard at most once
    /// through this handler.
    /// </summary>
    public Task HandleAsync(ISubWizardDoneMessage message, CancellationToken cancellationToken)
    {
      EA.Unsubscribe(this);
      ResumeMainWizard();
      return Task.CompletedTask;
    }
  }

}
