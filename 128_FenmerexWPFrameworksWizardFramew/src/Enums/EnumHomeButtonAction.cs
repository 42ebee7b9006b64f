namespace Fenmerex.WP.Frameworks.WizardFrameworkNet6.Contracts.UI.ViewContexts.Enums
{
    /// <summary>
    /// What the home button does when pressed.
    /// </summary>
    public enum EnumHomeButtonAction
    {
        RestartCurrentWizard,
        NavigateToFirstPageOfCurrentWizard,
        NavigateToFirstPageOfPreviousWizard,
        NavigateToLastPageOfPreviousWizard,
        NavigateToCloseWizard,
        NavigateToCloseWizardFromAnyPage,
        NavigateToPreviousPage
    }
}
