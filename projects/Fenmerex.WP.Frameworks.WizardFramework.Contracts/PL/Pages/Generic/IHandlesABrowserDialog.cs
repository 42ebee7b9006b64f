#if NET
namespace Fenmerex.WP.Frameworks.WizardFrameworkNet6.Contracts.PL.Pages.Generic
#else
namespace Fenmerex.WP.Frameworks.WizardFramework.Contracts.PL.Pages.Generic
#endif
{
    /// <summary>
    /// A page that lets the user browse for a file.
    /// </summary>
    public interface IHandlesABrowserDialog
    {
    }
}
