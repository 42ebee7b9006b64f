namespace Fenmerex.WP.Frameworks.WizardFramework.Contracts.BL
{
    /// <summary>
    /// A page model that decides whether its options are shown.
    /// </summary>
    public interface IVisibilityChanger
    {
        bool WizardVisibility { get; }
    }
}
