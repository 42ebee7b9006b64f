/*
 * Builds the payload for one tachograph setting, writes it through WriteData of
 * KLineMessageRoutines, and reports whether the device confirmed the write. Most methods first
 * check the tacho model string against the Tachos constants and throw
 * SyleliaCommunicationException before any write when the model is not listed. Every write stores
 * its reply in the shared theResponse field. A write counts as successful only when status is true
 * and the reply byte at the service identifier position matches the expected value, and
 * CheckForException is then given the reply before the method returns. Several methods start from
 * the current values in a parameter object and replace only the part chosen by paramType, so the
 * other fields are written back unchanged.
 */
namespace Fenmerex.WP.Common.Services.Libraries.KLine.Parameters.Additional
{
    #region Reference

    using Fenmerex.WP.Common.Services.Libraries.KLine;
    using Fenmerex.WP.Common.Services.Libraries.KLine.Messaging;
    using Fenmerex.WP.Common.Services.Libraries.IFBoardComms;
    using Fenmerex.WP.Common.Services.Libraries.KLine.Parameters.Additional.CompoundParameters;
    using Fenmerex.WP.Common.XCut.Enum;
    using Fenmerex.WP.Common.XCut.SyleliaExceptions;
    using Kline.Parameters.Additional.CompoundParameters;
    using System;
    using static Fenmerex.WP.Common.Services.Libraries.KLine.Parameters.Additional.Tachos;
    #endregion

    /// <summary>
    /// Every public method runs the same sequence: build bytes, check the model where required,
    /// call WriteData, test the reply, call CheckForException, then return the flag. A false return
    /// means status was false or the reply byte did not match.
    /// </summary>
    public class FormatSendTachoAdditionalParameters : FormatSendParameters
    {
        #region declarations

        /// <summary>
        /// Index into receivedData of the identifier compared with serviceIdentifier (or 110) for
        /// long replies. Nearly every method checks the reply here.
        /// </summary>
        private const byte LONG_RESPONSE_SID_POSITION = 4;  //Long Message
        /// <summary>
        /// Index for short replies. It is used only by FormatServiceDelay, for the 1324 and 1391
        /// models.
        /// </summary>
        private const byte SHORT_RESPONSE_SID_POSITION = 3; //Short message

        /// <summary>
        /// Each instance creates its own routines object. Every method sends through it and hands
        /// the reply back to it through CheckForException.
        /// </summary>
        private readonly IKLineMessageRoutines _klineRoutine = new KLineMessageRoutines();

        /// <summary>
        /// Holds the most recent reply. Each method overwrites it with its own WriteData result
        /// before reading it, so it carries nothing useful between calls, and one instance used
        /// from several threads would share it.
        /// </summary>
        private KlineHeader.responseMesssage theResponse = new KlineHeader.responseMesssage();

        #endregion

        #region public methods

        /// <summary>
        /// Subsystem Identifications
        /// </summary>
        /// <param name="boardComms"></param>
        /// <param name="originalValue"></param>
        /// <param name="paramType"></param>
        /// <param name="value"></param>
        /// <param name="serviceIdentifier"></param>
        /// <returns></returns>
        public bool FormatSubsystemIdentification(IInterfaceComms boardComms, SubsystemIdentificationParameter originalValue, ReadModifyParameterType paramType, string value, byte serviceIdentifier)
        {
            bool formatResult = false;
            // Three-byte payload: the identification id, then IdentificationMessage split high
            // byte first. For example, id 0x05 and message 0x1234 give 05 12 34.
            byte[] bytes = new byte[3];

            int positionValue = 0;
            bytes[0] = originalValue.IdentificationId;
            bytes[1] = (byte)(originalValue.IdentificationMessage >> 8);
            bytes[2] = (byte)(originalValue.IdentificationMessage);

            // paramType chooses where the hex text lands: the odometer id starts at offset 0, and
            // the speed sensor and motion signal id at offset 1. Any other paramType leaves the
            // offset at 0.
            if (paramType == ReadModifyParameterType.VehicleOdometerId)
            {
                positionValue = 0;
            }
            else if (paramType == ReadModifyParameterType.SpeedSensorAndMotionControlSignalId)
            {
                positionValue = 1;
            }

            // The decoded bytes overwrite from the chosen offset onward. With the example above,
            // the odometer type and "AB" give AB 12 34, and the speed sensor type and "CDEF" give
            // 05 CD EF. Hex text too long for the remaining space makes CopyTo throw an
            // ArgumentException before anything is sent, and an empty string leaves the original
            // bytes as they are.
            HexStringToByteArray(value).CopyTo(bytes, positionValue);

            // This method has no model check, so the subsystem ids are written for any tacho.
            theResponse = _klineRoutine.WriteData(boardComms, KlineMessage.KlineDigitalRDITypes.KLINE_RDI_SUBSYS_IDS, bytes);
            
            // Success needs both a true status and the expected service identifier at the
            // long-reply position. A false status skips the index read entirely.
            if (theResponse.status == true)
            {
                if (theResponse.receivedData[LONG_RESPONSE_SID_POSITION] == serviceIdentifier)
                {
                    formatResult = true;
                }
            }

            // Called after the result is settled, on both the success and failure paths. If it
            // throws, the caller never receives formatResult.
            _klineRoutine.CheckForException(theResponse);

            return formatResult;            
        }

        /// <summary>
        /// VURanges Engine Speed Data for SE5000 and SE5000 Connekt Tachos
        /// </summary>
        /// <param name="boardComms"></param>
        /// <param name="tacho">Tacho Type</param>
        /// <param name="value"></param>
        /// <param name="serviceIdentifier"></param>
        public bool FormatVURangesEngineSpeedData(IInterfaceComms boardComms, string tacho, VURangesEngineSpeedData value, byte serviceIdentifier)
        {
            bool formatResult = false;

            // Fifteen 16-bit VRESD entries, two bytes each, high byte first. For example, 0x0BB8
            // becomes 0x0B then 0xB8.
            byte[] bytes = new byte[15 * 2];

            // Exactly the first 15 entries are read, so VRESD needs at least that many or indexing
            // throws while packing.
            for (byte i = 0; i < 15; i++)
            {
                bytes[(i * 2)] = (byte)(((value.VRESD[i]) & 0xFF00) >> 8);
                bytes[(i * 2) + 1] = (byte)((value.VRESD[i]) & 0x00FF);
            }

            // Only SE5000, SE5000 Connekt and Smart 2 are written. Any other model throws after
            // packing but before any bytes are sent.
            if (tacho == TACHO_SE5000 || tacho == TACHO_SE5000_Connekt || tacho == TACHO_Smart_2)
            {
                theResponse = _klineRoutine.WriteData(boardComms, KlineMessage.KlineDigitalRDITypes.KLINE_RDI_ENG_SPEED_IN_VV_RANGES, bytes);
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

            // Same reply hand-off as the other writers; it runs only when the model was accepted,
            // because the throw above skips it.
            _klineRoutine.CheckForException(theResponse);
            return formatResult;
        }

        /// <summary>
        /// VURanges Vehicle Speed Data for SE5000 and SE5000 Connekt Tachos
        /// </summary>
        /// <param name="boardComms"></param>
        /// <param name="tacho">Tacho Type</param>
        /// <param name="value"></param>
        /// <param name="serviceIdentifier"></param>
        public bool FormatVURangesVehicleSpeedData(IInterfaceComms boardComms, string tacho, VURangesVehicleSpeedData value, byte serviceIdentifier)
        {
            bool formatResult = false;

            // Copies the first 15 bytes of VRVSD unchanged. A shorter source makes Array.Copy
            // throw an ArgumentException, and a longer one is truncated.
            byte[] bytes = new byte[15];
            Array.Copy(value.VRVSD, bytes, 15);

            // Same three models as the engine speed ranges, with a different RDI type.
            if (tacho == TACHO_SE5000 || tacho == TACHO_SE5000_Connekt || tacho == TACHO_Smart_2)
            {
                theResponse =
                    _klineRoutine.WriteData(boardComms, KlineMessage.KlineDigitalRDITypes.KLINE_RDI_VEH_SPEED_IN_VV_RANGES, bytes);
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
        /// Formats Speed Mean Filter Parameters for SE5000 and SE5000 Connekt Tachos
        /// </summary>
        /// <param name="boardComms"></param>
        /// <param name="tacho">Tacho Type</param>
        /// <param name="value"></param>
        /// <param name="serviceIdentifier"></param>
        public bool FormatSpeedMeanFilterParameters(IInterfaceComms boardComms, string tacho, SpeedMeanFilterParameters value, byte serviceIdentifier)
        {
            bool formatResult = false;

            // SMFP is passed to WriteData as it stands, with no copy or length check in this
            // method, for the same three models.
            if (tacho == TACHO_SE5000 || tacho == TACHO_SE5000_Connekt || tacho == TACHO_Smart_2)
            {
                theResponse =
                    _klineRoutine.WriteData(boardComms, KlineMessage.KlineDigitalRDITypes.KLINE_RDI_SPEED_MEAN_FILTER,
                                            value.SMFP);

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
        /// Fortmat Kl15 Iginition Levels for SE5000 Connekt and Smart 2 Tachos
        /// </summary>
        /// <param name="boardComms"></param>
        /// <param name="tacho">Tacho Type</param>
        /// <param name="value"></param>
        public bool FormatKl15Levels(IInterfaceComms boardComms, string tacho, ref IgnitionVoltageParameters value, byte serviceIdentifier)
        {
            bool formatResult = false;

            // Only the first two bytes of IgnitionVoltage are sent, and a shorter source makes
            // Array.Copy throw.
            byte[] bytes = new byte[2];
            Array.Copy(value.IgnitionVoltage, bytes, 2);


            // Only the SE5000 Connekt and Smart 2 are accepted here. Other models, including the
            // SE5000, are rejected, as in the sibling methods.
            if (tacho == TACHO_SE5000_Connekt || tacho == TACHO_Smart_2)
            {
                theResponse =
                    _klineRoutine.WriteData(boardComms, KlineMessage.KlineDigitalRDITypes.KLINE_RDI_KL15_LEVELS, bytes);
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

            // The limits below are computed only after a positive reply. A failed write leaves
            // value untouched.
            if (theResponse.status == true)
            {
                if (theResponse.receivedData[LONG_RESPONSE_SID_POSITION] == serviceIdentifier)
                {
                    // Upper limit: an IgnitionOnVoltage above 80 is capped at 70, otherwise it is
                    // set 11 below. For example, 90 gives 70 and 50 gives 39. The ref parameter
                    // carries the result back to the caller.
                    if (value.IgnitionOnVoltage > 80)
                    {
                        value.UpperLimit = 70;
                    }
                    else
                    {
                        value.UpperLimit = (byte)(value.IgnitionOnVoltage - 11);
                    }

                    // Lower limit, the other way round: an IgnitionOffVoltage below 45 gives 55,
                    // otherwise it is set 11 above. For example, 40 gives 55 and 50 gives 61.
                    if (value.IgnitionOffVoltage < 45)
                    {
                        value.LowerLimit = 55;
                    }
                    else
                    {
                        value.LowerLimit = (byte)(value.IgnitionOffVoltage + 11);
                    }
                    formatResult = true;
                }
            }

            _klineRoutine.CheckForException(theResponse);

            return formatResult;
        }

        /// <summary>
        ///  SecondaryDTCSupplyThreshold.
        /// </summary>
        /// <param name="boardComms"></param>
        /// <param name="originalValue"></param>
        /// <param name="paramType"></param>
        /// <param name="value"></param>
        /// <param name="serviceIdentifier"></param>
        /// <returns></returns>
        public bool FormatSecondaryDTCSupplyTreshold(IInterfaceComms boardComms, SecondaryDTCSupplyThresholdParameter originalValue, ReadModifyParameterType paramType, byte value, byte serviceIdentifier)
        {
            bool formatResult = false;
            // Starts from the current under- and over-voltage thresholds, so the one not being
            // changed is sent back as it was.
            byte[] bytes = new byte[2];

            bytes[0] = originalValue.UnderVoltage;
            bytes[1] = originalValue.OverVoltage;

            int positionValue = 0;

            // The under-voltage error type writes byte 0 and the over-voltage type writes byte 1.
            // Any other paramType falls back to byte 0.
            if (paramType == ReadModifyParameterType.ThrSecondaryDtcUnderSupplyVoltError)
            {
                positionValue = 0;
            }
            else if (paramType == ReadModifyParameterType.ThrSecondaryDtcOverSupplyVoltError)
            {
                positionValue = 1;
            }

            bytes[positionValue] = value;

            // Written for any tacho, as there is no model check in this method.
            theResponse =
                _klineRoutine.WriteData(boardComms, KlineMessage.KlineDigitalRDITypes.KLINE_RDI_SECONDARY_DTC_SUPPLY_TH, bytes);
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
        /// Power Supply Control
        /// </summary>
        /// <param name="boardComms"></param>
        /// <param name="originalValue"></param>
        /// <param name="paramType"></param>
        /// <param name="value"></param>
        /// <returns></returns>
        public bool FormatMSPower(IInterfaceComms boardComms, ref MSPowerParameter originalValue, ReadModifyParameterType paramType, float value)
        {
            bool formatResult = false;
            // Eight bytes: the under limit in bytes 0 to 3 and the over limit in bytes 4 to 7,
            // each laid out by BitConverter in the machine's byte order.
            byte[] bytes = new byte[8];

            bytes[0] = BitConverter.GetBytes(originalValue.MSUnderCurrentLimit)[0];
            bytes[1] = BitConverter.GetBytes(originalValue.MSUnderCurrentLimit)[1];
            bytes[2] = BitConverter.GetBytes(originalValue.MSUnderCurrentLimit)[2];
            bytes[3] = BitConverter.GetBytes(originalValue.MSUnderCurrentLimit)[3];

            bytes[4] = BitConverter.GetBytes(originalValue.MSOverCurrentLimit)[0];
            bytes[5] = BitConverter.GetBytes(originalValue.MSOverCurrentLimit)[1];
            bytes[6] = BitConverter.GetBytes(originalValue.MSOverCurrentLimit)[2];
            bytes[7] = BitConverter.GetBytes(originalValue.MSOverCurrentLimit)[3];

            int positionValue = 0;

            // The chosen limit is also updated on originalValue, which the caller sees through
            // ref. An unmatched paramType leaves originalValue alone, while offset 0 still
            // receives value in the payload.
            if (paramType == ReadModifyParameterType.ThrMonitoredSupplyUnderVoltErrType2)
            {
                originalValue.MSUnderCurrentLimit = value;
                positionValue = 0;
            }
            else if (paramType == ReadModifyParameterType.ThrMonitoredSupplyOverVoltErrType2)
            {
                originalValue.MSOverCurrentLimit = value;
                positionValue = 4;
            }

            // Overwrites the four bytes of the selected limit with the new float and leaves the
            // other limit's bytes as copied above.
            bytes[positionValue] = BitConverter.GetBytes(value)[0];
            bytes[positionValue + 1] = BitConverter.GetBytes(value)[1];
            bytes[positionValue + 2] = BitConverter.GetBytes(value)[2];
            bytes[positionValue + 3] = BitConverter.GetBytes(value)[3];

            theResponse =
                _klineRoutine.WriteData(boardComms, KlineMessage.KlineDigitalRDITypes.KLINE_RDI_TRHESHOLD_MONITORED_SUPPLY_CONTROL, bytes);
            if (theResponse.status == true)
            {
                // This method compares against the fixed value 110 and takes no serviceIdentifier
                // argument.
                if (theResponse.receivedData[LONG_RESPONSE_SID_POSITION] == 110)
                {
                    formatResult = true;
                }
            }

            _klineRoutine.CheckForException(theResponse);

            return formatResult;
        }

        /// <summary>
        /// Monitored Supply Voltage Limits
        /// </summary>
        /// <param name="boardComms"></param>
        /// <param name="originalValue"></param>
        /// <param name="paramType"></param>
        /// <param name="value"></param>
        /// <returns></returns>
        public bool FormatMSGround(IInterfaceComms boardComms, ref MSPowerParameter originalValue, ReadModifyParameterType paramType, float value)
        {
            bool formatResult = false;
            // Two one-byte thresholds. The current limits are cast to byte before one of them is
            // replaced.
            byte[] bytes = new byte[2];

            bytes[0] = (byte)originalValue.MSUnderCurrentLimit;
            bytes[1] = (byte)originalValue.MSOverCurrentLimit;

            if (paramType == ReadModifyParameterType.ThrGroundUnderVoltErrType2)
            {
                byte var;
                // New values are scaled by 5 and rounded with Math.Round's default round-to-even
                // rule. For example, 12.4 gives 62, and 2.5 gives 12.5, which rounds to 12. The
                // scaled byte, not the original float, is stored back on originalValue.
                bytes[0] = var = ((byte)Math.Round(value * 5f));
                originalValue.MSUnderCurrentLimit = var;

            }
            else if (paramType == ReadModifyParameterType.ThrGroundOverVoltErrType2)
            {
                byte var;
                // Same scaling for the over-voltage threshold. An unmatched paramType sends both
                // current limits unchanged.
                bytes[1] = var = ((byte)Math.Round(value * 5f));
                originalValue.MSOverCurrentLimit = var;
            }

            theResponse =
                _klineRoutine.WriteData(boardComms, KlineMessage.KlineDigitalRDITypes.KLINE_RDI_THRESHOLD_GROUND_CONTROL, bytes);
            if (theResponse.status == true)
            {
                // As in FormatMSPower, success is judged against the fixed value 110.
                if (theResponse.receivedData[LONG_RESPONSE_SID_POSITION] == 110)
                {
                    formatResult = true;
                }
            }

            _klineRoutine.CheckForException(theResponse);

            return formatResult;
        }
        /// <summary>
        /// Rev Band Limit Parameters
        /// </summary>
        /// <param name="boardComms"></param>
        /// <param name="tachoNameId"></param>
        /// <param name="value"></param>
        /// <returns></returns>
        public bool FormatRevBandLimits(IInterfaceComms boardComms, string tachoNameId, string tachoVersion, RevBandLimitParameters value, byte serviceIdentifier)
        {
            bool formatResult = false;
            byte[] bytes = new byte[3];

            // Three bytes from RevBandLimits. A shorter source makes Array.Copy throw.
            Array.Copy(value.RevBandLimits, bytes, 3);

            // Only 2400 and 2200 are accepted, and both go through the WriteData overload that
            // also takes the model name.
            if (tachoNameId == TACHO_2400 || tachoNameId == TACHO_2200)
            {
                // tachoVersion is compared as a string, not a number. "24" and "3" sort after "23"
                // and select KLINE_RDI_RPM_LIMITS, while "23" itself, "100" and "099" select
                // KLINE_RDI_RPM_LIMITS_LONG. A null version throws NullReferenceException.
                if (tachoVersion.CompareTo("23") == 1)
                {
                    theResponse =
                        _klineRoutine.WriteData(boardComms, tachoNameId, KlineMessage.KlineRDITypes.KLINE_RDI_RPM_LIMITS,
                            bytes, true);
                }
                else
                {
                    theResponse =
                        _klineRoutine.WriteData(boardComms, tachoNameId, KlineMessage.KlineRDITypes.KLINE_RDI_RPM_LIMITS_LONG,
                                                bytes, true);
                }
            }
            else
            {
                throw new SyleliaCommunicationException("Tacho type incorrect",
                                                    errorCode: EnumErrorCode.TachoTypeConfigurationError,
                                                    extendedInfo: new SyleliaAppExtendedExceptionInfo
                                                    {
                                                        SupportingData =
                                                            "TachoType = " + tachoNameId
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
        /// Service Delay.
        /// </summary>
        /// <param name="boardComms"></param>
        /// <param name="tacho">Tacho Type</param>
        /// <param name="value"></param>
        /// <param name="serviceIdentifier"></param>
        public bool FormatServiceDelay(IInterfaceComms boardComms, string tacho, byte value, byte serviceIdentifier)
        {
            bool formatResult = false;

            // A single byte carrying value.
            byte[] bytes = new byte[1];
            bytes[0] = value;

            // Accepts 2400, 2200, 1324 and 1391, all through the overload that takes the model
            // name.
            if (tacho == TACHO_2400 || tacho == TACHO_2200 || tacho == TACHO_1324 || tacho == TACHO_1391)
            {
                theResponse =
                    _klineRoutine.WriteData(boardComms, tacho, KlineMessage.KlineRDITypes.KLINE_RDI_SERVICE_DELAY, bytes, true);
            }
            else
            {
                throw new SyleliaCommunicationException("Tacho type incorrect",
                                                    errorCode: EnumErrorCode.TachoTypeConfigurationError,
                                                    extendedInfo: new SyleliaAppExtendedExceptionInfo
                                                    {
                                                        SupportingData =
                                                            "TachoType = " + tacho
                                                    });
            }


            if (theResponse.status == true)
            {
                // Replies from 1324 and 1391 are checked at the short-reply position 3, and
                // replies from 2400 and 2200 at the long-reply position 4.
                if (tacho == TACHO_1324 || tacho == TACHO_1391)
                {
                    if (theResponse.receivedData[SHORT_RESPONSE_SID_POSITION] == serviceIdentifier)
                    {
                        formatResult = true;
                    }
                }
                else
                {
                    if (theResponse.receivedData[LONG_RESPONSE_SID_POSITION] == serviceIdentifier)
                    {
                        formatResult = true;
                    }
                }

            }

            _klineRoutine.CheckForException(theResponse);

            return formatResult;
        }

        /// <summary>
        /// Manual choice of chano number.
        /// </summary>
        /// <param name="boardComms"></param>
        /// <param name="tacho">Tacho Type</param>
        /// <param name="value"></param>
        /// <param name="serviceIdentifier"></param>
        public bool FormatChanoNumber(IInterfaceComms boardComms, string tacho, QuarirexChanoNumber value, byte serviceIdentifier)
        {
            bool formatResult = false;

            // Only TACHO_1381 is accepted, and ChanoNumber is sent as it stands.
            if (tacho == TACHO_1381)
            {
                theResponse = _klineRoutine.WriteData(boardComms, KlineMessage.KlineDigitalRDITypes.KLINE_RDI_CHANO_NO, value.ChanoNumber);
            }
            else
            {
                throw new SyleliaCommunicationException("Tacho type incorrect",
                                                   errorCode: EnumErrorCode.TachoTypeConfigurationError,
                                                   extendedInfo: new SyleliaAppExtendedExceptionInfo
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
        /// Seven day eject PIN.
        /// </summary>
        /// <param name="boardComms"></param>
        /// <param name="tacho">Tacho Type</param>
        /// <param name="value"></param>
        /// <param name="serviceIdentifier"></param>
        public bool FormatSevenDayEjectPIN(IInterfaceComms boardComms, string tacho, string value, byte serviceIdentifier)
        {
            bool formatResult = false;
            byte[] bytes = new byte[2];
            byte[] valueBytes = new byte[2];

            // value must start with four decimal digits. The first two and the next two are each
            // parsed as a byte, and anything after the fourth character is ignored. A shorter
            // string throws from Substring and non-numeric text throws from Byte.Parse, both
            // before the model check.
            valueBytes[0] = Byte.Parse(value.Substring(0, 2));
            valueBytes[1] = Byte.Parse(value.Substring(2, 2));

            // Each pair becomes one packed BCD byte with the tens digit in the high nibble.
            // Division binds tighter than the shift, so for "1234" the pair 12 gives (1 << 4) + 2
            // = 0x12 and the pair 34 gives 0x34.
            bytes[0] = (byte)(valueBytes[0] / 10 << 4);
            bytes[0] += (byte)(valueBytes[0] % 10);

            bytes[1] = (byte)(valueBytes[1] / 10 << 4);
            bytes[1] += (byte)(valueBytes[1] % 10);

            // Only 2400 and 2200, through the overload that takes the model name.
            if (tacho == TACHO_2400 || tacho == TACHO_2200)
            {
                theResponse = _klineRoutine.WriteData(boardComms, tacho, KlineMessage.KlineRDITypes.KLINE_RDI_7_DAY_EJECT_PIN, bytes, true);
            }
            else
            {
                throw new SyleliaCommunicationException("Tacho type incorrect",
                                                   errorCode: EnumErrorCode.TachoTypeConfigurationError,
                                                   extendedInfo: new SyleliaAppExtendedExceptionInfo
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
        /// Warning expiry date.
        /// </summary>
        /// <param name="boardComms"></param>
        /// <param name="tacho">Tacho Type</param>
        /// <param name="value"></param>
        /// <param name="serviceIdentifier"></param>
        public bool FormatWarningExpiryDate(IInterfaceComms boardComms, string tacho, WarningExpiryDateParameters value, byte serviceIdentifier)
        {
            bool formatResult = false;
            byte[] bytes = new byte[5];

            // Five bytes from WarningExpiryDate, sent only for the three 1381 variants. A shorter
            // source makes Array.Copy throw.
            Array.Copy(value.WarningExpiryDate, bytes, 5);

            if (tacho == TACHO_1381 || tacho == TACHO_1381_1C || tacho == TACHO_1381_1Cv2)
            {
                theResponse = _klineRoutine.WriteData(boardComms, KlineMessage.KlineDigitalRDITypes.KLINE_RDI_WARNING_EXPIRY_DATE, bytes);
            }
            else
            {
                throw new SyleliaCommunicationException("Tacho type incorrect",
                                                    errorCode: EnumErrorCode.TachoTypeConfigurationError,
                                                    extendedInfo: new SyleliaAppExtendedExceptionInfo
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
        #endregion

        #region private methods

        /// <summary>
        /// Decodes pairs of hex digits into bytes. For example, "0A1B" gives 0x0A 0x1B, and an
        /// empty string gives an empty array. An odd length makes the last Substring run past the
        /// end and throw, as "ABC" does at index 2. Non-hex characters make Convert.ToByte throw.
        /// </summary>
        private static byte[] HexStringToByteArray(string hex)
        {
            int numberChars = hex.Length;
            byte[] bytes = new byte[numberChars / 2];
            for (int i = 0; i < numberChars; i += 2)
                bytes[i / 2] = Convert.ToByte(hex.Substring(i, 2), 16);
            return bytes;
        }
        #endregion
    }
}
