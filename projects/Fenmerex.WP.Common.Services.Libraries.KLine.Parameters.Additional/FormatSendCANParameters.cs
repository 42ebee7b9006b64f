/*
 * Builds K-Line write requests for CAN-related tachograph parameters and judges each reply. Every
 * public method picks a send route from the tacho type string: an analogue RDI write that also
 * takes the tacho string for 2400/2200 (and, for some parameters, 1324/1391), a KWP2000 digital
 * write for the other listed types, or an exception for any unlisted type. The value is packed
 * into a byte array and sent through the one IKLineMessageRoutines instance, and the reply is
 * stored in the shared theResponse field. A call succeeds when the reply's status is set and the
 * service identifier is echoed at index 4 (index 3 for 1324/1391 in two methods). Most methods
 * then pass the reply to CheckForException before returning the boolean.
 */
using System;
using System.Diagnostics;
using System.Text;
using Fenmerex.WP.Common.Services.Contracts.KLine;
using Fenmerex.WP.Common.Services.Libraries.IFBoardComms;
using Fenmerex.WP.Common.Services.Libraries.KLine.Messaging;
using Fenmerex.WP.Common.Services.Libraries.KLine.Parameters.Additional.CompoundParameters;
using Fenmerex.WP.Common.XCut.Enum;
using Fenmerex.WP.Common.XCut.SyleliaExceptions;

namespace Fenmerex.WP.Common.Services.Libraries.KLine.Parameters.Additional
{
    /// <summary>
    /// Apart from theResponse, no state carries between the Format methods, so they can be called
    /// in any order; each call replaces the stored reply.
    /// </summary>
    public class FormatSendCANParameters
    {
        /// <summary>
        /// Index of the first VIN byte in an analogue read reply; FormatCANType copies 17 bytes
        /// starting here, receivedData[6] through receivedData[22].
        /// </summary>
        private const byte ANALOGUE_FIRST_DATA_BYTE = 6;
        private const byte ANALOGUE_FIRST_DATA_BYTE_LONG_RDI = 7;
        private const byte DIGITAL_FIRST_DATA_BYTE = 7;
        /// <summary>
        /// Index where 1324 and 1391 echo the service identifier in FormatCANType and
        /// FormatPulsesPerRevOutputShaft, one position earlier than usual.
        /// </summary>
        private const byte SHORT_RESPONSE_SID_POSITION = 3;
        /// <summary>
        /// Index compared with serviceIdentifier in every other reply check in this class.
        /// </summary>
        private const byte LONG_RESPONSE_SID_POSITION = 4;

        /// <summary>
        /// Created together with this object and used for all reads, writes and exception checks,
        /// so each Format method sends through the same routines.
        /// </summary>
        private readonly IKLineMessageRoutines _klineRoutine = new KLineMessageRoutines();

        /// <summary>
        /// Shared by all methods: each send overwrites it, so after a call it holds that call's
        /// reply, and a catch block in a later call still sees this older value until its own write
        /// returns.
        /// </summary>
        private KlineHeader.responseMesssage theResponse = new KlineHeader.responseMesssage();

        /// <summary>
        /// Writes a one-byte CAN enable setting: 2400 and 2200 use the analogue RDI write, SE5000
        /// and SE5000_Connekt use the KWP2000 digital write, and any other string throws before
        /// anything is sent.
        /// </summary>
        public bool FormatCANEnable(IInterfaceComms boardComms, string tacho, byte value, byte serviceIdentifier)
        {
            var ret = false;

            // The single byte goes in an array because both WriteData overloads used here take a
            // byte array of data.
            var data = new[] {value};

            //2400 and 2200 tachos use the analogue rdi format
            if ((tacho == "2400") || (tacho == "2200"))
            {
                // The analogue overload also takes the tacho string and a final true flag; the
                // digital overload below takes neither.
                theResponse = _klineRoutine.WriteData(boardComms, tacho, KlineMessage.KlineRDITypes.CANEnable, data, true);
            }
            else if ((tacho == "SE5000") || (tacho == "SE5000_Connekt"))
            {
                // It's digital.
                theResponse = _klineRoutine.WriteData(boardComms, KlineMessage.KlineDigitalRDITypes.kwp2000_CANEnable, data);
            }
            else
            {
                // Thrown before any write, so nothing is sent and theResponse keeps its earlier
                // value; SupportingData carries the rejected string, for example "TachoType =
                // 1381".
                throw new SyleliaCommunicationException("Tacho type incorrect", EnumErrorCode.eClientSideError, new SyleliaAppExtendedExceptionInfo { SupportingData = "TachoType = " + tacho });
            }

            // Success needs both a set status and the caller's serviceIdentifier at
            // LONG_RESPONSE_SID_POSITION; a set status with any other byte there still returns
            // false.
            if (theResponse.status)
            {
                if (theResponse.receivedData[LONG_RESPONSE_SID_POSITION] == serviceIdentifier)
                    ret = true;
            }

            // Called on every reply, whether or not status was set, after ret is decided; any
            // exception raised here replaces the boolean return.
            _klineRoutine.CheckForException(theResponse);

            return ret;
        }

        /// <summary>
        /// Only SE5000 and SE5000_Connekt accept this setting; it goes out as a one-byte KWP2000
        /// digital write and is checked the same way as FormatCANEnable.
        /// </summary>
        public bool FormatCANTermination(IInterfaceComms boardComms, string tacho, byte value, byte serviceIdentifier)
        {
            var ret = false;

            var data = new[] { value };
            
            if ((tacho == "SE5000") || (tacho == "SE5000_Connekt"))
                    {
                // It's digital.
                theResponse = _klineRoutine.WriteData(boardComms, KlineMessage.KlineDigitalRDITypes.kwp2000_CANTermination, data);
            }
            else
            {
                throw new SyleliaCommunicationException("Tacho type incorrect", EnumErrorCode.eClientSideError,
                                                    new SyleliaAppExtendedExceptionInfo { SupportingData = "TachoType = " + tacho });
            }

            if (theResponse.status)
            {
                if (theResponse.receivedData[LONG_RESPONSE_SID_POSITION] == serviceIdentifier)
                    ret = true;
            }

            _klineRoutine.CheckForException(theResponse);

            return ret;
        }

        /// <summary>
        /// One-byte digital write for SE5000 and SE5000_Connekt only; every other tacho string
        /// throws before sending.
        /// </summary>
        public bool FormatCANTripReset(IInterfaceComms boardComms, string tacho, byte value, byte serviceIdentifier)
        {
            var ret = false;

            var data = new[] { value };

            if ((tacho == "SE5000") || (tacho == "SE5000_Connekt"))
                    {
                // It's digital.
                theResponse = _klineRoutine.WriteData(boardComms, KlineMessage.KlineDigitalRDITypes.kwp2000_CANTripReset, data);
            }
            else
            {
                throw new SyleliaCommunicationException("Tacho type incorrect", EnumErrorCode.eClientSideError,
                                                    new SyleliaAppExtendedExceptionInfo { SupportingData = "TachoType = " + tacho });
            }

            if (theResponse.status)
            {
                if (theResponse.receivedData[LONG_RESPONSE_SID_POSITION] == serviceIdentifier)
                    ret = true;
            }

            _klineRoutine.CheckForException(theResponse);

            return ret;
        }

        /// <summary>
        /// Sets the CAN type by three routes: a one-byte analogue write for 2400/2200, a
        /// read-modify-write of the vehicle identification number for 1324/1391, and a one-byte
        /// digital write for the SE5000 family, Smartach, Efkon, Intellic_1C, 1381 and 1381_1C.
        /// </summary>
        public bool FormatCANType(IInterfaceComms boardComms, string tacho, byte value, byte serviceIdentifier)
        {
            var ret = false;

            //2400/2200 tacho use the analogue rdi format
            if ((tacho == "2400") || (tacho == "2200"))
            {
                var data = new[] { value };
                theResponse = _klineRoutine.WriteData(boardComms, tacho, KlineMessage.KlineRDITypes.CANType, data, true);
            }
            else if ((tacho == "1324") || (tacho == "1391"))
            {
                /* The 1324 implements the following parameters:
                   1. CAN ENABLE (Offset 1, Length 1)
                   2. QUARIREX ID (Offset 4, Length 1)
                   3. MANUFACTURER ID (Offset 5, Length 3)
                   4. NUMBER OF TACHOGRAPH APPLICATIONS (Offset 8, Length 1)
                   5. VEHICLE IDENTIFICATION NUMBER (Offset 9, Length 17) This is implemented below.

                     The 1391 implements the following parameters:
                   1. NOT USED
                   2. QUARIREX ID (Offset 3, Length 1)
                   3. MANUFACTURER ID (Offset 4, Length 3)
                   4. NUMBER OF TACHOGRAPH APPLICATIONS (Offset 7, Length 1)
                   5. VEHICLE IDENTIFICATION NUMBER (Offset 8, Length 17) This is implemented below.

                */
                // Read the VDS ID.
                theResponse = _klineRoutine.ReadData(boardComms, tacho, KlineMessage.KlineRDITypes.VehicleIdentificationNumber, false);

                // If the VIN read fails, nothing is written back; theResponse keeps the failed
                // read, and the status check and CheckForException below then act on that read
                // reply.
                if (theResponse.status)
                {
                    byte i;
                    // Exactly 17 bytes, so the read reply must hold at least 23 bytes (indices 6
                    // to 22).
                    var vin = new byte[17];
                    // We have the VIN string now. Strip out readable characters.
                    for (i = 0; i < 17; i++)  // 17 is the length of a VIN.
                    {
                        vin[i] = theResponse.receivedData[ANALOGUE_FIRST_DATA_BYTE + i];
                    }

                    var hwDrive = new ASCIIEncoding();
                    // ASCIIEncoding makes one character per byte, so the string always has 17
                    // characters and Substring(0, 4) cannot run short; those four characters
                    // decide where the CAN type digit goes.
                    var vdsid = hwDrive.GetString(vin).Substring(0, 4);

                    // It's not quite that simple though because of the way our tachos report tachograph app. type, and the corresponding received data positions (see comments at top of method)
                    // Add logic to place value of '0' or '1' in the correct position.
                    if (vdsid == "1390") // 1390  == "1Z" - Generic Gen2 QUARIREX.
                    {
                        // Stores the value as an ASCII digit: value 1 gives 49, the character '1',
                        // at VIN index 11 when the prefix is "1390".
                        vin[11] = (byte)(value + '0');
                    }
                    else  // "1391A" == 13911, or 1D.
                    {
                        // Any other prefix puts the digit at VIN index 14; the other VIN bytes are
                        // written back exactly as they were read.
                        vin[14] = (byte)(value + '0');
                    }

                    // Write back the VIN string now.
                    theResponse = _klineRoutine.WriteData(boardComms, tacho, KlineMessage.KlineRDITypes.VehicleIdentificationNumber, vin, false);
                }
            }
            else if((tacho == "SE5000") || (tacho == "SE5000_Connekt") || (tacho == "Smartach") || (tacho == "Efkon") || (tacho == "Intellic_1C") || (tacho == "1381") || (tacho == "1381_1C"))
            {
                // It's digital.
                byte[] data = { value };
                theResponse = _klineRoutine.WriteData(boardComms, KlineMessage.KlineDigitalRDITypes.kwp2000_CANType, data);
            }
            else
            {
                throw new SyleliaCommunicationException("Tacho type incorrect", EnumErrorCode.eClientSideError,
                                                    new SyleliaAppExtendedExceptionInfo { SupportingData = "TachoType = " + tacho });
            }

            // For 1324/1391 the write reply has replaced the read reply by this point, so this
            // check judges the write.
            if (theResponse.status)
            {
                // 1324 and 1391 echo the identifier at SHORT_RESPONSE_SID_POSITION (3) instead of
                // 4, whichever VIN index was patched.
                if ((tacho == "1324") || (tacho == "1391"))
                {
                    // Special handling because these guys have a different response format for this command apparently - 1st parameter is missing.
                    if (theResponse.receivedData[SHORT_RESPONSE_SID_POSITION] == serviceIdentifier)
                        ret = true;
                }
                else
                {
                    if (theResponse.receivedData[LONG_RESPONSE_SID_POSITION] == serviceIdentifier)
                        ret = true;
                }
                    
            }

            _klineRoutine.CheckForException(theResponse);


            return ret;
        }
        
        /// <summary>
        /// Only 2400 and 2200 support this parameter; the value goes out as a one-byte analogue RDI
        /// write.
        /// </summary>
        public bool FormatCANDiagnostic(IInterfaceComms boardComms, string tacho, byte value, byte serviceIdentifier)
        {
            var ret = false;

            //2400/2200 tachos use the analogue rdi format
            if ((tacho == "2400") || (tacho == "2200"))
            {
                var data = new byte[] { value };
                theResponse = _klineRoutine.WriteData(boardComms, tacho, KlineMessage.KlineRDITypes.CANDiagnostic, data, true);
            }
            else
            {
                throw new SyleliaCommunicationException("Tacho type incorrect", EnumErrorCode.eClientSideError,
                                                    new SyleliaAppExtendedExceptionInfo { SupportingData = "TachoType = " + tacho });
            }

            if (theResponse.status)
            {
                if (theResponse.receivedData[LONG_RESPONSE_SID_POSITION] == serviceIdentifier)
                    ret = true;
            }

            _klineRoutine.CheckForException(theResponse);

            return ret;
        }

        /// <summary>
        /// Resets the heartbeat timeout: analogue write for 2400/2200, digital write for the SE5000
        /// family, Efkon, Intellic_1C, 1381 and 1381_1C; Smartach is not in either list and throws.
        /// </summary>
        public bool FormatResetHeartbeat(IInterfaceComms boardComms, string tacho, byte value, byte serviceIdentifier)
        {
            var ret = false;
            //2400/2200 tachos use the analogue rdi format
            if ((tacho == "2400") || (tacho == "2200"))
            {
                var data = new[] { value };
                theResponse = _klineRoutine.WriteData(boardComms, tacho, KlineMessage.KlineRDITypes.ResetHeartbeatTimeout, data, true);
            }
            else if ((tacho == "SE5000") || (tacho == "SE5000_Connekt") || (tacho == "Efkon") || (tacho == "Intellic_1C") || (tacho == "1381") || (tacho == "1381_1C"))
            {
                //It's digital
                var data = new[] { value };
                theResponse = _klineRoutine.WriteData(boardComms, KlineMessage.KlineDigitalRDITypes.kwp2000_ResetHeartbeatTimeout, data);
            }
            else
            {
                throw new SyleliaCommunicationException("Tacho type incorrect", EnumErrorCode.eClientSideError,
                                                    new SyleliaAppExtendedExceptionInfo { SupportingData = "TachoType = " + tacho });
            }

            if (theResponse.status)
            {
                if (theResponse.receivedData[LONG_RESPONSE_SID_POSITION] == serviceIdentifier)
                    ret = true;
            }

            _klineRoutine.CheckForException(theResponse);

            return ret;
        }

        /// <summary>
        /// Writes a 16-bit pulses-per-revolution value as two bytes; the byte order and the reply
        /// check both depend on the tacho, with 1324/1391 handled differently in each.
        /// </summary>
        public bool FormatPulsesPerRevOutputShaft(IInterfaceComms boardComms, string tacho, ushort value, byte serviceIdentifier)
        {
            var ret = false;

            var data = new byte[2];

            // For 1324 and 1391 the low byte comes first: value 0x1234 (4660) becomes {0x34,
            // 0x12}.
            if ((tacho == "1324") || (tacho == "1391"))
            {
                // Put the LSB in the MSB order because this particular tacho has this parameter format - little endian.
                data[1] = (byte)(((value & 0xff00) >> 8) & 0xff);
                data[0] = (byte)(value & 0xff);
            }
            else
            {
                // All other tachos get the high byte first, so 0x1234 becomes {0x12, 0x34}; the
                // split happens before the tacho check, so an unknown tacho still throws
                // afterwards.
                data[0] = (byte)(((value & 0xff00) >> 8) & 0xff);
                data[1] = (byte)(value & 0xff);
            }
            
            //2400/2200/1324/1391 tachos use the analogue rdi format
            if ((tacho == "2400") || (tacho == "2200") || (tacho == "1324") || (tacho == "1391"))
            {
                // Here 1324 and 1391 share the plain analogue write with 2400 and 2200, unlike
                // FormatCANType, where they go through the VIN.
                theResponse = _klineRoutine.WriteData(boardComms, tacho, KlineMessage.KlineRDITypes.PulsesPerRevolutionOutputShaft, data, true);
            }
            else if ((tacho == "SE5000") || (tacho == "SE5000_Connekt") || (tacho == "Smartach") || (tacho == "Efkon") || (tacho == "Intellic_1C") || (tacho == "1381") || (tacho == "1381_1C"))
            {
                //It's digital
                theResponse = _klineRoutine.WriteData(boardComms, KlineMessage.KlineDigitalRDITypes.kwp2000_PulsesPerRevolutionOutputShaft, data);
            }
            else
            {
                throw new SyleliaCommunicationException("Tacho type incorrect", EnumErrorCode.eClientSideError,
                                                    new SyleliaAppExtendedExceptionInfo { SupportingData = "TachoType = " + tacho });
            }

            if (theResponse.status)
            {
                // The same short-reply rule as in FormatCANType applies: 1324/1391 are checked at
                // index 3.
                if ((tacho == "1324") || (tacho == "1391"))
                {
                    // Special handling because these guys have a different response format for this command apparently - 1st parameter is missing.
                    if (theResponse.receivedData[SHORT_RESPONSE_SID_POSITION] == serviceIdentifier)
                        ret = true;
                }
                else
                {
                    if (theResponse.receivedData[LONG_RESPONSE_SID_POSITION] == serviceIdentifier)
                        ret = true;
                }
            }

            _klineRoutine.CheckForException(theResponse);

            return ret;
        }

        /// <summary>
        /// Sends a two-byte digital write for 1381 and 1381_1C only.
        /// </summary>
        public bool FormatCAN2OnOff(IInterfaceComms boardComms, string tacho, bool value, byte serviceIdentifier)
        {
            var ret = false;

            var data = new byte[2];

            // The flag goes in the second byte and the first byte stays zero: Convert.ToByte gives
            // 1 for true, so true is sent as {0x00, 0x01} and false as {0x00, 0x00}.
            data[1] = Convert.ToByte(value);

            // This is a digital parameter.
            if ((tacho == "1381") || (tacho == "1381_1C"))
            {
                theResponse = _klineRoutine.WriteData(boardComms, KlineMessage.KlineDigitalRDITypes.kwp2000_CAN2OnOff, data);
            }
            else
            {
                throw new SyleliaCommunicationException("Tacho type incorrect", EnumErrorCode.eClientSideError,
                                                    new SyleliaAppExtendedExceptionInfo { SupportingData = "TachoType = " + tacho });
            }

            if (theResponse.status)
            {
                if (theResponse.receivedData[LONG_RESPONSE_SID_POSITION] == serviceIdentifier)
                    ret = true;

            }

            _klineRoutine.CheckForException(theResponse);

            return ret;
        }
        
        /// <summary>
        /// Sends the QUARIREXRemoteDownloadCAN2 member of the compound value as two bytes, high
        /// byte first, for 1381 and 1381_1C only.
        /// </summary>
        public bool FormatQUARIREXRemoteDownloadCAN2Parameters(IInterfaceComms boardComms, string tacho, QUARIREXRemoteDownloadCAN2Parameters value, byte serviceIdentifier)
        {
            var ret = false;

            var data = new byte[2];

            // The mask and shift keep bits 8 to 15, so a member value of 0x0102 is sent as {0x01,
            // 0x02}.
            data[0] = (byte)(((value.QUARIREXRemoteDownloadCAN2 & 0xff00) >> 8) & 0xff);
            data[1] = (byte)(value.QUARIREXRemoteDownloadCAN2 & 0xff);

            // This is a digital parameter.
            if ((tacho == "1381") || (tacho == "1381_1C"))
            {
                theResponse = _klineRoutine.WriteData(boardComms, KlineMessage.KlineDigitalRDITypes.kwp2000_QUARIREXRemoteDownloadCAN2, data);
            }
            else
            {
                throw new SyleliaCommunicationException("Tacho type incorrect", EnumErrorCode.eClientSideError,
                                                    new SyleliaAppExtendedExceptionInfo { SupportingData = "TachoType = " + tacho });
            }

            if (theResponse.status)
            {
                if (theResponse.receivedData[LONG_RESPONSE_SID_POSITION] == serviceIdentifier)
                    ret = true;
            
            }

            _klineRoutine.CheckForException(theResponse);

            return ret;
        }

        /// <summary>
        /// Writes the ACAN type for SE5000 and SE5000_Connekt; an exception from the write is
        /// logged through WriteDebugInfo and then rethrown.
        /// </summary>
        public bool FormatACANType(IInterfaceComms boardComms, string tacho, byte value, byte serviceIdentifier)
        {
            var ret = false;

            var data = new[] { value };

            if ((tacho == "SE5000") || (tacho == "SE5000_Connekt"))
            {
                // It's digital.
                try
                {
                    theResponse = _klineRoutine.WriteData(boardComms, KlineMessage.KlineDigitalRDITypes.kwp2000_ACANType, data);
                }
                catch (Exception)
                {
                    // WriteData threw, so theResponse was not reassigned and the logged errorCode
                    // comes from the reply this object held before; the bare throw keeps the
                    // original exception and its stack trace.
                    WriteDebugInfo("FormatACANType", theResponse.errorCode);
                    throw;
                }


            }
            else
            {
                throw new SyleliaCommunicationException("Tacho type incorrect", EnumErrorCode.eClientSideError,
                                                    new SyleliaAppExtendedExceptionInfo { SupportingData = "TachoType = " + tacho });
            }

            if (theResponse.status)
            {
                if (theResponse.receivedData[LONG_RESPONSE_SID_POSITION] == serviceIdentifier)
                    ret = true;
            }

            _klineRoutine.CheckForException(theResponse);

            return ret;
        }

        /// <summary>
        /// Same pattern as FormatACANType, for the ACAN diagnostics parameter, including the debug
        /// line before any exception is rethrown.
        /// </summary>
        public bool FormatACANDiagnostics(IInterfaceComms boardComms, string tacho, byte value, byte serviceIdentifier)
        {
            var ret = false;

            var data = new[] { value };

            if ((tacho == "SE5000") || (tacho == "SE5000_Connekt"))
            {
                // It's digital.
                try
                {
                    theResponse = _klineRoutine.WriteData(boardComms, KlineMessage.KlineDigitalRDITypes.kwp2000_ACANDiagnostics, data);
                }
                catch (Exception)
                {
                    WriteDebugInfo("FormatACANDiagnostics", theResponse.errorCode);
                    throw;
                }


            }
            else
            {
                throw new SyleliaCommunicationException("Tacho type incorrect", EnumErrorCode.eClientSideError,
                                                    new SyleliaAppExtendedExceptionInfo { SupportingData = "TachoType = " + tacho });
            }

            if (theResponse.status)
            {
                if (theResponse.receivedData[LONG_RESPONSE_SID_POSITION] == serviceIdentifier)
                    ret = true;
            }

            _klineRoutine.CheckForException(theResponse);

            return ret;
        }

        /// <summary>
        /// One-byte digital CCAN write for the SE5000 family, logged and rethrown on an exception
        /// in the same way as FormatACANType.
        /// </summary>
        public bool FormatCCAN(IInterfaceComms boardComms, string tacho, byte value, byte serviceIdentifier)
        {
            var ret = false;

            var data = new[] { value };

            if ((tacho == "SE5000") || (tacho == "SE5000_Connekt"))
            {
                // It's digital.
                try
                {
                    theResponse = _klineRoutine.WriteData(boardComms, KlineMessage.KlineDigitalRDITypes.kwp2000_CCAN, data);
                }
                catch (Exception)
                {
                    WriteDebugInfo("FormatCCAN", theResponse.errorCode);
                    throw;
                }


            }
            else
            {
                throw new SyleliaCommunicationException("Tacho type incorrect", EnumErrorCode.eClientSideError,
                                                    new SyleliaAppExtendedExceptionInfo { SupportingData = "TachoType = " + tacho });
            }

            if (theResponse.status)
            {
                if (theResponse.receivedData[LONG_RESPONSE_SID_POSITION] == serviceIdentifier)
                    ret = true;
            }

            _klineRoutine.CheckForException(theResponse);

            return ret;
        }

        /// <summary>
        /// Same shape as FormatCANTripReset with no try/catch, so an exception from the write
        /// reaches the caller without a debug line.
        /// </summary>
        public bool FormatCCANType(IInterfaceComms boardComms, string tacho, byte value, byte serviceIdentifier)
        {
            var ret = false;

            var data = new[] { value };

            if ((tacho == "SE5000") || (tacho == "SE5000_Connekt"))
            {
                // It's digital.
                theResponse = _klineRoutine.WriteData(boardComms, KlineMessage.KlineDigitalRDITypes.kwp2000_CCANType, data);
            }
            else
            {
                throw new SyleliaCommunicationException("Tacho type incorrect", EnumErrorCode.eClientSideError,
                                                    new SyleliaAppExtendedExceptionInfo { SupportingData = "TachoType = " + tacho });
            }

            if (theResponse.status)
            {
                if (theResponse.receivedData[LONG_RESPONSE_SID_POSITION] == serviceIdentifier)
                    ret = true;
            }

            _klineRoutine.CheckForException(theResponse);

            return ret;
        }

        /// <summary>
        /// Accepts only SE5000_Connekt; plain SE5000 throws here, unlike most SE5000 methods in
        /// this class.
        /// </summary>
        public bool FormatC2CANType(IInterfaceComms boardComms, string tacho, byte value, byte serviceIdentifier)
        {
            var ret = false;

            var data = new[] { value };

            if (tacho == "SE5000_Connekt")
            {
                theResponse = _klineRoutine.WriteData(boardComms, KlineMessage.KlineDigitalRDITypes.kwp2000_C2CANType, data);
            }
            else
            {
                throw new SyleliaCommunicationException("Tacho type incorrect", EnumErrorCode.eClientSideError,
                                                    new SyleliaAppExtendedExceptionInfo { SupportingData = "TachoType = " + tacho });
            }

            if (theResponse.status)
            {
                if (theResponse.receivedData[LONG_RESPONSE_SID_POSITION] == serviceIdentifier)
                    ret = true;
            }

            _klineRoutine.CheckForException(theResponse);

            return ret;
        }

        /// <summary>
        /// Changes one byte of a block the caller has already read and writes the whole block back,
        /// for SE5000_Connekt only.
        /// </summary>
        public bool FormatCANTCOStates(IInterfaceComms boardComms, string tacho, byte[] originalValue, ReadModifyParameterType paramType, byte value, byte serviceIdentifier)
        {
            var ret = false;

            // data is the caller's array, not a copy, so originalValue is changed in place, even
            // when the tacho check later throws.
            var data = originalValue;

            int OffsetVariable = 0;

            // TCOStatesPassword targets byte 1 and every other paramType targets byte 0; the array
            // must be long enough for the chosen index.
            if (paramType == ReadModifyParameterType.TCOStatesPassword)
                OffsetVariable = 1;

            data[OffsetVariable++] = value;

            if (tacho == "SE5000_Connekt")
            {
                // The whole block, including every byte not touched above, is sent as the
                // TCOStates message.
                theResponse = _klineRoutine.WriteData(boardComms, KlineMessage.KlineDigitalRDITypes.kwp2000_TCOStates, data);
            }
            else
            {
                throw new SyleliaCommunicationException("Tacho type incorrect", EnumErrorCode.eClientSideError,
                                                    new SyleliaAppExtendedExceptionInfo { SupportingData = "TachoType = " + tacho });
            }

            if (theResponse.status)
            {
                if (theResponse.receivedData[LONG_RESPONSE_SID_POSITION] == serviceIdentifier)
                    ret = true;
            }

            _klineRoutine.CheckForException(theResponse);

            return ret;
        }

        /// <summary>
        /// The same read-modify-write as FormatCANTCOStates: TCOEventsOutputSelection selects byte
        /// 1 and any other paramType selects byte 0, again changing the caller's array in place.
        /// </summary>
        public bool FormatCANTCOEvents(IInterfaceComms boardComms, string tacho, byte[] originalValue, ReadModifyParameterType paramType, byte value, byte serviceIdentifier)
        {
            var ret = false;

            var data = originalValue;

            int OffsetVariable = 0;

            if (paramType == ReadModifyParameterType.TCOEventsOutputSelection)
                OffsetVariable = 1;

            data[OffsetVariable++] = value;

            if (tacho == "SE5000_Connekt")
            {
                // Sends the full modified block as the TCOEvents message.
                theResponse = _klineRoutine.WriteData(boardComms, KlineMessage.KlineDigitalRDITypes.kwp2000_TCOEvents, data);
            }
            else
            {
                throw new SyleliaCommunicationException("Tacho type incorrect", EnumErrorCode.eClientSideError,
                                                    new SyleliaAppExtendedExceptionInfo { SupportingData = "TachoType = " + tacho });
            }

            if (theResponse.status)
            {
                if (theResponse.receivedData[LONG_RESPONSE_SID_POSITION] == serviceIdentifier)
                    ret = true;
            }

            _klineRoutine.CheckForException(theResponse);

            return ret;
        }

        /// <summary>
        /// Patches one byte of a block the caller has already read and writes it back; the byte
        /// index and the message type both depend on the tacho.
        /// </summary>
        public bool FormatDsrcCanSelection(IInterfaceComms boardComms, string tacho, byte[] originalValue, ReadModifyParameterType paramType, byte value, byte serviceIdentifier)
        {
            var ret = false;

            // Refers to the caller's array, so its contents change in place.
            var data = originalValue;

            int OffsetVariable = 0;

            if (tacho == "SE5000_Connekt")
            {
                // SE5000_Connekt: Can1 sets byte 1, Can2 sets byte 2, any other paramType sets
                // byte 0, and the block is sent as the eventDetectionWarningMatrix message.
                if (paramType == ReadModifyParameterType.DsrcCanSelectionCan1)
                {
                    OffsetVariable = 1;
                }
                else if (paramType == ReadModifyParameterType.DsrcCanSelectionCan2)
                {
                    OffsetVariable = 2;
                }

                data[OffsetVariable++] = value;
                theResponse = _klineRoutine.WriteData(boardComms, KlineMessage.KlineDigitalRDITypes.eventDetectionWarningMatrix, data);
            }
            else if (tacho == "1381_1C")
            {
                // 1381_1C uses a different layout: Can1 sets byte 3, Can2 sets byte 1, others set
                // byte 0, and the block is sent as DsrcCanSelection.
                if (paramType == ReadModifyParameterType.DsrcCanSelectionCan1)
                {
                    OffsetVariable = 3;
                }
                else if (paramType == ReadModifyParameterType.DsrcCanSelectionCan2)
                {
                    OffsetVariable = 1;
                }

                data[OffsetVariable++] = value;
                theResponse = _klineRoutine.WriteData(boardComms, KlineMessage.KlineDigitalRDITypes.DsrcCanSelection, data);
            }
            else if (tacho == "Intellic_1C")
            {
                // Intellic_1C has only the Can1 case, at byte 1; Can2 and any other paramType fall
                // to byte 0, and the message sent is DsrcCanSelectionCan2.
                if (paramType == ReadModifyParameterType.DsrcCanSelectionCan1)
                {
                    OffsetVariable = 1;
                }

                data[OffsetVariable++] = value;
                theResponse = _klineRoutine.WriteData(boardComms, KlineMessage.KlineDigitalRDITypes.DsrcCanSelectionCan2, data);
            }
            else
            {
                throw new SyleliaCommunicationException("Tacho type incorrect", EnumErrorCode.eClientSideError,
                                                    new SyleliaAppExtendedExceptionInfo { SupportingData = "TachoType = " + tacho });
            }

            if (theResponse.status)
            {
                if (theResponse.receivedData[LONG_RESPONSE_SID_POSITION] == serviceIdentifier)
                    ret = true;
            }

            _klineRoutine.CheckForException(theResponse);

            return ret;
        }

        /// <summary>
        /// Copies PGN bytes from value into the caller's block in place and writes the whole block
        /// back.
        /// </summary>
        public bool FormatDsrcCanPgn(IInterfaceComms boardComms, string tacho, byte[] originalValue, ReadModifyParameterType paramType, byte[] value, byte serviceIdentifier)
        {
            var ret = false;

            var data = originalValue;

            if (tacho == "SE5000_Connekt")
            {
                // SE5000_Connekt: value[0..3] go into data[2..5], so value {A, B, C, D} fills
                // bytes 2 to 5; value needs at least 4 bytes and data at least 6.
                for (byte x = 2; x < 6; x++)
                {
                    data[x] = value[x - 2];
                }
                theResponse = _klineRoutine.WriteData(boardComms, KlineMessage.KlineDigitalRDITypes.eventDetectionWarningMatrix, data);
            }
            else if (tacho == "1381_1C")
            {
                // 1381_1C: value[0] and value[1] go into data[1] and data[2]; every other byte
                // keeps its read value.
                for (byte x = 1; x < 3; x++)
                {
                    data[x] = value[x - 1];
                }
                theResponse = _klineRoutine.WriteData(boardComms, KlineMessage.KlineDigitalRDITypes.DsrcCanSelection, data);
            }
            else
            {
                throw new SyleliaCommunicationException("Tacho type incorrect", EnumErrorCode.eClientSideError,
                                                    new SyleliaAppExtendedExceptionInfo { SupportingData = "TachoType = " + tacho });
            }

            if (theResponse.status)
            {
                if (theResponse.receivedData[LONG_RESPONSE_SID_POSITION] == serviceIdentifier)
                    ret = true;
            }

            _klineRoutine.CheckForException(theResponse);
            return ret;
        }

        /// <summary>
        /// Sends a 16-bit optional CAN messages value high byte first (0x0A0B becomes {0x0A, 0x0B})
        /// for SE5000 and SE5000_Connekt.
        /// </summary>
        public bool FormatOptionalCanMessages3(IInterfaceComms boardComms, string tacho, ushort value, byte serviceIdentifier)
        {
            var ret = false;

            var data = new byte[2];

            data[0] = (byte)(((value & 0xff00) >> 8) & 0xff);
            data[1] = (byte)(value & 0xff);
            

            if ((tacho == "SE5000") || (tacho == "SE5000_Connekt"))
            {
                // It's digital.
                theResponse = _klineRoutine.WriteData(boardComms, KlineMessage.KlineDigitalRDITypes.kwp2000_OptionalCanMessages3, data);
            }
            else
            {
                throw new SyleliaCommunicationException("Tacho type incorrect", EnumErrorCode.eClientSideError,
                                                    new SyleliaAppExtendedExceptionInfo { SupportingData = "TachoType = " + tacho });
            }

            // This method returns right after the identifier check and makes no CheckForException
            // call, so a reply without status simply gives false.
            if (theResponse.status)
            {
                if (theResponse.receivedData[LONG_RESPONSE_SID_POSITION] == serviceIdentifier)
                    ret = true;
            }

            return ret;
        }

        /// <summary>
        /// Sends the same message type as FormatOptionalCanMessages3, but as a single byte and only
        /// for plain SE5000.
        /// </summary>
        public bool FormatOptionalCanMessages3Old(IInterfaceComms boardComms, string tacho, byte value, byte serviceIdentifier)
        {
            var ret = false;

            var data = new[] { value };
            
            if (tacho == "SE5000")
            {
                // It's digital.
                theResponse = _klineRoutine.WriteData(boardComms, KlineMessage.KlineDigitalRDITypes.kwp2000_OptionalCanMessages3, data);
            }
            else
            {
                throw new SyleliaCommunicationException("Tacho type incorrect", EnumErrorCode.eClientSideError,
                                                    new SyleliaAppExtendedExceptionInfo { SupportingData = "TachoType = " + tacho });
            }

            if (theResponse.status)
            {
                if (theResponse.receivedData[LONG_RESPONSE_SID_POSITION] == serviceIdentifier)
                    ret = true;
            }

            return ret;
        }

        /// <summary>
        /// One-byte digital write for SE5000 and SE5000_Connekt; like the two methods above, it
        /// returns without calling CheckForException.
        /// </summary>
        public bool FormatOptionalCanMessages4(IInterfaceComms boardComms, string tacho, byte value, byte serviceIdentifier)
        {
            var ret = false;

            var data = new[] { value };

            if ((tacho == "SE5000") || (tacho == "SE5000_Connekt"))
            {
                // It's digital.
                theResponse = _klineRoutine.WriteData(boardComms, KlineMessage.KlineDigitalRDITypes.kwp2000_OptionalCanMessages4, data);
            }
            else
            {
                throw new SyleliaCommunicationException("Tacho type incorrect", EnumErrorCode.eClientSideError,
                                                    new SyleliaAppExtendedExceptionInfo { SupportingData = "TachoType = " + tacho });
            }

            if (theResponse.status)
            {
                if (theResponse.receivedData[LONG_RESPONSE_SID_POSITION] == serviceIdentifier)
                    ret = true;
            }

            return ret;
        }

        /// <summary>
        /// CCAN diagnostics write for the SE5000 family, with the same log-then-rethrow handling as
        /// FormatACANType.
        /// </summary>
        public bool FormatCCANDiagnostics(IInterfaceComms boardComms, string tacho, byte value, byte serviceIdentifier)
        {
            var ret = false;

            var data = new[] { value };

            if ((tacho == "SE5000") || (tacho == "SE5000_Connekt"))
            {
                // It's digital.
                try
                {
                    theResponse = _klineRoutine.WriteData(boardComms, KlineMessage.KlineDigitalRDITypes.kwp2000_CCANDiagnostics, data);
                }
                catch (Exception)
                {
                    WriteDebugInfo("FormatCCANDiagnostics", theResponse.errorCode);
                    throw;
                }


            }
            else
            {
                throw new SyleliaCommunicationException("Tacho type incorrect", EnumErrorCode.eClientSideError,
                                                    new SyleliaAppExtendedExceptionInfo { SupportingData = "TachoType = " + tacho });
            }

            if (theResponse.status)
            {
                if (theResponse.receivedData[LONG_RESPONSE_SID_POSITION] == serviceIdentifier)
                    ret = true;
            }

            _klineRoutine.CheckForException(theResponse);

            return ret;
        }

        /// <summary>
        /// One-byte CAN1 baud-rate setting, accepted only by 1381 and 1381_1C; the byte is sent
        /// exactly as given.
        /// </summary>
        public bool FormatCAN1BaudRate(IInterfaceComms boardComms, string tacho, byte value, byte serviceIdentifier)
        {
            var ret = false;

            var data = new[] { value };

            if ((tacho == "1381") || (tacho == "1381_1C"))
            {
                theResponse = _klineRoutine.WriteData(boardComms, KlineMessage.KlineDigitalRDITypes.kwp2000_CAN1BaudRate, data);
            }
            else
            {
                throw new SyleliaCommunicationException("Tacho type incorrect", EnumErrorCode.eClientSideError,
                                                    new SyleliaAppExtendedExceptionInfo { SupportingData = "TachoType = " + tacho });
            }

            if (theResponse.status)
            {
                if (theResponse.receivedData[LONG_RESPONSE_SID_POSITION] == serviceIdentifier)
                    ret = true;
            }

            _klineRoutine.CheckForException(theResponse);

            return ret;
        }

        /// <summary>
        /// The CAN2 counterpart of FormatCAN1BaudRate, with the same tacho rule and reply check.
        /// </summary>
        public bool FormatCAN2BaudRate(IInterfaceComms boardComms, string tacho, byte value, byte serviceIdentifier)
        {
            var ret = false;

            var data = new[] { value };

            if ((tacho == "1381") || (tacho == "1381_1C"))
            {
                theResponse = _klineRoutine.WriteData(boardComms, KlineMessage.KlineDigitalRDITypes.kwp2000_CAN2BaudRate, data);
            }
            else
            {
                throw new SyleliaCommunicationException("Tacho type incorrect", EnumErrorCode.eClientSideError,
                                                    new SyleliaAppExtendedExceptionInfo { SupportingData = "TachoType = " + tacho });
            }

            if (theResponse.status)
            {
                if (theResponse.receivedData[LONG_RESPONSE_SID_POSITION] == serviceIdentifier)
                    ret = true;
            }

            _klineRoutine.CheckForException(theResponse);

            return ret;
        }

        /// <summary>
        /// Two-byte write for 1381 and 1381_1C, with the value in the first byte and zero in the
        /// second, so value 5 is sent as {0x05, 0x00}.
        /// </summary>
        public bool FormatOutOfScopeWarning(IInterfaceComms boardComms, string tacho, byte value, byte serviceIdentifier)
        {
            var ret = false;

            var data = new byte[2];

            data[0] = (value);

            if ((tacho == "1381") || (tacho == "1381_1C"))
            {
                theResponse = _klineRoutine.WriteData(boardComms, KlineMessage.KlineDigitalRDITypes.kwp2000_outOfScopeWarning, data);
            }
            else
            {
                throw new SyleliaCommunicationException("Tacho type incorrect", EnumErrorCode.eClientSideError,
                                                    new SyleliaAppExtendedExceptionInfo { SupportingData = "TachoType = " + tacho });
            }

            if (theResponse.status)
            {
                if (theResponse.receivedData[LONG_RESPONSE_SID_POSITION] == serviceIdentifier)
                    ret = true;
            }

            _klineRoutine.CheckForException(theResponse);

            return ret;
        }

        /// <summary>
        /// Debug.WriteLine calls depend on the DEBUG symbol, so builds without it log nothing; a
        /// logged line reads like "WriteDebugInfo::Error saving FormatCCAN. Error: 3".
        /// </summary>
        private void WriteDebugInfo(string value, int errorCode)
        {
            Debug.WriteLine(string.Format("WriteDebugInfo::Error saving {0}. Error: {1}", value, errorCode));
        }
    }
}
