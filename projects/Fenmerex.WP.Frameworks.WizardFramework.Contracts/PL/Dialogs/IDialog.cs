#if NET
namespace Fenmerex.WP.Frameworks.WizardFrameworkNet6.Contracts.PL.Dialogs
#else
namespace Fenmerex.WP.Frameworks.WizardFramework.Contracts.PL.Dialogs
#endif
{
    /// <summary>
    /// A shell that shows a dialog page and returns its result.
    /// </summary>
    public interface IDialog
    {
    }
}
