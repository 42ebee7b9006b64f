using System;
using Fenmerex.WP.Common.XCut.Enum;
#if NET
using Fenmerex.WP.Frameworks.WizardFrameworkNet6.Contracts.PL.Pages.Generic;
using Fenmerex.WP.Frameworks.WizardFrameworkNet6.Contracts.UI.ViewContexts.Enums;
#else
using Fenmerex.WP.Frameworks.WizardFramework.Contracts.PL.Pages.Generic;
using Fenmerex.WP.Frameworks.WizardFramework.Contracts.UI.ViewContexts.Enums;
#endif

#if NET
namespace Fenmerex.WP.Frameworks.WizardFrameworkNet6.Contracts.PL.WizardDefinitions
#else
namespace Fenmerex.WP.Frameworks.WizardFramework.Contracts.PL.WizardDefinitions
#endif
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

#if NET
        /// <summary>
        /// The shell calls Home() for the home button and Home(true) after Finish.
        /// </summary>
        Tuple<IWizardDefinition, IPageViewModel> Home(bool homeButtonActionIsLastPageOfPreviousWizard = false,
            EnumWizardHomeChainAction enumWizardHomeChnAct = EnumWizardHomeChainAction.NoAction);
#else
        Tuple<IWizardDefinition, IPageViewModel> Home(bool homeButtonActionIsLastPageOfPreviousWizard,
            EnumWizardHomeChainAction enumWizardHomeChnAct);
#endif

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
