/*
 * Carries one flag, WizardActive, fixed in the constructor and read-only afterwards.
 */
namespace Fenmerex.WP.Frameworks.WizardFrameworkNet6.Libraries.Messages
{
    public sealed class WizardStatusMessage
    {
        public WizardStatusMessage(bool active)
        {
            WizardActive = active;
        }

        public bool WizardActive { get; private set; }
    }
}
