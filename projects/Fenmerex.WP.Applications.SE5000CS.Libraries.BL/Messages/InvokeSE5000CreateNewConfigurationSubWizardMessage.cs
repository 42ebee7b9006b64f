/*
 * Message type that passes a model object to its InvokeSubWizardMessage base and adds no members
 * of its own.
 */
using Fenmerex.WP.Frameworks.WizardFramework.Libraries.Messages;

namespace Fenmerex.WP.Applications.SE5000CS.Libraries.BL.Messages
{
    public class InvokeSE5000CreateNewConfigurationSubWizardMessage : InvokeSubWizardMessage
    {
        public InvokeSE5000CreateNewConfigurationSubWizardMessage(object model)
            :base(model)
        {
        }
    }
}
