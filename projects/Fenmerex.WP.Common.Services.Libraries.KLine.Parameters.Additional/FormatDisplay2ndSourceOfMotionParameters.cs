using Fenmerex.WP.Common.Services.Libraries.IFBoardComms;
using Fenmerex.WP.Common.Services.Libraries.KLine.Messaging;
using Fenmerex.WP.Common.XCut.Enum;
using Fenmerex.WP.Common.XCut.SyleliaExceptions;
using System;

namespace Fenmerex.WP.Common.Services.Libraries.KLine.Parameters.Additional
{
    /// <summary>
    /// Unlike the other classes, these methods return the bare byte and raise a
    /// SyleliaCommunicationException on failure, so callers need a catch in place of an error-code
    /// check.
    /// </summary>
    public class FormatDisplay2ndSourceOfMotionParameters
    {
        //DID First Data Byte
        private const byte DIGITAL_FIRST_DATA_BYTE = 7;

        // Analogue RDI first byte
        private const byte ANALOGUE_FIRST_DATA_BYTE = 6;
        /// <summary>
        /// Not used by any method in this class.
        /// </summary>
        private const byte ANALOGUE_FIRST_DATA_BYTE_LONG_RDI = 7;


        // Instance of the Kline routine object
        private readonly IKLineMessageRoutines _klineRoutine = new KLineMessageRoutines();

        // Storing response frame
        private KlineHeader.responseMesssage theResponse = new KlineHeader.responseMesssage();


        /// <summary>
        /// Reads one byte at offset 7. A zero return always means the device sent zero, never a
        /// failure.
        /// </summary>
        public byte FormatSecondSourceOfMotion(IInterfaceComms boardComms, string tacho)
        {
            byte riValue = 0;
            // The tacho type goes into SupportingData on rejection, so the message shows which
            // type was passed.
            if ((tacho == Configuration.KLineConfiguration.TachoTypes.SE5000) ||
                (tacho == Configuration.KLineConfiguration.TachoTypes.SE5000_CONNEKT))
            {
                theResponse = _klineRoutine.ReadData(boardComms, KlineMessage.KlineDigitalRDITypes.SE5000_2ND_SOURCE_OF_MOTION_ACTIVATION);
                if (theResponse.status)
                {
                    riValue = theResponse.receivedData[DIGITAL_FIRST_DATA_BYTE];
                }
                else
                {
                    // Else throw exception with the exact reason
                    throw new SyleliaCommunicationException("Unable to read data",
                        _klineRoutine.DetermineKlineResponseError(theResponse, true), new SyleliaAppExtendedExceptionInfo());
                }
            }
            else // Tacho not SE5000 or SE5000_Connekt
            {
                // Else throw exception with the exact reason
                throw new SyleliaCommunicationException("Tacho type incorrect", EnumErrorCode.EC_08,
                    new SyleliaAppExtendedExceptionInfo { SupportingData = "TachoType = " + tacho });
            }
            return riValue;
        }

        /// <summary>
        /// Same pattern as FormatSecondSourceOfMotion, for the allowed-offset identifier.
        /// </summary>
        public byte FormatSecondSourceAllowedOffset(IInterfaceComms boardComms, string tacho)
        {
            byte riValue = 0;
            if ((tacho == Configuration.KLineConfiguration.TachoTypes.SE5000) ||
                (tacho == Configuration.KLineConfiguration.TachoTypes.SE5000_CONNEKT))
            {
                theResponse = _klineRoutine.ReadData(boardComms, KlineMessage.KlineDigitalRDITypes.SE5000_2ND_SOURCE_ALLOWED_OFFSET);
                if (theResponse.status)
                {
                    riValue = theResponse.receivedData[DIGITAL_FIRST_DATA_BYTE];
                }
                else
                {
                    // Else throw exception with the exact reason
                    throw new SyleliaCommunicationException("Unable to read data",
                        _klineRoutine.DetermineKlineResponseError(theResponse, true), new SyleliaAppExtendedExceptionInfo());
                }
            }
            else // Tacho not SE5000 or SE5000_Connekt
            {
                // Else throw exception with the exact reason
                throw new SyleliaCommunicationException("Tacho type incorrect", EnumErrorCode.EC_08,
                    new SyleliaAppExtendedExceptionInfo { SupportingData = "TachoType = " + tacho });
            }
            return riValue;
        }

        /// <summary>
        /// Same pattern, for the speed-difference identifier.
        /// </summary>
        public byte FormatSecondSourceSpeedDiff(IInterfaceComms boardComms, string tacho)
        {
            byte riValue = 0;
            if ((tacho == Configuration.KLineConfiguration.TachoTypes.SE5000) ||
                (tacho == Configuration.KLineConfiguration.TachoTypes.SE5000_CONNEKT))
            {
                theResponse = _klineRoutine.ReadData(boardComms, KlineMessage.KlineDigitalRDITypes.SE5000_2ND_SOURCE_SPEED_DIFF);
                if (theResponse.status)
                {
                    riValue = theResponse.receivedData[DIGITAL_FIRST_DATA_BYTE];
                }
                else
                {
                    // Else throw exception with the exact reason
                    throw new SyleliaCommunicationException("Unable to read data",
                        _klineRoutine.DetermineKlineResponseError(theResponse, true), new SyleliaAppExtendedExceptionInfo());
                }
            }
            else // Tacho not SE5000 or SE5000_Connekt
            {
                // Else throw exception with the exact reason
                throw new SyleliaCommunicationException("Tacho type incorrect", EnumErrorCode.EC_08,
                    new SyleliaAppExtendedExceptionInfo { SupportingData = "TachoType = " + tacho });
            }
            return riValue;
        }

        /// <summary>
        /// Same pattern, for the CAN-message identifier.
        /// </summary>
        public byte FormatSecondSourceCANMessage(IInterfaceComms boardComms, string tacho)
        {
            byte riValue = 0;
            if ((tacho == Configuration.KLineConfiguration.TachoTypes.SE5000) ||
                (tacho == Configuration.KLineConfiguration.TachoTypes.SE5000_CONNEKT))
            {
                theResponse = _klineRoutine.ReadData(boardComms, KlineMessage.KlineDigitalRDITypes.SE5000_2ND_SOURCE_CAN_MESSAGES);
                if (theResponse.status)
                {
                    riValue = theResponse.receivedData[DIGITAL_FIRST_DATA_BYTE];
                }
                else
                {
                    // Else throw exception with the exact reason
                    throw new SyleliaCommunicationException("Unable to read data",
                        _klineRoutine.DetermineKlineResponseError(theResponse, true), new SyleliaAppExtendedExceptionInfo());
                }
            }
            else // Tacho not SE5000 or SE5000_Connekt
            {
                // Else throw exception with the exact reason
                throw new SyleliaCommunicationException("Tacho type incorrect", EnumErrorCode.EC_08,
                    new SyleliaAppExtendedExceptionInfo { SupportingData = "TachoType = " + tacho });
            }
            return riValue;
        }

        /// <summary>
        /// Same pattern, for the speed-factor identifier. The byte is returned raw, with no
        /// scaling.
        /// </summary>
        public byte FormatC3SpeedFactor(IInterfaceComms boardComms, string tacho)
        {
            byte riValue = 0;
            if ((tacho == Configuration.KLineConfiguration.TachoTypes.SE5000) ||
                (tacho == Configuration.KLineConfiguration.TachoTypes.SE5000_CONNEKT))
            {
                theResponse = _klineRoutine.ReadData(boardComms, KlineMessage.KlineDigitalRDITypes.SE5000_C3_SPEED_FACTOR);
                if (theResponse.status)
                {
                    riValue = theResponse.receivedData[DIGITAL_FIRST_DATA_BYTE];
                }
                else
                {
                    // Else throw exception with the exact reason
                    throw new SyleliaCommunicationException("Unable to read data",
                        _klineRoutine.DetermineKlineResponseError(theResponse, true), new SyleliaAppExtendedExceptionInfo());
                }
            }
            else // Tacho not SE5000 or SE5000_Connekt
            {
                // Else throw exception with the exact reason
                throw new SyleliaCommunicationException("Tacho type incorrect", EnumErrorCode.EC_08,
                    new SyleliaAppExtendedExceptionInfo { SupportingData = "TachoType = " + tacho });
            }
            return riValue;
        }
    }
}
