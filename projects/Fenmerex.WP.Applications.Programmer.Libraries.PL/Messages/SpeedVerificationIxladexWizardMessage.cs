#region Directives

using Fenmerex.WP.Frameworks.WizardFramework.Libraries.Messages;

#endregion

namespace Fenmerex.WP.Applications.Programmer.Libraries.PL.Messages
{
    /// <summary>
    /// Asks the wizard engine to open the Ixladex speed verification sub-wizard; the model passes
    /// straight to the base message.
    /// </summary>
    public class SpeedVerificationIxladexWizardMessage : InvokeSubWizardMessage
    {
        public SpeedVerificationIxladexWizardMessage(object model) : base(model)
        {
        }
    }
}
