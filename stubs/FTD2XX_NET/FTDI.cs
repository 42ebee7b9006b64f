// Stand-in for FTDI's FTD2XX_NET wrapper (FTDI USB serial/bit-bang cables). No device driver is present here,
// so the device list is empty and every open reports FT_DEVICE_NOT_FOUND; I/O on an unopened device reports
// FT_DEVICE_NOT_OPENED, as the real wrapper does.
namespace FTD2XX_NET
{
    public class FTDI
    {
        public enum FT_STATUS
        {
            FT_OK = 0,
            FT_DEVICE_NOT_FOUND,
            FT_DEVICE_NOT_OPENED,
        }

        public enum FT_DEVICE
        {
            FT_DEVICE_232R,
        }

        public class FT_DEVICE_INFO_NODE
        {
            public FT_DEVICE Type;
            public uint LocId;
            public string Description;
        }

        public class FT232R_EEPROM_STRUCTURE
        {
            public string Manufacturer = "";
        }

        private bool _open;

        /// <summary>No driver: the list stays empty (entries null).</summary>
        public FT_STATUS GetDeviceList(FT_DEVICE_INFO_NODE[] devicelist) => FT_STATUS.FT_OK;

        public FT_STATUS OpenByDescription(string description) => FT_STATUS.FT_DEVICE_NOT_FOUND;

        public FT_STATUS OpenByLocation(uint location) => FT_STATUS.FT_DEVICE_NOT_FOUND;

        public FT_STATUS Close() { _open = false; return FT_STATUS.FT_OK; }

        public FT_STATUS GetCOMPort(out string ComPortName) { ComPortName = string.Empty; return NotOpened(); }

        public FT_STATUS ReadFT232REEPROM(FT232R_EEPROM_STRUCTURE ee232r) => NotOpened();

        public FT_STATUS SetBaudRate(uint BaudRate) => NotOpened();

        public FT_STATUS SetDataCharacteristics(byte DataBits, byte StopBits, byte Parity) => NotOpened();

        public FT_STATUS SetFlowControl(ushort FlowControl, byte Xon, byte Xoff) => NotOpened();

        public FT_STATUS SetTimeouts(uint ReadTimeout, uint WriteTimeout) => NotOpened();

        public FT_STATUS Purge(uint purgemask) => NotOpened();

        public FT_STATUS Write(byte[] dataBuffer, int numBytesToWrite, ref uint numBytesWritten) { numBytesWritten = 0; return NotOpened(); }

        public FT_STATUS Read(byte[] dataBuffer, uint numBytesToRead, ref uint numBytesRead) { numBytesRead = 0; return NotOpened(); }

        private FT_STATUS NotOpened() => _open ? FT_STATUS.FT_OK : FT_STATUS.FT_DEVICE_NOT_OPENED;
    }
}
