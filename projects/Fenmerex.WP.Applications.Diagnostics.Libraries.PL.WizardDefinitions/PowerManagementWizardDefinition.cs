/*
 * Puts the power-management wizard in the diagnostics menu as a one-page wizard. The constructor
 * passes the preceding definition to the base. InitialisePages binds IPowerManagementModel and
 * ends on PowerManagementViewModel, with an empty description.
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
    /// The attribute gets the key text "WPPowerManagement" through nameof, and 4 as its final
    /// argument.
    /// </summary>
    [DiagnosticsMenu(nameof(WPPowerManagement), ButtonGroup.Buttons4, "/Images/T5/T5", "read_btn_up", "read_btn_down", "read_btn_disabled", 4)]
    public class PowerManagementWizardDefinition : WizardDefinitionBase
    {
        public PowerManagementWizardDefinition(WizardDefinitionBase previousDefinition) : base(previousDefinition)
        { }

        protected override IList<Lazy<Frameworks.WizardFramework.Contracts.PL.Pages.Generic.IPageViewModel>> InitialisePages()
        {
            // The builder chain returns the page list directly, so no other page comes before the
            // closing view model.
            return MakeWizard().WithModelOfType<IPowerManagementModel>()
                               .EndsWithPageOfType<PowerManagementViewModel>()
                               .WithDescription(string.Empty);
        }
    }
}
