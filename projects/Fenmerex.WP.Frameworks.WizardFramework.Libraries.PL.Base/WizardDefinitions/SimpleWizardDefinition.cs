/*
 * A wizard definition whose pages are the list passed at construction; InitialisePages returns the
 * Pages property as it stands instead of building a new list.
 */
using System;
using System.Collections.Generic;
using Fenmerex.WP.Frameworks.WizardFramework.Contracts.PL.Pages.Generic;

namespace Fenmerex.WP.Frameworks.WizardFramework.Libraries.PL.Base.WizardDefinitions
{
    public sealed class SimpleWizardDefinition : WizardDefinitionBase
    {
        internal SimpleWizardDefinition(WizardDefinitionBase previousDefinition, IList<Lazy<IPageViewModel>> pages)
            : base(previousDefinition, pages)
        {
        }

        protected override IList<Lazy<IPageViewModel>> InitialisePages()
        {
            return Pages;
        }
    }
}
