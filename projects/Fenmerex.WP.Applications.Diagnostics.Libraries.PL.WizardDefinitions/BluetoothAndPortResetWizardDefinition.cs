/*
 * Puts the Bluetooth-and-port-reset wizard in the diagnostics menu and builds it as a one-page
 * wizard. The attribute places the entry in the four-button group with its images. The constructor
 * links the wizard to the definition that came before it. InitialisePages then uses the base
 * class's fluent builder to bind the model type and the single closing page.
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
    /// nameof yields the literal text "BluetoothAndPortReset", so the attribute receives the
    /// resource key and not its localised value. The final argument is 2 here, and each menu
    /// definition in this folder uses a different one.
    /// </summary>
    [DiagnosticsMenu(nameof(BluetoothAndPortReset), ButtonGroup.Buttons4, "/Images/T5/T5", "read_btn_up", "read_btn_down", "read_btn_disabled", 2)]
    public class BluetoothAndPortResetWizardDefinition : WizardDefinitionBase
    {
        public BluetoothAndPortResetWizardDefinition(WizardDefinitionBase previousDefinition) : base(previousDefinition)
        { }

        protected override IList<Lazy<Frameworks.WizardFramework.Contracts.PL.Pages.Generic.IPageViewModel>> InitialisePages()
        {
            // The model interface is bound first, and then the page type that closes the wizard.
            // Lazy defers creating the view model until the list entry's Value is first read.
            return MakeWizard().WithModelOfType<IBluetoothAndPortResetModel>()
                               .EndsWithPageOfType<BluetoothAndPortResetViewModel>()
                               .WithDescription(string.Empty);
        }
    }
}
