/*
 * Sub-wizard invocation message that passes its model object straight to the
 * InvokeSubWizardMessage base.
 */
using Fenmerex.WP.Frameworks.WizardFramework.Libraries.Messages;

namespace Fenmerex.WP.Applications.Programmer.Libraries.BL.Models.Messages
{
    public class ClockTestActionMessage : InvokeSubWizardMessage
    {
        public ClockTestActionMessage(object model)
            : base(model)
        {
        }
    }
}
