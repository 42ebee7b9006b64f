/*
 * Requests the keyboard sub-wizard by implementing the invoke interface directly rather than
 * deriving from the base message; the ParameterEx argument becomes Model, which only the
 * constructor sets.
 */
#nullable enable
using Fenmerex.WP.Frameworks.WizardFrameworkNet6.Contracts.Messages;
using Fenmerex.WP.Common.Controls.KeyboardControlNet6.BL.Models;

namespace Fenmerex.WP.Applications.CardAndVUDownloader.Libraries.BL.Messages
{
    public class InvokeKeyboardSubWizardMessage : IInvokeSubWizardMessage
    {
        public InvokeKeyboardSubWizardMessage(ParameterEx param)
        {
            Model = param;
        }
        public object? Model { get; private set; }
    }
}
