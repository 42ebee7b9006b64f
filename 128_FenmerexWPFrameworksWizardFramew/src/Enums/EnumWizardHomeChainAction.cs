namespace Fenmerex.WP.Frameworks.WizardFrameworkNet6.Contracts.UI.ViewContexts.Enums
{
    /// <summary>
    /// Chain behaviour on home: leave or dispose the preceding wizard.
    /// </summary>
    public enum EnumWizardHomeChainAction
    {
        DoNothing,
        DisposePredecessor,
        ClearWizardHistory = 2,
        CloseAllSubWizards = 3,
        DisposeChain = 4,
        GoToHomeOfThisWizard = 5,
        HalfBackAndHalfHome = 6,
        NoAction = 7,
        NoChain = 8,
        None = 9,
    }
}
