using Fenmerex.WP.Common.Services.Libraries.IFBoardComms;
using Fenmerex.WP.Common.Services.Libraries.KLine.Messaging;
using Fenmerex.WP.Common.Services.Libraries.KLine.Parameters.Additional.CompoundParameters;
using Fenmerex.WP.Common.XCut.Enum;
using System;
using Fenmerex.WP.Common.Services.Libraries.KLine.Configuration;

namespace Fenmerex.WP.Common.Services.Libraries.KLine.Parameters.Additional
{
    /// <summary>
    /// Reads extra recording settings. Digital reads apply to SE5000 and SE5000_Connekt. Analogue
    /// reads apply to types 2400 and 2200 and take data from offset 6. Driver consent applies to
    /// SE5000_Connekt only.
    /// </summary>
    public class FormatDisplayAdditionalRecordParameters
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
        /// Returns the raw byte at offset 7. On failure it is 0 and the error code is set.
        /// </summary>
        public Tuple<byte, EnumErrorCode> FormatD1D2Registration(IInterfaceComms boardComms, string tacho)
        {
            //Create instance of Error Code
            var errorCode = EnumErrorCode.EC_OK;

            // D1D2 registration
            byte d1d2Reg = 0;

            if ((tacho == KLineConfiguration.TachoTypes.SE5000) ||
                (tacho == KLineConfiguration.TachoTypes.SE5000_CONNEKT))
            {
                theResponse = _klineRoutine.ReadData(boardComms,
                    KlineMessage.KlineDigitalRDITypes.SE5000_VU_ADD_RECORAD_D1D2_RQD);
                if (theResponse.status == true)
                {
                    d1d2Reg = theResponse.receivedData[DIGITAL_FIRST_DATA_BYTE];
                }
                else
                {
                    // Otherwise get the error code
                    errorCode =  _klineRoutine.DetermineKlineResponseError(theResponse, true);
                }
            }
            else // Tacho not SE5000 or SE5000_Connekt
            {
                // Assign error code, fail safely
                errorCode = EnumErrorCode.EC_08;
            }
            return Tuple.Create(d1d2Reg, errorCode);
        }

        public Tuple<byte, EnumErrorCode> FormatEngineSpeedRegistration(IInterfaceComms boardComms, string tacho)
        {
            //Create instance of Error Code
            var errorCode = EnumErrorCode.EC_OK;

            // Engine Speed reg byte
            byte engineSpeedReg = 0;

            if ((tacho == KLineConfiguration.TachoTypes.SE5000) ||
                (tacho == KLineConfiguration.TachoTypes.SE5000_CONNEKT))
            {
                theResponse = _klineRoutine.ReadData(boardComms,
                    KlineMessage.KlineDigitalRDITypes.SE5000_VU_ADD_RECORAD_ES_RQD);
                if (theResponse.status == true)
                {
                    engineSpeedReg = theResponse.receivedData[DIGITAL_FIRST_DATA_BYTE];
                }
                else
                {
                    // Otherwise get the error code
                    errorCode = _klineRoutine.DetermineKlineResponseError(theResponse, true);
                }
            }
            else // Tacho not SE5000 or SE5000_Connekt
            {
                // Assign error code, fail safely
                errorCode = EnumErrorCode.EC_08;
            }
            return Tuple.Create(engineSpeedReg, errorCode);
        }

        /// <summary>
        /// Decodes 15 big-endian 16-bit values from 30 data bytes, offsets 7 to 36. VRESD must have
        /// at least 15 entries.
        /// </summary>
        public Tuple<VURangesEngineSpeedData, EnumErrorCode> FormatVURangesEngineSpeedData(IInterfaceComms boardComms,
            string tacho)
        {
            //Create instance of Error Code
            var errorCode = EnumErrorCode.EC_OK;

            // Engine Speed Data
            VURangesEngineSpeedData engineSpeedData = new VURangesEngineSpeedData();
                        
            if ((tacho == KLineConfiguration.TachoTypes.SE5000) ||
                (tacho == KLineConfiguration.TachoTypes.SE5000_CONNEKT))
            {
                theResponse = _klineRoutine.ReadData(boardComms,
                    KlineMessage.KlineDigitalRDITypes.SE5000_VU_ADD_RECORAD_ES_DATA_RQD);

                //Check for positive response
                if (theResponse.status == true)
                {
                    for (byte byteCount = 0; byteCount < 15; byteCount++)
                    {
                        //Built up the Engine Speed Ranges data from high byte and low byte
                        //increment the DID data offset by 2 bytes: High byte and low byte
                        engineSpeedData.VRESD[byteCount] = (ushort)(theResponse.receivedData[(byteCount * 2) + DIGITAL_FIRST_DATA_BYTE] << 8);
                        // Masking with 0xFF has no effect on a byte and only documents that this
                        // is the low half. For example, bytes 0x12 and 0x34 give 0x1234.
                        engineSpeedData.VRESD[byteCount] += (ushort)(theResponse.receivedData[(byteCount * 2) + DIGITAL_FIRST_DATA_BYTE + 1] & 0xFF);
                    }
                }
                else
                {
                    // Otherwise get the error code
                    errorCode = _klineRoutine.DetermineKlineResponseError(theResponse, true);
                }
            }
            else // Tacho not SE5000 or SE5000_Connekt
            {
                // Assign error code, fail safely
                errorCode = EnumErrorCode.EC_08;
            }
            return Tuple.Create(engineSpeedData, errorCode);
        }

        public Tuple<byte, EnumErrorCode> FormatVehicleSpeedRegistration(IInterfaceComms boardComms, string tacho)
        {
            //Create instance of Error Code
            var errorCode = EnumErrorCode.EC_OK;

            // Vehicle Speed Reg
            byte vehicleSpeedReg = 0;

            if ((tacho == KLineConfiguration.TachoTypes.SE5000) ||
                (tacho == KLineConfiguration.TachoTypes.SE5000_CONNEKT))
            {
                theResponse = _klineRoutine.ReadData(boardComms,
                    KlineMessage.KlineDigitalRDITypes.SE5000_VU_ADD_RECORAD_VS_RQD);
                if (theResponse.status == true)
                {
                    vehicleSpeedReg = theResponse.receivedData[DIGITAL_FIRST_DATA_BYTE];
                }
                else
                {
                    // Otherwise get the error code
                    errorCode = _klineRoutine.DetermineKlineResponseError(theResponse, true);
                }
            }
            else // Tacho not SE5000 or SE5000_Connekt
            {
                // Assign error code, fail safely
                errorCode = EnumErrorCode.EC_08;
            }
            return Tuple.Create(vehicleSpeedReg, errorCode);
        }

        /// <summary>
        /// Copies 15 single bytes from offsets 7 to 21 into VRVSD, without byte pairing.
        /// </summary>
        public Tuple<VURangesVehicleSpeedData, EnumErrorCode> FormatVURangesVehicleSpeedData(
            IInterfaceComms boardComms, string tacho)
        {
            //Create instance of Error Code
            var errorCode = EnumErrorCode.EC_OK;

            // Vehicle Speed Data
            VURangesVehicleSpeedData vehicleSpeedData = new VURangesVehicleSpeedData();

            if ((tacho == KLineConfiguration.TachoTypes.SE5000) ||
                (tacho == KLineConfiguration.TachoTypes.SE5000_CONNEKT))
            {
                theResponse = _klineRoutine.ReadData(boardComms,
                    KlineMessage.KlineDigitalRDITypes.SE5000_VU_ADD_RECORAD_VS_DATA_RQD);
                if (theResponse.status == true)
                {
                    //Load back the new correct values
                    for (byte byteCount = 0; byteCount < 15; byteCount++)
                    {
                        //Fill in the vehicle speed each byte at a time to save all the bit shifting, no conversion required
                        vehicleSpeedData.VRVSD[byteCount] = theResponse.receivedData[byteCount + DIGITAL_FIRST_DATA_BYTE];
                    }
                }
                else
                {
                    // Otherwise get the error code
                    errorCode = _klineRoutine.DetermineKlineResponseError(theResponse, true);
                }
            }
            else // Tacho not SE5000 or SE5000_Connekt
            {
                // Assign error code, fail safely
                errorCode = EnumErrorCode.EC_08;
            }
            return Tuple.Create(vehicleSpeedData, errorCode);
        }

        /// <summary>
        /// The analogue read takes the tacho type and a true flag, unlike the digital overload, and
        /// its value starts at offset 6.
        /// </summary>
        public Tuple<byte, EnumErrorCode> FormatIgnitionOnRecording(IInterfaceComms boardComms, string tacho)
        {
            //Create instance of Error Code
            var errorCode = EnumErrorCode.EC_OK;

            // Ignition On Recording
            byte ignitionOnRecording = 0;

            if ((tacho == KLineConfiguration.TachoTypes.TACHO_TYPE_2400) ||
                (tacho == KLineConfiguration.TachoTypes.TACHO_TYPE_2200))
            {
                // Uses the RDI form of ReadData rather than a DID.
                theResponse = _klineRoutine.ReadData(boardComms, tacho,
                    KlineMessage.KlineRDITypes.SE5000_IG_ON_RRECORDING, true);
                if (theResponse.status == true)
                {
                    ignitionOnRecording = theResponse.receivedData[ANALOGUE_FIRST_DATA_BYTE];
                }
                else
                {
                    // Otherwise get the error code
                    errorCode = _klineRoutine.DetermineKlineResponseError(theResponse, true);
                }
            }
            else // Tacho not 2400 or 2200
            {
                // Assign error code, fail safely
                errorCode = EnumErrorCode.EC_08;
            }
            return Tuple.Create(ignitionOnRecording, errorCode);
        }

        public Tuple<byte, EnumErrorCode> FormatDTCsEnabled(IInterfaceComms boardComms, string tacho)
        {
            //Create instance of Error Code
            var errorCode = EnumErrorCode.EC_OK;

            // DTCs Enabled
            byte dtcsEnabled = 0;

            if ((tacho == KLineConfiguration.TachoTypes.TACHO_TYPE_2400) ||
                (tacho == KLineConfiguration.TachoTypes.TACHO_TYPE_2200))
            {
                theResponse = _klineRoutine.ReadData(boardComms, tacho,
                    KlineMessage.KlineRDITypes.SE5000_DTC_ENABLED, true);
                if (theResponse.status == true)
                {
                    dtcsEnabled = theResponse.receivedData[ANALOGUE_FIRST_DATA_BYTE];
                }
                else
                {
                    // Otherwise get the error code
                    errorCode = _klineRoutine.DetermineKlineResponseError(theResponse, true);
                }
            }
            else // Tacho not 2400 or 2200
            {
                // Assign error code, fail safely
                errorCode = EnumErrorCode.EC_08;
            }
            return Tuple.Create(dtcsEnabled, errorCode);
        }

        public Tuple<byte, EnumErrorCode> FormatFourthChartTrace(IInterfaceComms boardComms, string tacho)
        {
            //Create instance of Error Code
            var errorCode = EnumErrorCode.EC_OK;

            // AD 4th Chart Trace
            byte fourthChartTrace = 0;

            if ((tacho == KLineConfiguration.TachoTypes.TACHO_TYPE_2400) ||
                (tacho == KLineConfiguration.TachoTypes.TACHO_TYPE_2200))
            {
                theResponse = _klineRoutine.ReadData(boardComms, tacho,
                    KlineMessage.KlineRDITypes.SE5000_4TH_CHART_TRACE, true);
                if (theResponse.status == true)
                {
                    fourthChartTrace = theResponse.receivedData[ANALOGUE_FIRST_DATA_BYTE];
                }
                else
                {
                    // Otherwise get the error code
                    errorCode = _klineRoutine.DetermineKlineResponseError(theResponse, true);
                }
            }
            else // Tacho not 2400 or 2200
            {
                // Assign error code, fail safely
                errorCode = EnumErrorCode.EC_08;
            }
            return Tuple.Create(fourthChartTrace, errorCode);
        }

        public Tuple<byte, EnumErrorCode> FormatAnalogueRevs(IInterfaceComms boardComms, string tacho)
        {
            //Create instance of Error Code
            var errorCode = EnumErrorCode.EC_OK;

            // IL Analogue Revs
            byte analogueRevs = 0;

            if ((tacho == KLineConfiguration.TachoTypes.TACHO_TYPE_2400) ||
                (tacho == KLineConfiguration.TachoTypes.TACHO_TYPE_2200))
            {
                theResponse = _klineRoutine.ReadData(boardComms, tacho,
                    KlineMessage.KlineRDITypes.SE5000_ANALOGUE_REVS, true);
                if (theResponse.status == true)
                {
                    analogueRevs = theResponse.receivedData[ANALOGUE_FIRST_DATA_BYTE];
                }
                else
                {
                    // Otherwise get the error code
                    errorCode = _klineRoutine.DetermineKlineResponseError(theResponse, true);
                }
            }
            else // Tacho not 2400 or 2200
            {
                // Assign error code, fail safely
                errorCode = EnumErrorCode.EC_08;
            }
            return Tuple.Create(analogueRevs, errorCode);
        }

        /// <summary>
        /// tachoVersion must not be null, or CompareTo throws before any read.
        /// </summary>
        public Tuple<RevBandLimitParameters, EnumErrorCode> FormatRevBandLimits(IInterfaceComms boardComms, string tacho, string tachoVersion)
        {
            //Create instance of Error Code
            var errorCode = EnumErrorCode.EC_OK;

            // Revolution band limits data
            RevBandLimitParameters revBandLimitData = new RevBandLimitParameters();

            byte revBandDataCount = 0;

            if ((tacho == KLineConfiguration.TachoTypes.TACHO_TYPE_2400) ||
                (tacho == KLineConfiguration.TachoTypes.TACHO_TYPE_2200))
            {
                // This is an ordinal string compare, not a numeric one. "3" is greater than "23",
                // and "100" is less than it. A result of exactly 1 selects the long-form request.
                if (tachoVersion.CompareTo("23") == 1)
                {
                    theResponse = _klineRoutine.ReadData(boardComms, tacho,
                        KlineMessage.KlineRDITypes.SE5000_REV_BAND_LIMITS_23, true);
                }
                else
                {
                    theResponse = _klineRoutine.ReadData(boardComms, tacho,
                    KlineMessage.KlineRDITypes.SE5000_REV_BAND_LIMITS, true);
                }

                if (theResponse.status == true)
                {
                    // Only three limit bytes are taken, from offsets 6 to 8, whichever request was
                    // used.
                    for (revBandDataCount = 0; revBandDataCount < 3; revBandDataCount++)
                    {
                        revBandLimitData.RevBandLimits[revBandDataCount] = theResponse.receivedData[ANALOGUE_FIRST_DATA_BYTE + revBandDataCount];
                    }
                }
                else
                {
                    // Otherwise get the error code
                    errorCode = _klineRoutine.DetermineKlineResponseError(theResponse, true);
                }
            }
            else // Tacho not 2400 or 2200
            {
                // Assign error code, fail safely
                errorCode = EnumErrorCode.EC_08;
            }
            return Tuple.Create(revBandLimitData, errorCode);
        }

        /// <summary>
        /// Returns two consent bytes from offsets 7 and 8. On failure both stay zero.
        /// </summary>
        public Tuple<byte[], EnumErrorCode> FormatDriverConsent(IInterfaceComms boardComms,
        string tacho)
        {
            //Create instance of Error Code
            var errorCode = EnumErrorCode.EC_OK;

            //Create byte array to hold driver consent byes
            byte[] driverConsentBytes = new byte[2];

            //Data Byte counter
            byte driverConsentDataCountr = 0;

            //Total Drive consent Data Bytes
            byte driverConsentDataBytes = 2;

            // Unlike the other digital reads here, plain SE5000 is refused with EC_08.
            if (tacho == KLineConfiguration.TachoTypes.SE5000_CONNEKT)
            {
                theResponse = _klineRoutine.ReadData(boardComms, KlineMessage.KlineDigitalRDITypes.SE5000_DRIVER_CONSENT);


                if (theResponse.status == true)
                {
                    // The loop runs a fixed two times, set by driverConsentDataBytes.
                    while ((driverConsentDataCountr) < driverConsentDataBytes)
                    {
                        //Load up the driver consent bytes
                        driverConsentBytes[driverConsentDataCountr] =
                            theResponse.receivedData[DIGITAL_FIRST_DATA_BYTE + driverConsentDataCountr];

                        //increment the counter
                        driverConsentDataCountr++;

                    }


                }
                else
                {
                    // Otherwise get the error code
                    errorCode = _klineRoutine.DetermineKlineResponseError(theResponse, true);
                }
            }
            else // Tacho not SE5000_Connekt
            {
                // Assign error code, fail safely
                errorCode = EnumErrorCode.EC_08;
            }
            return Tuple.Create(driverConsentBytes, errorCode);
        }

    }
}
