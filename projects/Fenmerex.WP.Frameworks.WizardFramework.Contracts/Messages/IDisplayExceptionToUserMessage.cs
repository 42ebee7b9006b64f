#if NET
namespace Fenmerex.WP.Frameworks.WizardFrameworkNet6.Contracts.Messages
#else
namespace Fenmerex.WP.Frameworks.WizardFramework.Contracts.Messages
#endif
{
    /// <summary>
    /// An exception turned into the texts shown to the user.
    /// </summary>
    public interface IDisplayExceptionToUserMessage
    {
        bool Handled { get; set; }

        string Category { get; }

        string ErrorCode { get; }

        string SuggestedHelpMessage { get; }

        string UserFriendlyErrorMessage { get; }
    }
}
