/*
 * Carries one arbitrary token object, exposed as InvokingPage, fixed at construction and stored as
 * given.
 */
using Fenmerex.WP.Frameworks.WizardFrameworkNet6.Contracts.Messages;

namespace Fenmerex.WP.Frameworks.WizardFrameworkNet6.Libraries.Messages
{
    public class UnregisterWizardFromEA : IUnregisterWizardFromEA
    {
        public UnregisterWizardFromEA(object idToken)
        {
            InvokingPage = idToken;
        }

        public object InvokingPage { get; private set; }
    }
}
