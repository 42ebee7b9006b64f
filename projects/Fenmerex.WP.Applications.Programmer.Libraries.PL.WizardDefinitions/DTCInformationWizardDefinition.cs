/*
 * Defines the DTC information wizard as a single page, built from the IDTCInformationModel
 * contract and closed by the IDTCInformationViewModel page. The constructor subscribes the
 * definition to the event aggregator and sets its help section before any page exists.
 * InitialisePages is where the page list is made.
 */
using Caliburn.Micro;
using Fenmerex.WP.Applications.Programmer.BL.Interfaces.Models;
using Fenmerex.WP.Applications.Programmer.Libraries.BL.Models;
using Fenmerex.WP.Applications.Programmer.Libraries.PL.Interfaces;
using Fenmerex.WP.Common.Attributes;
using Fenmerex.WP.Common.Helpers.CaliburnMicroExtensions;
using Fenmerex.WP.Common.XCut.Enum;
using Fenmerex.WP.Frameworks.WizardFramework.Contracts.PL.Pages.Generic;
using Fenmerex.WP.Frameworks.WizardFramework.Libraries.PL.Base.WizardDefinitions;
using Fenmerex.WP.Frameworks.WizardFramework.Libraries.PL.Enums;
using Fenmerex.WP.Resources.Properties;
using System.Collections.Generic;

namespace Fenmerex.WP.Applications.Programmer.Libraries.PL.WizardDefinitions.MK
{
    /// <summary>
    /// This entry is in the same Button4 group as the DIL calculation entry, and is ordered ahead
    /// of it with priority 7 against 9.
    /// </summary>
    [TachoMenu(DescriptionKey = "Dtcs", ButtonGroup = ButtonGroup.Button4, ImagePath = "/Images/T5/T5", IconActive = "svg_dtc_btn_up", IconClicked = "svg_dtc_btn_down", IconDisabled = "svg_dtc_btn_disabled", Priority = 7)]
    public class DTCInformationWizardDefinition : WizardDefinitionBase
    {
        public DTCInformationWizardDefinition(WizardDefinitionBase previousDefinition) : base(previousDefinition)
        {
            // The subscription is made at construction, so it is in place even if the pages are
            // never built.
            EA.Subscribe(this);
            HelpFileSection = EnumHelpFileSection.DtcInformation;
        }

        protected override IList<System.Lazy<IPageViewModel>> InitialisePages()
        {
            IList<System.Lazy<IPageViewModel>> _pages = null;
            // The model and the page are named by interface, and the page description comes from
            // the WPResources.Dtcs resource.
            _pages = MakeWizard()
                .WithModelOfType<IDTCInformationModel>()
                .EndsWithPageOfType<IDTCInformationViewModel>()
                    .WithDescription(WPResources.Dtcs);
            return _pages;
        }
    }
}
