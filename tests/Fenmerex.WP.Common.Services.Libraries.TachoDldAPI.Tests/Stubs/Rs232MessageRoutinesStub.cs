/*
 * Replays a fixed list of hex packet strings as RS232 replies so that Download can be driven
 * without a port. The download and acknowledge calls each take the next string through one shared
 * cursor, turn it into bytes with TestHelper, and return it as a successful, error-free response.
 * The comms call succeeds with no data, and the settings call does nothing. Every reply ignores
 * its arguments and sleeps 10 ms, so the list order alone decides what the download receives.
 */
using System.Collections.Generic;
using System.Threading;
using Fenmerex.WP.Common.Services.Libraries.IFBoardComms;
using Fenmerex.WP.Common.Services.Libraries.RS232.Interfaces;
using rs232Msg = Fenmerex.WP.Common.Services.Libraries.RS232.Rs232Message;
using rs232Setup = Fenmerex.WP.Common.Services.Libraries.RS232.Rs232Setup;
using Fenmerex.WP.Common.XCut.Enum;

namespace Fenmerex.WP.Common.Services.Libraries.TachoDldAPI.Test.Stubs
{
    internal class Rs232MessageRoutinesStub : IRs232MessageRoutines
    {
        /// <summary>
        /// Kept by reference as passed in, and served from index 0 upward.
        /// </summary>
        List<string> downloadData;
        /// <summary>
        /// One cursor for both data-bearing calls, never reset, so a stub serves a single pass
        /// through its list. With three strings, a download request takes index 0, two acknowledges
        /// take 1 and 2, and a fourth call makes the List indexer throw
        /// ArgumentOutOfRangeException.
        /// </summary>
        int packetCount = 0;

        public Rs232MessageRoutinesStub(List<string> importedDownloadData)
        {
            downloadData = importedDownloadData;
        }

        #region IRs232MessageRoutines Members

        public rs232Msg.responseMesssage SendRs232AcknowledgeSubmessage(IInterfaceComms comms, ushort receivedSubmessageCounter)
        {
            rs232Msg.responseMesssage newMessage = new rs232Msg.responseMesssage();

            TestHelper helper = new TestHelper();
            newMessage.receivedData = helper.HexStringToByteArray(downloadData[packetCount++]);
            newMessage.status = true;
            newMessage.errorCode = EnumErrorCode.NoError;
            Thread.Sleep(10);

            return newMessage;
        }

        public rs232Msg.responseMesssage SendRs232CommsMessage(IInterfaceComms comms, EnumRs232DownloadMessageType msgType, byte sessionType = 0x81, byte baudRate = 1)
        {
            // receivedData is not set here, so it keeps its default value.
            rs232Msg.responseMesssage newMessage = new rs232Msg.responseMesssage();

            newMessage.status = true;
            newMessage.errorCode = EnumErrorCode.NoError;
            Thread.Sleep(10);

            return newMessage;
        }

        public rs232Msg.responseMesssage SendRs232DownloadMessage(IInterfaceComms comms, EnumDownloadType downloadType, int startDate = 0)
        {
            rs232Msg.responseMesssage newMessage = new rs232Msg.responseMesssage();

            TestHelper helper = new TestHelper();
            newMessage.receivedData = helper.HexStringToByteArray(downloadData[packetCount++]);
            newMessage.status = true;
            newMessage.errorCode = EnumErrorCode.NoError;
            Thread.Sleep(10);

            return newMessage;
        }

        public void SendRs232SettingsMessage(IInterfaceComms comms, rs232Setup.Rs232SettingsMessage setupData)
        {
        }

        #endregion
    }
}
