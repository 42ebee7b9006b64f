/*
 * Puts the wireless diagnostics wizard in the diagnostics menu as a single-page wizard. The
 * constructor passes the preceding definition to the base class. InitialisePages binds
 * IWirelessDiagnosticsModel and ends on WirelessDiagnosticsViewModel, with an empty description.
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
    /// The same "WPReserved" key as CardAndVuDownloadWizardDefinition, told apart only by the final
    /// argument, 6.
    /// </summary>
    [DiagnosticsMenu(nameof(WPReserved), ButtonGroup.Buttons4, "/Images/T5/T5", "read_btn_up", "read_btn_down", "read_btn_disabled", 6)]
    public class WirelessDiagnosticsWizardDefinition : WizardDefinitionBase
    {
        public WirelessDiagnosticsWizardDefinition(WizardDefinitionBase previousDefinition) : base(previousDefinition)
        { }

        protected override IList<Lazy<Frameworks.WizardFramework.Contracts.PL.Pages.Generic.IPageViewModel>> InitialisePages()
        {
            // The model interface is bound before the closing page, as in each sibling definition.
            return MakeWizard().WithModelOfType<IWirelessDiagnosticsModel>()
                               .EndsWithPageOfType<WirelessDiagnosticsViewModel>()
                               .WithDescription(string.Empty);
        }
    }
}
