using Fenmerex.WP.Common.Services.Libraries.IFBoardComms;

namespace Fenmerex.WP.Common.Services.Libraries.UDSOnCAN
{
    // The constructor the FieldFlash (195) and DSRCConfigStation (200) data providers call; part 205 has only the
    // one-argument constructor. The second argument (passed as true by every caller) selects the interface board's
    // fast serial link, which this line of the interface-board comms does not expose; the bus is set up as usual.
    public partial class UDSOnCAN
    {
        public UDSOnCAN(IInterfaceComms interfaceComms, bool fastSerial)
            : this(interfaceComms)
        {
        }
    }
}
