/*
 * Sub-wizard message that can be built two ways: with a model forwarded to the base, or with no
 * model, in which case the base receives null.
 */
using Fenmerex.WP.Common.XCut.SyleliaExceptions;
using Fenmerex.WP.Applications.SE5000CS.Libraries.BL.Models;
using Fenmerex.WP.Frameworks.WizardFramework.Libraries.Messages;

namespace Fenmerex.WP.Applications.SE5000CS.Libraries.BL.Messages
{
    public class InvokeSE5000UserConfigsSubWizardMessage : InvokeSubWizardMessage
    {
        /// <summary>
        /// Gives the base null, so any receiver reading the model from this message must allow for
        /// a missing one.
        /// </summary>
        public InvokeSE5000UserConfigsSubWizardMessage()
            : base(null)
        {

        }

        public InvokeSE5000UserConfigsSubWizardMessage(object model)
            :base(model)
        {
        }
    }
}
