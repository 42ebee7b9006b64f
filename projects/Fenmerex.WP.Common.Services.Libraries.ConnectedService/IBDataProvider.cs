/*
 * Reads the interface board's firmware version, the wireless module's version and its PAN and
 * channel settings over a COM port borrowed from the allocation manager. GetIBData requests the
 * port and stores it in a field that every private helper reads. It then runs the PAN/channel,
 * board firmware and wireless queries in that order and gives the port back. Each helper sends one
 * message, waits for the matching reply and parses the received bytes, turning bad replies and
 * caught exceptions into "N/A" or null rather than throwing. Dispose releases the port only while
 * one is still held.
 */
using System;
using System.Diagnostics;

using Fenmerex.WP.Common.Services.Contracts.ResourceDisposal;
using Fenmerex.WP.Common.Services.Contracts.ComPort;
using Fenmerex.WP.Common.Services.Libraries.IFBoardComms;
using Fenmerex.WP.Common.Services.Libraries.ComAllocationManager;

namespace Fenmerex.WP.Common.Services.Libraries.ConnectedService
{
    /// <summary>
    /// The instance itself is passed as the requester to both RequestComPort and ReleaseComPort.
    /// </summary>
    internal class IBDataProvider : ICommsDisposableObject
    {
        #region Constructor

        public IBDataProvider()
        {
            allocationManager = AllocationManager.Instance;
        }

        #endregion

        #region Public Method

        public IBData GetIBData()
        {
            // Held in a field rather than a local because the helpers below all read
            // interfaceComms, so they must only run while it is set.
            interfaceComms = allocationManager.RequestComPort(this);

            try
            {
                // PanChanComms returns null on a wrong length, wrong header or exception, in which
                // case PanId and ChannelId keep their defaults; the finally block still
                // releases the port.
                var panChanResult = PanChanComms();

                var ibData = new IBData
                {
                    IBFirmware = GetFirmwareVersion(),
                    WirelessFirmware = GetWirelessRev8051()
                };

                if (panChanResult != null)
                {
                    // The ushort values widen to int without loss.
                    ibData.PanId = panChanResult[0];
                    ibData.ChannelId = panChanResult[1];
                }

                allocationManager.ReleaseComPort(this);
                interfaceComms = null;

                return ibData;
            }
            finally
            {
                // Runs on return and on exception, so a failure while building ibData still gives
                // the port back.
                interfaceComms = null;
                allocationManager.ReleaseComPort(this);
            }
        }

        #endregion Public Method

        #region Private Utility Method

        private string GetFirmwareVersion()
        {
            var ibStatus = GetIBStatus();

            // A valid status reply starts with byte 1 and has at least one more byte; a timed-out
            // or failed query arrives here as null and also yields "N/A".
            if (ibStatus == null)
                return "N/A";
            else if (ibStatus.Length <= 1)
                return "N/A";
            else if (!(ibStatus[0] == 1))
                return "N/A";
            else
            {
                // Every byte after the first becomes one char by direct cast, so a reply of {1,
                // 0x41, 0x42} gives "AB".
                var firmwareVersion = new char[ibStatus.Length - 1];

                for (var loopIndex = 0; loopIndex < ibStatus.Length - 1; loopIndex++)
                {
                    firmwareVersion[loopIndex] = (char)ibStatus[loopIndex + 1];
                }

                return new string(firmwareVersion);
            }
        }

        private byte[] GetIBStatus()
        {
            byte[] resultData = null;

            try
            {
                interfaceComms.SendMessage(MessageTypes.IBIfStatus, 0x01, new byte[] { 0x01 });

                // Cleared after sending and before waiting, so the wait begins with no message
                // type recorded.
                interfaceComms.ReceivedMessageType = MessageTypes.None;
                interfaceComms.WaitForResponse(MessageTypes.IBIfStatus, 1000);

                // On timeout resultData stays null.
                if (interfaceComms.TimeoutState == false)
                {
                    resultData = interfaceComms.ReceivedData;
                }
            }
            catch (Exception ex)
            {
                Trace.WriteLine(string.Format("GetIBStatus():Exception Occurred = {0}", ex.Message));
            }

            return resultData;
        }

        private string GetWirelessRev8051()
        {
            try
            {
                interfaceComms.SendMessage(MessageTypes.WirelessWhoAreYou, 0x06, new byte[] { 0x32, 0x49, 0x00, 0x01, 0x00, 0x7c });

                interfaceComms.ReceivedMessageType = MessageTypes.None;
                interfaceComms.WaitForResponse(MessageTypes.WirelessWhoAreYou, 1000);

                if (interfaceComms.TimeoutState == false)
                {
                    var receivedData = interfaceComms.ReceivedData;

                    if (receivedData == null)
                        return "N/A";
                    else if (receivedData.Length != 0x0B)
                        return "N/A";
                    else if ((!(receivedData[0] == 0x23)) || (!(receivedData[1] == 0x94)))
                        return "N/A";
                    else
                    {
                        // The version is the five bytes at indices 5 to 9, each cast straight to a
                        // char; byte 10 and bytes 2 to 4 are not read.
                        var resultData = new char[0x05];                        

                        for (var loopIndex = 0; loopIndex < 0x05; loopIndex++)
                        {
                            resultData[loopIndex] = (char)receivedData[loopIndex + 0x05];
                        }

                        return new string(resultData);
                    }
                }
                else
                    return "N/A";
            }
            catch (Exception ex)
            {
                Trace.WriteLine(string.Format("COMMS GetWirelessRev8051():Exception Occurred = {0}", ex.Message));                
            }

            // Reached only after a caught exception, since every other path returns inside the
            // try.
            return "N/A";
        }

        private ushort[] PanChanComms()
        {
            try
            {
                interfaceComms.SendMessage(MessageTypes.WirlessPanChanConfig, 0x08, new byte[] { 0x31, 0x48, 0x00, 0x03, 0x00, 0x00, 0x00, 0x7c });

                interfaceComms.ReceivedMessageType = MessageTypes.None;
                interfaceComms.WaitForResponse(MessageTypes.WirlessPanChanConfig, 1000);

                // Unlike the other two queries, TimeoutState is not checked here; the reply is
                // judged only by its 11-byte length and header.
                if (interfaceComms.ReceivedData.Length == 0x0B)
                {
                    if (interfaceComms.ReceivedData[0] == 0x13 && interfaceComms.ReceivedData[1] == 0x84)
                    {
                        var returnData = new ushort[2];

                        // The PAN id is big-endian from bytes 4 and 5, so 0x12 then 0x34 gives
                        // 0x1234 = 4660; the channel is byte 6 on its own.
                        returnData[0] = (ushort)((interfaceComms.ReceivedData[4] << 0x08) + interfaceComms.ReceivedData[5]);
                        returnData[1] = interfaceComms.ReceivedData[6];

                        return returnData;
                    }
                    else
                        return null;
                }
                else
                    return null;
            }
            catch (Exception ex)
            {
                Trace.WriteLine(string.Format("GetWirelessPanChanDetails():Exception Occurred = {0}", ex.Message));
                return null;
            }
        }

        #endregion

        #region Disposable Support

        public void Dispose()
        {
            // GetIBData leaves interfaceComms null when it finishes, so Dispose after a completed
            // read does nothing.
            if (!(interfaceComms == null))
            {
                allocationManager.ReleaseComPort(this);
                interfaceComms = null;
            }
        }

        #endregion

        #region Private Data Memebers

        /// <summary>
        /// Set once from AllocationManager.Instance in the constructor.
        /// </summary>
        private readonly IAllocationManager allocationManager;
        private IInterfaceComms interfaceComms;

        #endregion Private Data Memebers
    }
}
