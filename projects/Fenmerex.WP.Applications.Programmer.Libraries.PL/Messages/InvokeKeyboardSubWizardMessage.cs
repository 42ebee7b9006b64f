/*
 * Carries a keyboard control ParameterEx as the model of a sub-wizard invocation message.
 */
#region Directives

using Fenmerex.WP.Common.Controls.KeyboardControl.BL.Models;
using Fenmerex.WP.Frameworks.WizardFramework.Contracts.Messages;

#endregion

namespace Fenmerex.WP.Applications.Programmer.Libraries.PL.Messages
{
    public class InvokeKeyboardSubWizardMessage : IInvokeSubWizardMessage
    {
        public InvokeKeyboardSubWizardMessage(ParameterEx param)
        {
            Model = param;
        }

        /// <summary>
        /// Typed as object, so readers must cast it back to ParameterEx; only the constructor sets
        /// it.
        /// </summary>
        public object Model { get; private set; }
    }
}
