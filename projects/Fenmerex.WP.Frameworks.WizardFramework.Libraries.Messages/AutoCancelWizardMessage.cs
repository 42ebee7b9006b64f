namespace Fenmerex.WP.Frameworks.WizardFramework.Libraries.Messages
{
    /// <summary>
    /// Auto Cancel Wizard Message
    /// </summary>
    public sealed class AutoCancelWizardMessage
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="AutoCancelWizardMessage" /> class.
        /// </summary>
        public AutoCancelWizardMessage()
        {
        }
    }
}
