#if NET
namespace Fenmerex.WP.Frameworks.WizardFrameworkNet6.Contracts.Messages
#else
namespace Fenmerex.WP.Frameworks.WizardFramework.Contracts.Messages
#endif
{
    /// <summary>
    /// Carries a new description text for the shell.
    /// </summary>
    public interface IDescriptionChangedMessage
    {
        string NewDescription { get; set; }
    }
}
