namespace Fenmerex.WP.Frameworks.WizardFramework.Contracts.UI.ViewContexts.Enums
{
    // Written for the .NET Framework line from the Net6 declaration (part 128); members the
    // .NET Framework code uses are added after the original ones.
    /// <summary>
    /// Chain behaviour on home: leave or dispose the preceding wizard.
    /// </summary>
    public enum EnumWizardHomeChainAction
    {
        DoNothing,
        DisposePredecessor,
        ClearWizardHistory = 2,
        DisposeChain = 3,
        GoToHomeOfThisWizard = 4,
        HalfBackAndHalfHome = 5,
        NoAction = 6,
        NoChain = 7,
        None = 8
    }
}
