using System;
using Fenmerex.WP.Common.XCut.Enum;
using Fenmerex.WP.Frameworks.WizardFramework.Contracts.PL.Pages.Generic;
using Fenmerex.WP.Frameworks.WizardFramework.Contracts.UI.ViewContexts.Enums;

namespace Fenmerex.WP.Frameworks.WizardFramework.Contracts.PL.WizardDefinitions
{
    /// <summary>
    /// A wizard: an ordered list of pages with a current position. Each navigation returns the
    /// definition that owns the page to show (it may be a chained or parent wizard) with the page.
    /// </summary>
    public interface IWizardDefinition : IDisposable
    {
        /// <summary>
        /// The help file section shown for this wizard.
        /// </summary>
        EnumHelpFileSection HelpFileSection { get; set; }

        /// <summary>
        /// Moves to and returns the first page.
        /// </summary>
        IPageViewModel First { get; }

        /// <summary>
        /// Moves to and returns the last page.
        /// </summary>
        IPageViewModel Last { get; }

        Tuple<IWizardDefinition, IPageViewModel> Next();

        Tuple<IWizardDefinition, IPageViewModel> Previous();

        Tuple<IWizardDefinition, IPageViewModel> Current();

        Tuple<IWizardDefinition, IPageViewModel> Home(bool homeButtonActionIsLastPageOfPreviousWizard,
            EnumWizardHomeChainAction enumWizardHomeChnAct);

        /// <summary>
        /// Cleanup specific to the home button action.
        /// </summary>
        void DoHomeActionCleanup();

        /// <summary>
        /// Releases the wizard; managed objects too when <paramref name="disposeManagedObjects"/> is set.
        /// </summary>
        void Dispose(bool disposeManagedObjects);
    }
}
