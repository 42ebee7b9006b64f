namespace Fenmerex.WP.Frameworks.WizardFrameworkNet6.Contracts.UI.ViewContexts.Enums
{
    /// <summary>
    /// Chain behaviour on home: leave or dispose the preceding wizard.
    /// </summary>
    public enum EnumWizardHomeChainAction
    {
        DoNothing,
        DisposePredecessor
    }
}
