/*
 * Gives InvokeSubWizardMessage a distinct LFactor type; the model goes to the base constructor
 * unchanged, and nothing else is added.
 */
#region Directives

using Fenmerex.WP.Frameworks.WizardFramework.Libraries.Messages;

#endregion

namespace Fenmerex.WP.Applications.Programmer.Libraries.PL.Messages
{
    public class LFactorSubWizardRequestedMessage : InvokeSubWizardMessage
    {
        public LFactorSubWizardRequestedMessage(object model) : base(model)
        {
        }
    }
}
