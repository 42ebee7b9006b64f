// IdRepository and PortRepository, missing from the first commit, written from their callers (parts 030, 096, 149).
using System.Collections.Generic;
using System.IO.Ports;
using System.Linq;
using System.Threading;
using Fenmerex.WP.Common.Services.Libraries.DSRC622Comms.Interfaces;

namespace Fenmerex.WP.Common.Services.Libraries.DSRC622Comms.Repositories
{
    /// <summary>
    /// Request ids, counting up from 1 for the life of the process; shared by every instance so that two
    /// providers never hand out the same id.
    /// </summary>
    public class IdRepository : IIdRepository
    {
        private static int lastId;

        public int GetNextId()
        {
            return Interlocked.Increment(ref lastId);
        }
    }

    /// <summary>
    /// The serial ports present on this machine, in name order.
    /// </summary>
    public class PortRepository : IPortRepository
    {
        public IList<string> GetPortList()
        {
            return SerialPort.GetPortNames().Distinct().OrderBy(name => name).ToList();
        }
    }
}
