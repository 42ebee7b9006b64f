/*
 * Reads and writes the tachograph's settings block as five editable ReadModify parameters:
 * K-factor, pulses per revolution, low power band, economy band and poor economy band.
 * GetAllReadModifyParameters sends a fixed three-byte request, keeps the raw reply in
 * _originalData, and decodes each field from packed bytes and nibbles, replacing out-of-range
 * values with defaults. SaveAllReadModifyParameters needs that earlier read. It packs the edited
 * values into an eleven-byte message whose bytes from index 3 onward mirror the reply layout, then
 * confirms the write by comparing the device's reply with what was sent. SaveReadModifyParams
 * sends nothing and only adjusts band limits in the list.
 */
namespace Fenmerex.WP.Applications.Programmer.Libraries.DA.DataProviders
{
    using System;
    using System.Collections.Generic;
    using System.Threading;
    using Interfaces.DataModels;
    using Interfaces.DataProviders;
    using Common.Services.Libraries.DateTimeConversion;
    using Common.Services.Libraries.IFBoardComms;
    using Common.XCut;
    using Common.XCut.DTO;
    using Common.XCut.Enum;
    using Resources.Properties;
    using Common.Services.Contracts.KLine;
    using Common.Services.Libraries.KLine.Messaging;
    using Common.Services.Libraries.KLine;
    using Common.XCut.SyleliaExceptions;
    using DataModels;
    using Common.Controls.ControlsXCut.KeyBoardControl.Enums;

    /// <summary>
    /// The different types of tachograph supported by the application must implement this virtual class. 
    /// All data access passes through each instance of the derived class.
    /// </summary>
    public class ReadModifyEgk100DataProvider : ReadModifyBaseDataProvider
    {
        /// <summary>
        /// This is the gap kept between the economy band and the lowest allowed poor economy band.
        /// For example, economy 1500 gives a poor economy minimum of 1700.
        /// </summary>
        private const int RANGEADJUSTMENT_EGK100_POORECONOMY_MIN = 200;
        /// <summary>
        /// Holds the last settings block that was read. Saving is refused while this is null.
        /// </summary>
        private byte[] _originalData;

        /// <summary>
        /// The comms object and tacho type go to the base class, and the provider starts with a
        /// fresh ReadModifyComms state.
        /// </summary>
        public ReadModifyEgk100DataProvider(ITachoType tachoType, IInterfaceComms interfaceComms)
            : base(interfaceComms, tachoType)
        {
            CommsState = new ReadModifyComms();
        }

        #region properties

        private string DecimalDelimiter
        {
            get
            {
                // This is the current thread culture's separator, used both to format pulses per
                // revolution and to strip it again when saving. For example, the value shows as
                // "25.5" under a period culture and "25,5" under a comma culture.
                return System.Threading.Thread.CurrentThread.CurrentCulture.NumberFormat.NumberDecimalSeparator;
            }
        }

        #endregion



        #region Public methods

        /// <summary>
        /// Nothing is released for this tachograph, and the state passed in is returned unchanged.
        /// </summary>
        public override IReadModifyComms StopCommsResources(IReadModifyComms commsState)
        {
            return commsState;
        }

        public override List<ReadModify> GetAllReadModifyParameters()
        {
            List<ReadModify> readModifyParams = new List<ReadModify>();

            // Build and send request
            byte[] messageData = new byte[3];
            messageData[0] = 0xff;
            messageData[1] = 0xab;
            messageData[2] = 0xb0;

            // ReceivedMessageType is reset before sending and again before waiting, so the NAck
            // check below only sees a type set after the reset.
            InterfaceComms.ReceivedMessageType = MessageTypes.Invalid_Message;
            InterfaceComms.Wait(50);
            InterfaceComms.SendMessage(MessageTypes.Fenmerex, 3, messageData);

            InterfaceComms.ReceivedMessageType = MessageTypes.Invalid_Message;
            InterfaceComms.WaitForResponse(MessageTypes.Fenmerex, 10 * 1000);

            // A timeout reports CouldntEstablishConnection. A NAck reply, checked next, reports
            // TimeoutWaitingForPosResponse instead.
            if (InterfaceComms.TimeoutState)
               throw new SyleliaCommunicationException("Egk100 Parameters not read",  EnumErrorCode.CouldntEstablishConnection, new SyleliaAppExtendedExceptionInfo());

            if (InterfaceComms.ReceivedMessageType == MessageTypes.NAck)
                throw new SyleliaCommunicationException("Egk100 Parameters not read", EnumErrorCode.TimeoutWaitingForPosResponse, new SyleliaAppExtendedExceptionInfo());

            // capture data
            this._originalData = InterfaceComms.ReceivedData;

            #region extract response

            // If the value is valid add it to the list, otherwise make it 8,000.
            ReadModify readModifyParam = getKFactor(_originalData);
            // Each decoder here returns a new object, replacing invalid values with defaults, so
            // these null checks pass.
            if (readModifyParam != null)
                readModifyParams.Add(readModifyParam);

            readModifyParam = getPulsesPerRev(_originalData);
            if (readModifyParam != null)
                readModifyParams.Add(readModifyParam);

            readModifyParam = getLowPowerBand(_originalData);
            if (readModifyParam != null)
                readModifyParams.Add(readModifyParam);

            readModifyParam = getEconomyBand(_originalData);
            if (readModifyParam != null)
                readModifyParams.Add(readModifyParam);

            //read poor economy with extracted than poor economy max;
            ushort EconomyMinRevs;
            // The poor economy band is decoded last because its lower limit is the economy value
            // plus 200. With economy 1400, a stored poor economy below 1600 or above 2400 becomes
            // 1600.
            if (readModifyParam != null && ushort.TryParse(readModifyParam.Value, out EconomyMinRevs)) // will fail if economy band invalid
            {
                readModifyParam = getPoorEconomyBand(_originalData, EconomyMinRevs);
                if (readModifyParam != null)
                    readModifyParams.Add(readModifyParam);
            }

            #endregion

            return readModifyParams;
        }

        public override bool SaveAllReadModifyParameters(List<ReadModify> readModifyParams)
        {
            bool resultBool = false;

            byte[] messageData;

            // A save needs a non-empty list and a previous read. Without them a SyleliaException
            // is thrown rather than false being returned.
            if (readModifyParams != null && readModifyParams.Count > 0 && _originalData != null)
            {
                messageData = new byte[11];
                messageData[0] = 0xff;
                messageData[1] = 0xab;
                messageData[2] = 0x86;


                #region build request from modified data


                // K-factor
                UInt32 kFactor = Convert.ToUInt32(ReadModify.Utility.ExtractParameterValueAsString(readModifyParams, ReadModifyParameterType.KFactor));
                // Bytes 3 and 4 carry the K-factor low byte first, and only bits 8-14 are kept in
                // the high byte. For example, 8000 (0x1F40) gives 0x40 then 0x1F.
                messageData[3] = (byte)(kFactor & 0xff); //K-factor low byte
                messageData[4] = (byte)((kFactor & 0x7f00) >> 8); //K-factor high nibble

                // Pulses per revolution is shown with one decimal. Appending "00" and removing the
                // separator turns the shown value into the stored count times 100: "25.5" becomes
                // "25.500", then "25500", which is divided down to 255.
                string value = ReadModify.Utility.ExtractParameterValueAsString(readModifyParams, ReadModifyParameterType.PulsesPerRev) + "00";
                // remove any decimal point
                value = value.Replace(DecimalDelimiter, "");
                value = value.Replace(",", ""); // to cover metric and imperial decimal separators
                UInt16 pulsesPerRev = Convert.ToUInt16(value);
                pulsesPerRev = (UInt16)(pulsesPerRev / 100);
                // The low byte goes to byte 5 and bits 8-11 go to the low nibble of byte 6. For
                // example, 300 (0x12C) gives 0x2C and 1.
                messageData[5] = (byte)(pulsesPerRev & 0xff); // low byte
                messageData[6] = (byte)((pulsesPerRev & 0xf00) >> 8);   // lowest nibble = bits 8-11

                // LP band
                UInt16 lowPowerBand = Convert.ToUInt16(ReadModify.Utility.ExtractParameterValueAsString(readModifyParams, ReadModifyParameterType.LowPowerBand));
                // The low power band shares byte 6, putting its bits 0-3 in the high nibble, and
                // its bits 4-11 go to byte 7. For example, 900 (0x384) adds 0x40 to byte 6 and
                // writes 0x38 to byte 7.
                messageData[6] = (byte)(messageData[6] + ((lowPowerBand & 0xf) << 4));    // lower nibble = bits 0-3
                messageData[7] = (byte)((lowPowerBand & 0xff0) >> 4);   // bits 4-7

                // Economy band
                UInt16 economyBand = Convert.ToUInt16(ReadModify.Utility.ExtractParameterValueAsString(readModifyParams, ReadModifyParameterType.EconomyBand));
                // For example, economy 1400 (0x578) writes 0x78 to byte 8 and 5 to the low nibble
                // of byte 9.
                messageData[8] = (byte)(economyBand & 0xff); //low byte
                messageData[9] = (byte)((economyBand & 0xf00) >> 8);   // lowest nibble = bits 8-11


                // Poor-Eco band
                UInt16 poorEconomyBand = Convert.ToUInt16(ReadModify.Utility.ExtractParameterValueAsString(readModifyParams, ReadModifyParameterType.PoorEconomy));
                // Poor economy uses the same split as the low power band, over bytes 9 and 10. For
                // example, 1600 (0x640) adds 0 to byte 9 and writes 0x64 to byte 10.
                messageData[9] = (byte)(messageData[9] + ((poorEconomyBand & 0xf) << 4));    // lower nibble = bits 0-3
                messageData[10] = (byte)((poorEconomyBand & 0xff0) >> 4);   // bits 4-7

                #endregion
                #region send request, receipt ACK

                InterfaceComms.ReceivedMessageType = MessageTypes.Invalid_Message;
                InterfaceComms.Wait(50);
                InterfaceComms.SendMessage(MessageTypes.Fenmerex, 11, messageData);

                InterfaceComms.ReceivedMessageType = MessageTypes.Invalid_Message;
                // The write reply is given 5 * 1000 to arrive, half the time allowed for the read.
                InterfaceComms.WaitForResponse(MessageTypes.Fenmerex, 5 * 1000);

                // As in the read, a timeout and a NAck map to different error codes.
                if (InterfaceComms.TimeoutState)
                {
                    throw new SyleliaCommunicationException("Communications error whilst attempting to save data", EnumErrorCode.DataSaveRequestNotAck, new SyleliaAppExtendedExceptionInfo());
                }

                if (InterfaceComms.ReceivedMessageType == MessageTypes.NAck)
                {
                    throw new SyleliaCommunicationException("Communications error whilst attempting to save data", EnumErrorCode.TimeoutWaitingForPosResponse, new SyleliaAppExtendedExceptionInfo());
                }
                #endregion
                #region compare data
                byte[] confirmationData = new byte[messageData.Length];

                // The reply is copied in from index 3, so reply byte 0 lines up with message byte
                // 3, where the packed fields begin. A reply longer than eight bytes makes
                // Array.Copy throw ArgumentException. A shorter one leaves zeros in the remaining
                // positions, and those zeros must then match the sent bytes.
                Array.Copy(InterfaceComms.ReceivedData, 0, confirmationData, 3, InterfaceComms.ReceivedData.Length); //Confirmation data is sent with the same header or something like that so theres an offset required for comparison

                ushort x = 3; // data requested offset in data response
                bool comparisonSuccess = true;
                // Bytes from index 3 up to the end of the write message are compared.
                while (x < messageData.Length && comparisonSuccess)
                {
                    comparisonSuccess = (messageData[x] == confirmationData[x]);
                    x++;
                }
                // Any mismatch throws with the tacho type attached instead of returning false, so
                // a true result means every written byte came back unchanged.
                if (comparisonSuccess)
                    resultBool = true;
                else
                    throw new SyleliaException("Data save confirmation failed", EnumErrorCode.DataSaveConfirmationFailed, new SyleliaAppExtendedExceptionInfo() { TachoType = TachoType.TachoId });
                #endregion
            }
            else
                throw new SyleliaException("Data must be read before being saved", EnumErrorCode.DataSaveConfirmationFailed, new SyleliaAppExtendedExceptionInfo() { TachoType = TachoType.TachoId });
            return resultBool;
        }

        public override bool SaveReadModifyParams(List<ReadModify> readModifyParams)
        {
            #region adjust band lower values
            // adjust band lower values
            ReadModify param = null;
            // Only the economy and low power bands lead to a limit adjustment, and all other
            // parameters are left alone.
            for (int readModifyIdx = 0; readModifyIdx < readModifyParams.Count; readModifyIdx++)
            {
                param = readModifyParams[readModifyIdx];
                switch (param.Type)
                {
                    case ReadModifyParameterType.EconomyBand:
                    case ReadModifyParameterType.LowPowerBand:
                        {
                            // float.Parse uses the current culture and throws FormatException if a
                            // band value is not numeric.
                            RecalculateEconomyBands(readModifyParams, param.Type, float.Parse(param.Value));
                            break;
                        }
                }
            }
            #endregion
            // No message goes to the device here. The list's metadata is changed in place, and the
            // method returns true.
            return true;
        }

        #endregion

        #region Private methods

        /// <summary>
        /// Maps the changed band to the band above it and raises that band's Metadata.MinValue. For
        /// example, economy 1800 sets the poor economy minimum to 2000.
        /// </summary>
        private static void RecalculateEconomyBands(List<ReadModify> readModifyParams, ReadModifyParameterType type,
            float newBandValue)
        {
            float newFromValue = 0;
            float newToValue = 0;

            switch (type)
            {
                case ReadModifyParameterType.LowPowerBand:
                    type = ReadModifyParameterType.EconomyBand;
                    break;

                case ReadModifyParameterType.EconomyBand:
                    type = ReadModifyParameterType.PoorEconomy;
                    newFromValue = newBandValue + RANGEADJUSTMENT_EGK100_POORECONOMY_MIN;
                    // newTo is 2400 for all cases, do not alter
                    break;

                default:
                    return;
            }

            // determine if any change required
            if (!(newFromValue.Equals(0) && newToValue.Equals(0)))
            {
                int index = ReadModify.Utility.ExtractParameterIndex(readModifyParams, type);
                // A band missing from the list gives index -1 and is skipped.
                if (index >= 0)
                {
                    if (!newFromValue.Equals(0))
                        readModifyParams[index].Metadata.MinValue = newFromValue;

                    if (!newToValue.Equals(0))
                        readModifyParams[index].Metadata.MaxValue = newToValue;

                    if (type == ReadModifyParameterType.EconomyBand)
                    {
                        float economyBand;
                        if (float.TryParse(ReadModify.Utility.ExtractParameter(readModifyParams, ReadModifyParameterType.EconomyBand).Value, out economyBand))
                            RecalculateEconomyBands(readModifyParams, ReadModifyParameterType.EconomyBand, economyBand);
                    }
                }
                
            }
        }

        private ReadModify getEconomyBand(byte[] receivedData)
        {
            // read value from received data
            UInt16 value = receivedData[5];
            // The economy value is byte 5 plus the low nibble of byte 6 as bits 8-11. For example,
            // 0x78 with 0x05 gives 1400.
            value += (UInt16)((receivedData[6] & 0xf) << 8);
            // The value is rounded down to a multiple of 10, so 1405 becomes 1400. Anything then
            // outside 1400-2100 is replaced by 1400.
            value -= (UInt16)(value % 10);

            // validate
            if (value < 1400 || value > 2100)
                value = 1400;

            // build a new read modify object
            return new ReadModify(ReadModifyParameterType.EconomyBand, WPResources.EconomyBand, System.Convert.ToString(value))
            {
                Metadata = new ReadModifyParameterMetadata(KeyboardDataType.Numeric, 4, 4, 1400, 2100, KeyboardInputType.Initialised) { Steps = 10 }
            };
        }

        /// <summary>
        /// The K-factor is read from bytes 0 and 1, low byte first, so 0x40 then 0x1F gives 8000.
        /// Anything outside 2400-24804 is replaced by 8000.
        /// </summary>
        private ReadModify getKFactor(byte[] receivedData)
        {
            // read value from received data
            UInt16 value = (UInt16)((receivedData[1] << 8) + receivedData[0]);

            // validate
            if (value < 2400 || value > 24804)
                value = 8000;

            return new ReadModify(ReadModifyParameterType.KFactor, WPResources.WPKFactor, System.Convert.ToString(value))
            {
                Metadata = new ReadModifyParameterMetadata(KeyboardDataType.Numeric, 4, 5, 2400, 24804, KeyboardInputType.Initialised)
            };
        }

        private ReadModify getLowPowerBand(byte[] receivedData)
        {
            // read value from received data
            UInt16 value = (UInt16)(receivedData[3] >> 4);
            // The low power value is the high nibble of byte 3 as bits 0-3 plus byte 4 as bits
            // 4-11. For example, nibble 4 with byte 0x38 gives 900.
            value += (UInt16)(receivedData[4] << 4);
            // The value is rounded down to a multiple of 10, and anything then outside 900-1300 is
            // replaced by 900.
            value -= (UInt16)(value % 10);

            // validate
            if (value < 900 || value > 1300)
                value = 900;

            // build a new read modify object
            return new ReadModify(ReadModifyParameterType.LowPowerBand, WPResources.LowPowerBand, System.Convert.ToString(value))
            {
                Metadata = new ReadModifyParameterMetadata(KeyboardDataType.Numeric, 3, 4, 900, 1300, KeyboardInputType.Initialised) { Steps = 10 }
            };
        }

        /// <summary>
        /// economyRevs is the economy band decoded just before. The keyboard metadata minimum stays
        /// at a fixed 1600 until SaveReadModifyParams raises it.
        /// </summary>
        private ReadModify getPoorEconomyBand(byte[] receivedData, UInt16 economyRevs)
        {
            // read value from received data
            UInt16 value = (UInt16)(receivedData[6] >> 4);
            // This mirrors the low power layout: the high nibble of byte 6 as bits 0-3 plus byte 7
            // as bits 4-11.
            value += (UInt16)(receivedData[7] << 4);
            // After rounding down to a multiple of 10, values below economyRevs + 200 or above
            // 2400 become economyRevs + 200. For example, with economy 1500 a stored 1650 becomes
            // 1700.
            value -= (UInt16)(value % 10);

            // Now determined from value calculated for economy band
            if (value < economyRevs + RANGEADJUSTMENT_EGK100_POORECONOMY_MIN || value > 2400)
                value = (ushort)(economyRevs + RANGEADJUSTMENT_EGK100_POORECONOMY_MIN); 

            // build a new read modify object
            return new ReadModify(ReadModifyParameterType.PoorEconomy, WPResources.PoorEconomy, System.Convert.ToString(value))
            {
                Metadata = new ReadModifyParameterMetadata(KeyboardDataType.Numeric, 4, 4, 1600, 2400, KeyboardInputType.Initialised) { Steps = 10 }
            };
        }

        private ReadModify getPulsesPerRev(byte[] receivedData)
        {
            // read value from received data
            UInt16 value = (UInt16)receivedData[2];
            // The value is byte 2 plus the low nibble of byte 3 as bits 8-11. For example, a
            // stored 255 becomes 25500 after the multiply by 100.
            value += (UInt16)((receivedData[3] & 0xf) << 8);
            // The product is cast to UInt16, which wraps modulo 65536 for stored values above 655,
            // before the range check. Values outside 20000-30000 are then replaced by 20000.
            value = (UInt16)(value * 100);

            // validate
            if (value < 20000 || value > 30000)
                value = 20000;

            // 25000 shows as "25" plus the separator plus "0". Only the tenths digit of the
            // remainder is shown, so 25500 shows as "25.5".
            ReadModify returnValue = new ReadModify(ReadModifyParameterType.PulsesPerRev, WPResources.PulsesPerRev, System.Convert.ToString(value / 1000) + DecimalDelimiter + System.Convert.ToString((value % 1000) / 100));
            // The decimal metadata, with limits 20-30 and precision 1, applies to the displayed
            // value, not to the stored count.
            returnValue.Metadata = new ReadModifyParameterMetadata(KeyboardDataType.Decimal, 2, 4, 20, 30, KeyboardInputType.Initialised);
            returnValue.Metadata.Precision = 1;

            // build a new read modify object
            return returnValue;
        }

        #endregion
    }
}
