/*
 * Defines the tacho-menu wizard that shows tachograph information: one page over
 * ITachographInformationModel, described by the TACHOINFORMATION resource value, with help set to
 * the TachoInformation section.
 */
using System;
using System.Collections.Generic;
using Fenmerex.WP.Applications.Programmer.BL.Interfaces.Models;
using Fenmerex.WP.Applications.Programmer.Libraries.PL.ViewModels.Pages.MKIII;
using Fenmerex.WP.Common.Attributes;
using Fenmerex.WP.Common.XCut.Enum;
using Fenmerex.WP.Frameworks.WizardFramework.Contracts.PL.Pages.Generic;
using Fenmerex.WP.Frameworks.WizardFramework.Libraries.PL.Base.WizardDefinitions;
using Fenmerex.WP.Frameworks.WizardFramework.Libraries.PL.Enums;
using Fenmerex.WP.Resources.Properties;

namespace Fenmerex.WP.Applications.Programmer.Libraries.PL.WizardDefinitions.MK
{
    /// <summary>
    /// Group3, order 02, the lowest order value in that group among these wizards (speed simulator
    /// 5, RPM test 06).
    /// </summary>
    [TachoMenu(nameResource: nameof(WPResources.TACHOINFORMATION), buttonGroup: ButtonGroup.Group3, imagesPath: "/Images/T5/T5",
    buttonOnImageResource: "svg_tacho_btn_up", buttonOffImageResource: "svg_tacho_btn_down", buttonDisabledImageResource: "svg_tacho_btn_disabled", order: 02)]
    public class TachographInformationWizardDefinition : WizardDefinitionBase
    {
        public TachographInformationWizardDefinition(WizardDefinitionBase previousDefinition)
          : base(previousDefinition)
        {
            HelpFileSection = EnumHelpFileSection.TachoInformation;
        }

        protected override IList<Lazy<IPageViewModel>> InitialisePages()
        {
            // The same resource is used twice: its name goes to the menu attribute through nameof,
            // and its value becomes the page description.
            return MakeWizard()
              .WithModelOfType<ITachographInformationModel>().EndsWithPageOfType<TachographInformationViewModel>().WithDescription(WPResources.TACHOINFORMATION);
        }
    }
}
