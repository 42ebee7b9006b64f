/*
 * Wizard message that invokes a sub-wizard, handing the given model to the base message's
 * constructor.
 */
using Fenmerex.WP.Frameworks.WizardFramework.Libraries.Messages;

namespace Fenmerex.WP.Applications.WorkshopSettings.Libraries.BL.Models.Messages
{
    public sealed class CardHolderDetailsUpdateWizardMessage : InvokeSubWizardMessage
    {
        public CardHolderDetailsUpdateWizardMessage(object model)
            : base(model)
        {   
        }
    }
}
