using Caliburn.Micro;
#if NET
using Fenmerex.WP.Frameworks.WizardFrameworkNet6.Contracts.UI.ViewContexts.Enums;
#else
using Fenmerex.WP.Frameworks.WizardFramework.Contracts.UI.ViewContexts.Enums;
#endif

#if NET
namespace Fenmerex.WP.Frameworks.WizardFrameworkNet6.Contracts.PL.Pages.Generic
#else
namespace Fenmerex.WP.Frameworks.WizardFramework.Contracts.PL.Pages.Generic
#endif
{
    /// <summary>
    /// A page of a wizard: a screen the wizard shell conducts, with the navigation flags the shell
    /// binds its buttons to and the steps the shell runs when it shows and leaves the page.
    /// </summary>
    public interface IPageViewModel : IScreen, IChild
    {
        string Description { get; }

        string HelpBookmark { get; }

        bool CanCancel { get; }

        bool CanFinish { get; }

        bool CanNext { get; }

        bool CanPrevious { get; }

        bool CanHelp { get; }

        bool CanDigiPrint { get; }

        bool CanNavigate { get; }

        /// <summary>
        /// What the home button does while this page is shown.
        /// </summary>
        EnumHomeButtonAction HomeButtonAction { get; set; }

        /// <summary>
        /// Runs when the page is initialised, before Populate.
        /// </summary>
        void InitialisationAction();

        /// <summary>
        /// Fills the page when it is activated.
        /// </summary>
        void Populate();

        /// <summary>
        /// Writes the page's data to its model when Next is pressed.
        /// </summary>
        void UpdateModel();

        /// <summary>
        /// True when the page's data allows leaving the page.
        /// </summary>
        bool Validate();

        bool Cancel();

        bool OnError();

        bool CanWizardMoveForward();

        bool CanWizardMoveBackwards();
    }
}
