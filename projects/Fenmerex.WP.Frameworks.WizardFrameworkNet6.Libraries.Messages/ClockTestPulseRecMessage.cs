/*
 * Message wrapping a ClockPulseEventArgs instance, exposed read-only through PulseData; the
 * argument is stored as given, so null stays null.
 */
using Fenmerex.WP.Common.XCut.EventArgs;

namespace Fenmerex.WP.Frameworks.WizardFrameworkNet6.Libraries.Messages
{
    public class ClockTestPulseRecMessage
    {
        private ClockPulseEventArgs _pulseData;

        public ClockPulseEventArgs PulseData
        {
            get { return _pulseData; }
        }

        public ClockTestPulseRecMessage(ClockPulseEventArgs args)
        {
            _pulseData = args;
        }
    }
}
