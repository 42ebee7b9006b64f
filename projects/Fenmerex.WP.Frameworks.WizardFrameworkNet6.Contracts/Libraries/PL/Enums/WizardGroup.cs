namespace Fenmerex.WP.Frameworks.WizardFrameworkNet6.Libraries.PL.Enums
{
    /// <summary>
    /// The group a root wizard belongs to; the shell shows the menu wizard of its group
    /// (written from its users; no part declares it).
    /// </summary>
    public enum WizardGroup
    {
        Chassis,
        TachoSwapWizard
    }
}
