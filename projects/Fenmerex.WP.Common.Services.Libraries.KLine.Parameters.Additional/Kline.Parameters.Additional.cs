/*
 * Writes tachograph identification records over K-Line and reads seal data back. The first class
 * turns caller values into byte arrays (ASCII text, hex text, packed BCD, or ready-made compound
 * parameter bytes) and checks the tacho type string. It then hands the bytes to the write routine
 * for one record identifier and reports success when the reply status is set and the reply byte at
 * index 4 equals the expected service identifier. Each write method passes the reply to
 * CheckForException before returning. The second class picks a read record from the tachograph
 * model and copies 55 seal bytes out of the reply.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

using Fenmerex.WP.Common.Services.Libraries.IFBoardComms;
using Fenmerex.WP.Common.Services.Libraries.KLine.Messaging;
using Fenmerex.WP.Common.XCut.SyleliaExceptions;
using Fenmerex.WP.Common.XCut.Enum;
using Fenmerex.WP.Common.Utils;
using Fenmerex.WP.Common.Services.Libraries.KLine.Parameters.Additional.CompoundParameters;

namespace Fenmerex.WP.Common.Services.Libraries.KLine.Parameters.Additional
{
    /// <summary>
    /// Each public method writes one record and returns true only when the reply matches. Where a
    /// tacho name is taken, only the names compared below are accepted, and any other name throws
    /// SyleliaCommunicationException before anything is sent.
    /// </summary>
    public class FormatSendTachoIdentificationParameters
    {
        #region Private Constants

        private const byte ANALOGUE_FIRST_DATA_BYTE = 0x06;
        private const byte ANALOGUE_FIRST_DATA_BYTE_LONG_RDI = 0x07;
        private const byte DIGITAL_FIRST_DATA_BYTE = 0x07;
        private const byte SHORT_RESPONSE_SID_POSITION = 0x03;
        /// <summary>
        /// Index in receivedData of the byte that every method in this class compares with the
        /// caller's serviceIdentifier.
        /// </summary>
        private const byte LONG_RESPONSE_SID_POSITION = 0x04;

        #endregion

        #region Readonly and Private fields

        /// <summary>
        /// One routines object per instance, created with it; every write and every reply check in
        /// this class goes through it.
        /// </summary>
        private readonly IKLineMessageRoutines _klineRoutine = new KLineMessageRoutines();
        /// <summary>
        /// Holds the reply to the most recent request. Each method assigns it before reading status
        /// or receivedData, so one call's reply never decides the next call's result.
        /// </summary>
        private KlineHeader.responseMesssage theResponse = new KlineHeader.responseMesssage();

        #endregion

        #region FormatChassisIdentification

        /// <summary>
        /// Sends value as ASCII, one byte per character, to the chassis identification record. The
        /// array sent is the one GetBytes returns, so its length follows value: a 17-character
        /// value sends 17 bytes.
        /// </summary>
        public bool FormatChassisIdentification(IInterfaceComms boardComms, string tacho, string value, byte serviceIdentifier)
        {
            bool result = false;
            byte[] setValue = new byte[16]; //chassis identification is always a 16 byte value
            ASCIIEncoding enc = new ASCIIEncoding();
            setValue = enc.GetBytes(value);

            // The name match is exact and case sensitive, so "se5000" is rejected. Encoding runs
            // before this check, so a null value throws from GetBytes before the name is looked
            // at.
            if (tacho == "SE5000" || tacho == "SE5000_Connekt")
            {
                theResponse = _klineRoutine.WriteData(boardComms, KlineMessage.KlineDigitalRDITypes.RDI_SET_CHASSIS_IDENTIFICATION_OBJECT, setValue);
            }
            else
            {
                throw new SyleliaCommunicationException("Tacho type incorrect", EnumErrorCode.ErrorNotExpected, new SyleliaAppExtendedExceptionInfo { SupportingData = "TachoType = " + tacho });
            }

            // A false status skips the index check and result stays false. A true status with a
            // reply shorter than 5 bytes makes the index throw IndexOutOfRangeException.
            if (theResponse.status == true)
            {
                if (theResponse.receivedData[LONG_RESPONSE_SID_POSITION] == serviceIdentifier)
                {
                    result = true;
                }
            }
            // Runs after result is settled and for both outcomes, so anything it raises for a
            // failed reply reaches the caller instead of the false return.
            _klineRoutine.CheckForException(theResponse);
            return result;
        }

        #endregion

        #region FormatApplicationSwId

        /// <summary>
        /// Passes value through unchanged, so the caller owns the byte layout of the application
        /// software identifier.
        /// </summary>
        public bool FormatApplicationSwId(IInterfaceComms boardComms, string tacho, byte[] value, byte serviceIdentifier)
        {
            bool result = false;

            if (tacho == "SE5000" || tacho == "SE5000_Connekt")
            {
                theResponse = _klineRoutine.WriteData(boardComms, KlineMessage.KlineDigitalRDITypes.RDI_SET_APPLICATION_SW_ID, value);
            }
            else
            {
                throw new SyleliaCommunicationException("Tacho type incorrect", EnumErrorCode.ErrorNotExpected, new SyleliaAppExtendedExceptionInfo { SupportingData = "TachoType = " + tacho });
            }

            if (theResponse.status == true)
            {
                if (theResponse.receivedData[LONG_RESPONSE_SID_POSITION] == serviceIdentifier)
                {
                    result = true;
                }
            }
            _klineRoutine.CheckForException(theResponse);
            return result;
        }

        #endregion

        #region FormatApplicationDataId

        public bool FormatApplicationDataId(IInterfaceComms boardComms, string tacho, byte[] value, byte serviceIdentifier)
        {
            bool result = false;
            byte[] arrayToSend = new byte[1];

            // The Connekt variant gets the whole array, while the plain SE5000 gets only its first
            // byte: value {0x12, 0x34} sends {0x12}. An empty value on the SE5000 branch throws
            // IndexOutOfRangeException before anything is sent.
            if (tacho == "SE5000_Connekt")
            {
                theResponse = _klineRoutine.WriteData(boardComms, KlineMessage.KlineDigitalRDITypes.RDI_SET_APPLICATION_DATA_ID, value);
            }
            else if (tacho == "SE5000")
            {
                arrayToSend[0] = value[0];
                theResponse = _klineRoutine.WriteData(boardComms, KlineMessage.KlineDigitalRDITypes.RDI_SET_APPLICATION_DATA_ID, arrayToSend);
            }
            else
            {
                throw new SyleliaCommunicationException("Tacho type incorrect", EnumErrorCode.ErrorNotExpected, new SyleliaAppExtendedExceptionInfo { SupportingData = "TachoType = " + tacho });
            }

            if (theResponse.status == true)
            {
                if (theResponse.receivedData[LONG_RESPONSE_SID_POSITION] == serviceIdentifier)
                {
                    result = true;
                }
            }
            _klineRoutine.CheckForException(theResponse);
            return result;
        }

        #endregion

        #region FormatVMSparePartNumber

        public bool FormatVMSparePartNumber(IInterfaceComms boardComms, string tacho, string value, bool bcdFormat, byte serviceIdentifier)
        {
            bool result = false;
            byte[] setValue;
            ASCIIEncoding enc = new ASCIIEncoding();
            // Packed BCD is read at offsets 0, 2, 4, 6 and 8, with the array sized value.Length /
            // 2. A 10- or 11-character value gives exactly the 5 bytes filled here. Shorter input
            // makes one of the five assignments throw IndexOutOfRangeException, and a 12-character
            // value sends a sixth byte left at zero.
            if (bcdFormat == true)
            {
                setValue = new byte[value.Length / 2];
                setValue[0] = BcdConverter.BcdFromString(value, 0);
                setValue[1] = BcdConverter.BcdFromString(value, 2);
                setValue[2] = BcdConverter.BcdFromString(value, 4);
                setValue[3] = BcdConverter.BcdFromString(value, 6);
                setValue[4] = BcdConverter.BcdFromString(value, 8);
            }
            else
            {
                // The array GetBytes returns replaces this one, so the length sent equals
                // value.Length.
                setValue = new byte[value.Length];
                setValue = enc.GetBytes(value);
            }
            if (tacho == "SE5000_Connekt" ||
                tacho == "SE5000")
            {
                theResponse = _klineRoutine.WriteData(boardComms, KlineMessage.KlineDigitalRDITypes.RDI_SET_VM_SPARE_PART_NUMBER, setValue);
            }
            else
            {
                throw new SyleliaCommunicationException("Tacho type incorrect", EnumErrorCode.ErrorNotExpected, new SyleliaAppExtendedExceptionInfo { SupportingData = "TachoType = " + tacho });
            }

            if (theResponse.status == true)
            {
                if (theResponse.receivedData[LONG_RESPONSE_SID_POSITION] == serviceIdentifier)
                {
                    result = true;
                }
            }
            _klineRoutine.CheckForException(theResponse);
            return result;
        }

        #endregion

        #region FormatVMECUSN

        /// <summary>
        /// Sends the ECU serial number either converted from a hex string or as ASCII text.
        /// setValue is replaced by the conversion result, so expectedLength only sizes the array
        /// that is replaced; it neither pads nor cuts what is sent.
        /// </summary>
        public bool FormatVMECUSN(IInterfaceComms boardComms, string tacho, string value, byte expectedLength, bool hexFormat, byte serviceIdentifier)
        {
            bool result = false;
            byte[] setValue = new byte[expectedLength];
            ASCIIEncoding enc = new ASCIIEncoding();
            if (hexFormat == true)
            {
                setValue = HexByteArrayConverter.HexToByteArray(value);
            }
            else
            {
                setValue = enc.GetBytes(value);
            }

            if (tacho == "SE5000_Connekt" ||
                tacho == "SE5000")
            {
                theResponse = _klineRoutine.WriteData(boardComms, KlineMessage.KlineDigitalRDITypes.RDI_SET_VM_ECU_SERIAL_NUMBER, setValue);
            }
            else
            {
                throw new SyleliaCommunicationException("Tacho type incorrect", EnumErrorCode.ErrorNotExpected, new SyleliaAppExtendedExceptionInfo { SupportingData = "TachoType = " + tacho });
            }

            if (theResponse.status == true)
            {
                if (theResponse.receivedData[LONG_RESPONSE_SID_POSITION] == serviceIdentifier)
                {
                    result = true;
                }
            }
            _klineRoutine.CheckForException(theResponse);
            return result;
        }

        #endregion

        #region FormatVMECUSWVN

        public bool FormatVMECUSWVN(IInterfaceComms boardComms, string tacho, string value, bool bcdFormat, byte serviceIdentifier)
        {
            bool result = false;
            byte[] setValue = new byte[value.Length];
            ASCIIEncoding enc = new ASCIIEncoding();
            if (bcdFormat == true)
            {
                // BCD input is rejected with NotSupportedException before any encoding or send,
                // and before the tacho name is checked.
                throw new NotSupportedException();
            }
            setValue = enc.GetBytes(value);

            if (tacho == "SE5000_Connekt" ||
                tacho == "SE5000")
            {
                theResponse = _klineRoutine.WriteData(boardComms, KlineMessage.KlineDigitalRDITypes.RDI_SET_VM_ECU_SOFTWARE_VERSION_NUMBER, setValue);
            }
            else
            {
                throw new SyleliaCommunicationException("Tacho type incorrect", EnumErrorCode.ErrorNotExpected, new SyleliaAppExtendedExceptionInfo { SupportingData = "TachoType = " + tacho });
            }

            if (theResponse.status == true)
            {
                if (theResponse.receivedData[LONG_RESPONSE_SID_POSITION] == serviceIdentifier)
                {
                    result = true;
                }
            }
            _klineRoutine.CheckForException(theResponse);
            return result;
        }

        #endregion

        #region FormatVMECUHN

        /// <summary>
        /// Sends value as ASCII to the same hardware number record that FormatVMECUHNTorronixFormat
        /// writes, one byte per character.
        /// </summary>
        public bool FormatVMECUHN(IInterfaceComms boardComms, string tacho, string value, byte serviceIdentifier)
        {
            bool result = false;
            byte[] setValue = new byte[value.Length];
            ASCIIEncoding enc = new ASCIIEncoding();
            setValue = enc.GetBytes(value);

            if (tacho == "SE5000_Connekt" ||
                tacho == "SE5000")
            {
                theResponse = _klineRoutine.WriteData(boardComms, KlineMessage.KlineDigitalRDITypes.RDI_SET_VM_ECU_HARDWARE_NUMBER, setValue);
            }
            else
            {
                throw new SyleliaCommunicationException("Tacho type incorrect", EnumErrorCode.ErrorNotExpected, new SyleliaAppExtendedExceptionInfo { SupportingData = "TachoType = " + tacho });
            }

            if (theResponse.status == true)
            {
                if (theResponse.receivedData[LONG_RESPONSE_SID_POSITION] == serviceIdentifier)
                {
                    result = true;
                }
            }
            _klineRoutine.CheckForException(theResponse);
            return result;
        }

        #endregion

        #region FormatVMECUHNTorronixFormat

        /// <summary>
        /// Writes the same hardware number record as FormatVMECUHN, but takes its bytes ready made
        /// from the compound parameter, so no encoding happens here.
        /// </summary>
        public bool FormatVMECUHNTorronixFormat(IInterfaceComms boardComms, string tacho, VehicleManufacturerECUHardwareNumberParameters value, byte serviceIdentifier)
        {
            bool result = false;

            if (tacho == "SE5000_Connekt" ||
                tacho == "SE5000")
            {
                theResponse = _klineRoutine.WriteData(boardComms, KlineMessage.KlineDigitalRDITypes.RDI_SET_VM_ECU_HARDWARE_NUMBER, value.VehicleMECUHNParameters);
            }
            else
            {
                throw new SyleliaCommunicationException("Tacho type incorrect", EnumErrorCode.ErrorNotExpected, new SyleliaAppExtendedExceptionInfo { SupportingData = "TachoType = " + tacho });
            }

            if (theResponse.status == true)
            {
                if (theResponse.receivedData[LONG_RESPONSE_SID_POSITION] == serviceIdentifier)
                {
                    result = true;
                }
            }
            _klineRoutine.CheckForException(theResponse);
            return result;
        }

        #endregion

        #region FormatECUId

        /// <summary>
        /// Sends the bytes held in the compound value's EcuIdentification unchanged to the ECU
        /// identification record.
        /// </summary>
        public bool FormatECUId(IInterfaceComms boardComms, string tacho, ECUIdentification value, byte serviceIdentifier)
        {
            bool result = false;

            if (tacho == "SE5000_Connekt" ||
                tacho == "SE5000")
            {
                theResponse = _klineRoutine.WriteData(boardComms, KlineMessage.KlineDigitalRDITypes.RDI_SET_ECU_ID, value.EcuIdentification);
            }
            else
            {
                throw new SyleliaCommunicationException("Tacho type incorrect", EnumErrorCode.ErrorNotExpected, new SyleliaAppExtendedExceptionInfo { SupportingData = "TachoType = " + tacho });
            }

            if (theResponse.status == true)
            {
                if (theResponse.receivedData[LONG_RESPONSE_SID_POSITION] == serviceIdentifier)
                {
                    result = true;
                }
            }
            _klineRoutine.CheckForException(theResponse);
            return result;
        }

        #endregion

        #region FormatActiveDiagnosticSession

        /// <summary>
        /// Wraps the single session byte in a one-element array, because WriteData is given byte
        /// arrays throughout this class.
        /// </summary>
        public bool FormatActiveDiagnosticSession(IInterfaceComms boardComms, string tacho, byte value, byte serviceIdentifier)
        {
            bool result = false;
            byte[] setValue = new byte[1];
            setValue[0] = value;

            if (tacho == "SE5000_Connekt" ||
                tacho == "SE5000")
            {
                // The single session byte is written to the active diagnostic session record,
                // not to the ECU identification record FormatECUId writes.
                theResponse = _klineRoutine.WriteData(boardComms, KlineMessage.KlineDigitalRDITypes.ActiveDiagnosticSession, setValue);
            }
            else
            {
                throw new SyleliaCommunicationException("Tacho type incorrect", EnumErrorCode.ErrorNotExpected, new SyleliaAppExtendedExceptionInfo { SupportingData = "TachoType = " + tacho });
            }

            if (theResponse.status == true)
            {
                if (theResponse.receivedData[LONG_RESPONSE_SID_POSITION] == serviceIdentifier)
                {
                    result = true;
                }
            }
            _klineRoutine.CheckForException(theResponse);
            return result;
        }

        #endregion

        #region FormatSYSORENGT

        /// <summary>
        /// Uses the same hex-or-ASCII choice as FormatVMECUSN, aimed at the system name record.
        /// Here too expectedLength does not limit the bytes sent.
        /// </summary>
        public bool FormatSYSORENGT(IInterfaceComms boardComms, string tacho, string value, byte expectedLength, bool hexFormat, byte serviceIdentifier)
        {
            bool result = false;
            byte[] setValue = new byte[expectedLength];
            ASCIIEncoding enc = new ASCIIEncoding();
            if (hexFormat == true)
            {
                setValue = HexByteArrayConverter.HexToByteArray(value);
            }
            else
            {
                setValue = enc.GetBytes(value);
            }

            if (tacho == "SE5000_Connekt" ||
                tacho == "SE5000")
            {
                theResponse = _klineRoutine.WriteData(boardComms, KlineMessage.KlineDigitalRDITypes.RDI_SET_SYSTEM_NAME, setValue);
            }
            else
            {
                throw new SyleliaCommunicationException("Tacho type incorrect", EnumErrorCode.ErrorNotExpected, new SyleliaAppExtendedExceptionInfo { SupportingData = "TachoType = " + tacho });
            }

            if (theResponse.status == true)
            {
                if (theResponse.receivedData[LONG_RESPONSE_SID_POSITION] == serviceIdentifier)
                {
                    result = true;
                }
            }
            _klineRoutine.CheckForException(theResponse);
            return result;
        }

        #endregion

        #region FormatSYSORENGTVOLVO

        /// <summary>
        /// Writes the system name record from the prebuilt SystemNameParametersId array, the
        /// alternative to the string form in FormatSYSORENGT.
        /// </summary>
        public bool FormatSYSORENGTVOLVO(IInterfaceComms boardComms, string tacho, SystemNameParameters value, byte serviceIdentifier)
        {
            bool result = false;

            if (tacho == "SE5000_Connekt" ||
                tacho == "SE5000")
            {
                theResponse = _klineRoutine.WriteData(boardComms, KlineMessage.KlineDigitalRDITypes.RDI_SET_SYSTEM_NAME, value.SystemNameParametersId);
            }
            else
            {
                throw new SyleliaCommunicationException("Tacho type incorrect", EnumErrorCode.ErrorNotExpected, new SyleliaAppExtendedExceptionInfo { SupportingData = "TachoType = " + tacho });
            }

            if (theResponse.status == true)
            {
                if (theResponse.receivedData[LONG_RESPONSE_SID_POSITION] == serviceIdentifier)
                {
                    result = true;
                }
            }
            _klineRoutine.CheckForException(theResponse);
            return result;
        }

        #endregion

        #region FormatSWVersionInformation

        /// <summary>
        /// Unlike the methods above, this one takes no tacho name and sends for any model. The else
        /// branch sets false again, so the outcome matches the other methods: true only for a good
        /// status with a matching service byte.
        /// </summary>
        public bool FormatSWVersionInformation(IInterfaceComms boardComms, string value, byte serviceIdentifier)
        {
            bool result = false;
            byte[] setValue = new byte[3];

            // PadRight(4, '0') makes the string at least 4 characters long, and StringToByteArray turns
            // each pair of hex digits into one byte. "0102" gives { 0x01, 0x02 } and "01" becomes
            // "0100". Input longer than 6 characters gives more than 3 bytes,
            // and CopyTo then throws.
            StringToByteArray(value.PadRight(4, '0')).CopyTo(setValue, 0);
            // The third byte is always sent as zero, even when a six-character input filled it:
            // "010203" sends {0x01, 0x02, 0x00}.
            setValue[2] = 0;

            theResponse = _klineRoutine.WriteData(boardComms, KlineMessage.KlineDigitalRDITypes.RDI_SET_SOFTWARE_VER_NUM, setValue);
            if (theResponse.status == true)
            {
                if (theResponse.receivedData[LONG_RESPONSE_SID_POSITION] == serviceIdentifier)
                    result = true;
            }
            else
            {
                result = false;
            }

            _klineRoutine.CheckForException(theResponse);
            return result;
        }

        #endregion

        #region FormatHWVersionInformation

        /// <summary>
        /// Encodes the hardware version the same way as FormatSWVersionInformation: "0A" pads to
        /// "0A00" and sends {0x0A, 0x00, 0x00}. Like that method, it has no tacho-name check.
        /// </summary>
        public bool FormatHWVersionInformation(IInterfaceComms boardComms, string value, byte serviceIdentifier)
        {
            bool result = false;
            byte[] setValue = new byte[3];
            StringToByteArray(value.PadRight(4, '0')).CopyTo(setValue, 0);
            setValue[2] = 0;
            theResponse = _klineRoutine.WriteData(boardComms, KlineMessage.KlineDigitalRDITypes.RDI_SET_HARDWARE_VER_NUM, setValue);
            if (theResponse.status == true)
            {
                if (theResponse.receivedData[LONG_RESPONSE_SID_POSITION] == serviceIdentifier) result = true;
            }
            else
            {
                result = false;
            }

            _klineRoutine.CheckForException(theResponse);
            return result;
        }

        #endregion

        #region FormatBradetoTruckSWPartNumber

        /// <summary>
        /// PadRight(13) adds spaces until the text is 13 characters long, so "AB" becomes "AB" plus
        /// 11 spaces and 13 bytes are sent. Longer text is not cut and sends one byte per
        /// character. Encoding.ASCII turns characters outside ASCII into '?'.
        /// </summary>
        public bool FormatBradetoTruckSWPartNumber(IInterfaceComms boardComms, string value, byte serviceIdentifier)
        {
            bool result = false;

            byte[] setValue = System.Text.Encoding.ASCII.GetBytes((value).PadRight(13));

            theResponse = _klineRoutine.WriteData(boardComms, KlineMessage.KlineDigitalRDITypes.RDI_SET_SW_PART_NUMBER, setValue);
            if (theResponse.status == true)
            {
                if (theResponse.receivedData[LONG_RESPONSE_SID_POSITION] == serviceIdentifier) result = true;
            }
            else
            {
                result = false;
            }

            _klineRoutine.CheckForException(theResponse);
            return result;
        }

        #endregion

        #region FormatBradetoTruckHWPartNumber

        /// <summary>
        /// Builds the hardware part number the same way, as at least 13 space-padded ASCII bytes,
        /// and writes it to the hardware part number record.
        /// </summary>
        public bool FormatBradetoTruckHWPartNumber(IInterfaceComms boardComms, string value, byte serviceIdentifier)
        {
            bool result = false;

            byte[] setValue = System.Text.Encoding.ASCII.GetBytes(value.PadRight(13));

            theResponse = _klineRoutine.WriteData(boardComms, KlineMessage.KlineDigitalRDITypes.RDI_SET_HW_PART_NUMBER, setValue);
            if (theResponse.status == true)
            {
                if (theResponse.receivedData[LONG_RESPONSE_SID_POSITION] == serviceIdentifier) result = true;
            }
            else
            {
                result = false;
            }

            _klineRoutine.CheckForException(theResponse);
            return result;
        }

        #endregion

        #region StringToByteArray

        /// <summary>
        /// Reads hex text two characters at a time: "0A1F" gives {0x0A, 0x1F}. Convert.ToByte with
        /// base 16 throws FormatException on a non-hex pair. An odd length makes the last Substring
        /// run past the end and throw ArgumentOutOfRangeException; "12345" fails at index 4.
        /// </summary>
        private static byte[] StringToByteArray(string hex)
        {
            int numberChars = hex.Length;
            byte[] bytes = new byte[numberChars / 2];
            for (int i = 0; i < numberChars; i += 2)
                bytes[i / 2] = Convert.ToByte(hex.Substring(i, 2), 16);
            return bytes;
        }

        #endregion
    }

    /// <summary>
    /// Reads seal data from a tachograph, choosing the read record by model. An unknown model gets
    /// an error code back instead of an exception from this class.
    /// </summary>
    public class FormatDisplayTachoSealParameters
    {
        #region Private Constants

        private const byte ANALOGUE_FIRST_DATA_BYTE = 0x06;
        private const byte ANALOGUE_FIRST_DATA_BYTE_LONG_RDI = 0x07;
        /// <summary>
        /// Offset in receivedData where the seal bytes start, used as the base index of the copy in
        /// FormatSealsNumbers.
        /// </summary>
        private const byte DIGITAL_FIRST_DATA_BYTE = 0x07;

        #endregion

        #region Readonly and Private fields

        private readonly IKLineMessageRoutines _klineRoutine = new KLineMessageRoutines();
        /// <summary>
        /// Last read reply, kept across calls. FormatSealsNumbers assigns it only for the three
        /// recognised models.
        /// </summary>
        private KlineHeader.responseMesssage theResponse = new KlineHeader.responseMesssage();
        #endregion

        #region FormatSealsNumbers

        /// <summary>
        /// Returns the 55 seal bytes paired with ERR_NONE after a good read. For an unrecognised
        /// model, or for a failed read, the array stays all zeros; the code is then
        /// ErrorNotExpected or comes from DetermineKlineResponseError.
        /// </summary>
        public Tuple<byte[], EnumErrorCode> FormatSealsNumbers(IInterfaceComms boardComms, EnumSupportedTachographModel tacho)
        {
            byte[] sealData = new byte[55]; //size of seal data is the same on all tachographs
            EnumErrorCode errCode = EnumErrorCode.ERR_NONE;
            byte i = 0; //starting index
            byte buffSize = 55; //total number of bytes to be stored in the array

            // Each supported model maps to its own read record. The comparison is on exact enum
            // values, so any other model falls through to the final else.
            if (tacho == EnumSupportedTachographModel.DTCO1381_SE5000_CONNEKT_8_0_00006005690D0000)
                theResponse = _klineRoutine.ReadData(boardComms, KlineMessage.KlineDigitalRDITypes.RDI_READ_MODE_SEAL_AND_TYPEDATA);
            else if (tacho == EnumSupportedTachographModel.DTCO1386_SE5001_CONNEKT_00006161690D4800)
                theResponse = _klineRoutine.ReadData(boardComms, KlineMessage.KlineDigitalRDITypes.RDI_READ_CAL_HISTORY_VAL_FROM_SESSION_AND_SEALS);
            else if (tacho == EnumSupportedTachographModel.DTCO1388_SE5002_CONNEKT_00004628590D0000)
                theResponse = _klineRoutine.ReadData(boardComms, KlineMessage.KlineDigitalRDITypes.RDI_READ_SEAL_DATA);
            else
                // For an unsupported model no request is sent, so theResponse still holds the
                // previous reply or the initial empty one and is not looked at.
                return new Tuple<byte[], EnumErrorCode>(sealData, EnumErrorCode.ErrorNotExpected);

            // The copy moves receivedData[7] through receivedData[61] into sealData[0] through
            // sealData[54]. A good reply therefore needs at least 62 bytes, or the loop throws
            // IndexOutOfRangeException. A byte counter is enough because the loop stops at 55.
            if (theResponse.status == true)
            {
                // Only go through 55 bytes of seal data
                while (i < buffSize)
                {
                    // start saving seal data from location 7 onwards
                    sealData[i] = theResponse.receivedData[DIGITAL_FIRST_DATA_BYTE + i];
                    i++;
                }
            }
            else
            {
                // Turns a failed or missing reply into an error code.
                errCode = _klineRoutine.DetermineKlineResponseError(theResponse, true);
            }

            // The same array instance is returned whether it was filled or left at zero, paired
            // with whichever code the branch above produced.
            return new Tuple<byte[], EnumErrorCode>(sealData, errCode);
        }

        #endregion
    }
}
