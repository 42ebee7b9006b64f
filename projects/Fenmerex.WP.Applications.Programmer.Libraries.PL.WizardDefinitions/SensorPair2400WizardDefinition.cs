/*
 * Defines the one-page sub-wizard for pairing a 2400 sensor. Its ISensorPair2400Model is supplied
 * by the caller through the constructor, and help points to the Accessories section.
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
    public class SensorPair2400WizardDefinition : SubWizardDefinitionBase<ISensorPair2400Model>
    {
        public SensorPair2400WizardDefinition(ISensorPair2400Model model) : base(model)
        {
            HelpFileSection = EnumHelpFileSection.Accessories;
        }

        protected override IList<Lazy<IPageViewModel>> InitialisePages()
        {
            // There is no WithModelOfType call, since the model instance already went to the base
            // constructor.
            return MakeWizard().EndsWithPageOfType<SensorPair2400ViewModel>().WithDescription("Sensor Pairing");
        }
    }
}
