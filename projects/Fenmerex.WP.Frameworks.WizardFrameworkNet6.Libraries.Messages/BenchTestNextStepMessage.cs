/*
 * Message carrying a pressed button number and a step id, both read-only and 0 when omitted.
 */
namespace Fenmerex.WP.Frameworks.WizardFrameworkNet6.Libraries.Messages
{
    public sealed class BenchTestNextStepMessage
    {
        public int ButtonPressed { get; private set; }
        public int StepId { get; private set; }

        public BenchTestNextStepMessage(int btnPressed = 0, int stepId = 0)
        {
            ButtonPressed = btnPressed;
            StepId = stepId;
        }
    }
}
