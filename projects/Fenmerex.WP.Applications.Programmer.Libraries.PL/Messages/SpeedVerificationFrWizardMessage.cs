/*
 * Gives InvokeSubWizardMessage a distinct Fr speed verification type; the model goes to the base
 * constructor unchanged, with nothing added.
 */
#region Directives

using Fenmerex.WP.Frameworks.WizardFramework.Libraries.Messages;

#endregion

namespace Fenmerex.WP.Applications.Programmer.Libraries.PL.Messages
{
    public class SpeedVerificationFrWizardMessage : InvokeSubWizardMessage
    {
        public SpeedVerificationFrWizardMessage(object model) : base(model)
        {
        }
    }
}
