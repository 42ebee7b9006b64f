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
        // HomeCore (part 012) disposes the predecessor for this one; NoAction, NoChain and None ask for nothing.
        DisposeChain = DisposePredecessor,
        GoToHomeOfThisWizard = 4,
        HalfBackAndHalfHome = 5,
        NoAction = DoNothing,
        NoChain = DoNothing,
        None = DoNothing
    }
}
