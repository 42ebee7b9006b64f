/*
 * Gives InvokeSubWizardMessage a distinct digital sensor pair type; the model goes to the base
 * constructor unchanged, with nothing added.
 */
#region Directives

using Fenmerex.WP.Frameworks.WizardFramework.Libraries.Messages;

#endregion

namespace Fenmerex.WP.Applications.Programmer.Libraries.PL.Messages
{
    public class SensorPairDigitalWizardRequestMessage : InvokeSubWizardMessage
    {
        public SensorPairDigitalWizardRequestMessage(object model) : base(model)
        {
        }
    }
}
