/*
 * Carries a keyboard control ParameterEx as the model of a sub-wizard invocation message for the
 * Fr speed verification keyboard.
 */
#region Directives

using Fenmerex.WP.Common.Controls.KeyboardControl.BL.Models;
using Fenmerex.WP.Frameworks.WizardFramework.Contracts.Messages;

#endregion

namespace Fenmerex.WP.Applications.Programmer.Libraries.PL.Messages
{
    public class InvokeSpeedVerificationFrKeyboardSubWizardMessage : IInvokeSubWizardMessage
    {
        public InvokeSpeedVerificationFrKeyboardSubWizardMessage(ParameterEx param)
        {
            Model = param;
        }

        /// <summary>
        /// Typed as object, so readers must cast it back; only the constructor sets it.
        /// </summary>
        public object Model { get; private set; }
    }
}
