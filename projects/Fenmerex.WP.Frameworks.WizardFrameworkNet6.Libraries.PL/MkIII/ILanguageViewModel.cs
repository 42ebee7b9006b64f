/*
 * A contract for view models whose language is set by an integer code.
 */
namespace Fenmerex.WP.Frameworks.WizardFrameworkNet6.Libraries.PL.ViewModels.Pages.MkIII
{
    public interface ILanguageViewModel
    {
        void SetLanguage(int language);

        string GetLanguageType();
    }
}
