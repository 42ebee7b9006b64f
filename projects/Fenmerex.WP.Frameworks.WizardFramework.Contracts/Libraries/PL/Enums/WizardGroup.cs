#if NET
namespace Fenmerex.WP.Frameworks.WizardFrameworkNet6.Libraries.PL.Enums
#else
namespace Fenmerex.WP.Frameworks.WizardFramework.Libraries.PL.Enums
#endif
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
