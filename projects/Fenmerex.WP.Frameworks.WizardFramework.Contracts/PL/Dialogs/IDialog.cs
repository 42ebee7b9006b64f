namespace Fenmerex.WP.Frameworks.WizardFramework.Contracts.PL.Dialogs
{
    /// <summary>
    /// A shell that shows a dialog page and returns its result.
    /// </summary>
    public interface IDialog
    {
    }
}
