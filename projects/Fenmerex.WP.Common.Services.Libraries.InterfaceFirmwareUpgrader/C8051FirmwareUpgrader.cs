/*
 * Drives a C8051 microcontroller over an interface board's serial link. It parses an Intel HEX
 * firmware file into a flat image prefilled with 0xFF, then streams that image in 256-byte blocks,
 * waiting for an acknowledgement after each one, and can afterwards send a reset command. It also
 * reads or writes a wireless PAN and channel setting through a shared 8-byte request template,
 * caching the reply in PanID and ChannelID. The serial link is taken from the allocation manager
 * singleton in the constructor and handed back in Dispose, and every exchange clears
 * ReceivedMessageType before waiting and judges the outcome from ReceivedMessageType and
 * TimeoutState afterwards.
 */
using System;
using System.Text;
using System.Threading;
using System.Diagnostics;
using System.Windows.Forms;
using System.IO;
using Fenmerex.WP.Common.Services.Libraries.IFBoardComms;
using Fenmerex.WP.Common.Services.Contracts.ComPort;
using Fenmerex.WP.Common.Services.Libraries.ComAllocationManager;
using Fenmerex.WP.Common.XCut.SyleliaExceptions;
using Fenmerex.WP.Common.XCut.Enum;
using Fenmerex.WP.Common.Services.Contracts.ResourceDisposal;

namespace Fenmerex.WP.Common.Services.Libraries.InterfaceFirmwareUpgrader
{
    public class C8051FirmwareUpgrader : ICommsDisposableObject
    {

        #region Private Variables

        private IInterfaceComms C8051Comms;
        private IAllocationManager allocMan = AllocationManager.Instance;
        /// <summary>
        /// Template for the wireless configuration request, where bytes 4 and 5 hold the PAN, byte
        /// 6 the channel and byte 7 a running byte sum that starts at 0x7C. ReadPanChanID sends it
        /// as is, while SetPanChanID works on a clone so these values stay unchanged between calls.
        /// </summary>
        private byte[] REQUEST_WIRELESS_TACHO_DONGLE_PANCHAN = new byte[] { 0x31, 0x48, 0x00, 0x03, 0x00, 0x00, 0x00, 0x7C };

        /// <summary>
        /// Values reported until a successful read or set replaces them with the device's reply.
        /// </summary>
        private string _PanID = "3392";
        private byte _ChannelID = 0x16;

        #endregion

        #region Public Variables

        public string PanID
        {
            get { return _PanID; }
            private set { _PanID = value; }
        }

        public byte ChannelID
        {
            get { return _ChannelID; }
            private set { _ChannelID = value; }
        }


        public string ChanID
        {
            // Renders the channel byte as two uppercase hex digits, so 0x16 gives "16", matching
            // the form SetPanChanID expects for chanID.
            get { return BitConverter.ToString(new byte[] { ChannelID }); }
        }

        #endregion

        public C8051FirmwareUpgrader()
        {
            // The port is held from construction until Dispose, so every method here assumes
            // C8051Comms was returned by the allocation manager.
            C8051Comms = allocMan.RequestComPort(this);
        }


        /// <summary>
        /// Returns 0 on success and 1 on failure. A file or parse error returns 1 before any block
        /// is written, so the caller skips the reset and reports the upgrade as failed.
        /// </summary>
        public int C8051FirmwareUpgrade()
        {
            string firmFn = "Optimo_C8051.hex";
            int returnCode = 0;
            byte[] data = new byte[1];

            C8051ProgressForm progressBar = new C8051ProgressForm();
            progressBar.SizeGripStyle = SizeGripStyle.Hide;
            progressBar.Visible = true;
            progressBar.BringToFront();
            progressBar.Show();

            try
            {
                data[0] = 0x1;       //Start Upgrade Process
                Trace.WriteLine("C8051 Upgrade::C8051FirmwareUpgrade() - Start Process");
                // Clearing the type before each send and wait keeps a reply left from an earlier
                // exchange from being read as the answer to this one.
                C8051Comms.ReceivedMessageType = MessageTypes.Unknown;
                C8051Comms.Wait(50);
                // State value 1 asks the device to enter upgrade mode, and block writes only start
                // once it answers with AckNackResponse.
                C8051Comms.SendMessage(MessageTypes.SetC8051FirmwareUpgradeState, 1, data);
                C8051Comms.ReceivedMessageType = MessageTypes.Unknown;
                C8051Comms.WaitForResponse(MessageTypes.AckNackResponse, 13000);           //max time interface waits before starting upgrade is 2000 + 10000
                Trace.WriteLine("C8051 Upgrade::C8051FirmwareUpgrade() - Got response from C8051");

                progressBar.PerformStep();

                Trace.WriteLine(C8051Comms.ReceivedMessageType.ToString());

                // On a timeout or any other reply type no blocks are written, and the finally
                // block then decides the return code from TimeoutState and ReceivedMessageType.
                if (C8051Comms.ReceivedMessageType == MessageTypes.AckNackResponse)
                {
                    byte[] fileData = ReadFileData(firmFn);
                    Trace.WriteLine("C8051 Upgrade::C8051FirmwareUpgrade() - File parsed");
                    progressBar.PerformStep();
                    // The image buffer is always 64512 bytes, so this gives 252 blocks, and ranges
                    // the file never filled are still sent as 0xFF.
                    int length = fileData.Length / 256;
                    data = new byte[260];
                    for (int blockCount = 0; blockCount < length; blockCount++)
                    {
                        Trace.WriteLine("C8051 Upgrade::C8051FirmwareUpgrade() - Write block of data Block No. " + blockCount.ToString());
                        int blockAddress = blockCount * 256;
                        // Each 260-byte payload is a big-endian block address, the bytes 1 and 0,
                        // then 256 image bytes; block 3, for example, starts at 768 = 0x0300, so
                        // data[0] = 0x03 and data[1] = 0x00.
                        data[0] = (byte)((blockAddress & 0xFF00) >> 8);
                        data[1] = (byte)(blockAddress & 0x00FF);
                        data[2] = 1;
                        data[3] = 0;

                        Array.Copy(fileData, blockAddress, data, 4, 256);

                        C8051Comms.ReceivedMessageType = MessageTypes.Unknown;
                        C8051Comms.Wait(50);
                        C8051Comms.SendMessage(MessageTypes.SetC8051FirmwareData, 260, data);
                        C8051Comms.ReceivedMessageType = MessageTypes.Unknown;
                        C8051Comms.WaitForResponse(MessageTypes.AckNackResponse, 5000);
                        // A timeout or a Nack on any block stops the loop at once, leaving the
                        // rest of the image unsent and the result at 1.
                        if (C8051Comms.TimeoutState || C8051Comms.ReceivedMessageType == MessageTypes.NackResponse)
                        {
                            returnCode = 1;
                            break;
                        }
                        progressBar.PerformStep();
                    }
                }
            }
            catch (SyleliaFirmwareException exception)
            {
                if (exception.ErrorCode == EnumErrorCode.DataReadFailure || exception.ErrorCode == EnumErrorCode.FirmwareCorruptionFile ||
                     exception.ErrorCode == EnumErrorCode.EcuResponseFailure || exception.ErrorCode == EnumErrorCode.FirmwareInUse)
                {
                    //Don't need to reset device as the firmware was not upgraded, but the upgrade failed
                    returnCode = 1;
                }
                else
                {
                    returnCode = 1;
                }
            }
            catch (Exception)
            {
                returnCode = 1;
            }
            finally
            {
                // Success needs all four conditions, so a timeout or Nack left over from the last
                // exchange turns an otherwise clean run into 1, even when no exception was thrown.
                if (C8051Comms != null && !C8051Comms.TimeoutState && C8051Comms.ReceivedMessageType != MessageTypes.NackResponse &&
                     returnCode != 1)
                {
                    returnCode = 0;
                    Trace.WriteLine("C8051 Upgrade::C8051FirmwareUpgrade() - Firmware Upgrade Successful.");
                }
                else
                {
                    returnCode = 1;
                }

                // The bar advances once after the start reply, once after parsing, once per block
                // and once here, so a full run takes 255 steps.
                progressBar.PerformStep();
                int progress = progressBar.Value();
                Trace.WriteLine("C8051 Upgrade::C8051FirmwareUpgrade() - Progress steps. " + Convert.ToString(progress));
                progressBar.Dispose();
            }

            return returnCode;
        }

        
        public bool SetPanChanID(string panID, string chanID)
        {
            bool returnCode = false;
            try
            {
                Trace.WriteLine("C8051 Upgrade::SetPanChanID() - Start Process");

                byte[] txData = (byte[])REQUEST_WIRELESS_TACHO_DONGLE_PANCHAN.Clone();
                // panID needs at least four hex digits, with the first pair going to byte 4 and
                // the second to byte 5; a shorter or non-hex string throws, is caught below and
                // gives false.
                txData[4] = Convert.ToByte(panID.Substring(0, 2), 16);
                // The checksum is a byte sum that wraps on overflow; with "3392" and "16", 0x7C +
                // 0x33 + 0x92 + 0x16 = 0x157, which keeps 0x57.
                txData[7] += txData[4];
                txData[5] = Convert.ToByte(panID.Substring(2, 2), 16);
                txData[7] += txData[5];
                txData[6] = Convert.ToByte(chanID, 16);
                txData[7] += txData[6];

                byte[] rxData = PanChanIDCommand(txData);
                
                if (rxData != null)
                {
                    // Each reply byte is formatted as two hex digits, so bytes 0x33 and 0x92 are
                    // stored as "3392", the same form that SetPanChanID parses.
                    PanID = string.Format("{0}{1}", BitConverter.ToString(new byte[] { rxData[0] }), BitConverter.ToString(new byte[] { rxData[1] }));
                    ChannelID = rxData[2];

                    Trace.WriteLine("C8051 Upgrade::SetPanChanID() - Set PanelID: " + PanID + " and ChannelID: " + ChanID);

                    returnCode = true;
                }
            }
            catch (Exception exception)
            {
                Trace.WriteLine("C8051 Upgrade::SetPanChanID() - Exception Occurred = " + exception.Message);
            }

            return returnCode;
        }


        public bool ReadPanChanID()
        {
            bool returnCode = false;
             try
            {
                Trace.WriteLine("C8051 Upgrade::ReadPanChanID() - Start Process");

                byte[] rxData = PanChanIDCommand(REQUEST_WIRELESS_TACHO_DONGLE_PANCHAN);
                
                if (rxData != null)
                {
                    PanID = string.Format("{0}{1}", BitConverter.ToString(new byte[] { rxData[0] }), BitConverter.ToString(new byte[] { rxData[1] }));
                    ChannelID = rxData[2];

                    Trace.WriteLine("C8051 Upgrade::ReadPanChanID() - Read PanelID: " + PanID + " and ChannelID: " + ChanID);

                    returnCode = true;
                }
            }
            catch (Exception exception)
            {
                Trace.WriteLine("C8051 Upgrade::ReadPanChanID() - Exception Occurred = " + exception.Message);
            }

            return returnCode;
        }


        private byte[] PanChanIDCommand(byte[] txData)
        {
            try
            {
                C8051Comms.SendMessage(MessageTypes.WirelessConfiguration, txData.Length, txData); //Read PanChan

                C8051Comms.ReceivedMessageType = MessageTypes.Unknown;
                C8051Comms.WaitForResponse(MessageTypes.WirelessConfiguration, 1000);

                if (!C8051Comms.TimeoutState)
                {
                    // Only an 11-byte reply starting with 0x13, 0x84 is accepted, and its bytes 4
                    // to 6 carry PAN high, PAN low and channel; any other length or header falls
                    // through to null, with no trace message.
                    if (C8051Comms.ReceivedData.Length == 11)
                    {
                        if (C8051Comms.ReceivedData[0] == 0x13 && C8051Comms.ReceivedData[1] == 0x84)
                        {
                            byte[] readData = new byte[3];
                            readData[0] = C8051Comms.ReceivedData[4];
                            readData[1] = C8051Comms.ReceivedData[5];
                            readData[2] = C8051Comms.ReceivedData[6];
                            return readData;
                        }
                    }
                }
                else
                {
                    Trace.WriteLine(string.Format("C8051 Upgrade::PanChanIDCommand() - Timeout from firmware"));
                }
            }
            catch (Exception exception)
            {
                Trace.WriteLine(string.Format("C8051 Upgrade::PanChanIDCommand() - Exception Occurred = " + exception.Message));
            }

            // Null is the single failure signal for both callers, covering a timeout, an
            // unexpected reply and any exception.
            return null;
        }

        //Resets C8051 MCU
        public int C8051Reset()
        {
            int returnCode = 0;
            byte[] data = new byte[1];
            try
            {
                // State value 2 is the reset request, sent through the same message type as the
                // upgrade start, and the device gets up to 15 seconds to acknowledge it.
                data[0] = 0x2;      //Reset C8051
                Trace.WriteLine("C8051 Upgrade::C8051Reset() - End Successful Process - Reset C8051");
                C8051Comms.ReceivedMessageType = MessageTypes.Unknown;
                C8051Comms.Wait(50);
                C8051Comms.SendMessage(MessageTypes.SetC8051FirmwareUpgradeState, 1, data);
                C8051Comms.ReceivedMessageType = MessageTypes.Unknown;
                C8051Comms.WaitForResponse(MessageTypes.AckNackResponse, 15000);
            }
            catch (SyleliaFirmwareException e)
            {
                // These codes leave returnCode at 0, but the finally block can still return 1 if
                // the wait timed out or ended in a Nack.
                if (e.ErrorCode == EnumErrorCode.DataReadFailure || e.ErrorCode == EnumErrorCode.FirmwareCorruptionFile ||
                    e.ErrorCode == EnumErrorCode.EcuResponseFailure || e.ErrorCode == EnumErrorCode.FirmwareInUse)
                {
                    //Don't need to reset device as the firmware was not upgraded
                }
                else
                {
                    returnCode = 1;
                }
            }
            catch (Exception)
            {
                returnCode = 1;
            }
            finally
            {
                if (C8051Comms != null && !C8051Comms.TimeoutState && C8051Comms.ReceivedMessageType != MessageTypes.NackResponse &&
                    returnCode != 1)
                {
                    returnCode = 0;
                    Trace.WriteLine("C8051 Upgrade::C8051Reset() - C8051 Device Reset.");
                }
                else
                {
                    returnCode = 1;
                }
            }

            return returnCode;
        }

        private static byte[] ReadFileData(string fileName)
        {
            // Filling the 64512-byte image with 0xFF first means any address no data record covers
            // is sent to the device as 0xFF.
            byte[] fileData = new byte[64512];
            for (int i = 0; i < 64512; i++)
            {
                fileData[i] = 0xFF;
            }

            try
            {
                // Read in the file as binary
                var hexFile = File.Open(fileName, FileMode.Open, FileAccess.Read);
                // Code page 28591 maps each character to one byte, so the ASCII record text turns
                // into bytes position for position.
                var reader = new StreamReader(hexFile, Encoding.GetEncoding(28591));  // Latin1 == 28591

                byte[] readData;
                byte dataLength;
                UInt16 address;
                byte recordType;
                byte checkSum;

                Boolean fEOF = false;
                do
                {
                    // Read the next line
                    readData = Encoding.GetEncoding(28591).GetBytes(reader.ReadLine());
                    // Every line has to begin with ':', and a blank line fails on the index and is
                    // rewrapped by the catch below.
                    if (readData[0] == ':')
                    {
                        dataLength = GetFileData(readData, 1);

                        // Characters 1–2 hold the data length, 3–6 the load address and 7–8 the
                        // record type; for ":10010000…" the length is 16 and the address is 0x0100
                        // = 256.
                        address = Convert.ToUInt16(GetFileData(readData, 3) << 8);
                        address += GetFileData(readData, 5);

                        recordType = GetFileData(readData, 7);
                        if (recordType == 0x00)
                        {
                            byte[] lineData = new byte[dataLength];

                            for (byte dataCount = 0; dataCount < dataLength; dataCount++)
                            {
                                lineData[dataCount] = GetFileData(readData, (byte)((dataCount * 2) + (byte)9));
                            }

                            // A record whose address plus length runs past 64512 makes the copy
                            // throw, and the catch below rewraps that as well.
                            Array.Copy(lineData, 0, fileData, address, dataLength);
                        }
                        else if (recordType == 0x01 && dataLength == 0)
                        {
                            // Checks ID. If valid, ID will be 0xFF else its a different device and data is invalid
                            if (GetFileData(readData, 9) != 255)
                            {
                                throw new SyleliaException("C8051 reported wrong device ID", EnumErrorCode.EcuResponseFailure, new SyleliaAppExtendedExceptionInfo { SupportingData = "ID = " + GetFileData(readData, 9) });
                            }
                        }
                        else
                        {
                            reader.DiscardBufferedData();
                            throw new SyleliaException("Invalid record format byte", EnumErrorCode.EcuResponseFailure, new SyleliaAppExtendedExceptionInfo { SupportingData = "recordType = " + recordType });
                        }
                        checkSum = GetFileData(readData, (byte)((dataLength * 2) + (byte)9));
                    }
                    else
                    {
                        throw new SyleliaFirmwareException("First byte in file incorrect", EnumErrorCode.FirmwareInUse, new SyleliaAppExtendedExceptionInfo { SupportingData = "Byte = " + readData[0] });
                    }
                    // Reading goes on until the stream ends rather than stopping at the end
                    // record, so any lines after it are still parsed and checked.
                    fEOF = reader.EndOfStream;
                } while (fEOF.Equals(false));
                

                reader.Close();
                hexFile.Close();
            }
            catch (Exception exception)
            {
                // Every failure, including the SyleliaException thrown above, is rewrapped with
                // FirmwareInUse. The caller therefore treats it as "not upgraded" and returns 1.
                throw new SyleliaFirmwareException("An unknown error occurred during C8051 update", exception, EnumErrorCode.FirmwareInUse, new SyleliaAppExtendedExceptionInfo { SupportingData = "See inner exception for more detail" });
            }

            return fileData;
        }


        /// <summary>
        /// Decodes the two ASCII hex characters at count and count + 1 into one byte, where digits
        /// below 0x40 lose 0x30 and letters lose 0x37; "3F" gives 0x30 + 15 = 0x3F. Only uppercase
        /// letters map correctly, and a lowercase first character overflows Convert.ToByte and
        /// throws. The offset is a byte, so it reaches only the first 256 characters of a line.
        /// </summary>
        private static byte GetFileData(byte[] readData, byte count)
        {
            byte hex = 0;
            byte Data;
            Data = Convert.ToByte(readData[count]);
            if (Data < 0x40)
            {
                hex = Convert.ToByte((Data - 0x30) << 4);
            }
            else
            {
                hex = Convert.ToByte((Data - 0x37) << 4);
            }

            Data = Convert.ToByte(readData[count + 1]);
            if (Data < 0x40)
            {
                hex += Convert.ToByte(Data - 0x30);
            }
            else
            {
                hex += Convert.ToByte(Data - 0x37);
            }

            return hex;
        }


        public void Dispose()
        {
            // The port goes back only while it is still held and no release is already pending, so
            // calling Dispose again does nothing more.
            if (!allocMan.PortInstanceAvailable && !allocMan.PortReleaseRequested)
            {
                allocMan.ReleaseComPort(this);
            }
        }
    }
}
