/*
 * A wizard definition over a page list given at construction. The constructor passes the list to
 * the base class, and InitialisePages returns the base's Pages, so this class adds or builds no
 * pages of its own.
 */
using System;
using System.Collections.Generic;
using Fenmerex.WP.Frameworks.WizardFrameworkNet6.Contracts.PL.Pages.Generic;
using Fenmerex.WP.Frameworks.WizardFrameworkNet6.Contracts.PL.WizardDefinitions;

namespace Fenmerex.WP.Frameworks.WizardFrameworkNet6.Libraries.PL.Base.WizardDefinitions
{
    public sealed class SimpleWizardDefinition : WizardDefinitionBase
    {
        #region Construction
        internal SimpleWizardDefinition(WizardDefinitionBase previousDefinition, IList<Lazy<IPageViewModel>> pages) :
            base(previousDefinition, pages)
        {
        }
        #endregion

        #region Implementation of Abstract methods for definition
        protected override IList<Lazy<IPageViewModel>> InitialisePages()
        {
            return this.Pages;
        }
        #endregion

    }
}
