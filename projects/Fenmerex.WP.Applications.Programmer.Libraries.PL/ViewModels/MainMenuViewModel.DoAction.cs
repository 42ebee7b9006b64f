using Fenmerex.WP.Frameworks.ApplicationFramework.Contracts.PL.ViewModels;

namespace Fenmerex.WP.Applications.Programmer.Libraries.PL.ViewModels
{
    /// <summary>
    /// The piece of the partial MainMenuViewModel (part 172) that no part holds: the main action, which this panel
    /// does not have (as TachographSwap's main menu, part 182).
    /// </summary>
    public sealed partial class MainMenuViewModel
    {
        public IMainWindowPanelViewModel DoAction()
        {
            throw new System.NotSupportedException();
        }
    }
}
