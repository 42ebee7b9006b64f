/*
 * Builds the clock test wizard, which sits in the dot-point menu group. It is one
 * IClockTestViewModel page on a model given by the type IClockTestModel, with the KalCheck help
 * section. It subscribes to EA in the constructor and maps three messages to sub-wizards:
 * ClockTestActionMessage to ClockTestActionWizardDefinition, ClockTestDigitalActionMessage to
 * ClockTestDigitalActionWizardDefinition, and ClockTestSendToTachoMessage to
 * ClockTestSendWizardDefinition. Each of those sub-wizards unsubscribes itself and resumes this
 * wizard when it gets a done message.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Caliburn.Micro;
using Fenmerex.WP.Applications.Programmer.BL.Interfaces.Models;
using Fenmerex.WP.Applications.Programmer.Libraries.PL.Interfaces;
using Fenmerex.WP.Applications.Programmer.Libraries.BL.Models.Messages;
using Fenmerex.WP.Common.Helpers.CaliburnMicroExtensions;
using Fenmerex.WP.Frameworks.WizardFramework.Contracts.Messages;
using Fenmerex.WP.Frameworks.WizardFramework.Contracts.PL;
using Fenmerex.WP.Frameworks.WizardFramework.Contracts.PL.Pages.Generic;
using Fenmerex.WP.Frameworks.WizardFramework.Libraries.PL.Base.WizardDefinitions;
using Fenmerex.WP.Resources.Properties;
using Fenmerex.WP.Common.Attributes;
using Fenmerex.WP.Frameworks.WizardFramework.Contracts.PL.WizardDefinitions;

namespace Fenmerex.WP.Applications.Programmer.Libraries.PL.WizardDefinitions.MK
{
  [TachoMenu("ClockTest", Frameworks.WizardFramework.Libraries.PL.Enums.ButtonGroup.DotPointGroup, "/Images/T5/T5", "svg_clock_btn_up", "svg_clock_btn_down", "svg_clock_btn_disabled", menuOrder: 12)]
  public class ClockTestWizardDefinition : WizardDefinitionBase, IHandleSubWizard<ClockTestActionMessage>, IHandleSubWizard<ClockTestDigitalActionMessage>, IHandleSubWizard<ClockTestSendToTachoMessage>
  {
    public ClockTestWizardDefinition(WizardDefinitionBase previousDefinition)
      : base(previousDefinition)
    {
      // No handler in this class unsubscribes, so each matching message opens another sub-wizard.
      EA.Subscribe(this);
      HelpFileSection = Common.XCut.Enum.EnumHelpFileSection.KalCheck;
    }

    protected override IList<Lazy<IPageViewModel>> InitialisePages()
    {
      // Only the model type is given, and the view page is named by interface, not by concrete
      // class.
      return MakeWizard().WithModelOfType<IClockTestModel>().EndsWithPageOfType<IClockTestViewModel>().WithDescription(WPResources.ClockTest);
    }

    public Task HandleAsync(ClockTestActionMessage message, CancellationToken cancellationToken)
    {
      // The action flow with a connection-check page.
      InvokeSubWizard<ClockTestActionWizardDefinition>(this, message);
      return Task.CompletedTask;
    }
    public Task HandleAsync(ClockTestDigitalActionMessage message, CancellationToken cancellationToken)
    {
      // The digital flow, which has only the action page.
      InvokeSubWizard<ClockTestDigitalActionWizardDefinition>(this, message);
      return Task.CompletedTask;
    }
    public Task HandleAsync(ClockTestSendToTachoMessage message, CancellationToken cancellationToken)
    {
      // Sends the clock test result to the tacho from its own sub-wizard.
      InvokeSubWizard<ClockTestSendWizardDefinition>(this, message);
      return Task.CompletedTask;
    }
  }

}
