/*
 * Declares the sensor divider entry of the sensor and cable menu through the attribute's resource
 * key, button group, image path and three button-state images. It builds a one-page wizard around
 * ISensorDividerModel and SensorDividerViewModel.
 */
using System;
using System.Collections.Generic;
using Fenmerex.WP.Applications.SensorTest.Libraries.BL.Interfaces.Models;
using Fenmerex.WP.Applications.SensorTest.Libraries.PL.ViewModels.Pages;
using Fenmerex.WP.Common.AttributesNet6;
using Fenmerex.WP.Frameworks.WizardFrameworkNet6.Contracts.PL.Pages.Generic;
using Fenmerex.WP.Frameworks.WizardFrameworkNet6.Libraries.PL.Base.WizardDefinitions;
using Fenmerex.WP.Frameworks.WizardFrameworkNet6.Libraries.PL.Enums;
using Fenmerex.WP.Resources.Properties;

namespace Fenmerex.WP.Applications.SensorTest.Libraries.PL.WizardDefinitions
{
    // Sensor divider wizard definition
    [SensorAndCableMenuAttribute("WPSensorDivider", ButtonGroup.IconButton, "/Images/T5/T5",
        "sensor_btn_up",
        "sensor_btn_down",
        "sensor_btn_disabled", 2)]
    public class SensorDividerWizardDefinition : WizardDefinitionBase
    {
        /// <summary>
        /// The previous definition is passed to the base, so this wizard is chained after the given
        /// definition.
        /// </summary>
        public SensorDividerWizardDefinition(WizardDefinitionBase previousDefinition) : base(previousDefinition)
        {
        }

        protected override IList<Lazy<IPageViewModel>> InitialisePages() => MakeWizard().WithModelOfType<ISensorDividerModel>().EndsWithPageOfType<SensorDividerViewModel>().WithDescription(WPResources.NoResource);
    }
}
