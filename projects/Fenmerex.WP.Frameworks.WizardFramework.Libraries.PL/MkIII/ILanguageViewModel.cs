namespace Fenmerex.WP.Frameworks.WizardFramework.Libraries.PL.ViewModels.Pages.MkIII
{
    public interface ILanguageViewModel
    {
        /// <summary>
        /// Sets the language
        /// </summary>
        /// <param name="language">English, German, Turkey, etc.</param>
        void SetLanguage(int language);

        /// <summary>
        /// Returns the language type as a string.
        /// </summary>
        string GetLanguageType();
    }
}
