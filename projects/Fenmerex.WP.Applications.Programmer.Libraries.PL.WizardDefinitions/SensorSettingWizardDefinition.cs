/*
 * Declares the shared base of the sensor settings wizards and carries their tacho-menu button. It
 * adds no pages of its own and inherits InitialisePages from WizardDefinitionBase. The 1324, 2400,
 * 8300 and digital subclasses each override it with their own page sequence.
 */
using Fenmerex.WP.Applications.Programmer.BL.Interfaces.Models;
using Fenmerex.WP.Applications.Programmer.Libraries.PL.Interfaces.WizardDefinitions;
using Fenmerex.WP.Applications.Programmer.Libraries.PL.ViewModels.Pages.MKIII;
using Fenmerex.WP.Common.Attributes;
using Fenmerex.WP.Frameworks.WizardFramework.Contracts.PL.Pages.Generic;
using Fenmerex.WP.Frameworks.WizardFramework.Contracts.PL.WizardDefinitions;
using Fenmerex.WP.Frameworks.WizardFramework.Libraries.PL.Base.WizardDefinitions;
using Fenmerex.WP.Frameworks.WizardFramework.Libraries.PL.Enums;
using Fenmerex.WP.Common.XCut.Enum;

namespace Fenmerex.WP.Applications.Programmer.Libraries.PL.WizardDefinitions.MK
{
    /// <summary>
    /// Group5, order 17; the tacho reset wizard in the same group uses order 18. The name resource
    /// is passed as a literal string, not through nameof.
    /// </summary>
    [TachoMenu(nameResource: "WPSensorSettings", buttonGroup: ButtonGroup.Group5, imagesPath: "/Images/T5/T5",
    buttonOnImageResource: "svg_sensor_btn_up", buttonOffImageResource: "svg_sensor_btn_down", buttonDisabledImageResource: "svg_sensor_btn_disabled", order: 17)]
    public class SensorSettingWizardDefinition : WizardDefinitionBase, ISensorSettingWizardDefinition
    {
        public SensorSettingWizardDefinition(WizardDefinitionBase previousDefinition) : base(previousDefinition)
        {
            HelpFileSection = EnumHelpFileSection.Accessories;
        }
    }
}
