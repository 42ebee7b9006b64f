/*
 * Message carrying a caller string fixed at construction and readable through Caller; null is
 * stored as given.
 */
using Fenmerex.WP.Frameworks.WizardFrameworkNet6.Contracts.Messages;

namespace Fenmerex.WP.Frameworks.WizardFrameworkNet6.Libraries.Messages
{
    public class ForceRenesasResetMessage : IForceRenesasResetMessage
    {
        private string _caller;

        public string Caller { get { return _caller; } }

        public ForceRenesasResetMessage (string caller)
        {
            _caller = caller;
        }
    }
}
