/*
 * Carries one recorded speed as a double, set in the constructor and read-only afterwards.
 */
namespace Fenmerex.WP.Frameworks.WizardFrameworkNet6.Libraries.Messages
{
    public class TachoSpeedMessage
    {
        public TachoSpeedMessage(double recordedSpeed)
        {
            RecordedSpeed = recordedSpeed;
        }

        public double RecordedSpeed { get; private set; }
    }
}
