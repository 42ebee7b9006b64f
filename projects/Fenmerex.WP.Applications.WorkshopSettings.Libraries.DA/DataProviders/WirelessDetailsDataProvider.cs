/*
 * Reads and sets the wireless PAN ID, channel, firmware revision and checksum of the 8051 card
 * over a COM port leased from the IAllocationManager resolved through IoC. Each request is a byte
 * frame whose last byte is the sum of the bytes before it, truncated to a byte. The frame is sent
 * with SendMessage, then ReceivedMessageType is set to MSGID_NO_DATA and WaitForResponse blocks
 * until a reply or a timeout. The private Get helpers use the interfaceComms field and must run
 * between RequestComPort and ReleaseComPort, which ReturnWirelessDetails provides; PanChanComms
 * leases and releases the port itself. A reply is accepted only if its length and leading header
 * bytes match.
 */
using System;
using System.Diagnostics;
using Caliburn.Micro;
using Fenmerex.WP.Applications.WorkshopSettings.Libraries.DA.DataModels;
using Fenmerex.WP.Applications.WorkshopSettings.Libraries.DA.Interfaces.DataModels;
using Fenmerex.WP.Applications.WorkshopSettings.Libraries.DA.Interfaces.DataProviders;
using Fenmerex.WP.Common.Services.Contracts.ComPort;
using Fenmerex.WP.Common.Services.Contracts.ResourceDisposal;
using Fenmerex.WP.Common.Services.Libraries.IFBoardComms;
using Fenmerex.WP.Resources.Properties;

namespace Fenmerex.WP.Applications.WorkshopSettings.Libraries.DA.DataProviders
{
    public class WirelessDetailsDataProvider : ICommsDisposableObject, IWirelessDetailsDataProvider
    {
        /// <summary>
        /// Set by each RequestComPort call and shared by the private Get helpers; it is never set
        /// back to null.
        /// </summary>
        IInterfaceComms interfaceComms = null;
        /// <summary>
        /// Returns the wireless details.
        /// </summary>
        /// <returns>IWirelessDetails</returns>
        public IWirelessDetails ReturnWirelessDetails()
        {
            // This instance is passed as the owner of the lease. The lease is released in finally,
            // so the port is freed even when a step throws, and an exception from RequestComPort
            // still propagates to the caller.
            var allocationManager = IoC.Get<IAllocationManager>();

            WirelessDetails wirelessDetails = new WirelessDetails();

            try
            {
                interfaceComms = allocationManager.RequestComPort(this);
                // PAN and channel are read first. If that read returns null, the revision and
                // checksum are skipped and null is returned rather than a partly filled object.
                // Failures in the revision or checksum read do not abort; those fields hold
                // WPResources.ERROR instead.
                wirelessDetails = GetWirelessPanChanDetails();
                if (wirelessDetails != null) wirelessDetails.WirelessRev = GetWirelessRev8051();
                if (wirelessDetails != null) wirelessDetails.WirelessChecksum = GetWirelessChecksum8051();
            }
            finally
            {
                allocationManager.ReleaseComPort(this);
            }

            return wirelessDetails;

        }

        /// <summary>
        /// Sends a prebuilt PAN/channel frame and parses the reply into two strings: index 0 holds
        /// the PAN bytes and index 1 the channel byte. It returns null on a timeout, on a reply
        /// that is not 11 bytes, on other header bytes, or on any exception, including a null
        /// ReceivedData. The port is always released.
        /// </summary>
        private string[] PanChanComms(byte[] txData)
        {
            var allocationManager = IoC.Get<IAllocationManager>();

            try
            {

                interfaceComms = allocationManager.RequestComPort(this);

                Trace.WriteLine("send panchan message");

                //Send CommsReq MSGID_GET_PAN_CHAN
                interfaceComms.SendMessage(MessageTypes.MSGID_GET_PAN_CHAN, txData.Length, txData);

                //Wait until the Comms Response Message has been received from 8051 Card
                interfaceComms.ReceivedMessageType = MessageTypes.MSGID_NO_DATA;

                interfaceComms.WaitForResponse(MessageTypes.MSGID_GET_PAN_CHAN, 1000);

                if (interfaceComms.TimeoutState) return null;

                if (interfaceComms.ReceivedData.Length == 11)
                {
                    if ((interfaceComms.ReceivedData[0] == 0x13) && (interfaceComms.ReceivedData[1] == 0x84))
                    {
                        // Read PanID
                        byte[] shortDataType1 = new byte[1];
                        byte[] shortDataType2 = new byte[2];
                        string[] returnData = new string[2];

                        shortDataType2[0] = interfaceComms.ReceivedData[4];
                        shortDataType2[1] = interfaceComms.ReceivedData[5];
                        // BitConverter.ToString on two bytes yields a hyphenated pair, so 0x12 and
                        // 0xAB give "12-AB". GetWirelessPanChanDetails builds the unhyphenated
                        // "12AB" instead.
                        returnData[0] = BitConverter.ToString(shortDataType2, 0);

                        // Read ChanID
                        shortDataType1[0] = interfaceComms.ReceivedData[6];
                        // A single channel byte such as 0x0F becomes "0F".
                        returnData[1] = BitConverter.ToString(shortDataType1, 0);

                        return returnData;
                    }
                    else
                    {
                        return null;
                    }
                }
                else
                {
                    return null;
                }
            }
            catch (Exception e)
            {
                Trace.WriteLine(string.Format("GetWirelessPanChanDetails():Exception Occurred = {0}", e.Message));
                return null;
            }
            finally
            {
                allocationManager.ReleaseComPort(this);
            }
        }


        /// <summary>
        /// panID needs at least four hex digits and chanID must parse as one hex byte. Shorter
        /// strings or invalid digits throw from Substring or Convert.ToByte before any port is
        /// requested.
        /// </summary>
        public IWirelessDetails SetWirelessPanChanID(string panID, string chanID)
        {

            byte[] txData = new byte[8];     //Set Wireless PAN Chan comms Request

            txData[0] = 1 + (byte)'0';    //Request ID
            txData[1] = (byte)'H';    //Comms Server ID

            txData[2] = 0;  //Primary command number
            txData[3] = 3;  //Secondary command number

            // The checksum grows as each data byte is filled. The header bytes 49 ('1'), 72 ('H'),
            // 0 and 3 sum to 124. For panID "12AB" and chanID "0F" it becomes 124+18=142, then
            // +171=313, which wraps to 57, then +15=72.
            txData[7] = (byte)(txData[0] + txData[1] + txData[2] + txData[3]);

            txData[4] = (byte)Convert.ToByte(panID.Substring(0, 2), 16);
            txData[7] = (byte)(txData[7] + txData[4]);

            txData[5] = (byte)Convert.ToByte(panID.Substring(2, 2), 16);
            txData[7] = (byte)(txData[7] + txData[5]);

            txData[6] = (byte)Convert.ToByte(chanID, 16);
            txData[7] = (byte)(txData[7] + txData[6]);

            Trace.WriteLine("Set WirelessPanChanID");

            var wirelessDetails = new WirelessDetails();
            string[] returnData;
            returnData = PanChanComms(txData);
            // Returns null if the card gave no valid reply. Otherwise the details carry only the
            // PAN and channel, in the hyphenated form produced by PanChanComms.
            if (returnData == null) return null;
            wirelessDetails.WirelessPanID = returnData[0];
            wirelessDetails.WirelessChanID = returnData[1];

            return wirelessDetails;
        }

        /// <summary>
        /// Requests the revision string over the port already leased by the caller. The frame is 50
        /// ('2'), 73 ('I'), 0, 1, 0, so its checksum is 124. Every failure yields WPResources.ERROR
        /// rather than null or an exception.
        /// </summary>
        private string GetWirelessRev8051()
        {
            byte[] txData = new byte[6];    //Get Wireless Rev comms request

            txData[0] = 2 + (byte)'0';    //Request ID
            txData[1] = (byte)'I';    //Comms Server ID

            txData[2] = 0;  //Primary command number
            txData[3] = 1;  //Secondary command number
            txData[4] = 0;  //Additional command Data
            txData[5] = (byte)(txData[0] + txData[1] + txData[2] + txData[3] + txData[4]);

            string returnData;
            try
            {
                //Send CommsReq WIRELESS_REV
                interfaceComms.SendMessage(MessageTypes.MSGID_WIRELESS_REV, txData.Length, txData);

                //Wait until the Comms Response Message has been received from 8051 Card
                interfaceComms.ReceivedMessageType = MessageTypes.MSGID_NO_DATA;

                interfaceComms.WaitForResponse(MessageTypes.MSGID_WIRELESS_REV, 1000);

                if (interfaceComms.TimeoutState == false)
                {
                    byte[] commsRx = interfaceComms.ReceivedData;
                    if (commsRx == null)
                    {
                        returnData = WPResources.ERROR;
                    }
                    else if (commsRx.Length == 11)
                    {
                        if ((commsRx[0] == 35) && (commsRx[1] == 148))
                        {

                            var characters = new char[5];
                            // The revision is the five bytes at indices 5 to 9, each cast directly
                            // to a char, so an 11-byte reply gives a five-character string.
                            for (int i = 0; i < 5; i++)
                            {
                                characters[i] = (char)commsRx[i + 5];
                            }
                            returnData = new string(characters);
                        }
                        else
                        {
                            returnData = WPResources.ERROR;
                        }
                    }
                    else
                    {
                        returnData = WPResources.ERROR;
                    }
                }
                else
                {
                    returnData = WPResources.ERROR;
                }
            }
            catch (Exception e)
            {
                Trace.WriteLine(string.Format("COMMS GetWirelessRev8051():Exception Occurred = {0}", e.Message));
                returnData = WPResources.ERROR;
            }

            return returnData;
        }

        /// <summary>
        /// Sends the same request as GetWirelessRev8051 but with 1 in the additional-data byte,
        /// which makes the checksum 125. It waits on the same message type with a timeout argument
        /// ten times larger.
        /// </summary>
        private string GetWirelessChecksum8051()
        {
            byte[] txData = new byte[6];    //Get Wireless Checksum comms Request

            txData[0] = 2 + (byte)'0';    //Request ID
            txData[1] = (byte)'I';    //Comms Server ID

            txData[2] = 0;  //Primary command number
            txData[3] = 1;  //Secondary command number
            txData[4] = 1;  //Additional command Data
            txData[5] = (byte)(txData[0] + txData[1] + txData[2] + txData[3] + txData[4]);

            string returnData;
            try
            {
                //Send CommsReq WIRELESS_REV
                interfaceComms.SendMessage(MessageTypes.MSGID_WIRELESS_REV, txData.Length, txData);

                //Wait until the Comms Response Message has been received from 8051 Card
                interfaceComms.ReceivedMessageType = MessageTypes.MSGID_NO_DATA;

                interfaceComms.WaitForResponse(MessageTypes.MSGID_WIRELESS_REV, 10000);

                if (interfaceComms.TimeoutState == false)
                {
                    byte[] commsRx = interfaceComms.ReceivedData;
                    if (commsRx == null)
                    {
                        returnData = WPResources.ERROR;
                    }
                    else if (commsRx.Length == 8)
                    {
                        // Byte 4 must echo the value 1 sent in txData[4].
                        if ((commsRx[0] == 35 && commsRx[1] == 148) && (commsRx[4] == 1))
                        {

                            // Bytes 5 and 6 become a hyphenated hex pair, so 0x3C and 0x9A give
                            // "3C-9A".
                            returnData = BitConverter.ToString(commsRx, 5, 2);
                        }
                        else
                        {
                            returnData = WPResources.ERROR;
                        }
                    }
                    else
                    {
                        returnData = WPResources.ERROR;
                    }
                }
                else
                {
                    returnData = WPResources.ERROR;
                }
            }
            catch (Exception e)
            {
                Trace.WriteLine(string.Format("COMMS GetWirelessChecksum8051():Exception Occurred = {0}", e.Message));
                returnData = WPResources.ERROR;
            }
            return returnData;
        }

        /// <summary>
        /// Reads the PAN and channel over the port already leased by the caller, with data bytes 4
        /// to 6 left at 0, so the checksum is 49+72+0+3 = 124. It returns null on a timeout, a
        /// wrong length or header, or an exception.
        /// </summary>
        private WirelessDetails GetWirelessPanChanDetails()
        {
            WirelessDetails wirelessDetails = new WirelessDetails();
            //Messages are converted into a byte and sent via communications device using Comms Helper Assembly
            byte[] txData = new byte[8];     //Get Wireless PAN Chan comms Request

            txData[0] = 1 + (byte)'0';    //Request ID
            txData[1] = (byte)'H';    //Comms Server ID

            txData[2] = 0;  //Primary command number
            txData[3] = 3;  //Secondary command number
            txData[4] = 0;
            txData[5] = 0;
            txData[6] = 0;
            txData[7] = (byte)(txData[0] + txData[1] + txData[2] + txData[3] + txData[4] + txData[5] + txData[6]);

            try
            {
                //Send CommsReq
                interfaceComms.SendMessage(MessageTypes.MSGID_GET_PAN_CHAN, txData.Length, txData);

                //Wait until the Comms Response Message has been received from 8051 Card
                interfaceComms.ReceivedMessageType = MessageTypes.MSGID_NO_DATA;

                interfaceComms.WaitForResponse(MessageTypes.MSGID_GET_PAN_CHAN, 1000);

                if (interfaceComms.TimeoutState == false)
                {

                    if (interfaceComms.ReceivedData.Length == 11)
                    {
                        if ((interfaceComms.ReceivedData[0] == 0x13) && (interfaceComms.ReceivedData[1] == 0x84))
                        {
                            byte[] shortDataType1 = new byte[1];
                            byte[] shortDataType2 = new byte[2];

                            // Read ChanID
                            shortDataType1[0] = interfaceComms.ReceivedData[6];
                            wirelessDetails.WirelessChanID = BitConverter.ToString(shortDataType1);

                            // Read PanID
                            shortDataType2[0] = interfaceComms.ReceivedData[4];
                            shortDataType2[1] = interfaceComms.ReceivedData[5];
                            // Each PAN byte is converted on its own and the results are
                            // concatenated, so 0x12 and 0xAB give "12AB" with no hyphen.
                            wirelessDetails.WirelessPanID = String.Format("{0}{1}", BitConverter.ToString(new[] { shortDataType2[0] }), BitConverter.ToString(new[] { shortDataType2[1] }));

                            return wirelessDetails;

                        }
                    }
                }

            }
            catch (Exception e)
            {
                Trace.WriteLine(string.Format("GetWirelessPanChanDetails():Exception Occurred = {0}", e.Message));
            }

            return null;

        }

        /// <summary>
        /// Nothing is released here; the port is handed back by the methods that lease it.
        /// </summary>
        public void Dispose()
        {
        }
    }

}
