/*
 * Like the view-stored-data message, this subclass adds nothing to InvokeChainedWizardMessage; its
 * distinct type alone sets it apart.
 */
using Fenmerex.WP.Frameworks.WizardFramework.Libraries.Messages;

namespace Fenmerex.WP.Applications.TachographSwap.Libraries.PL.Messages
{
    public class InvokeWriteStoredDataToTachoChainedWizardMessage : InvokeChainedWizardMessage
    {
        /// <summary>
        /// Implicitly runs the base parameterless constructor, adding no state.
        /// </summary>
        public InvokeWriteStoredDataToTachoChainedWizardMessage()
        {
        }
    }
}
