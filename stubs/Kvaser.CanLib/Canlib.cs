// Stand-in for the Kvaser CANlib .NET wrapper (Kvaser.CanLib.Canlib), which is not served here.
// Only the members UDSOnCANLib (part 205) calls. No CAN adapter is attached: enumeration finds no
// channel, opening one fails with canERR_NOTFOUND and every bus call reports that error.
namespace Kvaser.CanLib
{
    public static class Canlib
    {
        public enum canStatus
        {
            canOK = 0,
            canERR_NOMSG = -2,
            canERR_NOTFOUND = -3,
            canERR_INVHANDLE = -10,
        }

        public const int canBITRATE_500K = -2;
        public const int canBITRATE_250K = -3;

        public const int canMSG_EXT = 0x0004;
        public const int canFILTER_SET_CODE_EXT = 5;
        public const int canFILTER_SET_MASK_EXT = 6;
        public const int canIOCTL_PREFER_EXT = 1;
        public const int canCHANNELDATA_CHANNEL_NAME = 13;

        public static void canInitializeLibrary() { }

        public static canStatus canEnumHardwareEx(out int channelCount)
        {
            channelCount = 0;
            return canStatus.canOK;
        }

        public static canStatus canGetChannelData(int channel, int item, out object buffer)
        {
            buffer = null;
            return canStatus.canERR_NOTFOUND;
        }

        /// <summary>Returns a negative status as the handle: there is no channel to open.</summary>
        public static int canOpenChannel(int channel, int flags) => (int)canStatus.canERR_NOTFOUND;

        public static canStatus canBusOn(int handle) => Check(handle);
        public static canStatus canBusOff(int handle) => Check(handle);
        public static canStatus canClose(int handle) => Check(handle);

        public static canStatus canIoCtl(int handle, int func, out int value)
        {
            value = 0;
            return Check(handle);
        }

        public static canStatus canAccept(int handle, int envelope, int flag) => Check(handle);

        public static canStatus canSetBusParams(int handle, int freq, int tseg1, int tseg2, int sjw, int noSamp)
            => Check(handle);

        public static canStatus canWriteWait(int handle, int id, byte[] msg, int dlc, int flag, long timeout)
            => Check(handle);

        public static canStatus canReadWait(int handle, out int id, byte[] msg, out int dlc, out int flag,
                                            out long time, long timeout)
        {
            id = 0; dlc = 0; flag = 0; time = 0;
            return Check(handle);
        }

        private static canStatus Check(int handle) => handle < 0 ? canStatus.canERR_INVHANDLE : canStatus.canERR_NOTFOUND;
    }
}
