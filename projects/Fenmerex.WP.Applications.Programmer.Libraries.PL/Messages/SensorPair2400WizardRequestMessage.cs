/*
 * Gives InvokeSubWizardMessage a distinct SensorPair2400 type; the model goes to the base
 * constructor unchanged, and nothing else is added.
 */
#region Directives

using Fenmerex.WP.Frameworks.WizardFramework.Libraries.Messages;

#endregion

namespace Fenmerex.WP.Applications.Programmer.Libraries.PL.Messages
{
    public class SensorPair2400WizardRequestMessage : InvokeSubWizardMessage
    {
        public SensorPair2400WizardRequestMessage(object model) : base(model)
        {
        }
    }
}
