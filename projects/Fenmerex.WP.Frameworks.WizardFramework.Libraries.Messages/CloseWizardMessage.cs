namespace Fenmerex.WP.Frameworks.WizardFramework.Libraries.Messages
{
    /// <summary>
    /// Allows wizard to close itself via sending a message.
    /// </summary>
    // Should only be used with the WPROModel, to close. All others have a simpler mechanism to close,
    // without the use of this messages.
	public sealed class CloseWizardMessage { }
}
