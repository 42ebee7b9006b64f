/*
 * Sub-wizard invocation message; the constructor hands its model object unchanged to
 * InvokeSubWizardMessage.
 */
using Fenmerex.WP.Frameworks.WizardFramework.Libraries.Messages;

namespace Fenmerex.WP.Applications.Programmer.Libraries.BL.Models.Messages
{
    public class ClockTestSendToTachoMessage : InvokeSubWizardMessage
    {
        public ClockTestSendToTachoMessage(object model)
            : base(model)
        {
        }
    }
}
