/*
 * Defines the tacho-menu wizard for the speed simulator: one page over ISpeedSimulatorModel,
 * described as Speed Simulator, with help set to the SpeedSimulator section.
 */
#region

using System;
using System.Collections.Generic;
using Fenmerex.WP.Applications.Programmer.BL.Interfaces.Models;
using Fenmerex.WP.Applications.Programmer.Libraries.PL.ViewModels.Pages.MKIII;
using Fenmerex.WP.Common.Attributes;
using Fenmerex.WP.Common.XCut.Enum;
using Fenmerex.WP.Frameworks.WizardFramework.Contracts.PL.Pages.Generic;
using Fenmerex.WP.Frameworks.WizardFramework.Libraries.PL.Base.WizardDefinitions;
using Fenmerex.WP.Resources.Properties;
using Fenmerex.WP.Frameworks.WizardFramework.Libraries.PL.Enums;

#endregion

namespace Fenmerex.WP.Applications.Programmer.Libraries.PL.WizardDefinitions.MK
{
  /// <summary>
  /// Group3, order 5. As with the sensor settings button, the name resource is a literal string
  /// rather than a nameof expression, so the compiler does not check it against the resource class.
  /// </summary>
  [TachoMenu(
    nameResource: "SpeedSimulatorButton", buttonGroup: ButtonGroup.Group3, imagesPath: "/Images/T5/T5",
    buttonOnImageResource: "svg_speed_btn_up", buttonOffImageResource: "svg_speed_btn_down", buttonDisabledImageResource: "svg_speed_btn_disabled", order: 5)]
  public sealed class SpeedSimulatorWizardDefinition : WizardDefinitionBase
  {
    public SpeedSimulatorWizardDefinition(WizardDefinitionBase previousDefinition)
      : base(previousDefinition)
    {
      HelpFileSection = EnumHelpFileSection.SpeedSimulator;
    }

    protected override IList<Lazy<IPageViewModel>> InitialisePages()
    {
      return MakeWizard()
        .WithModelOfType<ISpeedSimulatorModel>().EndsWithPageOfType<SpeedSimulatorViewModel>().WithDescription("Speed Simulator");
    }
  }

}
