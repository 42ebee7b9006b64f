/*
 * Defines the one-page sub-wizard for pairing a digital sensor. Its ISensorPairDigitalModel is
 * passed in by the caller through the constructor, and help points to the Accessories section.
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
    public class SensorPairDigitalWizardDefinition : SubWizardDefinitionBase<ISensorPairDigitalModel>
    {
        public SensorPairDigitalWizardDefinition(ISensorPairDigitalModel model) : base(model)
        {
            HelpFileSection = EnumHelpFileSection.Accessories;
        }

        protected override IList<Lazy<IPageViewModel>> InitialisePages()
        {
            // There is no WithModelOfType step here, because the base constructor already received
            // the model instance.
            return MakeWizard().EndsWithPageOfType<SensorPairDigitalViewModel>().WithDescription("Sensor Pairing");
        }
    }
}
