/*
 * Declares a page model offering labelled options, each holding a Lazy wizard definition that is
 * only created when its Value is read, with a description and a selection callback.
 */
using Fenmerex.WP.Frameworks.WizardFrameworkNet6.Contracts.PL.WizardDefinitions;
using System;
using System.Collections.Generic;

namespace Fenmerex.WP.Frameworks.WizardFrameworkNet6.Contracts.BL
{
    public interface IOptions : IPageDataModel
    {
        IList<Tuple<string, Lazy<IWizardDefinition>>> Options { get; }

        string OptionsDescription { get; }

        void SelectedOption(Tuple<string, Lazy<IWizardDefinition>> option);
    }
}
