/*
 * Defines the cable test wizard as a menu entry in the test button group. Its page list is a cable
 * test page followed by a results page, and both share one model of type ICableTestModel.
 */
using System;
using System.Collections.Generic;
using Fenmerex.WP.Common.Attributes;
using Fenmerex.WP.Applications.SensorTest.Libraries.PL.ViewModels.Pages.MKIII;
using Fenmerex.WP.Applications.SensorTest.BL.Interfaces.Models;
using Fenmerex.WP.Frameworks.WizardFramework.Contracts.PL.Pages.Generic;
using Fenmerex.WP.Frameworks.WizardFramework.Libraries.PL.Base.WizardDefinitions;
using Fenmerex.WP.Frameworks.WizardFramework.Libraries.PL.Enums;
using Fenmerex.WP.Resources.Properties;

namespace Fenmerex.WP.Applications.SensorTest.Libraries.PL.WizardDefinitions.MK
{
    [SensorAndCableMenu("CableTest",
                        ButtonGroup.Test,
                        "/Images/T5/T5",
                        "sensor_btn_up",
                        "sensor_btn_down",
                        "sensor_btn_disabled",
                        3)]
    public class CableTestWizardDefinition : WizardDefinitionBase
    {
        /// <summary>
        /// Hands the preceding wizard definition to the base class; nothing else is set up here.
        /// </summary>
        public CableTestWizardDefinition(WizardDefinitionBase previousDefinition)
            : base(previousDefinition)
        {


        }

        protected override IList<Lazy<IPageViewModel>> InitialisePages()
        {
            
            // Pages come back wrapped in Lazy, so each page view model is created only when its
            // Value is first read. The page given to AddPageOfType comes before the one given to
            // EndsWithPageOfType.
            return WizardDefinitionBase.MakeWizard().
                WithModelOfType<ICableTestModel>().
                AddPageOfType<CableTestViewModel>().
                WithDescription(WPResources.CableTest).
                EndsWithPageOfType<CableTestResultsViewModel>().
                WithDescription(WPResources.CableTest);
             
        }
    }
}
