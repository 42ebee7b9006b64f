/*
 * Reads and writes five EGK100 settings (K factor, pulses per revolution, low band, economy band
 * and poor economy band) over InterfaceComms, as ReadModify items. GetAllReadModifyParameters
 * sends a three-byte request and keeps the reply in _originalData. It then unpacks the reply's
 * bit-packed fields and replaces out-of-range values with defaults. SaveAllReadModifyParameters
 * only runs once a read has stored _originalData; it packs the edited values back into the same
 * layout behind a three-byte header and checks that the device echoes the payload.
 * SaveReadModifyParams sends nothing and only adjusts slider limits between dependent bands.
 */
using System;
using System.Collections.Generic;
using Fenmerex.WP.Applications.Programmer.Libraries.DA.DataModels;
using Fenmerex.WP.Applications.Programmer.Libraries.DA.Interfaces.DataModels;
using Fenmerex.WP.Common.Services.Libraries.IFBoardComms;
using Fenmerex.WP.Common.XCut.DTO;
using Fenmerex.WP.Common.XCut.Enum;
using Fenmerex.WP.Common.XCut.SyleliaExceptions;
using Fenmerex.WP.Common.Controls.ControlsXCut.KeyBoardControl.Enums;
using Fenmerex.WP.Resources.Properties;
using ReadModify = Fenmerex.WP.Common.XCut.DTO.ReadModify;

namespace Fenmerex.WP.Applications.ProgrammerTest.Stubs.DA.DataProviders
{
    public class ReadModifyEgk100DataProviderStub : ReadModifyBaseDataProviderStub
    {
        /// <summary>
        /// Gap kept between the economy band and the poor economy band. The poor band's lowest
        /// value is the economy value plus this, both when decoding and when the economy band is
        /// edited.
        /// </summary>
        private const int RANGEADJUSTMENT_EGK100_POORECONOMY_MIN = 200;

        /// <summary>
        /// Raw reply from the last successful read. Saving does not use its bytes; it only checks
        /// that this is not null.
        /// </summary>
        private byte[] _originalData;

        public ReadModifyEgk100DataProviderStub(ITachoType tachoType, IInterfaceComms interfaceComms)
            : base(interfaceComms, tachoType)
        {
            CommsState = new ReadModifyComms();
        }

        private string DecimalDelimiter
        {
            get
            {
                // Used both to build the pulses-per-rev text on read and to strip it on save, so
                // both use the current thread culture's separator.
                return System.Threading.Thread.CurrentThread.CurrentCulture.NumberFormat.NumberDecimalSeparator;
            }
        }

        public override IReadModifyComms StopCommsResources(IReadModifyComms commsState)
        {
            // There is nothing to release, so the given state is returned unchanged.
            return commsState;
        }

        public override List<Common.XCut.DTO.ReadModify> GetAllReadModifyParameters()
        {
            var readModifyParams = new List<Common.XCut.DTO.ReadModify>();
            // Read request: the same two-byte prefix as the save command, with 0xB0 as the third
            // byte.
            byte[] message = { 0xFF, 0xAB, 0xb0 };

            InterfaceComms.ReceivedMessageType = MessageTypes.None;
            InterfaceComms.Wait(50);
            InterfaceComms.SendMessage(MessageTypes.Bootloader, 3, message);
            // Reset again after sending, so the Nak check below only sees a type set by this
            // exchange.
            InterfaceComms.ReceivedMessageType = MessageTypes.None;
            InterfaceComms.WaitForResponse(MessageTypes.Bootloader, 10000);

            if (InterfaceComms.TimeoutState || InterfaceComms.ReceivedMessageType == MessageTypes.Nak)
                throw new SyleliaCommunicationException("Egk100 Parameters not read", EnumErrorCode.CommsError);

            // Reply layout by byte index: 0–1 K factor; 2 plus the low nibble of 3 pulses per rev;
            // the high nibble of 3 plus 4 low band; 5 plus the low nibble of 6 economy band; the
            // high nibble of 6 plus 7 poor economy band.
            _originalData = InterfaceComms.ReceivedData;

            ReadModify kFactor = getKFactor(_originalData);
            if (kFactor != null) readModifyParams.Add(kFactor);

            ReadModify pulsesPerRev = getPulsesPerRev(_originalData);
            if (pulsesPerRev != null) readModifyParams.Add(pulsesPerRev);

            ReadModify lowPowerBand = getLowPowerBand(_originalData);
            if (lowPowerBand != null) readModifyParams.Add(lowPowerBand);

            ReadModify economyBand = getEconomyBand(_originalData);
            if (economyBand != null) readModifyParams.Add(economyBand);

            ushort economyBandValue;
            // The poor economy band's lower limit depends on the decoded economy value, so it is
            // decoded only when that value parses as a number.
            if (economyBand != null && ushort.TryParse(economyBand.Value, out economyBandValue))
            {
                ReadModify poorEconomyBand = getPoorEconomyBand(_originalData, economyBandValue);
                if (poorEconomyBand != null) readModifyParams.Add(poorEconomyBand);
            }

            return readModifyParams;
        }

        public override bool SaveAllReadModifyParameters(List<Common.XCut.DTO.ReadModify> readModifyParams)
        {
            bool saved = false;

            // Saving needs a previous successful read, because _originalData is only set in
            // GetAllReadModifyParameters.
            if (readModifyParams != null && readModifyParams.Count > 0 && _originalData != null)
            {
                // Save command: header in bytes 0–2, then bytes 3–10 in the read reply's packed
                // layout, shifted up by three.
                byte[] message = new byte[11];
                message[0] = 0xFF;
                message[1] = 0xAB;
                message[2] = 0x86;

                uint kFactor = Convert.ToUInt32(ReadModify.Utility.ExtractParameterValueAsString(readModifyParams, ReadModifyParameterType.EGK100KFactor));

                message[3] = (byte)(kFactor & 0xFF);
                // The mask keeps 15 bits of the K factor. For example, 8000 (0x1F40) gives bytes
                // 0x40 and 0x1F.
                message[4] = (byte)((kFactor & 0x7F00) >> 8);

                // Remove the decimal point for calculation
                string strPPR = ReadModify.Utility.ExtractParameterValueAsString(readModifyParams, ReadModifyParameterType.EGK100PulsesPerRev) + "00";

                strPPR = strPPR.Replace(DecimalDelimiter, "");
                strPPR = strPPR.Replace(",", "");

                // Turns the shown value back into the raw tenths value: "25.5" becomes "25.500",
                // then "25500", and dividing by 100 gives 255, the raw value getPulsesPerRev
                // decoded.
                ushort pprWord = Convert.ToUInt16(strPPR);
                pprWord = (ushort)(pprWord / 100);

                message[5] = (byte)(pprWord & 0xFF);
                // Only the low nibble of byte 6 holds pulses-per-rev bits 8–11. The low band's
                // lowest four bits are added to its high nibble next.
                message[6] = (byte)((pprWord & 0xF00) >> 8);

                ushort bandValue = Convert.ToUInt16(ReadModify.Utility.ExtractParameterValueAsString(readModifyParams, ReadModifyParameterType.EGK100LowBand));
                // The low band is split: bits 0–3 go into the high nibble of byte 6 and bits 4–11
                // into byte 7. For example, 1000 (0x3E8) adds 0x80 to byte 6 and puts 0x3E in byte
                // 7.
                message[6] += (byte)((bandValue & 0x0F) << 4);
                message[7] = (byte)((bandValue & 0xFF0) >> 4);

                bandValue = Convert.ToUInt16(ReadModify.Utility.ExtractParameterValueAsString(readModifyParams, ReadModifyParameterType.EGK100EconomyBand));
                // The economy band goes low byte first into byte 8, and bits 8–11 into the low
                // nibble of byte 9. For example, 1500 (0x5DC) gives 0xDC and 0x05.
                message[8] = (byte)(bandValue & 0xFF);
                message[9] = (byte)((bandValue & 0xF00) >> 8);

                bandValue = Convert.ToUInt16(ReadModify.Utility.ExtractParameterValueAsString(readModifyParams, ReadModifyParameterType.EGK100PoorEconomyBand));
                // The poor economy band is packed like the low band, into the high nibble of byte
                // 9 and into byte 10.
                message[9] += (byte)((bandValue & 0x0F) << 4);
                message[10] = (byte)((bandValue & 0xFF0) >> 4);

                InterfaceComms.ReceivedMessageType = MessageTypes.None;
                InterfaceComms.Wait(50);
                InterfaceComms.SendMessage(MessageTypes.Bootloader, 11, message);
                InterfaceComms.ReceivedMessageType = MessageTypes.None;
                InterfaceComms.WaitForResponse(MessageTypes.Bootloader, 5000);

                if (InterfaceComms.TimeoutState || InterfaceComms.ReceivedMessageType == MessageTypes.Nak)
                    throw new SyleliaCommunicationException("Communications error whilst attempting to save data", EnumErrorCode.CommsErrorDataSave);

                byte[] returnMessage = new byte[message.Length];

                // The reply data is placed at offset 3 so it lines up with the sent payload. The
                // device is expected to echo the eight payload bytes; a longer reply would make
                // Array.Copy throw.
                Array.Copy(InterfaceComms.ReceivedData, 0, returnMessage, 3, InterfaceComms.ReceivedData.Length);

                ushort byteCount = 3;
                bool hasMatched = true;

                // Compares bytes 3–10 and stops at the first mismatch. The header bytes are
                // skipped, since the copy left them zero.
                do
                {
                    if (message[byteCount] != returnMessage[byteCount]) hasMatched = false;
                    byteCount++;
                }
                while (byteCount < message.Length && hasMatched);

                // A mismatch throws rather than returning false, so a returned value is always
                // true.
                if (hasMatched) saved = true;
                else throw new SyleliaException("Data save confirmation failed", EnumErrorCode.CommsErrorSaveConfirmation);
            }
            else throw new SyleliaException("Data must be read before being saved", EnumErrorCode.CommsErrorSaveConfirmation);

            return saved;
        }

        public override bool SaveReadModifyParams(List<Common.XCut.DTO.ReadModify> readModifyParams)
        {
            Common.XCut.DTO.ReadModify setting = null;
            // Only economy and low band entries lead to work. Single.Parse throws if their Value
            // is not a number.
            for (int i = 0; i < readModifyParams.Count; i++)
            {
                setting = readModifyParams[i];
                switch (setting.Type)
                {
                    case ReadModifyParameterType.EGK100EconomyBand:
                    case ReadModifyParameterType.EGK100LowBand:
                        RecalculateEconomyBands(readModifyParams, setting.Type, Single.Parse(setting.Value));
                        break;
                }
            }
            // Nothing is sent to the device here; only metadata in the list can change.
            return true;
        }

        /// <summary>
        /// Adjusts the slider limits of the band that depends on the changed one. Example: an
        /// economy band of 1500 sets the poor economy band's MinValue to 1700. Neither case sets
        /// max, so only MinValue can change.
        /// </summary>
        private static void RecalculateEconomyBands(List<Common.XCut.DTO.ReadModify> readModifyParams, ReadModifyParameterType type, float newBandValue)
        {
            float min = 0.0f;
            float max = 0.0f;
            ReadModifyParameterType useWhichParameterType;

            switch (type)
            {
                case ReadModifyParameterType.EGK100LowBand:
                    useWhichParameterType = ReadModifyParameterType.EGK100EconomyBand;
                    break;
                case ReadModifyParameterType.EGK100EconomyBand:
                    useWhichParameterType = ReadModifyParameterType.EGK100PoorEconomyBand;
                    min = newBandValue + RANGEADJUSTMENT_EGK100_POORECONOMY_MIN;
                    break;
                default:
                    return;
            }

            // Zero stands for "no new limit", so an update happens only when one of the two was
            // set. The low band case sets neither.
            if (!min.Equals(0.0f) || !max.Equals(0.0f))
            {
                // A negative index means the parameter is absent, and the list is left unchanged.
                int index = Common.XCut.DTO.ReadModify.Utility.ExtractParameterIndex(readModifyParams, useWhichParameterType);
                if (index >= 0)
                {
                    if (!min.Equals(0.0f)) readModifyParams[index].Metadata.MinValue = min;
                    if (!max.Equals(0.0f)) readModifyParams[index].Metadata.MaxValue = max;

                    if (type == ReadModifyParameterType.EGK100LowBand)
                    {
                        var economyBand =
                            Common.XCut.DTO.ReadModify.Utility.ExtractParameter(readModifyParams, ReadModifyParameterType.EGK100EconomyBand).Value;
                        float economyBandVal;

                        // Now need to recalculate the economy band in case this has invalidated it!
                        if (Single.TryParse(economyBand, out economyBandVal))
                            RecalculateEconomyBands(readModifyParams, ReadModifyParameterType.EGK100EconomyBand, economyBandVal);
                    }
                }
            }
        }

        private ReadModify getEconomyBand(byte[] receivedData)
        {
            // 12-bit value: byte 5 is the low byte and the low nibble of byte 6 holds bits 8–11.
            // For example, 0xDC and 0x05 give 1500.
            ushort eBand = receivedData[5];
            eBand += (ushort)((receivedData[6] & 0x0F) << 8);
            // Rounds down to a multiple of 10 to match the slider step, so 1507 becomes 1500.
            eBand -= (ushort)(eBand % 10);

            // Out-of-range values fall back to the slider minimum.
            if (eBand < 1400 || eBand > 2100) eBand = 1400;

            return new ReadModify(ReadModifyParameterType.EGK100EconomyBand, WPResources.EconomyBand, Convert.ToString(eBand))
            {
                Metadata = new ReadModifyParameterMetadata(KeyboardDataType.Integer, 4, 4, 1400, 2100, KeyboardInputType.Slider)
                {
                    Steps = 10
                }
            };
        }

        private ReadModify getKFactor(byte[] receivedData)
        {
            // Little-endian from bytes 0 and 1. Values outside the slider range become 8000 rather
            // than the minimum.
            ushort kFactorVal = (ushort)((receivedData[1] << 8) + receivedData[0]);

            if (kFactorVal < 2400 || kFactorVal > 24804) kFactorVal = 8000;

            return new ReadModify(ReadModifyParameterType.EGK100KFactor, WPResources.WPKFactor, Convert.ToString(kFactorVal))
            {
                Metadata = new ReadModifyParameterMetadata(KeyboardDataType.Integer, 4, 5, 2400, 24804, KeyboardInputType.Slider)
            };
        }

        private ReadModify getLowPowerBand(byte[] receivedData)
        {
            // The high nibble of byte 3 gives bits 0–3 and byte 4 gives bits 4–11. For example,
            // 0x80 and 0x3E give 8 + 992 = 1000.
            ushort lBand = (ushort)(receivedData[3] >> 4);
            lBand += (ushort)(receivedData[4] << 4);
            lBand -= (ushort)(lBand % 10);

            if (lBand < 900 || lBand > 1300) lBand = 900;

            return new ReadModify(ReadModifyParameterType.EGK100LowBand, WPResources.LowPowerBand, Convert.ToString(lBand))
            {
                Metadata = new ReadModifyParameterMetadata(KeyboardDataType.Integer, 3, 4, 900, 1300, KeyboardInputType.Slider)
                {
                    Steps = 10
                }
            };
        }

        private ReadModify getPoorEconomyBand(byte[] receivedData, ushort economyRevs)
        {
            ushort pBand = (ushort)(receivedData[6] >> 4);
            pBand += (ushort)(receivedData[7] << 4);
            pBand -= (ushort)(pBand % 10);

            // The lower bound follows the economy band: with economy 1500, anything below 1700 or
            // above 2400 decodes as 1700. The metadata's fixed 1600 minimum can be raised by
            // RecalculateEconomyBands when the economy band is edited.
            if (pBand < (economyRevs + RANGEADJUSTMENT_EGK100_POORECONOMY_MIN) || pBand > 2400)
                pBand = (ushort)(economyRevs + RANGEADJUSTMENT_EGK100_POORECONOMY_MIN);

            return new ReadModify(ReadModifyParameterType.EGK100PoorEconomyBand, WPResources.PoorEconomy, Convert.ToString(pBand))
            {
                Metadata = new ReadModifyParameterMetadata(KeyboardDataType.Integer, 4, 4, 1600, 2400, KeyboardInputType.Slider)
                {
                    Steps = 10
                }
            };
        }

        private ReadModify getPulsesPerRev(byte[] receivedData)
        {
            ushort pulsesPerRev = receivedData[2];

            pulsesPerRev += (ushort)((receivedData[3] & 0x0F) << 8);
            // The raw value is in tenths; multiplying by 100 gives thousandths. So 255 becomes
            // 25500, and an out-of-range value becomes 20000, shown as "20.0".
            pulsesPerRev *= 100;

            if (pulsesPerRev < 20000 || pulsesPerRev > 30000) pulsesPerRev = 20000;

            // Whole units come from dividing by 1000 and the tenth digit from the remainder
            // divided by 100, so 25500 is shown as "25", the separator, then "5".
            var tmp = new ReadModify(ReadModifyParameterType.EGK100PulsesPerRev, WPResources.PulsesPerRev, (Convert.ToString(pulsesPerRev / 1000) + DecimalDelimiter + Convert.ToString((pulsesPerRev % 1000) / 100)));
            tmp.Metadata = new ReadModifyParameterMetadata(KeyboardDataType.Float, 2, 4, 20.0, 30.0, KeyboardInputType.Slider);
            // One decimal place matches the single tenth digit written above.
            tmp.Metadata.Precision = 1;

            return tmp;
        }
    }
}
