/*
 * Reads remote-download, CAN and driver-card settings from the device over the board connection,
 * one setting per public method, and returns each value paired with an EnumErrorCode. Each method
 * sends one ReadData request through the shared _klineRoutine helper, stores the reply in the
 * shared theResponse field, and takes its value from fixed byte offsets in receivedData. Most
 * methods first compare the tacho string with a fixed set of model names and skip the read when it
 * does not match. FormatMinTimeBetweenCFsTransmissionOnACAN is the one method that always reads.
 * On any failure the value keeps its default, so callers must check the error code before using
 * the value.
 */
using static Fenmerex.WP.Common.Services.Libraries.KLine.KlineMessage;
using Fenmerex.WP.Common.XCut.Enum;
using System;
using Fenmerex.WP.Common.Services.Contracts.KLine;
using Fenmerex.WP.Common.Services.Libraries.IFBoardComms;
using Fenmerex.WP.Common.Services.Libraries.KLine.Messaging;
using Fenmerex.WP.Common.Services.Libraries.KLine.Parameters.Additional.CompoundParameters;

namespace Fenmerex.WP.Common.Services.Libraries.KLine.Parameters.Additional
{
    /// <summary>
    /// Adds read-and-decode methods to FormatDisplayParameters. Each method is independent, and the
    /// order of calls does not matter, because every call issues its own ReadData.
    /// </summary>
    public class FormatDisplayRemoteDownloadParameters : FormatDisplayParameters
    {
        /// <summary>
        /// Every read and every mapping of a failed response to an error code goes through this one
        /// helper, which is created with the instance.
        /// </summary>
        private readonly IKLineMessageRoutines _klineRoutine = new KLineMessageRoutines();
        /// <summary>
        /// Each method overwrites this field before it checks status, so after a call it holds only
        /// the most recent reply, from whichever method ran last.
        /// </summary>
        private KlineHeader.responseMesssage theResponse = new KlineHeader.responseMesssage();

        private const byte ANALOGUE_FIRST_DATA_BYTE = 6;
        /// <summary>
        /// Used by the 1381 methods, where a 16-bit value has its high byte at index 7 and its low
        /// byte at index 8.
        /// </summary>
        private const byte ANALOGUE_FIRST_DATA_BYTE_LONG_RDI = 7;
        /// <summary>
        /// Index of the single data byte in the SE5000 replies. It has the same value as
        /// ANALOGUE_FIRST_DATA_BYTE_LONG_RDI but is a separate constant, so changing one does not
        /// move the other.
        /// </summary>
        private const byte DIGITAL_FIRST_DATA_BYTE = 7;

        /// <summary>
        /// Returns the raw status byte. A result of 0 is also what comes back on error, so only
        /// noErrorCode in Item2 makes the byte meaningful.
        /// </summary>
        public Tuple<byte, EnumErrorCode> FormatRemoteDownloadActivationStatus(IInterfaceComms boardComms, string tacho)
        {
            var errorCode = EnumErrorCode.noErrorCode;
            byte remoteDownloadActivationStatus = 0;

            // The == comparison is exact and case-sensitive. A null or differently cased model
            // name falls to the else branch without an exception and without any bus traffic.
            if (tacho == "SE5000" || tacho == "SE5000_Connekt")
            {
                theResponse = _klineRoutine.ReadData(boardComms, KlineDigitalRDITypes.MOBILE_REMOTE_DOWNLOAD_ACTIVATION_STATUS);

                if (theResponse.status)
                {
                    // This index needs a reply of at least eight bytes. Only that one byte is
                    // taken, and any bytes after it are ignored.
                    remoteDownloadActivationStatus = theResponse.receivedData[DIGITAL_FIRST_DATA_BYTE];
                }
                else
                {
                    // The status byte is left at 0 here, and the error code reports why the read
                    // failed.
                    errorCode = _klineRoutine.DetermineKlineResponseError(theResponse, true);
                }
            }
            else
            {
                // No request is sent for other models, so this code means the read was skipped,
                // not that the device refused it.
                errorCode = EnumErrorCode.ListProcessNotExecuted;
            }

            return new Tuple<byte, EnumErrorCode>(remoteDownloadActivationStatus, errorCode);
        }
        /// <summary>
        /// Same check-read-decode pattern as FormatRemoteDownloadActivationStatus, for the
        /// REMOTE_DOWNLOAD_CARD_WRITING RDI, and limited to the same two model names.
        /// </summary>
        public Tuple<byte, EnumErrorCode> FormatRemoteDownloadCardWriting(IInterfaceComms boardComms, string tacho)
        {
            var errorCode = EnumErrorCode.noErrorCode;
            byte remoteDownloadCardWriting = 0;

            if (tacho == "SE5000" || tacho == "SE5000_Connekt")
            {
                theResponse = _klineRoutine.ReadData(boardComms, KlineDigitalRDITypes.REMOTE_DOWNLOAD_CARD_WRITING);

                if (theResponse.status)
                {
                    remoteDownloadCardWriting = theResponse.receivedData[DIGITAL_FIRST_DATA_BYTE];
                }
                else
                {
                    errorCode = _klineRoutine.DetermineKlineResponseError(theResponse, true);
                }
            }
            else
            {
                errorCode = EnumErrorCode.ListProcessNotExecuted;
            }

            return new Tuple<byte, EnumErrorCode>(remoteDownloadCardWriting, errorCode);
        }
        /// <summary>
        /// Returns the single byte at index 7 of the TRANSMIT_ID_FOR_REMOTE_DOWNLOAD_CAN_CMD reply.
        /// It is 0 when the model does not match or the read fails.
        /// </summary>
        public Tuple<byte, EnumErrorCode> FormatRemoteDownloadCANConfig(IInterfaceComms boardComms, string tacho)
        {
            var errorCode = EnumErrorCode.noErrorCode;
            byte transmitIDForRDCAN = 0;

            if (tacho == "SE5000" || tacho == "SE5000_Connekt")
            {
                theResponse = _klineRoutine.ReadData(boardComms, KlineDigitalRDITypes.TRANSMIT_ID_FOR_REMOTE_DOWNLOAD_CAN_CMD);

                if (theResponse.status)
                {
                    transmitIDForRDCAN = theResponse.receivedData[DIGITAL_FIRST_DATA_BYTE];
                }
                else
                {
                    errorCode = _klineRoutine.DetermineKlineResponseError(theResponse, true);
                }
            }
            else
            {
                errorCode = EnumErrorCode.ListProcessNotExecuted;
            }

            return new Tuple<byte, EnumErrorCode>(transmitIDForRDCAN, errorCode);
        }
        /// <summary>
        /// Same as FormatRemoteDownloadCANConfig but reads
        /// TRANSMIT_ID_FOR_REMOTE_DOWNLOAD_ACTUAL_CAN. The two methods differ only in the RDI they
        /// request.
        /// </summary>
        public Tuple<byte, EnumErrorCode> FormatRemoteDownloadACANConfig(IInterfaceComms boardComms, string tacho)
        {
            var errorCode = EnumErrorCode.noErrorCode;
            byte transmitIDForRDActualCAN = 0;

            if (tacho == "SE5000" || tacho == "SE5000_Connekt")
            {
                theResponse = _klineRoutine.ReadData(boardComms, KlineDigitalRDITypes.TRANSMIT_ID_FOR_REMOTE_DOWNLOAD_ACTUAL_CAN);

                if (theResponse.status)
                {
                    transmitIDForRDActualCAN = theResponse.receivedData[DIGITAL_FIRST_DATA_BYTE];
                }
                else
                {
                    errorCode = _klineRoutine.DetermineKlineResponseError(theResponse, true);
                }
            }
            else
            {
                errorCode = EnumErrorCode.ListProcessNotExecuted;
            }

            return new Tuple<byte, EnumErrorCode>(transmitIDForRDActualCAN, errorCode);
        }
        /// <summary>
        /// Reads the SHOW_REMOTE_DOWNLOAD byte for the SE5000 models, with the same default and
        /// error handling as the other single-byte reads.
        /// </summary>
        public Tuple<byte, EnumErrorCode> FormatShowRemoteDownload(IInterfaceComms boardComms, string tacho)
        {
            var errorCode = EnumErrorCode.noErrorCode;
            byte showRemoteDownload = 0;

            if (tacho == "SE5000" || tacho == "SE5000_Connekt")
            {
                theResponse = _klineRoutine.ReadData(boardComms, KlineDigitalRDITypes.SHOW_REMOTE_DOWNLOAD);

                if (theResponse.status)
                {
                    showRemoteDownload = theResponse.receivedData[DIGITAL_FIRST_DATA_BYTE];
                }
                else
                {
                    errorCode = _klineRoutine.DetermineKlineResponseError(theResponse, true);
                }
            }
            else
            {
                errorCode = EnumErrorCode.ListProcessNotExecuted;
            }

            return new Tuple<byte, EnumErrorCode>(showRemoteDownload, errorCode);
        }
        /// <summary>
        /// Limited to the 1381 models, unlike the SE5000 reads above. It returns a bool, so false
        /// is both a real "off" value and the value returned on error.
        /// </summary>
        public Tuple<bool, EnumErrorCode> FormatCAN2OnOff(IInterfaceComms boardComms, string tacho)
        {
            var errorCode = EnumErrorCode.noErrorCode;
            var canOnOff = false;

            if (tacho == "1381" || tacho == "1381_1C")
            {
                theResponse = _klineRoutine.ReadData(boardComms, KlineDigitalRDITypes.SECOND_CAN_BUS_ON_OFF);
                if (theResponse.status)
                {
                    // Puts byte 7 in the high half. The shift of a byte gives at most 0xFF00, so
                    // the mask leaves the value unchanged, and adding the low byte can reach at
                    // most 0xFFFF, which fits the ushort cast.
                    ushort CANOnOffInt = (ushort)((theResponse.receivedData[ANALOGUE_FIRST_DATA_BYTE_LONG_RDI] << 8) & 0xFF00);
                    // Example: bytes 0x01 and 0x2C give 0x0100 + 0x2C = 0x012C (300).
                    CANOnOffInt = (ushort)(CANOnOffInt + (ushort)(theResponse.receivedData[ANALOGUE_FIRST_DATA_BYTE_LONG_RDI + 1] & 0x00FF));
                    // Only bit 0 is tested, and it comes from the low byte at index 8. For
                    // example, 0xFF02 gives false and 0x0001 gives true, so byte 7 never changes
                    // the result.
                    canOnOff = Convert.ToBoolean(CANOnOffInt & 0x1);
                }
                else
                {
                    errorCode = _klineRoutine.DetermineKlineResponseError(theResponse, true);
                }
            }
            else
            {
                errorCode = EnumErrorCode.ListProcessNotExecuted;
            }

            return new Tuple<bool, EnumErrorCode>(canOnOff, errorCode);
        }

        public Tuple<bool, EnumErrorCode> FormatCAN2RemoteDownload(IInterfaceComms boardComms, string tacho)
        {
            var errorCode = EnumErrorCode.noErrorCode;
            bool is2ndCanRemoteDownloadEnabled = false;

            if (tacho == "1381" || tacho == "1381_1C")
            {
                // This reads the RDI that FormatSendRemoteDownloadParameters.FormatCAN2RemoteDownload
                // writes, only for 1381 models, and takes bit 0 of the byte at offset 7 as a flag.
                theResponse = _klineRoutine.ReadData(boardComms, KlineDigitalRDITypes.E3RemoteDownloadConfig);
                if (theResponse.status)
                {
                    // Only byte 7 is read here, whereas FormatCAN2OnOff takes its flag bit from
                    // byte 8 of its own reply.
                    byte CAN2REMOTEDOWNLOADByte = theResponse.receivedData[ANALOGUE_FIRST_DATA_BYTE_LONG_RDI];
                    is2ndCanRemoteDownloadEnabled = Convert.ToBoolean(CAN2REMOTEDOWNLOADByte & 0x1);
                }
                else
                {
                    errorCode = _klineRoutine.DetermineKlineResponseError(theResponse, true);
                }
            }
            else
            {
                errorCode = EnumErrorCode.ListProcessNotExecuted;
            }

            return new Tuple<bool, EnumErrorCode>(is2ndCanRemoteDownloadEnabled, errorCode);
        }
        /// <summary>
        /// There is no model parameter, so the read is sent for every device and
        /// ListProcessNotExecuted is never returned. Failure is reported only through
        /// DetermineKlineResponseError.
        /// </summary>
        public Tuple<byte, EnumErrorCode> FormatMinTimeBetweenCFsTransmissionOnACAN(IInterfaceComms boardComms)
        {
            var errorCode = EnumErrorCode.noErrorCode;
            byte minTimeCFsTInACAN = 0;

            theResponse = _klineRoutine.ReadData(boardComms, KlineDigitalRDITypes.MINIMUM_TIME_BETWEEN_CFS_TRANSMISSION_IN_ACAN);

            if (theResponse.status)
            {
                // Uses the same single-byte offset as the SE5000 reads, so the reply must hold at
                // least eight bytes.
                minTimeCFsTInACAN = theResponse.receivedData[DIGITAL_FIRST_DATA_BYTE];
            }
            else
            {
                errorCode = _klineRoutine.DetermineKlineResponseError(theResponse, true);
            }

            return new Tuple<byte, EnumErrorCode>(minTimeCFsTInACAN, errorCode);
        }
        /// <summary>
        /// The result object is created before the model check, so a caller always gets a non-null
        /// instance. If the model is unsupported or the read fails, QUARIREXRemoteDownloadCAN2 keeps its
        /// initial value.
        /// </summary>
        public Tuple<QUARIREXRemoteDownloadCAN2Parameters, EnumErrorCode> FormatQUARIREXRemoteDownloadCAN2Parameters(IInterfaceComms boardComms, string tacho)
        {
            var errorCode = EnumErrorCode.noErrorCode;
            // Created before the model check, so the returned tuple carries this instance even on
            // error.
            QUARIREXRemoteDownloadCAN2Parameters QUARIREXRemoteDownloadCAN2ParametersList = new QUARIREXRemoteDownloadCAN2Parameters();

            //Proceed only if tacho is 1381
            if (tacho == "1381" || tacho == "1381_1C")
            {
                theResponse = _klineRoutine.ReadData(boardComms, KlineDigitalRDITypes.VU_REMOTE_DOWNLOAD_CAN);

                if (theResponse.status)
                {
                    // Combines bytes 7 and 8 big-endian. For example, 0x12 and 0x34 give 0x1234
                    // (4660).
                    QUARIREXRemoteDownloadCAN2ParametersList.QUARIREXRemoteDownloadCAN2 = (ushort)((theResponse.receivedData[ANALOGUE_FIRST_DATA_BYTE_LONG_RDI] << 8) & 0xFF00);
                    // Adds the low byte to the high byte written one line above. Because it adds
                    // rather than assigns, the two lines must stay in this order.
                    QUARIREXRemoteDownloadCAN2ParametersList.QUARIREXRemoteDownloadCAN2 = (ushort)(QUARIREXRemoteDownloadCAN2ParametersList.QUARIREXRemoteDownloadCAN2 + (ushort)(theResponse.receivedData[ANALOGUE_FIRST_DATA_BYTE_LONG_RDI + 1] & 0x00FF));
                }
                else
                {
                    errorCode = _klineRoutine.DetermineKlineResponseError(theResponse, true);
                }
            }
            else
            {
                errorCode = EnumErrorCode.ListProcessNotExecuted;
            }

            return new Tuple<QUARIREXRemoteDownloadCAN2Parameters, EnumErrorCode>(QUARIREXRemoteDownloadCAN2ParametersList, errorCode);
        }
        /// <summary>
        /// Reads TRANSMIT_ID_FOR_CAN_WAKEUP for the two SE5000 model names. It returns 0 on a
        /// skipped or failed read.
        /// </summary>
        public Tuple<byte, EnumErrorCode> FormatCANWakeup(IInterfaceComms boardComms, string tacho)
        {
            var errorCode = EnumErrorCode.noErrorCode;
            byte transmitIdForCanWakeup = 0;

            if (tacho == "SE5000" || tacho == "SE5000_Connekt")
            {
                theResponse = _klineRoutine.ReadData(boardComms, KlineDigitalRDITypes.TRANSMIT_ID_FOR_CAN_WAKEUP);

                if (theResponse.status)
                {
                    transmitIdForCanWakeup = theResponse.receivedData[DIGITAL_FIRST_DATA_BYTE];
                }
                else
                {
                    errorCode = _klineRoutine.DetermineKlineResponseError(theResponse, true);
                }
            }
            else
            {
                errorCode = EnumErrorCode.ListProcessNotExecuted;
            }

            return new Tuple<byte, EnumErrorCode>(transmitIdForCanWakeup, errorCode);
        }

        /// <summary>
        /// From here on the checks accept only "SE5000_Connekt". Plain "SE5000" gets
        /// ListProcessNotExecuted even though the earlier methods accept it.
        /// </summary>
        public Tuple<byte, EnumErrorCode> FormatShowDriverCardDownload(IInterfaceComms boardComms, string tacho)
        {
            var errorCode = EnumErrorCode.noErrorCode;
            byte showDriverCardDownload = 0;

            if (tacho == "SE5000_Connekt")
            {
                theResponse = _klineRoutine.ReadData(boardComms, KlineDigitalRDITypes.SHOW_DRIVER_CARD_DOWNLOAD);

                if (theResponse.status)
                {
                    // Returns the raw byte at index 7 of the SHOW_DRIVER_CARD_DOWNLOAD reply,
                    // without any bit masking.
                    showDriverCardDownload = theResponse.receivedData[DIGITAL_FIRST_DATA_BYTE];
                }
                else
                {
                    errorCode = _klineRoutine.DetermineKlineResponseError(theResponse, true);
                }
            }
            else
            {
                errorCode = EnumErrorCode.ListProcessNotExecuted;
            }

            return new Tuple<byte, EnumErrorCode>(showDriverCardDownload, errorCode);
        }
        /// <summary>
        /// Same SE5000_Connekt-only pattern, for REQUEST_CARD_DOWNLOAD. This method and the three
        /// after it declare the value before the error code, which does not change their behaviour.
        /// </summary>
        public Tuple<byte, EnumErrorCode> FormatRequestCardDownload(IInterfaceComms boardComms, string tacho)
        {
            byte requestCardDownload = 0;
            var errorCode = EnumErrorCode.noErrorCode;

            if (tacho == "SE5000_Connekt")
            {
                theResponse = _klineRoutine.ReadData(boardComms, KlineDigitalRDITypes.REQUEST_CARD_DOWNLOAD);

                if (theResponse.status)
                {
                    requestCardDownload = theResponse.receivedData[DIGITAL_FIRST_DATA_BYTE];
                }
                else
                {
                    errorCode = _klineRoutine.DetermineKlineResponseError(theResponse, true);
                }
            }
            else
            {
                errorCode = EnumErrorCode.ListProcessNotExecuted;
            }

            return new Tuple<byte, EnumErrorCode>(requestCardDownload, errorCode);
        }
        /// <summary>
        /// Reads the CONFIRMED_DRIVER_ACTIVITY byte. It is 0 when the model does not match or the
        /// read fails, and the error code distinguishes those two cases.
        /// </summary>
        public Tuple<byte, EnumErrorCode> FormatConfirmedDriverActivity(IInterfaceComms boardComms, string tacho)
        {
            byte confirmedDriverActivity = 0;
            var errorCode = EnumErrorCode.noErrorCode;

            if (tacho == "SE5000_Connekt")
            {
                theResponse = _klineRoutine.ReadData(boardComms, KlineDigitalRDITypes.CONFIRMED_DRIVER_ACTIVITY);

                if (theResponse.status)
                {
                    confirmedDriverActivity = theResponse.receivedData[DIGITAL_FIRST_DATA_BYTE];
                }
                else
                {
                    errorCode = _klineRoutine.DetermineKlineResponseError(theResponse, true);
                }
            }
            else
            {
                errorCode = EnumErrorCode.ListProcessNotExecuted;
            }

            return new Tuple<byte, EnumErrorCode>(confirmedDriverActivity, errorCode);
        }
        /// <summary>
        /// Requests ENABLE_DRIVER_CARD_DL_DISPLAY and returns its byte at index 7.
        /// </summary>
        public Tuple<byte, EnumErrorCode> FormatEnableDriverCardDlQuestion(IInterfaceComms boardComms, string tacho)
        {
            byte enableDriverCardDownload = 0;
            var errorCode = EnumErrorCode.noErrorCode;

            if (tacho == "SE5000_Connekt")
            {
                theResponse = _klineRoutine.ReadData(boardComms, KlineDigitalRDITypes.ENABLE_DRIVER_CARD_DL_DISPLAY);

                if (theResponse.status)
                {
                    enableDriverCardDownload = theResponse.receivedData[DIGITAL_FIRST_DATA_BYTE];
                }
                else
                {
                    errorCode = _klineRoutine.DetermineKlineResponseError(theResponse, true);
                }
            }
            else
            {
                errorCode = EnumErrorCode.ListProcessNotExecuted;
            }

            return new Tuple<byte, EnumErrorCode>(enableDriverCardDownload, errorCode);
        }
        /// <summary>
        /// Requests ENABLE_DRIVER_CARD_DL_MENU, the counterpart of
        /// FormatEnableDriverCardDlQuestion, and decodes the reply the same way.
        /// </summary>
        public Tuple<byte, EnumErrorCode> FormatEnableDriverCardDlMenu(IInterfaceComms boardComms, string tacho)
        {
            byte enableDriverCardDownloadMenu = 0;
            var errorCode = EnumErrorCode.noErrorCode;

            if (tacho == "SE5000_Connekt")
            {
                theResponse = _klineRoutine.ReadData(boardComms, KlineDigitalRDITypes.ENABLE_DRIVER_CARD_DL_MENU);

                if (theResponse.status)
                {
                    enableDriverCardDownloadMenu = theResponse.receivedData[DIGITAL_FIRST_DATA_BYTE];
                }
                else
                {
                    errorCode = _klineRoutine.DetermineKlineResponseError(theResponse, true);
                }
            }
            else
            {
                errorCode = EnumErrorCode.ListProcessNotExecuted;
            }

            return new Tuple<byte, EnumErrorCode>(enableDriverCardDownloadMenu, errorCode);
        }
    }
}
