#if NET
namespace Fenmerex.WP.Frameworks.WizardFrameworkNet6.Contracts.Messages
#else
namespace Fenmerex.WP.Frameworks.WizardFramework.Contracts.Messages
#endif
{
    /// <summary>
    /// Asks the shell to show the page description in a smaller font.
    /// </summary>
    public interface IShrinkDescriptionMessage
    {
        double FontSize { get; }
    }
}
