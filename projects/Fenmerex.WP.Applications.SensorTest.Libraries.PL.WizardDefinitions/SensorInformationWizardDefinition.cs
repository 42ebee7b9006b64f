/*
 * Defines the sensor information wizard as a menu entry in the test button group, with a single
 * page backed by an ISensorInformationModel.
 */
using Fenmerex.WP.Common.Attributes;
using Fenmerex.WP.Applications.SensorTest.Libraries.BL.Interfaces.Models;
using Fenmerex.WP.Applications.SensorTest.Libraries.PL.ViewModels.Pages.MKIII;
using Fenmerex.WP.Frameworks.WizardFramework.Contracts.PL.Pages.Generic;
using Fenmerex.WP.Frameworks.WizardFramework.Libraries.PL.Base.WizardDefinitions;
using Fenmerex.WP.Frameworks.WizardFramework.Libraries.PL.Enums;
using Fenmerex.WP.Resources.Properties;
using System.Collections.Generic;

namespace Fenmerex.WP.Applications.SensorTest.Libraries.PL.WizardDefinitions.MK
{
    /// <summary>
    /// The final argument is 2 here, against 1 for the sensor test menu entry and 3 for the cable
    /// test entry.
    /// </summary>
    [SensorAndCableMenu("WPSensorInformation",
                        ButtonGroup.Test,
                        "/Images/T5/T5",
                        "sensor_btn_up",
                        "sensor_btn_down",
                        "sensor_btn_disabled",
                        2)]
    public class SensorInformationWizardDefinition : WizardDefinitionBase
    {
        public SensorInformationWizardDefinition(WizardDefinitionBase previousDefinition)
            : base(previousDefinition)
        {


        }

        protected override IList<System.Lazy<IPageViewModel>> InitialisePages()
        {
            // SensorInformationViewModel is both the only page and the ending page. Its
            // description comes from WPResources.NoResource, where the other wizards use their own
            // resource.
            return MakeWizard().WithModelOfType<ISensorInformationModel>().
                EndsWithPageOfType<SensorInformationViewModel>().WithDescription(WPResources.NoResource);
            
        }
    }
}
