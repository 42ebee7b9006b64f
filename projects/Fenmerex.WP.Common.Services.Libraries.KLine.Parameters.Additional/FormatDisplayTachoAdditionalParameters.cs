/*
 * Reads single parameters from a tachograph over a K-Line link and turns each raw response into a
 * typed value, a string or a small array, paired with an EnumErrorCode. Most public methods follow
 * one path: send one read through _klineRoutine, check the response status, then take bytes at
 * fixed offsets from receivedData, or on failure ask DetermineKlineResponseError for the code.
 * Several methods first check the tacho name and return FunctionalRoutineNotSupported with a
 * freshly built result for any other model. Every method stores the latest response in the shared
 * theResponse field, so calls on one instance should not overlap. On an error the first item of
 * the result is still returned, holding the default it was built with.
 */
namespace Fenmerex.WP.Common.Services.Libraries.KLine.Parameters.Additional
{
    using System;
    using System.Diagnostics;
    using System.Text;
    using IFBoardComms;
    using KLine.Messaging;
    using CompoundParameters;
    using Kline.Parameters.Additional.CompoundParameters;
    using XCut.Enum;

    /// <summary>
    /// Format functions that utilise the common FormatDisplay class.
    /// </summary>
    public class FormatDisplayTachoAdditionalParameters : FormatDisplayParameters
    {
        /// <summary>
        /// The actual response message.
        /// </summary>
        private KlineHeader.responseMesssage theResponse;

        /// <summary>
        /// Tacho-keyed reads (KlineRDITypes) return their data from byte 6, while reads by
        /// KlineDigitalRDITypes return it from byte 7; using the wrong constant shifts every field
        /// by one byte.
        /// </summary>
        private const byte ANALOGUE_FIRST_DATA_BYTE = 6;
        private const byte DIGITAL_FIRST_DATA_BYTE = 7;
        /// <summary>
        /// With QUARIREX_CHANO_EXPECTED_BYTES this adds up to the 24-byte response
        /// FormatChanoNumber checks for (8 + 16), though that check uses the literal 24, so
        /// changing these constants does not change the check.
        /// </summary>
        private const byte NUMBER_OF_PROTOCOL_BYTES = 8;
        private const byte QUARIREX_CHANO_EXPECTED_BYTES = 16;

        /// <summary>
        /// Formats the CHANO number
        /// </summary>
        /// <param name="boardComms">Reference to the Interface</param>
        public Tuple<QuarirexChanoNumber, EnumErrorCode> FormatChanoNumber(IInterfaceComms boardComms, string tacho)
        {
            // Zero is what every method here returns when nothing failed; each error path
            // overwrites it.
            EnumErrorCode errorCode = 0;
            // Built before any read, so every exit, including an unsupported tacho, returns a
            // non-null object.
            QuarirexChanoNumber chano = new QuarirexChanoNumber();

            // Only tacho "1381" is read. Any other tacho returns the empty QuarirexChanoNumber with
            // FunctionalRoutineNotSupported.
            if (tacho == "1381")
            {
                // The scaling read comes first, so the data read is sent only after the scaling
                // byte matches the expected layout.
                theResponse = _klineRoutine.ReadScalingData(boardComms, (KlineMessage.KlineDigitalRDITypes)0xFD20);
                if (theResponse.status)
                {
                    // Byte 3 of the scaling response must be exactly 0x05; any other value stops
                    // here with the length error, and the data read is never sent.
                    if (theResponse.receivedData[3] == 0x05)
                    {
                        // Overwrites theResponse, so the scaling response can no longer be reached
                        // after this call.
                        theResponse = _klineRoutine.ReadData(boardComms, (KlineMessage.KlineDigitalRDITypes)0xFD20);
                        if (theResponse.status)
                        {
                            // Only a 24-byte response is accepted; a longer or shorter one yields
                            // V850InvalidMessageLength and leaves chano.ChanoNumber as it was
                            // built.
                            if (theResponse.receivedData.Length == 24)
                            {
                                // Copies receivedData[7] through receivedData[22] to the start of
                                // chano.ChanoNumber; the length check above ensures those indices
                                // exist.
                                Array.Copy(theResponse.receivedData, DIGITAL_FIRST_DATA_BYTE, chano.ChanoNumber, 0, QUARIREX_CHANO_EXPECTED_BYTES);
                            }
                            else
                            {
                                errorCode = EnumErrorCode.V850InvalidMessageLength;
                            }
                        }
                        else
                        {
                            // Only a failed data read gets its code from
                            // DetermineKlineResponseError; the earlier failures use fixed codes.
                            errorCode = _klineRoutine.DetermineKlineResponseError(theResponse, true);
                        }
                    }
                    else
                    {
                        Trace.WriteLine("Scaling Byte indicates parameter 0xFD20 is not the correct length for CHANO number");
                        errorCode = EnumErrorCode.V850InvalidMessageLength;
                    }
                }
                else
                {
                    // A failed scaling read is given the same length error as a wrong scaling
                    // byte, so callers cannot tell the two cases apart by code.
                    Trace.WriteLine("Unable to read scaling data");
                    errorCode = EnumErrorCode.V850InvalidMessageLength;
                }
            }
            else
            {
                errorCode = EnumErrorCode.FunctionalRoutineNotSupported;
            }

            // chano is returned even on error, so callers must check the error code before using
            // ChanoNumber.
            return Tuple.Create(chano, errorCode);
        }

        /// <summary>
        /// Formats the 7 day eject pin
        /// </summary>
        /// <param name="boardComms">Reference to the Interface</param>
        public (string sevendayejectpin, EnumErrorCode ErrorCode) FormatSevenDayEjectPIN(IInterfaceComms boardComms, string tacho, string tachoVersion)
        {
            // Stays empty unless the read succeeds, so an unsupported tacho or a failed read
            // returns an empty string with the error code.
            string ret = string.Empty;
            EnumErrorCode errorCode = 0;

            // Holds the two raw response bytes, each packing two decimal digits, one per nibble.
            Byte[] rawPIN = new Byte[2];

            // Only these two tacho names are read; any other name, including null, gives
            // FunctionalRoutineNotSupported without a read.
            if ((tacho == "2400") || (tacho == "2200"))
            {
                // Chooses the item by string comparison with "23": a version that sorts after it,
                // such as "24", reads 0xA1, while "23" or "22" reads 0xE1. A null tachoVersion
                // throws here once the tacho name has matched.
                if (tachoVersion.CompareTo("23") == 1)
                {
                    // Both branches pass the tacho name, so the response has the tacho-keyed
                    // layout with data starting at byte 6.
                    theResponse = _klineRoutine.ReadData(boardComms, tacho, (KlineMessage.KlineRDITypes)0xA1, true);
                }
                else
                {
                    theResponse = _klineRoutine.ReadData(boardComms, tacho, (KlineMessage.KlineRDITypes)0xE1, true);
                }
                if (theResponse.status)
                {
                    // Process PIN
                    rawPIN[0] = theResponse.receivedData[ANALOGUE_FIRST_DATA_BYTE];
                    rawPIN[1] = theResponse.receivedData[ANALOGUE_FIRST_DATA_BYTE + 1];
                    Byte[] PIN = new Byte[2];

                    // Each byte is decoded as two packed decimal digits, high nibble times ten
                    // plus low nibble; raw bytes 0x12 and 0x34 give 12 and 34.
                    PIN[1] = (Byte)(rawPIN[1] & 0xf);
                    PIN[1] += (Byte)((rawPIN[1] >> 4) * 10);
                    PIN[0] = (Byte)(rawPIN[0] & 0xf);
                    PIN[0] += (Byte)((rawPIN[0] >> 4) * 10);

                    // Each part is padded to two digits with the first byte first, so 0x12, 0x34
                    // gives "1234" and 0x05, 0x07 gives "0507".
                    ret = PIN[0].ToString().PadLeft(2, '0');
                    ret += PIN[1].ToString().PadLeft(2, '0');
                }
                else
                {
                    // DetermineKlineResponseError maps the failed response to a code; every call
                    // in this class passes true as the second argument.
                    errorCode = _klineRoutine.DetermineKlineResponseError(theResponse, true);
                }
            }
            else
            {
                errorCode = EnumErrorCode.FunctionalRoutineNotSupported;
            }

            return (ret, errorCode);
        }

        /// <summary>
        /// Formats the warning expiry date
        /// </summary>
        /// <param name="boardComms">Reference to the Interface</param>
        public Tuple<WarningExpiryDateParameters, EnumErrorCode> FormatWarningExpiryDate(IInterfaceComms boardComms, string tacho)
        {
            // Built up front so every path returns an object; on failure WarningExpiryDate keeps
            // whatever its constructor set.
            WarningExpiryDateParameters ret = new WarningExpiryDateParameters();
            EnumErrorCode errorCode = 0;

            // Three 1381 names are accepted here, more than FormatChanoNumber, which accepts only
            // plain "1381".
            if ((tacho == "1381") || (tacho == "1381_1C") || (tacho == "1381_1Cv2"))
            {
                // Read by digital identifier with no tacho argument, so the data starts at byte 7.
                theResponse = _klineRoutine.ReadData(boardComms, (KlineMessage.KlineDigitalRDITypes)0xFD31);
                if (theResponse.status)
                {
                    // Copies five bytes, receivedData[7] to receivedData[11], in order; a response
                    // shorter than 12 bytes throws IndexOutOfRangeException instead of returning
                    // an error code.
                    for (byte i = 0; i < 5; i++)
                    {
                        ret.WarningExpiryDate[i] = theResponse.receivedData[DIGITAL_FIRST_DATA_BYTE + i];
                    }
                }
                else
                {
                    errorCode = _klineRoutine.DetermineKlineResponseError(theResponse, true);
                }
            }
            else
            {
                errorCode = EnumErrorCode.FunctionalRoutineNotSupported;
            }
            return Tuple.Create(ret, errorCode);
        }

        /// <summary>
        /// Formats the speed mean filter values
        /// </summary>
        /// <param name="boardComms">reference to the Interface</param>
        public Tuple<SpeedMeanFilterParameters, EnumErrorCode> FormatSpeedMeanFilterParameters(IInterfaceComms boardComms, string tacho)
        {
            EnumErrorCode errorCode = 0;
            SpeedMeanFilterParameters smp = new SpeedMeanFilterParameters();
            // Only the two SE5000 names and Smart_2 are read; every other name, including the 1381
            // names, is turned away without a read.
            if ((tacho == "SE5000") || (tacho == "SE5000_Connekt") || (tacho == "Smart_2"))
            {
                theResponse = _klineRoutine.ReadData(boardComms, (KlineMessage.KlineDigitalRDITypes)0xFD90);
                if (theResponse.status)
                {
                    // Copies sixteen bytes, receivedData[7] to receivedData[22], one to one into
                    // SMFP without conversion.
                    for (byte i = 0; i < 16; i++)
                    {
                        smp.SMFP[i] = theResponse.receivedData[DIGITAL_FIRST_DATA_BYTE + i];
                    }
                }
                else
                {
                    errorCode = _klineRoutine.DetermineKlineResponseError(theResponse, true);
                }
            }
            else
            {// Not supported on Tachos 1381
                errorCode = EnumErrorCode.FunctionalRoutineNotSupported;
            }

            return Tuple.Create(smp, errorCode);
        }

        /// <summary>
        /// Formats VU RANGES Vehicle Speed Data
        /// </summary> 
        /// <param name="boardComms">Reference to the Interface</param>
        public Tuple<VURangesVehicleSpeedData, EnumErrorCode> FormatVURangesVehicleSpeedData(IInterfaceComms boardComms, string tacho)
        {
            EnumErrorCode errorCode = 0;
            VURangesVehicleSpeedData vrvsd = new VURangesVehicleSpeedData();
            if ((tacho == "SE5000") || (tacho == "SE5000_Connekt") || (tacho == "Smart_2"))
            {
                theResponse = _klineRoutine.ReadData(boardComms, (KlineMessage.KlineDigitalRDITypes)0xFD36);
                if (theResponse.status)
                {
                    // Fifteen single-byte values from receivedData[7] to receivedData[21], stored
                    // as read.
                    for (byte i = 0; i < 15; i++)
                    {
                        vrvsd.VRVSD[i] = theResponse.receivedData[DIGITAL_FIRST_DATA_BYTE + i];
                    }
                }
                else
                {
                    errorCode = _klineRoutine.DetermineKlineResponseError(theResponse, true);
                }
            }
            else
            {   // Not supported on Tachos 1381
                errorCode = EnumErrorCode.FunctionalRoutineNotSupported;
            }

            return Tuple.Create(vrvsd, errorCode);
        }

        /// <summary>
        /// Formats VU RANGES Engine Speed Data
        /// </summary> 
        /// <param name="boardComms">Reference to the Interface</param>
        public Tuple<VURangesEngineSpeedData, EnumErrorCode> FormatVURangesEngineSpeedData(IInterfaceComms boardComms, string tacho)
        {
            EnumErrorCode errorCode = 0;
            VURangesEngineSpeedData vresd = new VURangesEngineSpeedData();
            if ((tacho == "SE5000") || (tacho == "SE5000_Connekt") || (tacho == "Smart_2"))
            {
                theResponse = _klineRoutine.ReadData(boardComms, (KlineMessage.KlineDigitalRDITypes)0xFD32);
                if (theResponse.status)
                {
                    // Each of the fifteen values takes two bytes, high byte first, so the loop
                    // reads receivedData[7] to receivedData[36]; bytes 0x0B and 0xB8 give 0x0BB8,
                    // which is 3000.
                    for (byte i = 0; i < 15; i++)
                    {
                        vresd.VRESD[i] = (UInt16)(theResponse.receivedData[DIGITAL_FIRST_DATA_BYTE + (2 * i)] << 8);
                        // The & 0xff leaves the byte unchanged, and adding it to the shifted high
                        // byte cannot carry because the low eight bits are still zero.
                        vresd.VRESD[i] += (UInt16)(theResponse.receivedData[DIGITAL_FIRST_DATA_BYTE + (2 * i) + 1] & 0xff);
                    }
                }
                else
                {
                    errorCode = _klineRoutine.DetermineKlineResponseError(theResponse, true);
                }
            }
            else
            {   // Not supported on Tachos 1381
                errorCode = EnumErrorCode.FunctionalRoutineNotSupported;
            }

            return Tuple.Create(vresd, errorCode);
        }

        /// <summary>
        /// Formats the MS power parameters
        /// </summary>
        /// <param name="boardComms">Reference to the Interface</param>
        public (MSPowerParameter, EnumErrorCode) FormatMSPower(IInterfaceComms boardComms)
        {
            EnumErrorCode errorCode = 0;
            MSPowerParameter msp = new MSPowerParameter();
            // Sent without a tacho check, so every model is asked and any refusal shows only
            // through the response error.
            theResponse = _klineRoutine.ReadData(boardComms, (KlineMessage.KlineDigitalRDITypes)0xFE43);
            if (theResponse.status)
            {
                // Offsets 7 and 11 hold two consecutive four-byte floats after the digital header;
                // BitConverter reads them in the host's byte order, so on a little-endian host the
                // lowest byte comes first.
                msp.MSUnderCurrentLimit = BitConverter.ToSingle(theResponse.receivedData, 7);
                msp.MSOverCurrentLimit = BitConverter.ToSingle(theResponse.receivedData, 11);
            }
            else
            {
                errorCode = _klineRoutine.DetermineKlineResponseError(theResponse, true);
            }

            return (msp, errorCode);
        }

        /// <summary>
        /// Formats the MS Ground parameters
        /// </summary>
        /// <param name="boardComms">Reference to the Interface</param>
        public (MSPowerParameter valueRead, EnumErrorCode errorCode) FormatMSGround(IInterfaceComms boardComms)
        {
            EnumErrorCode errorCode = 0;
            MSPowerParameter msp = new MSPowerParameter();
            theResponse = _klineRoutine.ReadData(boardComms, (KlineMessage.KlineDigitalRDITypes)0xFE84);
            if (theResponse.status)
            {
                // The ground limits use a different encoding from the power limits: one byte each,
                // scaled by 0.2, so a raw 60 becomes 12.0 and the range 0 to 255 maps to 0 to
                // 51.0. They are stored in the same MSPowerParameter type.
                msp.MSUnderCurrentLimit = (float)((theResponse.receivedData[7] & 0xff) * 0.2);
                msp.MSOverCurrentLimit = (float)((theResponse.receivedData[8] & 0xff) * 0.2);
            }
            else
            {
                errorCode = _klineRoutine.DetermineKlineResponseError(theResponse, true);
            }

            return (msp, errorCode);
        }

        /// <summary>
        /// Formats the Secondary DTC Supply Threshold
        /// </summary>
        /// <param name="boardComms">Reference to the Interface</param>
        public (SecondaryDTCSupplyThresholdParameter, EnumErrorCode) FormatSecondaryDTCSupplyThreshold(IInterfaceComms boardComms, string tacho)
        {
            EnumErrorCode errorCode = 0;
            SecondaryDTCSupplyThresholdParameter sdsp = new SecondaryDTCSupplyThresholdParameter();
            theResponse = _klineRoutine.ReadData(boardComms, (KlineMessage.KlineDigitalRDITypes)0xFE4B);
            if (theResponse.status)
            {
                // Each threshold is one raw byte stored as read: under voltage from
                // receivedData[7], over voltage from receivedData[8].
                sdsp.UnderVoltage = theResponse.receivedData[DIGITAL_FIRST_DATA_BYTE];
                sdsp.OverVoltage = theResponse.receivedData[DIGITAL_FIRST_DATA_BYTE + 1];
            }
            else
            {
                errorCode = _klineRoutine.DetermineKlineResponseError(theResponse, true);
            }

            return (sdsp, errorCode);
        }

        /// <summary>
        /// Format Subsystem Identification
        /// </summary>
        public (SubsystemIdentificationParameter subsystemId, EnumErrorCode errorCode) FormatSubsystemIdentification(IInterfaceComms boardComms)
        {
            EnumErrorCode errorCode = 0;
            SubsystemIdentificationParameter subsystemId = new SubsystemIdentificationParameter();
            theResponse = _klineRoutine.ReadData(boardComms, KlineMessage.KlineDigitalRDITypes.KLINE_RDI_SUBSYS_IDS);
            if (theResponse.status)
            {
                // The identifier is one byte; the message number after it is two bytes, high byte
                // first, so 0x01, 0x02 gives 258.
                subsystemId.IdentificationId = theResponse.receivedData[DIGITAL_FIRST_DATA_BYTE];
                subsystemId.IdentificationMessage = (UInt16)((theResponse.receivedData[DIGITAL_FIRST_DATA_BYTE + 1] << 8) + theResponse.receivedData[DIGITAL_FIRST_DATA_BYTE + 2]);
            }
            else
            {
                errorCode = _klineRoutine.DetermineKlineResponseError(theResponse, true);
            }

            return (subsystemId, errorCode);
        }

        /// <summary>
        /// Formats the Car Mercedes HW Number Part
        /// </summary>
        /// <param name="boardComms">Reference to the Interface</param>
        public (String HWPartNumber, EnumErrorCode errorCode) FormatMercedesCarGroupHWPartNumber(IInterfaceComms boardComms)
        {
            EnumErrorCode errorCode = 0;
            String HWPartNumber = String.Empty;
            theResponse = _klineRoutine.ReadData(boardComms, (KlineMessage.KlineDigitalRDITypes)0xF111);
            if (theResponse.status)
            {
                // Decodes ten bytes from receivedData[7] as ASCII, where bytes above 0x7F become
                // '?'. Trim removes only white space, so padding made of other bytes, such as
                // zero, stays in the string.
                HWPartNumber = Encoding.ASCII.GetString(theResponse.receivedData, DIGITAL_FIRST_DATA_BYTE, 10);
                HWPartNumber = HWPartNumber.Trim();
            }
            else
            {

                errorCode = _klineRoutine.DetermineKlineResponseError(theResponse, true);
            }
            return (HWPartNumber, errorCode);
        }

        /// <summary>
        /// Format Mercedes Truck HW Part Number
        /// </summary>
        public (String MercedesTruckHWPartNumber, EnumErrorCode errorCode) FormatMercedesTruckHWPartNumber(IInterfaceComms boardComms)
        {
            EnumErrorCode errorCode = 0;
            String mercedesTruckHWPartNumber = String.Empty;
            theResponse = _klineRoutine.ReadData(boardComms, (KlineMessage.KlineDigitalRDITypes)0xF116);
            if (theResponse.status)
            {
                // Same decoding as the ten-byte part number but over thirteen bytes,
                // receivedData[7] to receivedData[19]; a shorter response makes GetString throw
                // ArgumentOutOfRangeException rather than return an error code.
                mercedesTruckHWPartNumber = Encoding.ASCII.GetString(theResponse.receivedData, DIGITAL_FIRST_DATA_BYTE, 13);
                mercedesTruckHWPartNumber = mercedesTruckHWPartNumber.Trim();
            }
            else
            {

                errorCode = _klineRoutine.DetermineKlineResponseError(theResponse, true);
            }
            return (mercedesTruckHWPartNumber, errorCode);
        }

        /// <summary>
        /// Format Mercedes Truck SW Part Number
        /// </summary>
        public (String mercedesTruckSWPartNumber, EnumErrorCode errorCode) FormatMercedesTruckSWPartNumber(IInterfaceComms boardComms)
        {
            EnumErrorCode errorCode = 0;
            String mercedesTruckSWPartNumber = String.Empty;
            theResponse = _klineRoutine.ReadData(boardComms, (KlineMessage.KlineDigitalRDITypes)0xF126);
            if (theResponse.status)
            {
                // Same thirteen-byte ASCII layout as the hardware part number above, read from a
                // different item.
                mercedesTruckSWPartNumber = Encoding.ASCII.GetString(theResponse.receivedData, DIGITAL_FIRST_DATA_BYTE, 13);
                mercedesTruckSWPartNumber = mercedesTruckSWPartNumber.Trim();
            }
            else
            {

                errorCode = _klineRoutine.DetermineKlineResponseError(theResponse, true);
            }
            return (mercedesTruckSWPartNumber, errorCode);
        }

        /// <summary>
        /// Format HW Version Information
        /// </summary>
        public (string hwVersionInformation, EnumErrorCode) FormatHWVersionInformation(IInterfaceComms boardComms)
        {
            EnumErrorCode errorCode = 0;
            string hwVersionInformation = string.Empty;
            // Bytes 7 and 8 are formatted rather than decoded as text, so a successful read always
            // gives exactly four hex digits.
            theResponse = _klineRoutine.ReadData(boardComms, (KlineMessage.KlineDigitalRDITypes)0xF150);
            if (theResponse.status)
            {
                // The byte is shown as two hex digits, as the send side writes it. For example,
                // 0x12 gives "12".
                var hardwareMajorVersion = theResponse.receivedData[7].ToString("X2");
                // Same conversion as the major byte. The two two-digit parts
                // are then joined, for example "24" + "05" gives "2405".
                var hardwareMinorVersion = theResponse.receivedData[8].ToString("X2");
                hwVersionInformation = hardwareMajorVersion + hardwareMinorVersion;
            }
            else
            {

                errorCode = _klineRoutine.DetermineKlineResponseError(theResponse, true);
            }
            return (hwVersionInformation, errorCode);
        }

        /// <summary>
        /// Format hardware supplier information
        /// </summary>
        public (string hardwareSupplierInformation, EnumErrorCode) FormatHWSupplierInformation(IInterfaceComms boardComms)
        {
            EnumErrorCode errorCode = 0;
            string hardwareSupplierInformation = String.Empty;
            theResponse = _klineRoutine.ReadData(boardComms, (KlineMessage.KlineDigitalRDITypes)0xF154);
            if (theResponse.status)
            {
                // Same two-byte hex formatting as the version readers, with uppercase letters from
                // "X2": 0xA0 and 0x03 give "A003".
                var hardwareVersionSupplierCode = theResponse.receivedData[7].ToString("X2");
                var hardwareDevelopmentVersion = theResponse.receivedData[8].ToString("X2");
                hardwareSupplierInformation = hardwareVersionSupplierCode + hardwareDevelopmentVersion;
            }
            else
            {
                errorCode = _klineRoutine.DetermineKlineResponseError(theResponse, true);
            }
            return (hardwareSupplierInformation, errorCode);
        }

        /// <summary>
        /// Format Software Supplier Information
        /// </summary>
        public (string softwareSupplierInformation, EnumErrorCode) FormatSWSupplierInformation(IInterfaceComms boardComms)
        {
            EnumErrorCode errorCode = 0;
            string softwareSupplierInformation = String.Empty;
            theResponse = _klineRoutine.ReadData(boardComms, (KlineMessage.KlineDigitalRDITypes)0xF155);
            if (theResponse.status)
            {
                // The local names match those in the hardware supplier reader, but the bytes come
                // from this method's own response.
                var hardwareVersionSupplierCode = theResponse.receivedData[7].ToString("X2");
                var hardwareDevelopmentVersion = theResponse.receivedData[8].ToString("X2");
                softwareSupplierInformation = hardwareVersionSupplierCode + hardwareDevelopmentVersion;
            }
            else
            {
                errorCode = _klineRoutine.DetermineKlineResponseError(theResponse, true);
            }
            return (softwareSupplierInformation, errorCode);
        }

        /// <summary>
        /// Format Software Version Information
        /// </summary>
        public (string swVersionInformation, EnumErrorCode) FormatSWVersionInformation(IInterfaceComms boardComms)
        {
            EnumErrorCode errorCode = 0;
            string swVersionInformation = string.Empty;
            theResponse = _klineRoutine.ReadData(boardComms, (KlineMessage.KlineDigitalRDITypes)0xF151);
            if (theResponse.status)
            {
                // Same conversion as the hardware version: 0x12 gives "12".
                var softwareMajorVersion = theResponse.receivedData[7].ToString("X2");
                var softwareMinorVersion = theResponse.receivedData[8].ToString("X2");
                swVersionInformation = softwareMajorVersion + softwareMinorVersion;
            }
            else
            {

                errorCode = _klineRoutine.DetermineKlineResponseError(theResponse, true);
            }
            return (swVersionInformation, errorCode);
        }

        /// <summary>
        /// Format ECU Supplier Number
        /// </summary>
        public (String ECUSupplierNumber, EnumErrorCode errorCode) FormatECUSupplierNumber(IInterfaceComms boardComms)
        {
            EnumErrorCode errorCode = 0;
            String ECUSupplierNumber = String.Empty;
            theResponse = _klineRoutine.ReadData(boardComms, (KlineMessage.KlineDigitalRDITypes)0xF179);
            if (theResponse.status)
            {
                // Four ASCII bytes, receivedData[7] to receivedData[10], with white space trimmed
                // from both ends.
                ECUSupplierNumber = Encoding.ASCII.GetString(theResponse.receivedData, DIGITAL_FIRST_DATA_BYTE, 4);
                ECUSupplierNumber = ECUSupplierNumber.Trim();
            }
            else
            {

                errorCode = _klineRoutine.DetermineKlineResponseError(theResponse, true);
            }
            return (ECUSupplierNumber, errorCode);
        }

        /// <summary>
        ///  Format VWFAZIT Identification String
        /// </summary>
        public (String vwFAZITIdentificationString, EnumErrorCode errorCode) FormatVWFAZITIdentificationString(IInterfaceComms boardComms)
        {
            EnumErrorCode errorCode = 0;
            String vwFAZITIdentificationString = String.Empty;
            theResponse = _klineRoutine.ReadData(boardComms, (KlineMessage.KlineDigitalRDITypes)0xF17C);
            if (theResponse.status)
            {
                // The six slices are contiguous and cover receivedData[7] to receivedData[29],
                // twenty-three bytes in all, so joining them gives the same text as one 23-byte
                // decode.
                String partNumberHiPart = Encoding.ASCII.GetString(theResponse.receivedData, 7, 3);
                // The one-byte middle part is decoded from a one-element copy, which gives the
                // same character as decoding receivedData[10] in place.
                String partNumberMiddlePart = Encoding.ASCII.GetString(new Byte[] { theResponse.receivedData[10] }, 0, 1);
                String partNumberLoPart = Encoding.ASCII.GetString(theResponse.receivedData, 11, 3);
                String companyIdentifier = Encoding.ASCII.GetString(theResponse.receivedData, 14, 8);
                String serialNumberHiPart = Encoding.ASCII.GetString(theResponse.receivedData, 22, 4);
                String serialNumberLoPart = Encoding.ASCII.GetString(theResponse.receivedData, 26, 4);
                // Unlike the other ASCII readers, the joined string is not trimmed, so leading,
                // trailing and inner spaces remain.
                vwFAZITIdentificationString = partNumberHiPart + partNumberMiddlePart + partNumberLoPart + companyIdentifier + serialNumberHiPart + serialNumberLoPart;
                // Only an all-white-space result is replaced, which turns a blank field into an
                // empty string; anything with a visible character is returned as read.
                if (string.IsNullOrWhiteSpace(vwFAZITIdentificationString))
                {
                    vwFAZITIdentificationString = string.Empty;
                }
            }
            else
            {

                errorCode = _klineRoutine.DetermineKlineResponseError(theResponse, true);
            }
            return (vwFAZITIdentificationString, errorCode);
        }

        /// <summary>
        /// FormatECUProductionTestSystemNumber
        /// </summary>
        public (String ecuProductionTestSystemNumber, EnumErrorCode errorCode) FormatECUProductionTestSystemNumber(IInterfaceComms boardComms)
        {
            EnumErrorCode errorCode = 0;
            String ecuProductionTestSystemNumber = String.Empty;
            theResponse = _klineRoutine.ReadData(boardComms, (KlineMessage.KlineDigitalRDITypes)0xF17D);
            if (theResponse.status)
            {
                // Same four-byte ASCII layout as the ECU supplier number, from a different item.
                ecuProductionTestSystemNumber = Encoding.ASCII.GetString(theResponse.receivedData, DIGITAL_FIRST_DATA_BYTE, 4);
                ecuProductionTestSystemNumber = ecuProductionTestSystemNumber.Trim();
            }
            else
            {

                errorCode = _klineRoutine.DetermineKlineResponseError(theResponse, true);
            }
            return (ecuProductionTestSystemNumber, errorCode);
        }

        /// <summary>
        /// Format VW Supplier Number
        /// </summary>
        public (String vwSupplierNumber, EnumErrorCode errorCode) FormatVWSupplierNumber(IInterfaceComms boardComms)
        {
            EnumErrorCode errorCode = 0;
            String vwSupplierNumber = String.Empty;
            theResponse = _klineRoutine.ReadData(boardComms, (KlineMessage.KlineDigitalRDITypes)0xF17F);
            if (theResponse.status)
            {
                // Three ASCII bytes starting at the literal offset 7, the same position as
                // DIGITAL_FIRST_DATA_BYTE.
                vwSupplierNumber = Encoding.ASCII.GetString(theResponse.receivedData, 7, 3);
                vwSupplierNumber = vwSupplierNumber.Trim();
            }
            else
            {

                errorCode = _klineRoutine.DetermineKlineResponseError(theResponse, true);
            }
            return (vwSupplierNumber, errorCode);
        }

        /// <summary>
        /// Format ODX File Identifier
        /// </summary>
        public (String ODXFileIdentifier, EnumErrorCode errorCode) FormatASAMODXFileIdentifier(IInterfaceComms boardComms)
        {
            EnumErrorCode errorCode = 0;
            String odxFileIdentifier = String.Empty;
            theResponse = _klineRoutine.ReadData(boardComms, (KlineMessage.KlineDigitalRDITypes)0xF19E);
            if (theResponse.status)
            {
                // Twenty-six ASCII bytes, receivedData[7] to receivedData[32], so the response
                // must hold at least 33 bytes.
                odxFileIdentifier = Encoding.ASCII.GetString(theResponse.receivedData, 7, 26);
                odxFileIdentifier = odxFileIdentifier.Trim();
            }
            else
            {

                errorCode = _klineRoutine.DetermineKlineResponseError(theResponse, true);
            }
            return (odxFileIdentifier, errorCode);
        }

        /// <summary>
        /// Format ODX File Version
        /// </summary>
        public (String ODXFileVersion, EnumErrorCode errorCode) FormatASAMODXFileVersion(IInterfaceComms boardComms)
        {
            EnumErrorCode errorCode = 0;
            String odxFileVersion = String.Empty;
            theResponse = _klineRoutine.ReadData(boardComms, (KlineMessage.KlineDigitalRDITypes)0xF1A2);
            if (theResponse.status)
            {
                // Six ASCII bytes, receivedData[7] to receivedData[12], trimmed.
                odxFileVersion = Encoding.ASCII.GetString(theResponse.receivedData, 7, 6);
                odxFileVersion = odxFileVersion.Trim();
            }
            else
            {

                errorCode = _klineRoutine.DetermineKlineResponseError(theResponse, true);
            }
            return (odxFileVersion, errorCode);
        }

        /// <summary>
        /// Format VW ECU Hardware Version Number
        /// </summary>
        public (String VWECUHardwareVersionNumber, EnumErrorCode errorCode) FormatVWECUHardwareVersionNumber(IInterfaceComms boardComms)
        {
            EnumErrorCode errorCode = 0;
            String vwEcuHardwareVersionNumber = String.Empty;
            theResponse = _klineRoutine.ReadData(boardComms, (KlineMessage.KlineDigitalRDITypes)0xF1A3);
            if (theResponse.status)
            {
                // Three ASCII bytes from offset 7, trimmed like the other fixed-length fields.
                vwEcuHardwareVersionNumber = Encoding.ASCII.GetString(theResponse.receivedData, 7, 3);
                vwEcuHardwareVersionNumber = vwEcuHardwareVersionNumber.Trim();
            }
            else
            {

                errorCode = _klineRoutine.DetermineKlineResponseError(theResponse, true);
            }
            return (vwEcuHardwareVersionNumber, errorCode);
        }

        /// <summary>
        /// VW Workshop System Name
        /// </summary>
        public (String VWWorkshopSystemName, EnumErrorCode errorCode) FormatVWWorkshopSystemName(IInterfaceComms boardComms)
        {
            EnumErrorCode errorCode = 0;
            String vwWorkshopSystemName = String.Empty;
            theResponse = _klineRoutine.ReadData(boardComms, (KlineMessage.KlineDigitalRDITypes)0xF1AA);
            if (theResponse.status)
            {
                // Five ASCII bytes, receivedData[7] to receivedData[11].
                vwWorkshopSystemName = Encoding.ASCII.GetString(theResponse.receivedData, 7, 5);
                vwWorkshopSystemName = vwWorkshopSystemName.Trim();
            }
            else
            {

                errorCode = _klineRoutine.DetermineKlineResponseError(theResponse, true);
            }
            return (vwWorkshopSystemName, errorCode);
        }

        /// <summary>
        /// Format VW Data Set Number
        /// </summary>
        public (String VWDataSetNumber, EnumErrorCode errorCode) FormatVWDataSetNumber(IInterfaceComms boardComms)
        {
            EnumErrorCode errorCode = 0;
            String veDataSetNumber = String.Empty;
            theResponse = _klineRoutine.ReadData(boardComms, (KlineMessage.KlineDigitalRDITypes)0xF1A0);
            if (theResponse.status)
            {
                // Unlike the fixed-length readers, this one leaves the length to ConvertToAscii
                // and passes only the start offset.
                veDataSetNumber = _klineRoutine.ConvertToAscii(theResponse.receivedData, DIGITAL_FIRST_DATA_BYTE);
            }
            else
            {

                errorCode = _klineRoutine.DetermineKlineResponseError(theResponse, true);
            }
            return (veDataSetNumber, errorCode);
        }

        /// <summary>
        /// Format VW Data Set Version Number
        /// </summary>
        public (String VWDataSetVersionNumber, EnumErrorCode errorCode) FormatVWDataSetVersionNumber(IInterfaceComms boardComms)
        {
            EnumErrorCode errorCode = 0;
            String vwDataSetVersionNumber = String.Empty;
            theResponse = _klineRoutine.ReadData(boardComms, (KlineMessage.KlineDigitalRDITypes)0xF1A1);
            if (theResponse.status)
            {
                // Same conversion as the data set number, applied to a different item.
                vwDataSetVersionNumber = _klineRoutine.ConvertToAscii(theResponse.receivedData, DIGITAL_FIRST_DATA_BYTE);
            }
            else
            {

                errorCode = _klineRoutine.DetermineKlineResponseError(theResponse, true);
            }
            return (vwDataSetVersionNumber, errorCode);
        }

        /// <summary>
        /// Reduces the printer status byte to its top two bits, which the range comments below read
        /// as the drawer and printer-ready states.
        /// </summary>
        public (byte PrinterDrawerState, EnumErrorCode ErrorCode) FormatPrinterDrawerState(IInterfaceComms boardComms)
        {
            EnumErrorCode eRetVal = 0;
            Byte bPrinterState = 0;
            theResponse = _klineRoutine.ReadData(boardComms, (KlineMessage.KlineDigitalRDITypes)0xfd47);
            if (theResponse.status)
            {
                // Taken from receivedData[7], the first data byte of a digital response.
                bPrinterState = (Byte)(theResponse.receivedData[DIGITAL_FIRST_DATA_BYTE]);
            }
            else
            {
                eRetVal = _klineRoutine.DetermineKlineResponseError(theResponse, true);
            }
            // A failed read leaves the state at 0 and so returns 0x00 together with the error
            // code.
            if ((bPrinterState >= 0x00) && (bPrinterState <= 0x3f)) // Drawer Open, printer ready
            {
                bPrinterState = 0x00;
            }
            else if ((bPrinterState >= 0x40) && (bPrinterState <= 0x7f)) // Drawer Open, printer not ready
            {
                bPrinterState = 0x40;
            }
            else if ((bPrinterState >= 0x80) && (bPrinterState <= 0xbf)) // Drawer closed, printer ready
            {
                bPrinterState = 0x80;
            }
            else if ((bPrinterState >= 0xc0) && (bPrinterState <= 0xff)) // Drawer closed, printer not ready
            {
                bPrinterState = 0xc0;
            }

            // The four ranges above cover every byte value, so exactly one branch runs and the
            // returned state equals the byte masked with 0xC0: 0x9A returns 0x80 and 0x45 returns
            // 0x40.
            return (bPrinterState, eRetVal);
        }

        /// <summary>
        /// Formats the Max Revolution per second.
        /// </summary>
        /// <param name="boardComms">Reference to the Interface</param>
        public Tuple<RevBandLimitParameters, EnumErrorCode> FormatRevBandLimits(IInterfaceComms boardComms, string tacho, string tachoVersion)
        {
            EnumErrorCode errorCode = 0;
            RevBandLimitParameters rev = new RevBandLimitParameters();
            Byte dataIndex = 0;
            if ((tacho == "2400") || (tacho == "2200"))
            {
                // Same version test as the PIN reader: a version that sorts after "23" reads 0xA5,
                // otherwise 0xE5.
                if (tachoVersion.CompareTo("23") == 1)
                {
                    theResponse = _klineRoutine.ReadData(boardComms, tacho, (KlineMessage.KlineRDITypes)0xA5, true);
                }
                else
                {
                    theResponse = _klineRoutine.ReadData(boardComms, tacho, (KlineMessage.KlineRDITypes)0xe5, true);
                }
                if (theResponse.status)
                {
                    for (dataIndex = 0; dataIndex < 3; dataIndex++)
                    {
                        // Copies three bytes, receivedData[6] to receivedData[8]; the literal 6 is
                        // the tacho-keyed data start, the same as ANALOGUE_FIRST_DATA_BYTE.
                        rev.RevBandLimits[dataIndex] = theResponse.receivedData[6 + dataIndex];
                    }
                }
                else
                {
                    errorCode = _klineRoutine.DetermineKlineResponseError(theResponse, true);
                }
            }
            else
            {
                errorCode = EnumErrorCode.FunctionalRoutineNotSupported;
            }

            return Tuple.Create(rev, errorCode);
        }

        /// <summary>
        /// Each instance creates its own routines object, and field initializers run before any
        /// constructor, so it is ready for the first call. Every read and error lookup in this
        /// class goes through it.
        /// </summary>
        private readonly IKLineMessageRoutines _klineRoutine = new KLineMessageRoutines();
    }
}
