using System.Linq;
using Fenmerex.WP.Applications.Programmer.Libraries.DA.Interfaces.DataModels;

namespace Fenmerex.WP.Applications.Programmer.Libraries.DA.DataProviders
{
    /// <summary>
    /// Members of IReadModifyDataProvider (part 179) that part 134's base provider lacks: single-RDI
    /// read/write by numeric id and stopping tester present on its own.
    /// </summary>
    public partial class ReadModifyBaseDataProvider
    {
        private const int DIGITAL_FIRST_DATA_BYTE = 7;

        public virtual IReadModifyComms StopTesterPresent(IReadModifyComms commsState)
        {
            KLine.StopTesterPresent();
            InterfaceComms.Wait(20);
            return commsState;
        }

        /// <summary>
        /// Reads one RDI; the reply data runs from index 7 up to, not including, the checksum byte.
        /// </summary>
        public virtual byte[] GetSingleRDI(IReadModifyComms commsState, ushort rdi, bool secure = false)
        {
            if (secure)
            {
                KLine.CheckForException(KLine.SecurityProcess(InterfaceComms, TachoType.TachoNameId));
            }
            var rsp = KLine.ReadData(InterfaceComms, rdi);
            KLine.CheckForException(rsp);
            return rsp.receivedData.Skip(DIGITAL_FIRST_DATA_BYTE).Take(rsp.receivedData.Length - DIGITAL_FIRST_DATA_BYTE - 1).ToArray();
        }

        public virtual void SetSingleRDI(IReadModifyComms commsState, ushort rdi, byte[] value)
        {
            KLine.CheckForException(KLine.WriteData(InterfaceComms, rdi, value));
        }
    }
}
