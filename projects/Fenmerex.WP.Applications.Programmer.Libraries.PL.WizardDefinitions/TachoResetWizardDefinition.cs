/*
 * Defines the tacho-menu wizard for resetting the tachograph: a reset page over ITachoResetModel
 * followed by a finish page, with help set to the TachoReset section.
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
    /// Group5, order 18; the sensor settings entry in the same group has order 17.
    /// </summary>
    [TachoMenu(nameResource: nameof(WPResources.TACHORESET), buttonGroup: ButtonGroup.Group5, imagesPath: "/Images/T5/T5",
    buttonOnImageResource: "svg_tacho_reset_btn_up", buttonOffImageResource: "svg_tacho_reset_btn_down", buttonDisabledImageResource: "svg_tacho_reset_btn_disabled", order: 18)]
  public class TachoResetWizardDefinition : WizardDefinitionBase
  {
    public TachoResetWizardDefinition(WizardDefinitionBase previousDefinition)
      : base(previousDefinition)
    {
      HelpFileSection = EnumHelpFileSection.TachoReset;
    }

    protected override IList<Lazy<IPageViewModel>> InitialisePages()
    {
      // The finish page receives an empty description and false. These are the same arguments the
      // 1324, 2400 and digital sensor settings wizards pass.
      return MakeWizard()
        .WithModelOfType<ITachoResetModel>()
        .AddPageOfType<TachoResetViewModel>().WithDescription("Reset the tacho")
        .EndsWithFinishPageWithDescription("", false);
    }
  }
}
