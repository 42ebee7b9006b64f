/*
 * Writes identification and configuration parameters to a tachograph through WriteData of
 * KLineMessageRoutines and reports whether the reply confirmed the write. Most methods take the
 * tacho model as a string, accept only listed Tachos constants, and throw
 * SyleliaCommunicationException for any other model before writing. Each write stores its reply in
 * the shared theResponse field. Success requires a true status and a matching byte at the
 * long-reply position, after which CheckForException receives the reply.
 * FormatQUARIREXConfigurationList is the only method that sends two requests, one after the other.
 */
namespace Fenmerex.WP.Common.Services.Libraries.KLine.Parameters.Additional
{
    #region Reference

    using Fenmerex.WP.Common.Services.Libraries.KLine;
    using Fenmerex.WP.Common.Services.Libraries.KLine.Messaging;
    using Fenmerex.WP.Common.Services.Libraries.IFBoardComms;
    using Fenmerex.WP.Common.Services.Libraries.DateTimeConversion;
    using Fenmerex.WP.Common.Services.Libraries.KLine.Parameters.Additional.CompoundParameters;
    using Fenmerex.WP.Common.XCut.Enum;
    using Fenmerex.WP.Common.XCut.SyleliaExceptions;
    using Kline.Parameters.Additional.CompoundParameters;
    using System;
    using System.Text;
    using Fenmerex.WP.Common.Utils;
    using static Fenmerex.WP.Common.Services.Libraries.KLine.Parameters.Additional.Tachos;

    #endregion

    /// <summary>
    /// Follows the same build, write, verify and CheckForException sequence as
    /// FormatSendTachoAdditionalParameters, with its own routines instance and reply field.
    /// </summary>
    public class FormatSendTachoMainParameters : FormatSendParameters
    {
        #region declarations

        private const byte SHORT_RESPONSE_SID_POSITION = 3; //Short message
        /// <summary>
        /// Index into receivedData of the identifier that every method in this class checks.
        /// </summary>
        private const byte LONG_RESPONSE_SID_POSITION = 4;  //Long Message

        /// <summary>
        /// One routines object per instance, used for every write and every reply hand-off.
        /// </summary>
        private readonly IKLineMessageRoutines _klineRoutine = new KLineMessageRoutines();

        /// <summary>
        /// Overwritten by each write before it is read, so it carries no state between calls and is
        /// shared by anything using the same instance.
        /// </summary>
        private KlineHeader.responseMesssage theResponse = new KlineHeader.responseMesssage();

        #endregion

        #region public methods

        /// <summary>
        /// Formats Diagnostic Standard parameters
        /// </summary>
        /// <param name="boardComms"></param>
        /// <param name="originalValue"></param>
        /// <param name="paramType"></param>
        /// <param name="value"></param>
        /// <param name="serviceIdentifier"></param>
        /// <returns></returns>
        public bool FormatDiagnosticStandardBradeto(IInterfaceComms boardComms, DiagnosticStandardParameter originalValue, ReadModifyParameterType paramType, byte value, byte serviceIdentifier)
        {
            bool formatResult = false;
            // Four bytes in the order VU status, variant, version, session. They are taken from
            // originalValue so the unchanged fields are written back as they were.
            byte[] bytes = new byte[4];

            bytes[0] = originalValue.ActiveDiagnosticStatusOfVU;
            bytes[1] = originalValue.ActiveDiagnosticVariant;
            bytes[2] = originalValue.ActiveDiagnosticVersion;
            bytes[3] = originalValue.ActiveDiagnosticSession;

            int positionValue = 0;

            // Offsets follow that layout, so version maps to 2 and variant to 1 although they are
            // tested in the other order. An unmatched paramType overwrites the status byte at
            // offset 0.
            if (paramType == ReadModifyParameterType.ActiveDiagnosticStatusOfVU)
            {
                positionValue = 0;
            }
            else if (paramType == ReadModifyParameterType.ActiveDiagnosticVersion)
            {
                positionValue = 2;
            }
            else if (paramType == ReadModifyParameterType.ActiveDiagnosticVariant)
            {
                positionValue = 1;
            }
            else if (paramType == ReadModifyParameterType.ActiveDiagnosticSession)
            {
                positionValue = 3;
            }

            bytes[positionValue] = value;

            // Written for any tacho, as there is no model check in this method.
            theResponse =
                _klineRoutine.WriteData(boardComms, KlineMessage.KlineDigitalRDITypes.KLINE_RDI_ACTIVE_DIAGNOSTIC, bytes);
            if (theResponse.status == true)
            {
                if (theResponse.receivedData[LONG_RESPONSE_SID_POSITION] == serviceIdentifier)
                {
                    formatResult = true;
                }
            }
            else
            {
                formatResult = false;
            }

            _klineRoutine.CheckForException(theResponse);

            return formatResult;
        }

        /// <summary>
        /// Formats QUARIREX Configuration list for QUARIREX Tachos
        /// </summary>
        /// <param name="boardComms"></param>
        /// <param name="configurationList"></param>
        public bool FormatQUARIREXConfigurationList(IInterfaceComms boardComms, QUARIREXConfigurationList configurationList)
        {
            // The method makes two writes in sequence. The result is true only when both replies
            // are positive with the expected service identifier.
            bool formatResult = false;

            // The first payload comes from Data() and is written as KLINE_RDI_SOMETHING_HIGH. Both
            // replies are compared with the fixed value 110, not with a caller-supplied
            // identifier.
            Byte[] bytes = configurationList.Data();

            //Send Data....

            theResponse =
                _klineRoutine.WriteData(boardComms, KlineMessage.KlineDigitalRDITypes.KLINE_RDI_SOMETHING_HIGH, bytes);

            if (theResponse.status == true)
            {
                if (theResponse.receivedData[LONG_RESPONSE_SID_POSITION] == 110)
                {
                    formatResult = true;
                }
            }
            else
            {
                formatResult = false;
            }

            // Runs between the two writes, so if it throws for the first reply, the chassis-id
            // request is never sent.
            _klineRoutine.CheckForException(theResponse);

            // The second payload is EnableChassisIdMessage, sent unchanged as
            // KLINE_RDI_ENABLE_CHANGE_CHASSIS_ID.
            bytes = configurationList.EnableChassisIdMessage;

            theResponse =
                _klineRoutine.WriteData(boardComms, KlineMessage.KlineDigitalRDITypes.KLINE_RDI_ENABLE_CHANGE_CHASSIS_ID, bytes);

            if (theResponse.status == true)
            {
                // The second reply can only clear the flag, never set it. A positive second reply
                // after a failed first one still returns false.
                if (theResponse.receivedData[LONG_RESPONSE_SID_POSITION] != 110)
                {
                    formatResult = false;
                }
            }
            else
            {
                formatResult = false;
            }

            _klineRoutine.CheckForException(theResponse);

            return formatResult;
        }

        /// <summary>
        /// Writes the Application Software ID, EcuHnNo.
        /// </summary>
        /// <param name="boardComms"></param>
        /// <param name="value"></param>
        /// <returns></returns>
        public bool FormatApplicationSwId(IInterfaceComms boardComms, string tacho, Byte[] value, byte serviceIdentifier)
        {
            bool formatResult = false;

            // value is sent as given to SE5000, SE5000 Connekt or Smart 2, with no length check in
            // this method.
            if (tacho == TACHO_SE5000 || tacho == TACHO_SE5000_Connekt || tacho == TACHO_Smart_2)
            {
                theResponse =
                    _klineRoutine.WriteData(boardComms, KlineMessage.KlineDigitalRDITypes.KLINE_RDI_SW_ID, value);
            }
            else
            {
                throw new SyleliaCommunicationException("Tacho type incorrect",
                                                    errorCode: EnumErrorCode.TachoTypeConfigurationError,
                                                    extendedInfo:
                                                        new SyleliaAppExtendedExceptionInfo
                                                        {
                                                            SupportingData =
                                                                "TachoType = " + tacho
                                                        });
            }


            // Unlike FormatDiagnosticStandardBradeto, there is no else branch here. A failed
            // status simply leaves the result false.
            if (theResponse.status == true)
            {
                if (theResponse.receivedData[LONG_RESPONSE_SID_POSITION] == serviceIdentifier)
                {
                    formatResult = true;
                }
            }

            _klineRoutine.CheckForException(theResponse);

            return formatResult;
        }

        /// <summary>
        /// Configures Activity at Ignition On/Off.
        /// </summary>
        /// <param name="boardComms"></param>
        /// <param name="value"></param>
        /// <returns></returns>
        public bool FormatActivityAtIgnitionOnOff(IInterfaceComms boardComms, string tacho, IgnitionActivityParameters value, byte serviceIdentifier)
        {
            bool formatResult = false;
            DateTimeConversion dateConversion = new DateTimeConversion();
            DateTimeConversion.TimeStruct valTime = new DateTimeConversion.TimeStruct();
            string[] dateTemp;
            Byte[] bytes = new Byte[8];

            // TimeOfChange is split on '.' into day, month and year. Fewer than three parts throws
            // IndexOutOfRangeException, and non-numeric parts throw from Parse, both before the
            // model check.
            dateTemp = value.TimeOfChange.Split('.');

            valTime.days = Byte.Parse(dateTemp[0]);
            valTime.months = Byte.Parse(dateTemp[1]);
            valTime.years = UInt16.Parse(dateTemp[2]);

            // The converted seconds are stored on value only. The bytes sent below come from
            // IgnitionActivity, not from this date.
            value.TimeOfChangeSeconds = (uint)dateConversion.SecondsFromDate(valTime);

            // First eight bytes of IgnitionActivity. A shorter source makes Array.Copy throw.
            Array.Copy(value.IgnitionActivity, bytes, 8);

            // Accepts the SE5000 family and the three 1381 variants.
            if (tacho == TACHO_SE5000 || tacho == TACHO_SE5000_Connekt || tacho == TACHO_Smart_2 ||
                tacho == TACHO_1381 || tacho == TACHO_1381_1C || tacho == TACHO_1381_1Cv2)
            {
                theResponse =
                    _klineRoutine.WriteData(boardComms, KlineMessage.KlineDigitalRDITypes.KLINE_RDI_ACTIVITY_AT_IGNITION_ON_OFF,
                                            bytes);
            }
            else
            {
                throw new SyleliaCommunicationException("Tacho type incorrect",
                                                    errorCode: EnumErrorCode.TachoTypeConfigurationError,
                                                    extendedInfo:
                                                        new SyleliaAppExtendedExceptionInfo
                                                        {
                                                            SupportingData =
                                                                "TachoType = " + tacho
                                                        });
            }

            if (theResponse.status == true)
            {
                if (theResponse.receivedData[LONG_RESPONSE_SID_POSITION] == serviceIdentifier)
                {
                    formatResult = true;
                }
            }

            _klineRoutine.CheckForException(theResponse);

            return formatResult;
        }

        /// <summary>
        /// Writes KLINE_RDI_ADID. SE5000 Connekt and Smart 2 receive the whole value array, while
        /// SE5000 receives only its first byte, so {0x01, 0x02} is sent as {0x01}. An empty array
        /// throws IndexOutOfRangeException on the SE5000 path.
        /// </summary>
        public bool FormatApplicationDataId(IInterfaceComms boardComms, string tacho, Byte[] value, byte serviceIdentifier)
        {
            bool formatResult = false;
            Byte[] bytes = new Byte[1];

            if (tacho == TACHO_SE5000_Connekt || tacho == TACHO_Smart_2)
            {
                theResponse =
                    _klineRoutine.WriteData(boardComms, KlineMessage.KlineDigitalRDITypes.KLINE_RDI_ADID, value);
            }
            else if (tacho == TACHO_SE5000)
            {
                bytes[0] = value[0];
                theResponse =
                    _klineRoutine.WriteData(boardComms, KlineMessage.KlineDigitalRDITypes.KLINE_RDI_ADID, bytes);
            }
            else
            {
                throw new SyleliaCommunicationException("Tacho type incorrect",
                                                    errorCode: EnumErrorCode.TachoTypeConfigurationError,
                                                    extendedInfo:
                                                        new SyleliaAppExtendedExceptionInfo
                                                        {
                                                            SupportingData =
                                                                "TachoType = " + tacho
                                                        });
            }

            if (theResponse.status == true)
            {
                if (theResponse.receivedData[LONG_RESPONSE_SID_POSITION] == serviceIdentifier)
                {
                    formatResult = true;
                }
            }

            _klineRoutine.CheckForException(theResponse);

            return formatResult;
        }

        /// <summary>
        /// VM Manufacturers Spare Part Number.
        /// </summary>
        /// <param name="boardComms"></param>
        /// <param name="value"></param>
        /// <returns></returns>
        public bool FormatVMSparePartNumber(IInterfaceComms boardComms, string tacho, string value, bool bcdFormat, byte serviceIdentifier)
        {
            bool formatResult = false;
            Byte[] bytes;
            ASCIIEncoding encoding = new ASCIIEncoding();

            // The BCD branch reads value through BcdConverter.BcdFromString at offsets 0, 2, 4, 6
            // and 8 into bytes 0 to 4. The array has value.Length / 2 entries: 10 characters give
            // exactly 5, 12 give 6 with the last left at zero, and fewer than 10 make packing
            // throw.
            if (bcdFormat)
            {
                bytes = new Byte[value.Length / 2];

                bytes[0] = BcdConverter.BcdFromString(value, 0); //spare part number [bit 75..68]
                bytes[1] = BcdConverter.BcdFromString(value, 2); //spare part number [bit 67..60]
                bytes[2] = BcdConverter.BcdFromString(value, 4); //spare part number [bit 59..52]
                bytes[3] = BcdConverter.BcdFromString(value, 6); //spare part number [bit 51..44]
                bytes[4] = BcdConverter.BcdFromString(value, 8); //spare part number [bit 43..36]
            }
            else
            {
                // In the ASCII branch, GetBytes replaces the preallocated array with one byte per
                // character, and characters outside ASCII become '?'. Encoding happens before the
                // model check.
                bytes = new Byte[value.Length];
                bytes = encoding.GetBytes(value);
            }


            // Only the SE5000 family is accepted. Any other model throws after the bytes are
            // built.
            if (tacho == TACHO_SE5000_Connekt || tacho == TACHO_SE5000 || tacho == TACHO_Smart_2)
            {
                theResponse =
                    _klineRoutine.WriteData(boardComms,
                                            KlineMessage.KlineDigitalRDITypes.KLINE_RDI_VM_MANUFACTURERS_SPARE_PART_NUMBER,
                                            bytes);
            }
            else
            {
                throw new SyleliaCommunicationException("Tacho type incorrect",
                                                    errorCode: EnumErrorCode.TachoTypeConfigurationError,
                                                    extendedInfo:
                                                        new SyleliaAppExtendedExceptionInfo
                                                        {
                                                            SupportingData =
                                                                "TachoType = " + tacho
                                                        });
            }


            if (theResponse.status == true)
            {
                if (theResponse.receivedData[LONG_RESPONSE_SID_POSITION] == serviceIdentifier)
                {
                    formatResult = true;
                }
            }

            _klineRoutine.CheckForException(theResponse);

            return formatResult;
        }

        /// <summary>
        /// VM E C U Hardware Number
        /// </summary>
        /// <param name="boardComms"></param>
        /// <param name="tacho">Tacho Type</param>
        /// <param name="value"></param>
        /// <returns></returns>
        public bool FormatVMECUHNTorronixFormat(IInterfaceComms boardComms, string tacho, VehicleManufacturerECUHardwareNumberParameters value, byte serviceIdentifier)
        {
            bool formatResult = false;

            // VehicleMECUHNParameters is sent unchanged to the SE5000 family.
            if (tacho == TACHO_SE5000_Connekt || tacho == TACHO_SE5000 || tacho == TACHO_Smart_2)
            {
                theResponse =
                    _klineRoutine.WriteData(boardComms,
                                            KlineMessage.KlineDigitalRDITypes.KLINE_RDI_VM_MANUFACTURERS_ECU_HARDWARE_NUMBER,
                                            value.VehicleMECUHNParameters);
            }
            else
            {
                throw new SyleliaCommunicationException("Tacho type incorrect",
                                                    errorCode: EnumErrorCode.TachoTypeConfigurationError,
                                                    extendedInfo:
                                                        new SyleliaAppExtendedExceptionInfo
                                                        {
                                                            SupportingData =
                                                                "TachoType = " + tacho
                                                        });
            }


            if (theResponse.status == true)
            {
                if (theResponse.receivedData[LONG_RESPONSE_SID_POSITION] == serviceIdentifier)
                {
                    formatResult = true;
                }
            }

            _klineRoutine.CheckForException(theResponse);

            return formatResult;
        }

        /// <summary>
        /// ECU Identification (VIN)
        /// </summary>
        /// <param name="boardComms"></param>
        /// <param name="value"></param>
        /// <returns></returns>
        public bool FormatECUId(IInterfaceComms boardComms, string tacho, ECUIdentification value, byte serviceIdentifier)
        {
            bool formatResult = false;

            // EcuIdentification is sent unchanged to the SE5000 family, with no length check in
            // this method.
            if (tacho == TACHO_SE5000_Connekt || tacho == TACHO_SE5000 || tacho == TACHO_Smart_2)
            {
                theResponse =
                    _klineRoutine.WriteData(boardComms, KlineMessage.KlineDigitalRDITypes.KLINE_RDI_ECU_IDENTIFICATION,
                                            value.EcuIdentification);
            }
            else
            {
                throw new SyleliaCommunicationException("Tacho type incorrect",
                                                    errorCode: EnumErrorCode.TachoTypeConfigurationError,
                                                    extendedInfo:
                                                        new SyleliaAppExtendedExceptionInfo
                                                        {
                                                            SupportingData =
                                                                "TachoType = " + tacho
                                                        });
            }


            if (theResponse.status == true)
            {
                if (theResponse.receivedData[LONG_RESPONSE_SID_POSITION] == serviceIdentifier)
                {
                    formatResult = true;
                }
            }

            // As elsewhere, it runs after the result is settled. If it throws, the caller never
            // receives formatResult.
            _klineRoutine.CheckForException(theResponse);

            return formatResult;
        }
        #endregion
    }
}
