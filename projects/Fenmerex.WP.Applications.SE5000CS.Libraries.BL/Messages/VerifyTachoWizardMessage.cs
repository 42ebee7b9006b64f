/*
 * Sub-wizard message that only forwards the model it is given to the InvokeSubWizardMessage base
 * constructor.
 */
using Fenmerex.WP.Common.XCut.SyleliaExceptions;
using Fenmerex.WP.Applications.SE5000CS.Libraries.BL.Models;
using Fenmerex.WP.Frameworks.WizardFramework.Libraries.Messages;

namespace Fenmerex.WP.Applications.SE5000CS.Libraries.BL.Messages
{
    public class VerifyTachoWizardMessage : InvokeSubWizardMessage
    {
        public VerifyTachoWizardMessage(object model)
            : base(model)
        {

        }
    }
}
