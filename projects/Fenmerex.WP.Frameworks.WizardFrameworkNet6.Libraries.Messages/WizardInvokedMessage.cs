/*
 * Carries a wizard as one Tuple pairing its definition (Item1) with a page view model (Item2),
 * fixed at construction and read-only afterwards.
 */
using System;
using Fenmerex.WP.Frameworks.WizardFrameworkNet6.Contracts.PL.WizardDefinitions;
using Fenmerex.WP.Frameworks.WizardFrameworkNet6.Contracts.PL.Pages.Generic;

namespace Fenmerex.WP.Frameworks.WizardFrameworkNet6.Libraries.Messages
{
    public sealed class WizardInvokedMessage
    {
        public WizardInvokedMessage(Tuple<IWizardDefinition, IPageViewModel> wizard)
        {
            Wizard = wizard;
        }

        public Tuple<IWizardDefinition, IPageViewModel> Wizard { get; private set; }
    }
}
