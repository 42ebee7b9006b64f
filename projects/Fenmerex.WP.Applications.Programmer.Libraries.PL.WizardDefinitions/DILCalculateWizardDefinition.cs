/*
 * Registers the DIL calculation as a one-page wizard. The menu attribute places its entry, and the
 * constructor ties the wizard to its help section. InitialisePages builds the page list from a
 * DILCalculateModel and a closing DILCalculateViewModel.
 */
using Fenmerex.WP.Applications.Programmer.Libraries.BL.Models;
using Fenmerex.WP.Applications.Programmer.Libraries.PL.ViewModels.Pages.MKIII;
using Fenmerex.WP.Common.Attributes;
using Fenmerex.WP.Common.XCut.Enum;
using Fenmerex.WP.Frameworks.WizardFramework.Contracts.PL.Pages.Generic;
using Fenmerex.WP.Frameworks.WizardFramework.Libraries.PL.Base.WizardDefinitions;
using Fenmerex.WP.Frameworks.WizardFramework.Libraries.PL.Enums;
using System.Collections.Generic;

namespace Fenmerex.WP.Applications.Programmer.Libraries.PL.WizardDefinitions.MK
{
    /// <summary>
    /// This entry is in the Button4 group at priority 9, and the DTC wizard shares that group at
    /// priority 7.
    /// </summary>
    [TachoMenu(DescriptionKey = "DILCalculate", ButtonGroup = ButtonGroup.Button4, ImagePath = "/Images/T5/T5", IconActive = "svg_dil_btn_up", IconClicked = "svg_dil_btn_down", IconDisabled = "svg_dil_btn_disabled", Priority = 9)]
    public class DILCalculateWizardDefinition : WizardDefinitionBase
    {
        public DILCalculateWizardDefinition(WizardDefinitionBase previousDefinition) : base(previousDefinition)
        {
            HelpFileSection = EnumHelpFileSection.DILCalculate;
        }

        protected override IList<System.Lazy<IPageViewModel>> InitialisePages()
        {
            // The single page is also the final one, so EndsWithPageOfType gives the finished
            // list. Its description is the literal key TacoInformation rather than a resource
            // lookup.
            return MakeWizard()
                .WithModelOfType<DILCalculateModel>()
                .EndsWithPageOfType<DILCalculateViewModel>()
                    .WithDescription("TacoInformation");
        }
    }
}
