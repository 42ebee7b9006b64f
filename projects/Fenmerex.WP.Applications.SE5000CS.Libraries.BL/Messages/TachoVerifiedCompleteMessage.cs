/*
 * Message carrying a single success flag, which is set by the constructor and read back through
 * Success; the class holds no other state.
 */
using Fenmerex.WP.Common.XCut.SyleliaExceptions;
using Fenmerex.WP.Applications.SE5000CS.Libraries.BL.Models;
using Fenmerex.WP.Frameworks.WizardFramework.Libraries.Messages;

namespace Fenmerex.WP.Applications.SE5000CS.Libraries.BL.Messages
{
    public class TachoVerifiedCompleteMessage
    {
        private bool _success;

        public bool Success
        {
            get { return _success; }
        }

        public TachoVerifiedCompleteMessage(bool success)
        {
            _success = success;
        }

    }
}
