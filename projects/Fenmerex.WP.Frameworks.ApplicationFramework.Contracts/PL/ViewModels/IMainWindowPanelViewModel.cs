using Caliburn.Micro;

namespace Fenmerex.WP.Frameworks.ApplicationFramework.Contracts.PL.ViewModels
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
