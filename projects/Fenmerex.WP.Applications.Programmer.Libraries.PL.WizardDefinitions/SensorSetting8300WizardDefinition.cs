/*
 * Defines the sensor settings wizard tagged for MK III Plus: one settings page over
 * SensorSettings8300Model, with help set to the Accessories section.
 */
using System;
using System.Collections.Generic;
using Fenmerex.WP.Applications.Programmer.Libraries.BL.Models;
using Fenmerex.WP.Applications.Programmer.Libraries.PL.ViewModels.Pages.MKIII;
using Fenmerex.WP.Common.Attributes;
using Fenmerex.WP.Common.XCut.Enum;
using Fenmerex.WP.Frameworks.WizardFramework.Contracts.PL.Pages.Generic;
using Fenmerex.WP.Frameworks.WizardFramework.Libraries.PL.Base.WizardDefinitions;

namespace Fenmerex.WP.Applications.Programmer.Libraries.PL.WizardDefinitions.MK
{
    [TachographWizardInfo(Tacho = EnumSupportedTachographModel.MK_IIIPLUS)]
    public class SensorSetting8300WizardDefinition : SensorSettingWizardDefinition
    {

        public SensorSetting8300WizardDefinition(WizardDefinitionBase previousDefinition) : base(previousDefinition)
        {
            HelpFileSection = EnumHelpFileSection.Accessories;
        }

        protected override IList<Lazy<IPageViewModel>> InitialisePages()
        {
            // Unlike the 1324, 2400 and digital variants, this one has no finish page, no
            // EA.Subscribe call and no pairing sub-wizard. The settings page is itself the last
            // page, so nothing here reacts to pairing or done messages.
            return MakeWizard()
              .WithModelOfType<SensorSettings8300Model>()
              .EndsWithPageOfType<SensorSettings8300ViewModel>().WithDescription("Sensor Information");
        }
    }
}
