/*
 * Carries a password and its confirmation as two independently settable strings.
 */
namespace Fenmerex.WP.Frameworks.WizardFrameworkNet6.Libraries.Messages
{
    public sealed class PasswordChangedMessage
    {
        public string Password { get; set; }
        public string PasswordConfirm { get; set; }
    }
}
