/*
 * A message type that adds no members to InvokeChainedWizardMessage, so only its type
 * distinguishes it.
 */
using Fenmerex.WP.Frameworks.WizardFramework.Libraries.Messages;

namespace Fenmerex.WP.Applications.TachographSwap.Libraries.PL.Messages
{
    public class InvokeViewStoredDataChainedWizardMessage : InvokeChainedWizardMessage
    {
        /// <summary>
        /// The empty body leaves all setup to the base parameterless constructor.
        /// </summary>
        public InvokeViewStoredDataChainedWizardMessage()
        {
        }
    }
}
