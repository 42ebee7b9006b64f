/*
 * Carries an elapsed number of whole seconds as an int, set once in the constructor and read-only
 * afterwards.
 */
namespace Fenmerex.WP.Frameworks.WizardFrameworkNet6.Libraries.Messages
{
    public class UpdateTimeMessage
    {
        public UpdateTimeMessage(int secondsPassed)
        {
            SecondsPassed = secondsPassed;
        }

        public int SecondsPassed
        {
            get;
            private set;
        }
    }
}
