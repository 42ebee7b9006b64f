/*
 * Defines the tacho-menu wizard for the RPM sensor test: a run page followed by a confirmation
 * page, both over an IRpmSensorModel. Help points to the C3Rpm section.
 */
#region

using System;
using System.Collections.Generic;
using Fenmerex.WP.Applications.Programmer.BL.Interfaces.Models;
using Fenmerex.WP.Applications.Programmer.Libraries.PL.ViewModels.Pages.MKIII;
using Fenmerex.WP.Frameworks.WizardFramework.Contracts.PL.Pages.Generic;
using Fenmerex.WP.Frameworks.WizardFramework.Libraries.PL.Base.WizardDefinitions;
using Fenmerex.WP.Resources.Properties;
using Fenmerex.WP.Common.XCut.Enum;
using Fenmerex.WP.Frameworks.WizardFramework.Libraries.PL.Enums;
using Fenmerex.WP.Common.Attributes;

#endregion

namespace Fenmerex.WP.Applications.Programmer.Libraries.PL.WizardDefinitions.MK
{
    /// <summary>
    /// Shares Group3 with the speed simulator (order 5) and tachograph information (order 02)
    /// wizards in this set. This one carries order 06.
    /// </summary>
    [TachoMenu(nameResource: nameof(WPResources.C3RPMTEST), buttonGroup: ButtonGroup.Group3, imagesPath: "/Images/T5/T5",
    buttonOnImageResource: "svg_rpm_btn_up", buttonOffImageResource: "svg_rpm_btn_down",
    buttonDisabledImageResource: "svg_rpm_btn_disabled", order: 06)]
  public class RpmSensorWizardDefinition : WizardDefinitionBase
  {
    public RpmSensorWizardDefinition(WizardDefinitionBase previousDefinition)
      : base(previousDefinition)
    {
      HelpFileSection = EnumHelpFileSection.C3Rpm;
    }

    protected override IList<Lazy<IPageViewModel>> InitialisePages()
    {
      // Both pages receive the same description string. The model is named by interface type only;
      // no instance is passed to the builder.
      return MakeWizard()
        .WithModelOfType<IRpmSensorModel>()
        .AddPageOfType<RpmSensorRunViewModel>().WithDescription("REVS Sensor Test")
        .EndsWithPageOfType<RpmSensorConfirmationViewModel>().WithDescription("REVS Sensor Test");
    }
  }
}
