/*
 * Defines the one-page sub-wizard for pairing a 1324 sensor. The ISensorPair1324Model arrives
 * through the constructor from the caller, and help points to the Accessories section.
 */
using System;
using System.Collections.Generic;
using Fenmerex.WP.Applications.Programmer.BL.Interfaces.Models;
using Fenmerex.WP.Applications.Programmer.Libraries.PL.ViewModels.Pages.MKIII;
using Fenmerex.WP.Frameworks.WizardFramework.Contracts.PL.Pages.Generic;
using Fenmerex.WP.Frameworks.WizardFramework.Libraries.PL.Base.WizardDefinitions;
using Fenmerex.WP.Common.XCut.Enum;

namespace Fenmerex.WP.Applications.Programmer.Libraries.PL.WizardDefinitions.MK
{
    public class SensorPair1324WizardDefinition : SubWizardDefinitionBase<ISensorPair1324Model>
    {
        public SensorPair1324WizardDefinition(ISensorPair1324Model model) : base(model)
        {
            HelpFileSection = EnumHelpFileSection.Accessories;
        }

        protected override IList<Lazy<IPageViewModel>> InitialisePages()
        {
            // There is no WithModelOfType call here, because the model was already handed to the
            // base constructor.
            return MakeWizard().EndsWithPageOfType<SensorPair1324ViewModel>().WithDescription("Sensor Pairing");
        }
    }
}
