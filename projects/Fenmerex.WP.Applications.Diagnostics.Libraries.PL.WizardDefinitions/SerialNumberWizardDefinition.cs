/*
 * Puts the serial-number wizard in the diagnostics menu as a one-page wizard. Unlike the other
 * menu definitions, its constructor also subscribes the new instance to the event aggregator.
 * InitialisePages binds ISerialNumberModel and ends on SerialNumberViewModel, with an empty
 * description.
 */
using Caliburn.Micro;
using Fenmerex.WP.Applications.Diagnostics.Libraries.BL.Interfaces.Messages;
using Fenmerex.WP.Applications.Diagnostics.Libraries.BL.Interfaces.Models;
using Fenmerex.WP.Applications.Diagnostics.Libraries.PL.ViewModels.Pages;
using Fenmerex.WP.Common.Attributes;
using Fenmerex.WP.Frameworks.WizardFramework.Libraries.PL.Base.WizardDefinitions;
using Fenmerex.WP.Frameworks.WizardFramework.Libraries.PL.Enums;
using System;
using System.Collections.Generic;
using static Fenmerex.WP.Resources.Properties.WPResources;
using static Fenmerex.WP.Common.Helpers.CaliburnMicroExtensions.EA;

namespace Fenmerex.WP.Applications.Diagnostics.Libraries.PL.WizardDefinitions
{
    /// <summary>
    /// nameof(WPOptimoSerialNumber) passes that name as literal text, and the final argument is 5.
    /// </summary>
    [DiagnosticsMenu(nameof(WPOptimoSerialNumber), ButtonGroup.Buttons4, "/Images/T5/T5", "read_btn_up", "read_btn_down", "read_btn_disabled", 5)]
    public class SerialNumberWizardDefinition : WizardDefinitionBase
    {
        public SerialNumberWizardDefinition(WizardDefinitionBase previousDefinition) : base(previousDefinition)
        {
            // The base constructor runs first, so the instance is already linked to its
            // predecessor when the aggregator receives it.
            Subscribe(this);
        }

        protected override IList<Lazy<Frameworks.WizardFramework.Contracts.PL.Pages.Generic.IPageViewModel>> InitialisePages()
        {
            return MakeWizard().WithModelOfType<ISerialNumberModel>()
                               .EndsWithPageOfType<SerialNumberViewModel>()
                               .WithDescription(string.Empty);
        }
    }
}
