/*
 * Puts the firmware re-flash wizard in the diagnostics menu with a single page. The constructor
 * links it to the preceding definition. InitialisePages binds IFirmwareReFlashModel, ends on
 * FirmwareReFlashViewModel and takes its description from the resources.
 */
using Fenmerex.WP.Applications.Diagnostics.Libraries.BL.Interfaces.Models;
using Fenmerex.WP.Applications.Diagnostics.Libraries.PL.ViewModels.Pages;
using Fenmerex.WP.Common.Attributes;
using Fenmerex.WP.Frameworks.WizardFramework.Libraries.PL.Base.WizardDefinitions;
using Fenmerex.WP.Frameworks.WizardFramework.Libraries.PL.Enums;
using System;
using System.Collections.Generic;
using static Fenmerex.WP.Resources.Properties.WPResources;

namespace Fenmerex.WP.Applications.Diagnostics.Libraries.PL.WizardDefinitions
{
    /// <summary>
    /// nameof(WPFirmware) passes the key text "WPFirmware". The final argument is 1, the lowest of
    /// the six menu definitions here.
    /// </summary>
    [DiagnosticsMenu(nameof(WPFirmware), ButtonGroup.Buttons4, "/Images/T5/T5", "read_btn_up", "read_btn_down", "read_btn_disabled", 1)]
    public class FirmwareReFlashWizardDefinition : WizardDefinitionBase
    {
        public FirmwareReFlashWizardDefinition(WizardDefinitionBase previousDefinition) : base(previousDefinition)
        { }

        protected override IList<Lazy<Frameworks.WizardFramework.Contracts.PL.Pages.Generic.IPageViewModel>> InitialisePages()
        {
            // WPFirmware here is the resource value, whereas the attribute above receives only its
            // name. This is the only menu wizard here whose description is not empty.
            return MakeWizard().WithModelOfType<IFirmwareReFlashModel>()
                               .EndsWithPageOfType<FirmwareReFlashViewModel>()
                               .WithDescription(WPFirmware);
        }
    }


}
