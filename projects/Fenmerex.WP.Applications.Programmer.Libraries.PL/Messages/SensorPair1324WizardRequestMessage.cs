/*
 * Gives InvokeSubWizardMessage a distinct SensorPair1324 type; the model goes to the base
 * constructor unchanged, and nothing else is added.
 */
#region Directives

using Fenmerex.WP.Frameworks.WizardFramework.Libraries.Messages;

#endregion

namespace Fenmerex.WP.Applications.Programmer.Libraries.PL.Messages
{
    public class SensorPair1324WizardRequestMessage : InvokeSubWizardMessage
    {
        public SensorPair1324WizardRequestMessage(object model) : base(model)
        {
        }
    }
}
