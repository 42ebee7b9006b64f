/*
 * Wraps one arbitrary object as Model, fixed in the constructor and stored as given, with no
 * setter open to receivers.
 */
using Fenmerex.WP.Frameworks.WizardFrameworkNet6.Contracts.Messages;

namespace Fenmerex.WP.Frameworks.WizardFrameworkNet6.Libraries.Messages
{
    public class InvokeSubWizardMessage: IInvokeSubWizardMessage
    {
        public InvokeSubWizardMessage(object model)
        {
            Model = model;
        }                  

        public object Model { get; private set; }
    }
}
