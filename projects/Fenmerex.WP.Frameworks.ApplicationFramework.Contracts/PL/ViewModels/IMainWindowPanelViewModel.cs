using Caliburn.Micro;

#if NET
namespace Fenmerex.WP.Frameworks.ApplicationFrameworkNet6.Contracts.PL.ViewModels
#else
namespace Fenmerex.WP.Frameworks.ApplicationFramework.Contracts.PL.ViewModels
#endif
{
    /// <summary>
    /// A panel the main window conducts; its action returns the panel to show next.
    /// </summary>
    public interface IMainWindowPanelViewModel
    {
        /// <summary>
        /// Caption of the main window's action button while this panel is shown.
        /// </summary>
        string ActionButtonText { get; }

        IMainWindowPanelViewModel DoAction();

        IMainWindowPanelViewModel DoKeyboardAction(ActionExecutionContext context);
    }
}
