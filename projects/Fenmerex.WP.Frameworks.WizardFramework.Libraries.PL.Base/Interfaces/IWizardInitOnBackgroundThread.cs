namespace Fenmerex.WP.Frameworks.WizardFramework.Libraries.PL.Base.Interfaces
{
    /// <summary>
    /// Marks a wizard definition whose set-up runs on a background thread (written from its user,
    /// the Programmer's PinFunctionWizardDefinition; no part declares it).
    /// </summary>
    public interface IWizardInitOnBackgroundThread
    {
    }
}
