/*
 * Gives InvokeSubWizardMessage a distinct speed verification type; the model goes to the base
 * constructor unchanged, with nothing added.
 */
#region Directives

using Fenmerex.WP.Frameworks.WizardFramework.Libraries.Messages;

#endregion

namespace Fenmerex.WP.Applications.Programmer.Libraries.PL.Messages
{
    public class SpeedVerificationWizardMessage : InvokeSubWizardMessage
    {
        public SpeedVerificationWizardMessage(object model) : base(model)
        {
        }
    }
}
