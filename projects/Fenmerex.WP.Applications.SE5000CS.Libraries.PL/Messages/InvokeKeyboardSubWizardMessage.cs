/*
 * Implements the wizard framework's invoke-sub-wizard message by carrying a keyboard ParameterEx
 * as its Model, which is typed as object and set only in the constructor.
 */
using Fenmerex.WP.Common.Controls.KeyboardControl.BL.Models;
using Fenmerex.WP.Frameworks.WizardFramework.Contracts.Messages;

namespace Fenmerex.WP.Applications.SE5000CS.Libraries.PL.Messages
{
    public class InvokeKeyboardSubWizardMessage : IInvokeSubWizardMessage
    {
        public InvokeKeyboardSubWizardMessage(ParameterEx param)
        {
            Model = param;
        }

        public object Model { get; private set; }
    }
}
