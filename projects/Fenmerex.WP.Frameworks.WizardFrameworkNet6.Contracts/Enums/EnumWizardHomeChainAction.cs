/*
 * Choices for how home navigation treats the wizard chain; some names are aliases of others.
 */
namespace Fenmerex.WP.Frameworks.WizardFrameworkNet6.Contracts.UI.ViewContexts.Enums
{
    public enum EnumWizardHomeChainAction
    {
        DoNothing,
        DisposePredecessor,
        ClearWizardHistory = 2,
        // HomeCore (part 120) disposes the predecessor for this one.
        CloseAllSubWizards = DisposePredecessor,
        DisposeChain = 4,
        GoToHomeOfThisWizard = 5,
        HalfBackAndHalfHome = 6,
        /// <summary>
        /// Equals DoNothing (0), so a switch cannot list both; None is 9.
        /// </summary>
        NoAction = DoNothing,
        NoChain = 8,
        None = 9,
    }
}
