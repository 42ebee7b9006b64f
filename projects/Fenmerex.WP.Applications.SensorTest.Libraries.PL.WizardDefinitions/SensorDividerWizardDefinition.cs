/*
 * Builds this wizard's page list with the fluent builder from WizardDefinitionBase, tying an
 * ISensorDividerModel to a chain that finishes on the SensorDividerViewModel page. The class
 * attribute gives menu placement and button image data.
 */
using System.Collections.Generic;
using Fenmerex.WP.Common.Attributes;
using Fenmerex.WP.Applications.SensorTest.Libraries.PL.ViewModels.Pages.MKIII;
using Fenmerex.WP.Frameworks.WizardFramework.Libraries.PL.Base.WizardDefinitions;
using Fenmerex.WP.Frameworks.WizardFramework.Libraries.PL.Enums;
using static Fenmerex.WP.Frameworks.WizardFramework.Libraries.PL.Base.WizardDefinitions.WizardDefinitionBase;
using Fenmerex.WP.Resources.Properties;
using Fenmerex.WP.Applications.SensorTest.Libraries.BL.Interfaces.Models;
using System;
using Fenmerex.WP.Frameworks.WizardFramework.Contracts.PL.Pages.Generic;

namespace Fenmerex.WP.Applications.SensorTest.Libraries.PL.WizardDefinitions.MK
{
    [SensorAndCableMenu("WPSensorDivider", ButtonGroup.Col1_Top, "/Images/T5/T5", "sensor_btn_up", "sensor_btn_down", "sensor_btn_disabled", 2)]
    public class SensorDividerWizardDefinition : WizardDefinitionBase
    {
        /// <summary>
        /// The previous definition goes unchanged to the base constructor, and this class adds no
        /// state of its own.
        /// </summary>
        public SensorDividerWizardDefinition(WizardDefinitionBase previousDefinition)
            : base(previousDefinition)
        {
        }

        protected override IList<Lazy<IPageViewModel>> InitialisePages()
        {
            // The chain's result is returned as the page list. Because each entry is Lazy, a page
            // view model is only created when it is first read.
            return MakeWizard()
                .WithModelOfType<ISensorDividerModel>()
                .EndsWithPageOfType<SensorDividerViewModel>()
                .WithDescription(WPResources.NoResource);
        }
    }
}
