/*
 * Reads identification and configuration data from a DSRC unit over CAN, using UDS
 * read-by-identifier requests plus one raw J1939 request. Each public read takes a COM port from
 * the AllocationManager singleton into the shared interfaceComms field and sets up UDSOnCAN for
 * the given address and bit rate. Its finally block then closes the diagnostic session and
 * releases the port, so two reads running at once on one instance would overwrite each other's
 * port. ReadDSRCData probes the unit by reading its serial number, switches to the other bit rate
 * if that fails, and then calls ReadDSRCParameters for the full record. SyleliaExceptions pass
 * through unchanged, and any other exception is wrapped as GENERAL_ERROR.
 */
namespace Fenmerex.WP.Applications.DSRCConfigStation.Libraries.DA.DataProviders
{
    #region Using Directives

    using Fenmerex.WP.Applications.DSRCConfigStation.Libraries.DA.DataModels;
    using Fenmerex.WP.Applications.DSRCConfigStation.Libraries.DA.Interfaces.DataProviders;
    using Fenmerex.WP.Common.Services.Contracts.ResourceDisposal;
    using Fenmerex.WP.Common.Services.Libraries.Canbus;
    using Fenmerex.WP.Common.Services.Libraries.ComAllocationManager;
    using Fenmerex.WP.Common.Services.Libraries.IFBoardComms;
    using Fenmerex.WP.Common.Services.Libraries.ResourceDisposal;
    using Fenmerex.WP.Common.Services.Libraries.UDSOnCAN;
    using Fenmerex.WP.Common.XCut.SyleliaExceptions;
    using System;
    using System.Linq;
    using System.Text;
    using static Fenmerex.WP.Common.Services.Libraries.Canbus.CANBusSetup;
    using static Fenmerex.WP.Common.Services.Libraries.ComAllocationManager.AllocationManager;
    using static Fenmerex.WP.Common.Services.Libraries.UDSOnCAN.IUDSOnCAN;
    #endregion Using Directives

    /// <summary>
    /// DSRCDataProvider class.
    /// </summary>
    /// <seealso cref="CommsDisposableObject" />
    /// <seealso cref="IDSRCDataProvider" />
    public class DSRCDataProvider : CommsDisposableObject, IDSRCDataProvider
    {
        #region Private Fields

        /// <summary>
        /// Set only while a public read holds the port, and reset to null in that read's finally
        /// block; SendRawCAN reads it and throws GENERAL_ERROR when it is null.
        /// </summary>
        private IInterfaceComms interfaceComms = null;

        /// <summary>
        /// The AllocationManager singleton is captured once in the constructor; the finally blocks
        /// reach the same instance through AllocationManager.Instance.
        /// </summary>
        private readonly AllocationManager allocMan;

        #endregion Private Fields

        #region Public Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="DSRCDataProvider"/> class.
        /// </summary>
        public DSRCDataProvider()
        {
            allocMan = AllocationManager.Instance;
        }

        #endregion Public Constructors

        #region IDSRCDataProvider

        /// <summary>
        /// Reads the dsrc serial number.
        /// </summary>
        /// <param name="detectedAddress">The detected address.</param>
        /// <param name="detectedBaud">The detected baud.</param>
        /// <returns></returns>
        /// <exception cref="SyleliaException">
        /// Error occurred when reading DSRC identification data
        /// </exception>
        public string ReadDSRCSerialNumber(byte detectedAddress, BaudRateTypes detectedBaud)
        {
            UDSOnCAN uds = null;
            interfaceComms = null;
            string dsrcSerialNumber = string.Empty;

            try
            {
                // The port is requested on every call, and finally releases it even when this
                // request throws.
                interfaceComms = allocMan.RequestComPort(this);
                uds = new UDSOnCAN(interfaceComms, true);
                uds.DestinationAddress = detectedAddress;
                // Only EXTENDED selects the extended CAN rate; every other BaudRateTypes value
                // maps to STANDARD.
                uds.BaudRateType = detectedBaud == BaudRateTypes.EXTENDED ? EnumBaudRate.EXTENDED : EnumBaudRate.STANDARD;
                uds.ApplyCANSettings();

                try
                {
                    // Identifier 0xF18C is read, the first two bytes of the response data are
                    // dropped, and the rest is decoded as ASCII and left-padded with '0' to at
                    // least ten characters, so "12345" becomes "0000012345" and a longer value is
                    // kept whole.
                    dsrcSerialNumber = Encoding.ASCII.GetString(uds.ReadDataByIdentifier(0xF18C).Data[2..]).PadLeft(10, '0');
                }
                catch
                {
                    // A failed first read is retried once with the same request; if the retry also
                    // fails, its exception goes to the outer handlers.
                    dsrcSerialNumber = Encoding.ASCII.GetString(uds.ReadDataByIdentifier(0xF18C).Data[2..]).PadLeft(10, '0');
                }
            }
            catch (SyleliaException ex)
            {
                // SyleliaExceptions pass through unchanged; every other exception is wrapped as
                // GENERAL_ERROR below.
                throw;
            }
            catch (Exception ex)
            {
                throw new SyleliaException("Error occurred when reading DSRC identification data!", ex,
                        Fenmerex.WP.Common.XCut.Enum.EnumErrorCode.GENERAL_ERROR);
            }
            finally
            {
                // uds is null when the port request or the UDSOnCAN constructor failed, so only a
                // session that was opened gets closed; the port is released in every case, and
                // clearing the field makes a later SendRawCAN throw instead of using a released
                // port.
                if (uds != null)
                {
                    uds.CloseDiagnosticSession();
                }
                AllocationManager.Instance.ReleaseComPort(this);
                interfaceComms = null;
            }

            return dsrcSerialNumber;
        }
        #endregion IDSRCDataProvider

        #region Private Methods

        /// <summary>
        /// Sends one raw CAN frame of up to eight bytes on the port held by the current read and
        /// returns the interface's received data. It must run inside ReadDSRCParameters, between
        /// the port request and its release; otherwise interfaceComms is null and GENERAL_ERROR is
        /// thrown.
        /// </summary>
        private byte[] SendRawCAN(CanbusSettingsMessage settings, uint identifier, byte[] data, bool expectBroadcast = false)
        {
            if (interfaceComms != null)
            {
                //SWAP address
                uint responseIdentifier = (identifier & 0xFFFF0000) | (identifier & 0xFF00) >> 8 | (identifier & 0xFF) << 8;
                // responseIdentifier keeps the top 16 bits and swaps the two low bytes, so
                // 0x18EA2AF9 becomes 0x18EAF92A. With expectBroadcast, only the top and bottom
                // bytes are kept and the middle is set to FF10, giving 0x18FF102A.
                responseIdentifier = expectBroadcast ? (responseIdentifier & 0xFF0000FF) | 0x00FF1000 : responseIdentifier;

                CANBusMessage message = new CANBusMessage();
                CANBusMessage.CanbusTxDataMessage canMessage = message.BuildShortCanMessage(identifier, data);

                //For correct padding, messageDataX must have value 0xFF
                canMessage.messageData0 = 0xFF;
                canMessage.messageData1 = 0xFF;
                canMessage.messageData2 = 0xFF;
                canMessage.messageData3 = 0xFF;
                canMessage.messageData4 = 0xFF;
                canMessage.messageData5 = 0xFF;
                canMessage.messageData6 = 0xFF;
                canMessage.messageData7 = 0xFF;
                try
                {
                    // Bytes are copied until data runs out, and the IndexOutOfRangeException from
                    // a shorter array is swallowed, so unused positions keep the 0xFF set above;
                    // the three-byte request from ReadDSRCParameters leaves bytes 3 to 7 at 0xFF.
                    canMessage.messageData0 = data[0];
                    canMessage.messageData1 = data[1];
                    canMessage.messageData2 = data[2];
                    canMessage.messageData3 = data[3];
                    canMessage.messageData4 = data[4];
                    canMessage.messageData5 = data[5];
                    canMessage.messageData6 = data[6];
                    canMessage.messageData7 = data[7];
                }
                catch { }
                // Apply other settings
                new CANBusSetup().ApplySettings(interfaceComms, settings, responseIdentifier);

                // sends CAN message to device
                byte[] txMessage = message.SendTxData(canMessage);
                // The frame is sent, and the request acknowledgement is then awaited with its
                // result ignored; only the SEND_CAN wait below decides between throwing and
                // returning data.
                interfaceComms.SendMessage(MessageTypes.SEND_CAN, txMessage.Length, txMessage);
                // wait for interfaceComms to send message
                _ = interfaceComms.WaitForResponse(MessageTypes.SEND_CAN_REQUEST_ACK, 500);
                if (interfaceComms.WaitForResponse(MessageTypes.SEND_CAN, 500))
                {
                    throw new SyleliaException(Fenmerex.WP.Common.XCut.Enum.EnumErrorCode.PRODUCT_GIVEN_NO_RESPONSE);
                }
                // ReceivedData is returned as the interface holds it; ReadDSRCParameters parses it
                // from index 5.
                return interfaceComms.ReceivedData;
            }

            throw new SyleliaException(Fenmerex.WP.Common.XCut.Enum.EnumErrorCode.GENERAL_ERROR);
        }

        /// <summary>
        /// Builds a text serial from eight bytes: a big-endian 32-bit number padded to ten digits,
        /// two BCD bytes as two-digit numbers, byte 6 as a decimal padded to two digits, and the
        /// two nibbles of byte 7 as hex digit characters. Bytes 00 00 30 39 10 33 05 3B give
        /// "00000123451033053B", and fewer than eight bytes throw IndexOutOfRangeException.
        /// </summary>
        private string ParseExtendedSerialNumber(byte[] data)
        {
            double integerValue = Convert.ToDouble((data[0] << 24) | (data[1] << 16) | (data[2] << 8) | data[3]);
            string serial = Convert.ToString(integerValue);
            serial = serial.PadLeft(10, '0');

            // Each BCD byte yields its two decimal digits, so 0x09 gives 9, which is padded to
            // "09".
            string month = Convert.ToString(BcdToInt(data[4]));
            month = month.PadLeft(2, '0');

            string year = Convert.ToString(BcdToInt(data[5]));
            year = year.PadLeft(2, '0');

            string mfcLocation = Convert.ToString(data[6]);
            mfcLocation = mfcLocation.PadLeft(2, '0');

            //First digit is the production week
            //Second digit is the versioning in that week
            int firstAscii = ((data[7] & 0xF0) >> 4) + 0x30;
            // Nibbles 10 to 15 land on 0x3A to 0x3F, and adding 7 moves them to 'A' to 'F', so
            // nibble 0xB gives 'B' while 0x3 gives '3'.
            if (firstAscii > 0x39)
            {
                firstAscii = firstAscii + 7;
            }
            string weekStr = Convert.ToChar(firstAscii).ToString();

            int secondAscii = (data[7] & 0x0F) + 0x30;
            if (secondAscii > 0x39)
            {
                secondAscii = secondAscii + 7;
            }
            string versioningStr = Convert.ToChar(secondAscii).ToString();

            return serial + month + year + mfcLocation + weekStr + versioningStr;
        }

        /// <summary>
        /// Reads a packed BCD byte by printing it in hexadecimal and parsing that text as decimal,
        /// so 0x12 gives "12" and then 12. A nibble above 9 produces a letter: 0x1A gives "1a",
        /// int.Parse throws FormatException, and ReadDSRCParameters wraps that as GENERAL_ERROR.
        /// </summary>
        private static int BcdToInt(int input)
        {
            string hexVal = Convert.ToString(input, 16);
            return int.Parse(hexVal);
        }
        #endregion Private Methods

        /// <summary>
        /// Reads the unit at the given address, first at the given bit rate, then at the other one; the bit rate that
        /// answered is handed back for the later writes.
        /// </summary>
        public Interfaces.DataModels.IDSRCData ReadDSRCData(ref byte detectedAddress, ref BaudRateTypes detectedBaud)
        {
            // other is the opposite rate: EXTENDED pairs with baud250000, and every other value
            // pairs with EXTENDED.
            BaudRateTypes other = detectedBaud == BaudRateTypes.EXTENDED ? BaudRateTypes.baud250000 : BaudRateTypes.EXTENDED;
            try
            {
                // The serial number is read only as a probe, and its value is dropped.
                // ReadDSRCSerialNumber turns every failure into a SyleliaException, so any failure
                // at the given rate triggers the retry at the other rate.
                ReadDSRCSerialNumber(detectedAddress, detectedBaud);
            }
            catch (SyleliaException)
            {
                ReadDSRCSerialNumber(detectedAddress, other);
                // detectedBaud changes only after the other rate answers; if that read also fails,
                // its exception leaves this method and both ref arguments keep their input values.
                detectedBaud = other;
            }

            return ReadDSRCParameters(detectedAddress, detectedBaud);
        }

        public DSRCData ReadDSRCParameters(byte detectedAddress, BaudRateTypes detectedBaud)
        {
            UDSOnCAN uds = null;
            DSRCData data = new DSRCData(
                DevicePart.DSRC
                );
            bool validSW = false;

            try
            {
                // The port stays in the shared field for the whole read, so the raw J1939 request
                // through SendRawCAN can use it before finally releases it.
                interfaceComms = allocMan.RequestComPort(this);
                uds = new UDSOnCAN(interfaceComms);
                uds.DestinationAddress = detectedAddress;
                uds.BaudRateType = detectedBaud == BaudRateTypes.EXTENDED ? EnumBaudRate.EXTENDED : EnumBaudRate.STANDARD;
                uds.ApplyCANSettings();

                validSW = false;
                try
                {
                    //Timing critical (must be first read)
                    data.SWNumber = Encoding.ASCII.GetString(uds.ReadDataByIdentifier(0xF194).Data[2..]).Trim();
                    validSW = true;
                }
                catch
                {
                    // A failed first read of 0xF194 is retried once; a second failure goes to the
                    // outer handlers.
                    data.SWNumber = Encoding.ASCII.GetString(uds.ReadDataByIdentifier(0xF194).Data[2..]).Trim();
                    validSW = true;
                }

                //UDS IDs
                data.SystemSupplier = Encoding.ASCII.GetString(uds.ReadDataByIdentifier(0xF18A).Data[2..]);
                data.HWNumber = Encoding.ASCII.GetString(uds.ReadDataByIdentifier(0xF192).Data[2..]);
                data.HWVersion = Encoding.ASCII.GetString(uds.ReadDataByIdentifier(0xF193).Data[2..]);
                data.SerialNumber = Encoding.ASCII.GetString(uds.ReadDataByIdentifier(0xF18C).Data[2..]).PadLeft(10, '0');
                // The enum value of the configured rate and the configured destination address are
                // stored as bytes.
                data.DSRCCANSelection = (byte)uds.BaudRateType;
                data.DSRCCANAddress = (byte)uds.DestinationAddress;

                // Parse it into something humans understand
                string manufacturingDateString = BitConverter.ToString(uds.ReadDataByIdentifier(0xF18B).Data[2..].Reverse().ToArray());
                // The 0xF18B bytes are reversed, written as hyphen-separated hex pairs by
                // BitConverter.ToString, and parsed with DateTime.Parse in the current culture;
                // text that does not parse throws FormatException, which is wrapped as
                // GENERAL_ERROR.
                data.ManufacturingDate = DateTime.Parse(manufacturingDateString);
                data.SWVersion = Encoding.ASCII.GetString(uds.ReadDataByIdentifier(0xF195).Data[2..]).Trim();
                data.DSRCCertID = Encoding.ASCII.GetString(uds.ReadDataByIdentifier(0xF1F8).Data[2..]);
                // The value is stored as uppercase hex with the hyphens removed, so bytes 00 FE 10
                // give "00FE10".
                data.RTMPGN = BitConverter.ToString(uds.ReadDataByIdentifier(0xF1F1).Data[2..]).Replace("-", "");

                // Parse it into something humans understand                
                data.InstallationDate = DateTime.UnixEpoch.AddSeconds(BitConverter.ToUInt32(uds.ReadDataByIdentifier(0xF19D).Data[2..]));

                data.VehicleManufacturerHWNumber = Encoding.ASCII.GetString(uds.ReadDataByIdentifier(0xF191).Data[2..]);
                data.VehicleManufacturerSparePartNumber = Encoding.ASCII.GetString(uds.ReadDataByIdentifier(0xF187).Data[2..]);

                //J1939 IDs
                byte[] txReadCommand = { 0x10, 0xFF, 0x00 };
                // The request identifier is 0x18EA0000 with the destination address in bits 8 to
                // 15 and the source address in the low byte, and expectBroadcast sets the response
                // filter as traced in SendRawCAN.
                byte[] dsrcResponse = SendRawCAN(uds.Settings, 0x18EA0000 | (uds.DestinationAddress << 8) | uds.SourceAddress, txReadCommand, true);
                // Parsing starts at index 5 and reads eight bytes, so received data shorter than
                // 13 bytes throws IndexOutOfRangeException, which is wrapped as GENERAL_ERROR.
                data.DSRCSerialNumber = ParseExtendedSerialNumber(dsrcResponse[5..]);
                return data;
            }
            catch (SyleliaException ex)
            {
                // SyleliaExceptions, including PRODUCT_GIVEN_NO_RESPONSE from SendRawCAN, are
                // rethrown unchanged.
                throw;
            }
            catch (Exception ex)
            {
                throw new SyleliaException("Error occurred when reading DSRC identification data!", ex,
                        Fenmerex.WP.Common.XCut.Enum.EnumErrorCode.GENERAL_ERROR);
            }
            finally
            {
                // This also runs after the return above, so the port is released on success as
                // well as on failure.
                if (uds != null)
                {
                    uds.CloseDiagnosticSession();
                }

                AllocationManager.Instance.ReleaseComPort(this);
                interfaceComms = null;
            }
        }
    }
}
