/*
 * Wraps one arbitrary object, exposed as ChainedModel; it is set once in the constructor, stored
 * as given (null included), and read-only afterwards.
 */
using Fenmerex.WP.Frameworks.WizardFrameworkNet6.Contracts.Messages;

namespace Fenmerex.WP.Frameworks.WizardFrameworkNet6.Libraries.Messages
{
    public class InvokeChainedWizardWithModelMessage : IInvokeChainedWizardWithModelMessage
    {
        public InvokeChainedWizardWithModelMessage(object model)
        {
            ChainedModel = model;
        }

        public object ChainedModel { get; private set; }

    }
}
