namespace Fenmerex.WP.Frameworks.WizardFrameworkNet6.Contracts.PL.Pages.Generic
{
    /// <summary>
    /// A page that lets the user browse for a file.
    /// </summary>
    public interface IHandlesABrowserDialog
    {
    }
}
