/*
 * Defines the sensor test wizard as a menu entry in the test button group: a sensor test page
 * followed by a results page over one ISensorTestModel. The Initialization alias names the lazy
 * page type, so the override matches the base signature.
 */
using Initialization = System.Lazy<Fenmerex.WP.Frameworks.WizardFramework.Contracts.PL.Pages.Generic.IPageViewModel>;
using Fenmerex.WP.Common.Attributes;
using Fenmerex.WP.Applications.SensorTest.Libraries.PL.ViewModels.Pages.MKIII;
using Fenmerex.WP.Applications.SensorTest.BL.Interfaces.Models;
using Fenmerex.WP.Frameworks.WizardFramework.Contracts.PL.Pages.Generic;
using Fenmerex.WP.Frameworks.WizardFramework.Libraries.PL.Base.WizardDefinitions;
using Fenmerex.WP.Frameworks.WizardFramework.Libraries.PL.Enums;
using Fenmerex.WP.Resources.Properties;
using System.Collections.Generic;

namespace Fenmerex.WP.Applications.SensorTest.Libraries.PL.WizardDefinitions.MK
{
    [SensorAndCableMenu("SensorTest",
                        ButtonGroup.Test,
                        "/Images/T5/T5",
                        "sensor_btn_up",
                        "sensor_btn_down",
                        "sensor_btn_disabled",
                        1)]
    public class SensorTestWizardDefinition : WizardDefinitionBase
    {
        /// <summary>
        /// Hands the preceding definition to the base class; the body adds nothing.
        /// </summary>
        public SensorTestWizardDefinition(WizardDefinitionBase previousDefinition)
            : base(previousDefinition)
        {


        }

        protected override IList<Initialization> InitialisePages()
        {
            
            // Both pages take the WPResources.SensorTest description, and each is built lazily,
            // only when the wizard first reads it.
            return WizardDefinitionBase.MakeWizard().
                WithModelOfType<ISensorTestModel>().
                AddPageOfType<SensorTestViewModel>().
                WithDescription(WPResources.SensorTest).
                EndsWithPageOfType<SensorTestResultsViewModel>().
                WithDescription(WPResources.SensorTest);
             
        }
    }
}
