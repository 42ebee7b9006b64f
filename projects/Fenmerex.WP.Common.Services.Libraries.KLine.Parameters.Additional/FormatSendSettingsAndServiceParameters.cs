/*
 * Sends one tachograph setting per call over the K-Line bus and reports whether the device
 * acknowledged it. Each public method packs its argument into a byte payload and matches the tacho
 * type string against the types that accept the setting. Any other type gets a
 * SyleliaCommunicationException with SyleliaErrorBadDataSent, except in four methods that skip
 * this check. The payload is then written through the shared IKLineMessageRoutines, using either
 * the overload that takes the tacho string with a KlineRDITypes value or the one that takes only a
 * KlineDigitalRDITypes value. The reply is kept in the theResponse field, and success means its
 * status is set and a fixed byte of receivedData equals the caller's service identifier.
 * CheckForException then runs on that reply before the result is returned.
 */
using System;
using System.Text;
using Fenmerex.WP.Common.Services.Libraries.DateTimeConversion;
using Fenmerex.WP.Common.Services.Libraries.IFBoardComms;
using Fenmerex.WP.Common.Services.Libraries.KLine.Messaging;
using Fenmerex.WP.Common.Services.Libraries.KLine.Parameters.Additional.CompoundParameters;
using Fenmerex.WP.Common.XCut.Enum;
using Fenmerex.WP.Common.XCut.SyleliaExceptions;
using Fenmerex.WP.Resources;

namespace Fenmerex.WP.Common.Services.Libraries.KLine.Parameters.Additional
{
    /// <summary>
    /// FormatSendSettingsAndServiceParameters class handles the sending of data over Klin bus
    ///  <remarks>
    /// <see cref="Fenmerex.WP.Common.Services.Libraries.KLine.Messaging.IKLineMessageRoutines"/>    
    /// <see cref="Fenmerex.WP.Common.Services.Libraries.IFBoardComms.IInterfaceComms"/>
    /// </remarks>
    /// </summary>


    public class FormatSendSettingsAndServiceParameters
    {
        private const byte ANALOGUE_FIRST_DATA_BYTE = 6;
        private const byte ANALOGUE_FIRST_DATA_BYTE_LONG_RDI = 7;
        private const byte DIGITAL_FIRST_DATA_BYTE = 7;
        private const byte SHORT_RESPONSE_SID_POSITION = 3;
        /// <summary>
        /// Index in receivedData where FormatActivityAtIgnitionOnOff, FormatNoIgnitionWarning and
        /// FormatCentralizedLanguage look for the echoed service identifier. Its value 4 is the
        /// same index the other methods write as a literal.
        /// </summary>
        private const byte LONG_RESPONSE_SID_POSITION = 4;
        /// <summary>
        /// Created per instance as the concrete KLineMessageRoutines. Every method writes its
        /// payload and checks the reply for exceptions through this one object.
        /// </summary>
        private readonly IKLineMessageRoutines _klineRoutine = new KLineMessageRoutines();
        /// <summary>
        /// Reply of the most recent write, shared by all methods. Each method assigns it from its
        /// own WriteData call before reading status or receivedData, so an old reply never decides
        /// a later result. When the tacho check throws, the field keeps the previous reply
        /// untouched.
        /// </summary>
        private KlineHeader.responseMesssage theResponse = new KlineHeader.responseMesssage();
        /// <summary>
        /// DateTimeConversion instance used only by FormatEcuInstallationDate, both to clean the
        /// incoming date string and to convert it into a payload.
        /// </summary>
        DateTimeConversion.DateTimeConversion dc = new DateTimeConversion.DateTimeConversion();

        /// <summary>
        ///  Formats Activity At Ignition On Off
        /// </summary>
        /// <param name="boardComms"></param>
        /// <param name="tacho"></param>
        /// <param name="value"></param>
        /// <param name="serviceIdentifier"></param>
        /// <returns></returns>
        public bool FormatActivityAtIgnitionOnOff(IInterfaceComms boardComms, string tacho, IgnitionActivityParameters value, byte serviceIdentifier)
        {
            // Stays false unless the write reports success and the reply echoes serviceIdentifier.
            // Every method in the class starts from this same default.
            var theResult = false;
            // Filled from the day, month and year parts of value.TimeOfChange and then converted
            // to a seconds count by myConv.
            DateTimeConversion.DateTimeConversion.TimeStruct Date = new DateTimeConversion.DateTimeConversion.TimeStruct();
            var myConv = new DateTimeConversion.DateTimeConversion();
            string[] tmpStr;
            // Fixed eight-byte payload that receives the ignition activity bytes copied below.
            var myData = new byte[8];


            // TimeOfChange must hold three dot-separated numbers in day, month, year order. Fewer
            // than three parts throws IndexOutOfRangeException on the index reads, and non-digits
            // make Parse throw FormatException. This parsing runs before the tacho check, so a
            // malformed date fails even for a supported tacho type.
            tmpStr = value.TimeOfChange.Split('.');

            // Day and month go through Byte.Parse and the year through UInt16.Parse. A day or
            // month above 255, or a year above 65535, throws OverflowException.
            Date.days = Byte.Parse(tmpStr[0]);
            Date.months = Byte.Parse(tmpStr[1]);
            Date.years = UInt16.Parse(tmpStr[2]);

            // The seconds value is stored on value but is not part of the payload. Only
            // IgnitionActivity is sent.
            value.TimeOfChangeSeconds = (uint)myConv.SecondsFromDate(Date);

            // Exactly the first 8 bytes of IgnitionActivity are sent, and any further bytes are
            // ignored. A shorter array makes Array.Copy throw ArgumentException before anything
            // reaches the bus.
            Array.Copy(value.IgnitionActivity, myData, 8);
            // The listed types all write on the digital route with Ign_Up_Down_Log, where the
            // tacho string is not passed to WriteData.
            if (tacho == "SE5000" || tacho == "SE5000_Connekt" || tacho == "1381" || tacho == "1381_1C")
            {
                theResponse = _klineRoutine.WriteData(boardComms, KlineMessage.KlineDigitalRDITypes.Ign_Up_Down_Log, myData);
            }
            else
            {
                // SupportingData carries the rejected string, for example "TachoType = 9999", so
                // the failing type shows in the exception details.
                throw new SyleliaCommunicationException("Tacho type incorrect", EnumErrorCode.SyleliaErrorBadDataSent, new SyleliaAppExtendedExceptionInfo { SupportingData = "TachoType = " + tacho });
            }

            if (theResponse.status)
            {
                // Both conditions are needed for true: a reply with status set but a different
                // byte at index 4 still returns false.
                if (theResponse.receivedData[LONG_RESPONSE_SID_POSITION] == serviceIdentifier)
                {
                    theResult = true;
                }
            }
            // Runs after the result is decided, whatever the status. If it throws, the computed
            // result never reaches the caller.
            _klineRoutine.CheckForException(theResponse);
            return theResult;
        }



        /// <summary>
        /// Formats Service Delay
        /// </summary>
        /// <param name="boardComms"></param>
        /// <param name="tacho"></param>
        /// <param name="value"></param>
        /// <param name="serviceIdentifier"></param>
        /// <returns></returns>
        public bool FormatServiceDelay(IInterfaceComms boardComms, string tacho, byte value, byte serviceIdentifier)
        {
            // Same acknowledgement rule as above, but the echo index depends on the tacho type
            // further down.
            var theResult = false;
            var theData = new byte[1];

            // One-byte payload holding the delay value as given, with no range check here.
            theData[0] = value;
            // Analogue-route types only. The tacho string goes to WriteData together with
            // KlineRDITypes.ServiceDelay and the trailing true flag.
            if (tacho == "2400" || tacho == "2200" || tacho =="1324" || tacho == "1391")
            {
                theResponse = _klineRoutine.WriteData(boardComms, tacho, KlineMessage.KlineRDITypes.ServiceDelay, theData, true);
            }
            else
            {
                throw new SyleliaCommunicationException("Tacho type incorrect", EnumErrorCode.SyleliaErrorBadDataSent, new SyleliaAppExtendedExceptionInfo { SupportingData = "TachoType = " + tacho });
            }

                if (theResponse.status)
                {
                    // Replies for 1324 and 1391 carry the echoed identifier at index 3 and the
                    // other two types at index 4. A 2400 reply is therefore judged by
                    // receivedData[4], while a 1391 reply of the same shape is judged by
                    // receivedData[3].
                    if (tacho == "1324" || tacho == "1391")
                    {
                        if (theResponse.receivedData[3] == serviceIdentifier)
                        {
                            theResult = true;
                        }

                    }
                    else if (theResponse.receivedData[4] == serviceIdentifier)
                    {
                        theResult = true;
                    }
                }
            // Also reached when status is false, so error handling depends on CheckForException
            // rather than on the false return.
            _klineRoutine.CheckForException(theResponse);
            return theResult;
        }

        /// <summary>
        /// Format Default Language
        /// </summary>
        /// <param name="boardComms"></param>
        /// <param name="tacho"></param>
        /// <param name="value"></param>
        /// <param name="serviceIdentifier"></param>
        /// <returns></returns>
        public bool FormatDefaultLanguage(IInterfaceComms boardComms, string tacho, string value, byte serviceIdentifier)
        {
            var theResult = false;

            // The two-byte array is replaced by the GetBytes result below, so its size does not
            // limit the payload.
            var theData = new byte[2];
            var asciiBytes = new ASCIIEncoding();


            // Payload length equals the string length: "EN" becomes 0x45 0x4E, and a three-letter
            // string sends three bytes. Characters outside ASCII are sent as '?' by
            // ASCIIEncoding's default replacement, and a null value throws ArgumentNullException.
            theData = asciiBytes.GetBytes(value);

            // Digital route only, with the InitialRegulLanguage identifier.
            if (tacho == "SE5000" || tacho == "SE5000_Connekt")
            {
                theResponse = _klineRoutine.WriteData(boardComms, KlineMessage.KlineDigitalRDITypes.InitialRegulLanguage, theData);
            }
            else
            {

                throw new SyleliaCommunicationException("Tacho type incorrect", EnumErrorCode.SyleliaErrorBadDataSent, new SyleliaAppExtendedExceptionInfo { SupportingData = "TachoType = " + tacho });
            }

            if (theResponse.status)
            {
                // The echo sits at index 4 for both accepted types.
                if (theResponse.receivedData[4] == serviceIdentifier)
                {
                    theResult = true;
                }
            }
            _klineRoutine.CheckForException(theResponse);
            return theResult;
        }



        /// <summary>
        /// Formats Ecu Installation Date
        /// </summary>
        /// <param name="boardComms"></param>
        /// <param name="tacho"></param>
        /// <param name="value"></param>
        /// <param name="serviceIdentifier"></param>
        /// <returns></returns>
        public bool FormatEcuInstallationDate(IInterfaceComms boardComms, string tacho,string tachoVersion, string value, byte serviceIdentifier, bool isDC)
        {
            // Separators are stripped first, so every converter below receives the same cleaned
            // string whichever branch is taken.
            value = dc.RemoveLocalisationSeparator(value);
            
            var theResult = false;
            // These preallocated buffers are replaced by the converter results. Their sizes do not
            // decide how many bytes are sent.
            var theData8 = new byte[8];
            var theData6 = new byte[6];
            var theData3 = new byte[3];
            // Routing by tacho type: the first group mostly sends getASCIIFromDateString output,
            // the second getBCDFromDateString output, and the single last type
            // getTimeDateFromDateString output. Within each group, types split between the
            // analogue overload (tacho string plus KlineRDITypes.EquipmentDate) and the digital
            // one (KlineDigitalRDITypes.EquipmentDate).
            if (tacho == "2400" || tacho == "2200" || tacho == "SE5000" || tacho == "SE5000_Connekt")
            {
                if (tacho == "2400" || tacho == "2200")
                {
                    // The & operator evaluates both sides, so CompareTo runs even when isDC is
                    // false, and a null tachoVersion throws NullReferenceException. The comparison
                    // is between strings, not numbers: "24" and "3" both sort after "23", while
                    // "100" sorts before it. Only a CompareTo result of exactly 1, together with
                    // isDC, selects the BCD payload.
                    if (tachoVersion.CompareTo("23") == 1 & isDC)
                    {
                        theData3 = dc.getBCDFromDateString(value);
                        theResponse = _klineRoutine.WriteData(boardComms, tacho, KlineMessage.KlineRDITypes.EquipmentDate, theData3, true);

                    }
                    else
                    {
                        theData6 = dc.getASCIIFromDateString(value);
                        theResponse = _klineRoutine.WriteData(boardComms, tacho, KlineMessage.KlineRDITypes.EquipmentDate, theData6, true);
                    }
                }
                else
                {
                    // The other two types in this group send the ASCII date on the digital route,
                    // with no version or isDC test.
                    theData6 = dc.getASCIIFromDateString(value);
                    theResponse = _klineRoutine.WriteData(boardComms, KlineMessage.KlineDigitalRDITypes.EquipmentDate, theData6);
                }
            }
            else if (tacho == "1324" || tacho == "1391" || tacho == "1381" || tacho == "1381_1C" || tacho == "Efkon" || tacho == "Intellic_1C")
            {
                // 1324 and 1391 use the analogue overload with the tacho string. The remaining
                // types in this group send the same BCD payload on the digital route.
                if (tacho == "1324" || tacho == "1391")
                {
                    theData3 = dc.getBCDFromDateString(value);
                    theResponse = _klineRoutine.WriteData(boardComms, tacho, KlineMessage.KlineRDITypes.EquipmentDate, theData3, true);
                }
                else
                {
                    theData3 = dc.getBCDFromDateString(value);
                    theResponse = _klineRoutine.WriteData(boardComms, KlineMessage.KlineDigitalRDITypes.EquipmentDate, theData3);
                }
            }
            else if (tacho == "Smartach")
            {
                // Only this type uses the combined time and date conversion.
                theData8 = dc.getTimeDateFromDateString(value);
                theResponse = _klineRoutine.WriteData(boardComms, KlineMessage.KlineDigitalRDITypes.EquipmentDate, theData8);
            }
            else
                throw new SyleliaCommunicationException("Tacho type incorrect",
                    EnumErrorCode.SyleliaErrorBadDataSent, new SyleliaAppExtendedExceptionInfo {SupportingData = "TachoType = " + tacho});
            // Any type not named in the three groups has already thrown, so a response always
            // exists here.
            if (theResponse.status)
            {
                // Index 3 for 1324 and 1391, as in FormatServiceDelay. Index 4 applies to every
                // other accepted type, whichever route it was written on.
                if (tacho == "1324" || tacho == "1391")
                {
                    if (theResponse.receivedData[3] == serviceIdentifier)
                        theResult = true;
                }
                else
                if (theResponse.receivedData[4] == serviceIdentifier)
                    theResult = true;
            }
            _klineRoutine.CheckForException(theResponse);
            return theResult;
        }

        

        /// <summary>
        /// Formats Pre Next Calibration Date Warning
        /// </summary>
        /// <param name="boardComms"></param>
        /// <param name="tacho"></param>
        /// <param name="value"></param>
        /// <param name="serviceIdentifier"></param>
        /// <returns></returns>
        public bool FormatPreNextCalibDateWarning(IInterfaceComms boardComms, string tacho, byte value, byte serviceIdentifier)
        {
            var theResult = false;
            // One-byte payload, copied from value without scaling or range checks.
            var theData = new byte[1];

            theData[0] = value;
            // Digital route only for two types, with the PreNextCalWarning identifier.
            if (tacho == "SE5000" || tacho == "SE5000_Connekt")
            {
                theResponse = _klineRoutine.WriteData(boardComms, KlineMessage.KlineDigitalRDITypes.PreNextCalWarning, theData);
            }
            else
            {
                throw new SyleliaCommunicationException("Tacho type incorrect", EnumErrorCode.SyleliaErrorBadDataSent, new SyleliaAppExtendedExceptionInfo { SupportingData = "TachoType = " + tacho });
            }

            if (theResponse.status)
            {
                if (theResponse.receivedData[4] == serviceIdentifier)
                {
                    theResult = true;
                }
            }
            // Reached on every path that wrote, successful or not.
            _klineRoutine.CheckForException(theResponse);
            return theResult;
        }

        /// <summary>
        /// Formats Pre Overspeed Warning
        /// </summary>
        /// <param name="boardComms"></param>
        /// <param name="tacho"></param>
        /// <param name="value"></param>
        /// <param name="serviceIdentifier"></param>
        /// <returns></returns>
        public bool FormatPreOverspeedWarning(IInterfaceComms boardComms, string tacho, byte value, byte serviceIdentifier)
        {
            var theResult = false;

            var theData = new byte[1];

            // The warning value goes out unchanged as the single payload byte.
            theData[0] = value;
            // Same two types as FormatPreNextCalibDateWarning, written with PreOverspeedWarning.
            if (tacho == "SE5000" || tacho == "SE5000_Connekt")
            {
                theResponse = _klineRoutine.WriteData(boardComms, KlineMessage.KlineDigitalRDITypes.PreOverspeedWarning, theData);
            }
            else
            {
                throw new SyleliaCommunicationException("Tacho type incorrect", EnumErrorCode.SyleliaErrorBadDataSent, new SyleliaAppExtendedExceptionInfo { SupportingData = "TachoType = " + tacho });
            }

            if (theResponse.status)
            {
                if (theResponse.receivedData[4] == serviceIdentifier)
                {
                    theResult = true;
                }
            }
            _klineRoutine.CheckForException(theResponse);
            return theResult;
        }
        /// <summary>
        /// Formats DDS Format
        /// </summary>
        /// <param name="boardComms"></param>
        /// <param name="tacho"></param>
        /// <param name="value"></param>
        /// <param name="serviceIdentifier"></param>
        /// <returns></returns>
        public bool FormatDDSFormat(IInterfaceComms boardComms, string tacho, byte value, byte serviceIdentifier)
        {
            var theResult = false;
            var theData = new byte[1];
            // The DDS setting is one raw byte.
            theData[0] = value;

            // Digital route only, with the DdsSettings identifier.
            if (tacho == "SE5000" || tacho == "SE5000_Connekt")
            {
                theResponse = _klineRoutine.WriteData(boardComms, KlineMessage.KlineDigitalRDITypes.DdsSettings, theData);
            }
            else
            {
                throw new SyleliaCommunicationException("Tacho type incorrect", EnumErrorCode.SyleliaErrorBadDataSent, new SyleliaAppExtendedExceptionInfo { SupportingData = "TachoType = " + tacho });
            }

            if (theResponse.status)
            {
                if (theResponse.receivedData[4] == serviceIdentifier)
                {
                    theResult = true;
                }
            }
            _klineRoutine.CheckForException(theResponse);
            return theResult;
        }
        /// <summary>
        /// Formats Speed Mean Filter Parameters
        /// </summary>
        /// <param name="boardComms"></param>
        /// <param name="tacho"></param>
        /// <param name="value"></param>
        /// <param name="serviceIdentifier"></param>
        /// <returns></returns>
        public bool FormatSpeedMeanFilterParameters(IInterfaceComms boardComms, string tacho, SpeedMeanFilterParameters value, byte serviceIdentifier)
        {
            var theResult = false;

            // Digital route only, with the SpeedFilter identifier.
            if (tacho == "SE5000" || tacho == "SE5000_Connekt")
            {
                // value.SMFP is handed straight to WriteData as the payload. This method neither
                // copies nor length-checks it, so its full length is whatever the parameter object
                // holds.
                theResponse = _klineRoutine.WriteData(boardComms, KlineMessage.KlineDigitalRDITypes.SpeedFilter, value.SMFP);

            }
            else
            {
                throw new SyleliaCommunicationException("Tacho type incorrect", EnumErrorCode.SyleliaErrorBadDataSent, new SyleliaAppExtendedExceptionInfo { SupportingData = "TachoType = " + tacho });
            }
            if (theResponse.status)
            {
                if (theResponse.receivedData[4] == serviceIdentifier)
                {
                    theResult = true;
                }
            }
            _klineRoutine.CheckForException(theResponse);
            return theResult;
        }

        /// <summary>
        /// Formats Out Of Scope Warning
        /// </summary>
        /// <param name="boardComms"></param>
        /// <param name="tacho"></param>
        /// <param name="value"></param>
        /// <param name="serviceIdentifier"></param>
        /// <returns></returns>
        public bool FormatOutOfScopeWarning(IInterfaceComms boardComms, string tacho, ushort value, byte serviceIdentifier)
        {
            var theResult = false;
            var theData = new byte[2];
            // Big-endian split of the 16-bit value: 300 (0x012C) becomes 0x01 followed by 0x2C.
            theData[0] = (byte)((value & 0xFF00) >> 8);
            theData[1] = (byte)(value & 0x00FF);

            // Only the two 1381 types, written on the digital route with SpeedLimitRange.
            if (tacho == "1381" || tacho == "1381_1C")
            {
                theResponse = _klineRoutine.WriteData(boardComms, KlineMessage.KlineDigitalRDITypes.SpeedLimitRange, theData);

            }
            else
            {
                throw new SyleliaCommunicationException("Tacho type incorrect", EnumErrorCode.SyleliaErrorBadDataSent, new SyleliaAppExtendedExceptionInfo { SupportingData = "TachoType = " + tacho });
            }

            if (theResponse.status)
            {
                if (theResponse.receivedData[4] == serviceIdentifier)
                {
                    theResult = true;
                }
            }
            _klineRoutine.CheckForException(theResponse);
            return theResult;
        }

        /// <summary>
        /// Formats Speed Warning
        /// </summary>
        /// <param name="boardComms"></param>
        /// <param name="tacho"></param>
        /// <param name="value"></param>
        /// <param name="serviceIdentifier"></param>
        /// <returns></returns>
        public bool FormatSpeedWarning(IInterfaceComms boardComms, string tacho, byte value, byte serviceIdentifier)
        {
            var theResult = false;
            var theData = new byte[1];
            theData[0] = value;

            // Same two types as FormatOutOfScopeWarning, here with the SpeedLimitMode identifier
            // and a one-byte payload.
            if (tacho == "1381" || tacho == "1381_1C")
            {
                theResponse = _klineRoutine.WriteData(boardComms, KlineMessage.KlineDigitalRDITypes.SpeedLimitMode, theData);

            }
            else
            {
                throw new SyleliaCommunicationException("Tacho type incorrect", EnumErrorCode.SyleliaErrorBadDataSent, new SyleliaAppExtendedExceptionInfo { SupportingData = "TachoType = " + tacho });
            }

            if (theResponse.status)
            {
                if (theResponse.receivedData[4] == serviceIdentifier)
                {
                    theResult = true;
                }
            }
            _klineRoutine.CheckForException(theResponse);
            return theResult;
        }

        /// <summary>
        /// Formats Warning Expiry Date
        /// </summary>
        /// <param name="boardComms"></param>
        /// <param name="tacho"></param>
        /// <param name="value"></param>
        /// <param name="serviceIdentifier"></param>
        /// <returns></returns>
        public bool FormatWarningExpiryDate(IInterfaceComms boardComms, string tacho, WarningExpiryDateParameters value, byte serviceIdentifier)
        {
            var theResult = false;

            var theData = new byte[5];

            // Exactly five bytes are sent, and anything past the fifth byte of WarningExpiryDate
            // is ignored. A shorter array throws ArgumentException before any write.
            Array.Copy(value.WarningExpiryDate, theData, 5);

            if (tacho == "1381" || tacho == "1381_1C")
            {
                // Written with the SpeedLimitDate identifier on the digital route.
                theResponse = _klineRoutine.WriteData(boardComms, KlineMessage.KlineDigitalRDITypes.SpeedLimitDate, theData);

            }
            else
            {
                throw new SyleliaCommunicationException("Tacho type incorrect", EnumErrorCode.SyleliaErrorBadDataSent, new SyleliaAppExtendedExceptionInfo { SupportingData = "TachoType = " + tacho });
            }

            if (theResponse.status)
            {
                if (theResponse.receivedData[4] == serviceIdentifier)
                {
                    theResult = true;
                }
            }
            _klineRoutine.CheckForException(theResponse);
            return theResult;
        }

        /// <summary>
        /// Formats Driver Card Download Reminder
        /// </summary>
        /// <param name="boardComms"></param>
        /// <param name="tacho"></param>
        /// <param name="value"></param>
        /// <param name="serviceIdentifier"></param>
        /// <returns></returns>
        public bool FormatDriverCardDownloadReminder(IInterfaceComms boardComms, string tacho, byte value, byte serviceIdentifier)
        {
            var theResult = false;

            var theData = new byte[1];

            theData[0] = value;

            if (tacho == "1381" || tacho == "1381_1C")
            {
                // Digital route with DriverCardDlRem for the two 1381 types.
                theResponse = _klineRoutine.WriteData(boardComms, KlineMessage.KlineDigitalRDITypes.DriverCardDlRem, theData);
            }
            else
            {
                throw new SyleliaCommunicationException("Tacho type incorrect", EnumErrorCode.SyleliaErrorBadDataSent, new SyleliaAppExtendedExceptionInfo { SupportingData = "TachoType = " + tacho });
            }

            if (theResponse.status)
            {
                if (theResponse.receivedData[4] == serviceIdentifier)
                {
                    theResult = true;
                }
            }
            _klineRoutine.CheckForException(theResponse);
            return theResult;
        }

        /// <summary>
        /// Formats Driver Card Download Reminder 7
        /// </summary>
        /// <param name="boardComms"></param>
        /// <param name="tacho"></param>
        /// <param name="value"></param>
        /// <param name="serviceIdentifier"></param>
        /// <returns></returns>
        public bool FormatDriverCardDownloadReminder7(IInterfaceComms boardComms, string tacho, byte value, byte serviceIdentifier)
        {
            var theResult = false;

            var theData = new byte[1];

            theData[0] = value;

            if (tacho == "1381" || tacho == "1381_1C")
            {
                // Same shape as FormatDriverCardDownloadReminder, but written with the
                // DriverCardDLRemDIS identifier.
                theResponse = _klineRoutine.WriteData(boardComms, KlineMessage.KlineDigitalRDITypes.DriverCardDLRemDIS, theData);

            }
            else
            {
                throw new SyleliaCommunicationException("Tacho type incorrect", EnumErrorCode.SyleliaErrorBadDataSent, new SyleliaAppExtendedExceptionInfo { SupportingData = "TachoType = " + tacho });
            }

            if (theResponse.status)
            {
                if (theResponse.receivedData[4] == serviceIdentifier)
                {
                    theResult = true;
                }
            }
            _klineRoutine.CheckForException(theResponse);
            return theResult;
        }

        /// <summary>
        /// Formats Rpm Display
        /// </summary>
        /// <param name="boardComms"></param>
        /// <param name="tacho"></param>
        /// <param name="value"></param>
        /// <param name="serviceIdentifier"></param>
        /// <returns></returns>
        public bool FormatRpmDisplay(IInterfaceComms boardComms, string tacho, byte value, byte serviceIdentifier)
        {
            var theResult = false;
            var theData = new byte[1];

            theData[0] = value;

            // Analogue route for 2400 and 2200 only, written with SetRpmDisplay.
            if (tacho == "2400" || tacho == "2200")
            {
            theResponse = _klineRoutine.WriteData(boardComms, tacho, KlineMessage.KlineRDITypes.SetRpmDisplay, theData, true);
            }
            else
            {
                throw new SyleliaCommunicationException("Tacho type incorrect", EnumErrorCode.SyleliaErrorBadDataSent, new SyleliaAppExtendedExceptionInfo { SupportingData = "TachoType = " + tacho });
            }

            if (theResponse.status)
            {
                // No index-3 branch is needed here, because 1324 and 1391 are rejected above.
                if (theResponse.receivedData[4] == serviceIdentifier)
                {
                    theResult = true;
                }
            }
            _klineRoutine.CheckForException(theResponse);
            return theResult;
        }

        /// <summary>
        /// Formats Odo Leading Zeros
        /// </summary>
        /// <param name="boardComms"></param>
        /// <param name="tacho"></param>
        /// <param name="value"></param>
        /// <param name="serviceIdentifier"></param>
        /// <returns></returns>
        public bool FormatOdoLeadingZeros(IInterfaceComms boardComms, string tacho, byte value, byte serviceIdentifier)
        {
            var theResult = false;
            var theData = new byte[1];

            theData[0] = value;

            // Analogue route for 2200 and 2400, written with SetLeadingZeros.
            if (tacho == "2200" || tacho == "2400")
            {
                theResponse = _klineRoutine.WriteData(boardComms, tacho, KlineMessage.KlineRDITypes.SetLeadingZeros, theData, true );
                }
            else
            {
                throw new SyleliaCommunicationException("Tacho type incorrect", EnumErrorCode.SyleliaErrorBadDataSent, new SyleliaAppExtendedExceptionInfo { SupportingData = "TachoType = " + tacho });
            }

            if (theResponse.status)
            {
                if (theResponse.receivedData[4] == serviceIdentifier)
                {
                    theResult = true;
                }
            }
            _klineRoutine.CheckForException(theResponse);
            return theResult;
        }

        /// <summary>
        /// Writes one byte with the OverspeedFlash identifier on the analogue route for 2200 and
        /// 2400. Returns true only when reply byte 4 echoes serviceIdentifier, and throws for any
        /// other type.
        /// </summary>
        public bool FormatOverspeedFlash(IInterfaceComms boardComms, string tacho, byte value, byte serviceIdentifier)
        {
            var theResult = false;
            var theData = new byte[1];

            theData[0] = value;

            if (tacho == "2200" || tacho == "2400")
            {
                theResponse = _klineRoutine.WriteData(boardComms, tacho, KlineMessage.KlineRDITypes.OverspeedFlash, theData, true);
            }
            else
            {
                throw new SyleliaCommunicationException("Tacho type incorrect", EnumErrorCode.SyleliaErrorBadDataSent, new SyleliaAppExtendedExceptionInfo { SupportingData = "TachoType = " + tacho });
            }

            if (theResponse.status)
            {
                if (theResponse.receivedData[4] == serviceIdentifier)
                {
                    theResult = true;
                }
            }
            _klineRoutine.CheckForException(theResponse);
            return theResult;
        }

        /// <summary>
        /// Writes the customer type byte with the CustomerType identifier on the analogue route,
        /// for the same two types and with the same acknowledgement rule as FormatOverspeedFlash.
        /// </summary>
        public bool FormatCustomerType(IInterfaceComms boardComms, string tacho, byte value, byte serviceIdentifier)
        {
            var theResult = false;
            var theData = new byte[1];
            

            theData[0] = value;

            if (tacho == "2200" || tacho == "2400")
            {
                theResponse = _klineRoutine.WriteData(boardComms, tacho, KlineMessage.KlineRDITypes.CustomerType,	theData, true);
            }
            else
            {
                throw new SyleliaCommunicationException("Tacho type incorrect", EnumErrorCode.SyleliaErrorBadDataSent, new SyleliaAppExtendedExceptionInfo { SupportingData = "TachoType = " + tacho });
            }

            if (theResponse.status)
            {
                if (theResponse.receivedData[4] == serviceIdentifier)
                {
                    theResult = true;
                }
            }
            _klineRoutine.CheckForException(theResponse);
            return theResult;
        }

        /// <summary>
        /// Writes one byte with the DualAxle identifier on the analogue route for 2200 and 2400,
        /// judged by reply byte 4.
        /// </summary>
        public bool FormatDualAxle(IInterfaceComms boardComms, string tacho, byte value, byte serviceIdentifier)
        {
            var theResult = false;
            var theData = new byte[1];


            theData[0] = value;

            if (tacho == "2200" || tacho == "2400")
            {
                theResponse = _klineRoutine.WriteData(boardComms, tacho, KlineMessage.KlineRDITypes.DualAxle, theData, true);
            }
            else
            {
                throw new SyleliaCommunicationException("Tacho type incorrect", EnumErrorCode.SyleliaErrorBadDataSent, new SyleliaAppExtendedExceptionInfo { SupportingData = "TachoType = " + tacho });
            }

            if (theResponse.status)
            {
                if (theResponse.receivedData[4] == serviceIdentifier)
                {
                    theResult = true;
                }
            }
            _klineRoutine.CheckForException(theResponse);
            return theResult;
        }

            /// <summary>
            /// Sends the 16-bit ratio as two bytes, high byte first, so 1000 (0x03E8) goes out as
            /// 0x03 then 0x E8, using the DualAxleRatio identifier on the analogue route for 2200
            /// and 2400.
            /// </summary>
            public bool FormatDualAxleRatio(IInterfaceComms boardComms, string tacho, ushort value, byte serviceIdentifier)
        {
            var theResult = false;
            var theData = new byte[2];
            theData[0] = (byte)((value & 0xFF00) >> 8);
            theData[1] = (byte)(value & 0x00FF);

            if (tacho == "2200" || tacho == "2400")
            {
                theResponse = _klineRoutine.WriteData(boardComms, tacho, KlineMessage.KlineRDITypes.DualAxleRatio, theData, true);

            }
            else
            {
                throw new SyleliaCommunicationException("Tacho type incorrect", EnumErrorCode.SyleliaErrorBadDataSent, new SyleliaAppExtendedExceptionInfo { SupportingData = "TachoType = " + tacho });
            }

            if (theResponse.status)
            {
                if (theResponse.receivedData[4] == serviceIdentifier)
                {
                    theResult = true;
                }
            }
            _klineRoutine.CheckForException(theResponse);
            return theResult;
        }

        /// <summary>
        /// Writes one byte with the CrewAutoDuty identifier on the analogue route for 2200 and
        /// 2400, judged by reply byte 4.
        /// </summary>
        public bool FormatCrewAutoDuty(IInterfaceComms boardComms, string tacho, byte value, byte serviceIdentifier)
        {
            var theResult = false;
            var theData = new byte[1];
            

            theData[0] = value;

            if (tacho == "2200" || tacho == "2400")
            {
                theResponse = _klineRoutine.WriteData(boardComms, tacho, KlineMessage.KlineRDITypes.CrewAutoDuty,theData, true);
            }
            else
            {
                throw new SyleliaCommunicationException("Tacho type incorrect", EnumErrorCode.SyleliaErrorBadDataSent, new SyleliaAppExtendedExceptionInfo { SupportingData = "TachoType = " + tacho });
            }

            if (theResponse.status)
            {
                if (theResponse.receivedData[4] == serviceIdentifier)
                {
                    theResult = true;
                }
            }
            _klineRoutine.CheckForException(theResponse);
            return theResult;
        }

        // RDI A1
        public bool FormatSevenDayEjectPIN(IInterfaceComms boardComms, string tacho, string value, byte serviceIdentifier)
        {
            var theResult = false;
            var theData = new byte[2];
            var theBytes = new byte[2];

            // value must have at least four characters, read as two 2-digit decimal numbers. A
            // shorter string throws ArgumentOutOfRangeException and non-digits throw
            // FormatException, while characters past the fourth are ignored.
            theBytes[0] = byte.Parse(value.Substring(0, 2));
            theBytes[1] = byte.Parse(value.Substring(2, 2));

            // Each number is packed as binary-coded decimal with the tens digit in the high
            // nibble. For "1234", 12 becomes 0x12 and 34 becomes 0x34, so the payload is 0x12 0x34
            // rather than the binary 0x0C 0x22.
            theData[0] = (byte)((theBytes[0] / 10) << 4);
            theData[0] += (byte)(theBytes[0] % 10);
            theData[1] = (byte)((theBytes[1] / 10) << 4);
            theData[1] += (byte)(theBytes[1] % 10);

            

            
            
                // Analogue route for 2400 and 2200, with the SevenDayEjectPin identifier. The PIN
                // parsing above has already run, so a malformed PIN throws before the type is
                // checked.
                if (tacho == "2400" || tacho == "2200")
                {
                    theResponse = _klineRoutine.WriteData(boardComms, tacho,
                        KlineMessage.KlineRDITypes.SevenDayEjectPin, theData, true);
                }
                else
                {
                    throw new SyleliaCommunicationException("Tacho type incorrect", EnumErrorCode.SyleliaErrorBadDataSent, new SyleliaAppExtendedExceptionInfo { SupportingData = "TachoType = " + tacho });
                }

            if (theResponse.status)
            {
                if (theResponse.receivedData[4] == serviceIdentifier)
                {
                    theResult = true;
                }
            }
            _klineRoutine.CheckForException(theResponse);
            return theResult;
        }

        /// <summary>
        /// Accepts a single tacho type, writes one byte with NoIgnWarning on the digital route, and
        /// reads the echo at LONG_RESPONSE_SID_POSITION.
        /// </summary>
        public bool FormatNoIgnitionWarning(IInterfaceComms boardComms, string tacho, byte value, byte serviceIdentifier)
        {
            var theResult = false;
            var theData = new byte[1];
            theData[0] = value;

                if (tacho == "SE5000_Connekt")
                {
                    theResponse = _klineRoutine.WriteData(boardComms, KlineMessage.KlineDigitalRDITypes.NoIgnWarning, theData);
                }
                else
                {
                    throw new SyleliaCommunicationException("Tacho type incorrect", EnumErrorCode.SyleliaErrorBadDataSent, new SyleliaAppExtendedExceptionInfo { SupportingData = "TachoType = " + tacho });
                }

            if (theResponse.status)
            {
                if (theResponse.receivedData[LONG_RESPONSE_SID_POSITION] == serviceIdentifier)
                {
                    theResult = true;
                }
            }
            _klineRoutine.CheckForException(theResponse);
            return theResult;
        }

        /// <summary>
        /// value is passed by ref, so the UpperLimit and LowerLimit set after an acknowledged write
        /// reach the caller. If the write fails or the echo differs, both limits keep their
        /// previous values.
        /// </summary>
        public bool FormatKl15Levels(IInterfaceComms boardComms, string tacho, ref IgnitionVoltageParameters value, byte serviceIdentifier)
        {
            var theResult = false;
            var theData = new byte[2];
            // Only the first two bytes of IgnitionVoltage are sent, with the Stop_Delay
            // identifier, and a shorter array throws ArgumentException.
            Array.Copy(value.IgnitionVoltage, theData, 2);

            if (tacho == "SE5000_Connekt")
            {
                theResponse = _klineRoutine.WriteData(boardComms, KlineMessage.KlineDigitalRDITypes.Stop_Delay, theData);
            }
            else
            {
                throw new SyleliaCommunicationException("Tacho type incorrect", EnumErrorCode.SyleliaErrorBadDataSent, new SyleliaAppExtendedExceptionInfo { SupportingData = "TachoType = " + tacho });
            }
            if (theResponse.status)
            {
                if (theResponse.receivedData[4] == serviceIdentifier)
                {
                    // The limits come from IgnitionOnVoltage and IgnitionOffVoltage, not from the
                    // bytes sent. The upper limit is 70 when the on level is above 80 and
                    // otherwise 11 below it, so 60 gives 49, 80 gives 69 and 90 gives 70.
                    if (value.IgnitionOnVoltage > 80)
                    {
                        value.UpperLimit = 70;
                    }
                    else
                    {
                        value.UpperLimit = (byte)(value.IgnitionOnVoltage - 11);
                    }
                    // The lower limit is 55 when the off level is below 45 and otherwise 11 above
                    // it, so 40 gives 55, 45 gives 56 and 50 gives 61.
                    if (value.IgnitionOffVoltage < 45)
                    {
                        value.LowerLimit = 55;
                    }
                    else
                    {
                        value.LowerLimit = (byte)(value.IgnitionOffVoltage + 11);
                    }
                    theResult = true;
                }
            }
            _klineRoutine.CheckForException(theResponse);
            return theResult;
        }

        /// <summary>
        /// Accepts only the exact string "1381", not its _1C variant. Sends value.ChanoNumber
        /// directly as the payload with the QuarirexChanoNumber identifier and checks reply byte 4.
        /// </summary>
        public bool FormatChanoNumber(IInterfaceComms boardComms, string tacho, QuarirexChanoNumber value, byte serviceIdentifier)
        {
            var theResult = false;

            if (tacho == "1381")
            {
                theResponse = _klineRoutine.WriteData(boardComms, KlineMessage.KlineDigitalRDITypes.QuarirexChanoNumber, value.ChanoNumber);
            }
            else
            {
                throw new SyleliaCommunicationException("Tacho type incorrect", EnumErrorCode.SyleliaErrorBadDataSent, new SyleliaAppExtendedExceptionInfo { SupportingData = "TachoType = " + tacho });
            }

            if (theResponse.status)
            {
                if (theResponse.receivedData[4] == serviceIdentifier)
                {
                    theResult = true;
                }
            }
            _klineRoutine.CheckForException(theResponse);
            return theResult;
        }


        /// <summary>
        /// Same single accepted type as FormatNoIgnitionWarning. Writes one byte with
        /// CentralizedLanguage and reads the echo at LONG_RESPONSE_SID_POSITION.
        /// </summary>
        public bool FormatCentralizedLanguage(IInterfaceComms boardComms, string tacho, byte value, byte serviceIdentifier)
        {
            var theResult = false;
            var theData = new byte[1];
            theData[0] = value;

            if (tacho == "SE5000_Connekt")
            {
                theResponse = _klineRoutine.WriteData(boardComms, KlineMessage.KlineDigitalRDITypes.CentralizedLanguage, theData);
            }
            else
            {
                throw new SyleliaCommunicationException("Tacho type incorrect", EnumErrorCode.SyleliaErrorBadDataSent, new SyleliaAppExtendedExceptionInfo { SupportingData = "TachoType = " + tacho });
            }

            if (theResponse.status)
            {
                if (theResponse.receivedData[LONG_RESPONSE_SID_POSITION] == serviceIdentifier)
                {
                    theResult = true;
                }
            }
            _klineRoutine.CheckForException(theResponse);
            return theResult;
        }




        /// <summary>
        /// Performs no tacho check: the tacho argument is never read, and the byte is written with
        /// SleepActivation on the digital route for any type. No tacho-type exception can come from
        /// this method.
        /// </summary>
        public bool FormatSleepActivation(IInterfaceComms boardComms, string tacho, byte value, byte serviceIdentifier)
        {
            var theResult = false;
            var theData = new byte[1];
            theData[0] = value;

            theResponse = _klineRoutine.WriteData(boardComms, KlineMessage.KlineDigitalRDITypes.SleepActivation, theData);
            
            if (theResponse.status)
            {
                if (theResponse.receivedData[4] == serviceIdentifier)
                {
                    theResult = true;
                }
            }
            _klineRoutine.CheckForException(theResponse);
            return theResult;
        }

        /// <summary>
        /// Two groups of types take different digital identifiers, AutoDaylightSaving and
        /// AutoDaylight, for the same one-byte value, and any other type throws.
        /// </summary>
        public bool FormatAutoDaylightSaving(IInterfaceComms boardComms, string tacho, byte value, byte serviceIdentifier)
        {
            var theResult = false;
            var theData = new byte[1];
            theData[0] = value;

            if (tacho == "SE5000" || tacho == "SE5000_Connekt")
            {
                theResponse = _klineRoutine.WriteData(boardComms, KlineMessage.KlineDigitalRDITypes.AutoDaylightSaving, theData);
            }
            else if(tacho == "Efkon" || tacho == "Intellic_1C")
            {
                theResponse = _klineRoutine.WriteData(boardComms, KlineMessage.KlineDigitalRDITypes.AutoDaylight, theData);
            }
            else
            {
                throw new SyleliaCommunicationException("Tacho type incorrect", EnumErrorCode.SyleliaErrorBadDataSent, new SyleliaAppExtendedExceptionInfo { SupportingData = "TachoType = " + tacho });
            }

            if (theResponse.status)
            {
                // Both identifier choices are judged by the echo at index 4.
                if (theResponse.receivedData[4] == serviceIdentifier)
                {
                    theResult = true;
                }
            }
            _klineRoutine.CheckForException(theResponse);
            return theResult;

        }





        /// <summary>
        /// Formats Automatic Country Selection
        /// </summary>
        /// <param name="boardComms"></param>
        /// <param name="tacho"></param>
        /// <param name="value"></param>
        /// <param name="serviceIdentifier"></param>
        /// <returns></returns>
        public bool FormatAutomaticCountrySelection(IInterfaceComms boardComms, string tacho, byte value, byte serviceIdentifier)
        {
            var theResult = false;
            var theData = new byte[1];
            theData[0] = value;

            // Like FormatSleepActivation, this writes for any tacho value without a type check,
            // using the AutomaticCountrySelection identifier.
            theResponse = _klineRoutine.WriteData(boardComms, KlineMessage.KlineDigitalRDITypes.AutomaticCountrySelection, theData);

            if (theResponse.status)
            {
                if (theResponse.receivedData[4] == serviceIdentifier)
                {
                    theResult = true;
                }
            }
            _klineRoutine.CheckForException(theResponse);
            return theResult;

        }

        /// <summary>
        /// Formats Border Crossing Driver Assistance
        /// </summary>
        /// <param name="boardComms"></param>
        /// <param name="tacho"></param>
        /// <param name="value"></param>
        /// <param name="serviceIdentifier"></param>
        /// <returns></returns>
        public bool FormatBorderCrossingDriverAssistance(IInterfaceComms boardComms, string tacho, byte value, byte serviceIdentifier)
        {
            var theResult = false;
            var theData = new byte[1];
            theData[0] = value;

            // No type check here either: the byte goes out with BorderCrossingDriverAssistance for
            // whatever tacho string is given.
            theResponse = _klineRoutine.WriteData(boardComms, KlineMessage.KlineDigitalRDITypes.BorderCrossingDriverAssistance, theData);

            if (theResponse.status)
            {
                if (theResponse.receivedData[4] == serviceIdentifier)
                {
                    theResult = true;
                }
            }
            _klineRoutine.CheckForException(theResponse);
            return theResult;

        }

        /// <summary>
        /// Formats Start End Shift Suggest
        /// </summary>
        /// <param name="boardComms"></param>
        /// <param name="tacho"></param>
        /// <param name="value"></param>
        /// <param name="serviceIdentifier"></param>
        /// <returns></returns>
        public bool FormatStartEndShiftSuggest(IInterfaceComms boardComms, string tacho, byte value, byte serviceIdentifier)
        {
            var theResult = false;
            var theData = new byte[1];
            theData[0] = value;

            // Writes the byte with StartEndShiftSuggest for any tacho value, and success still
            // needs the echo at index 4.
            theResponse = _klineRoutine.WriteData(boardComms, KlineMessage.KlineDigitalRDITypes.StartEndShiftSuggest, theData);

            if (theResponse.status)
            {
                if (theResponse.receivedData[4] == serviceIdentifier)
                {
                    theResult = true;
                }
            }
            // As in every other method, this runs after the result is decided, so an exception
            // from it replaces the returned value.
            _klineRoutine.CheckForException(theResponse);
            return theResult;

        }

    }
}
