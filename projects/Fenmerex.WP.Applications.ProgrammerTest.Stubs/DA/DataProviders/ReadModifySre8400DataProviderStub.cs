/*
 * Simulates reading and writing SRE8400 tachograph parameters over board comms. It hands out seven
 * editable parameters with defaults and limits, and writes dirty ones back as 8-byte Ne84 frames.
 * SaveReadModifyParams walks the list and sends each dirty item through
 * SaveSingleReadModifyParameter. The three rev bands go first through SaveEconomyBands, so their
 * limits are recalculated and their flags handled as a group. Each successful parameter frame is
 * followed by a reset frame, and every frame goes through tx84, which waits for a Pos84 reply. The
 * scale and ignition value lists are instance fields whose selected entry is the one with Enabled
 * set to false, so GetScaleType and GetIgnitionOnRecord change shared state.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using Fenmerex.WP.Applications.Programmer.Libraries.DA.DataModels;
using Fenmerex.WP.Applications.Programmer.Libraries.DA.Interfaces.DataModels;
using Fenmerex.WP.Applications.Programmer.Libraries.DA.Interfaces.DataProviders;
using Fenmerex.WP.Common.Controls.ControlsXCut.KeyBoardControl.Enums;
using Fenmerex.WP.Common.Services.Libraries.IFBoardComms;
using Fenmerex.WP.Common.XCut.DTO;
using Fenmerex.WP.Common.XCut.Enum;
using Fenmerex.WP.Common.XCut.SyleliaExceptions;
using Fenmerex.WP.Resources.Properties;
using KlineHeaderClass = Fenmerex.WP.Common.Services.Libraries.KLine.KlineHeader;

namespace Fenmerex.WP.Applications.ProgrammerTest.Stubs.DA.DataProviders
{
    public class ReadModifySre8400DataProviderStub : ReadModifyBaseDataProviderStub
    {
        public ReadModifySre8400DataProviderStub(ITachoType tachoType, IInterfaceComms interfaceComms)
            : base(interfaceComms, tachoType)
        {
            // Each instance gets its own fresh comms state, and StopCommsResources hands that
            // state back unchanged.
            CommsState = new ReadModifyComms();
        }

        /// <summary>
        /// These three bytes make up the reset frame sent after every successful parameter write.
        /// </summary>
        public const byte AddressRflags = 0x9F;
        public const byte CopyEepromRam = 0x20;
        public const byte SetBitsRam = 0x84;

        /// <summary>
        /// Band values move in steps of 100. The MIN/MAX pairs say how far economy may sit above
        /// low power, and poor economy above economy. They bound the UI limits and also set the
        /// zero point of each packed field in the RevBands frame.
        /// </summary>
        private const int POWERBAND_STEPS = 100;
        private const int RANGEADJUSTMENT_SRE8400_POORECONOMY_MIN = 200;
        private const int RANGEADJUSTMENT_SRE8400_POORECONOMY_MAX = 900;
        private const int RANGEADJUSTMENT_SRE8400_LOWECONOMY_MIN = 200;
        private const int RANGEADJUSTMENT_SRE8400_LOWECONOMY_MAX = 1700;

        public override List<ReadModify> GetAllReadModifyParameters()
        {
            // Defaults in this list: 8 pulses per rev, 125 km/h scale, overspeed 60, ignition
            // record Off, and bands 700, 900 and 1100.
            var loReadModifyParams = new List<ReadModify>
                {
                   GetPulsesPerRev(),
                   GetScaleType(),
                   GetOverspeed(),
                   GetIgnitionOnRecord(),
                   GetLowPowerBand(),
                   GetEconomyBand(),
                   GetPoorEconomyBand(),
                };
            return loReadModifyParams;
        }

        public override IReadModifyComms StopCommsResources(IReadModifyComms commsState)
        {
            return commsState;
        }

        public override EnumReadModifyDataProviderSaveSingleParameterResult SaveSingleReadModifyParameter(List<ReadModify> readModifyParams, ReadModifyParameterType type)
        {
            ReadModify localParams;
            var toReturn = true;
            EnumErrorCode loErrorCode;

            // Nothing at all is sent for a clean parameter, not even the reset frame.
            if ((localParams = ReadModify.Utility.ExtractParameter(readModifyParams, type)).IsDirty == false)
            {
                return EnumReadModifyDataProviderSaveSingleParameterResult.ParameterWasNotDirty;
            }

            // Frame layout: bytes 0 to 2 are fixed at 0xFF, byte 3 is the instruction, bytes 4 and
            // 5 are data with the low byte first, byte 6 is the checksum and byte 7 is zero. A
            // type not handled by the switch leaves bytes 3 to 5 at zero.
            var loTxData = new byte[8];
            bool resetState = false;
            bool loExit = false;
            loTxData[0] = 0xff; // DestAdr
            loTxData[1] = 0xff; // SourceAdr
            loTxData[2] = 0xff; // Len (1 byte is following, length encoded into library)

            // The loop runs at most twice. The first pass sends the parameter, and once that
            // succeeds loExit makes the second pass send the reset frame, after which resetState
            // ends the loop. A failure on either pass returns at once.
            do
            {
                if (!loExit)
                {

                    Trace.WriteLine("(Tacho VR8400) Writing " + localParams.Type);
                    switch (localParams.Type)
                    {
                        case ReadModifyParameterType.IgnitionOnRecord:
                            {
                                loTxData[3] = 0x87;
                                loTxData[4] = 12; // Option Bits Adr
                                var loIngOnRecordList =
                                    ReadModify.Utility.ExtractParameter(readModifyParams, ReadModifyParameterType.IgnitionOnRecord).ValueList;
                                // The entry with Enabled false is the selected one, and its stored
                                // value (1 for On, 0 for Off) becomes the data byte. Find takes
                                // the first such entry, so only one entry should be marked.
                                loTxData[5] = (byte)loIngOnRecordList.Find(vli => vli.Enabled == false).Value;
                            }
                            break;
                        case ReadModifyParameterType.Overspeed:
                        case ReadModifyParameterType.Unit:
                            {
                                // Both Overspeed and Unit changes send the overspeed frame,
                                // because the step count depends on the chosen scale. localParams
                                // is switched to Overspeed so its value is used in either case.
                                localParams = ReadModify.Utility.ExtractParameter(readModifyParams, ReadModifyParameterType.Overspeed);
                                // Convert.ToByte throws for values above 255; the metadata limit
                                // for overspeed is 180.
                                var loOvspd = Convert.ToByte(localParams.Value);
                                var loScaleTypes =
                                    ReadModify.Utility.ExtractParameter(readModifyParams, ReadModifyParameterType.Unit).
                                        ValueList;
                                // Example with the defaults: 60 on the 125 km/h scale gives 60 * 6
                                // - 48 = 312, sent as 0x38 then 0x01.
                                short loRequiredSteps =
                                    calcOverspeedSteps(
                                        (ScaleTypes)
                                        loScaleTypes.Find(vli => vli.Enabled == false).Value,
                                        loOvspd);

                                loTxData[3] = (byte)Instruction.Osdef;
                                loTxData[4] = (byte) loRequiredSteps;
                                loTxData[5] = (byte) (loRequiredSteps >> 8);
                            }
                            break;
                        case ReadModifyParameterType.PulsesPerRev:
                            {
                                loTxData[3] = (byte)Instruction.Rvdil;
                                // Only the low byte of the value is kept; the metadata range of 1
                                // to 64 fits in it.
                                loTxData[4] = (byte)Convert.ToUInt16(localParams.Value);
                                loTxData[5] = 0;
                            }
                            break;
                        case ReadModifyParameterType.EconomyBand:
                        case ReadModifyParameterType.LowPowerBand:
                        case ReadModifyParameterType.PoorEconomy:
                            {
                                UInt16 loLowPBand;
                                UInt16 loEconomyBand;
                                UInt16 loPoorEconomyBand;
                                Int16 loData;

                                loTxData[3] = (byte)Instruction.RevBands;
                                // All three band values are read and packed together, so one
                                // RevBands frame carries all three whichever band changed. If any
                                // of them fails to parse, bytes 4 and 5 stay zero.
                                if (UInt16.TryParse(ReadModify.Utility.ExtractParameterValueAsString(readModifyParams, ReadModifyParameterType.LowPowerBand), out loLowPBand)
                                    && UInt16.TryParse(ReadModify.Utility.ExtractParameterValueAsString(readModifyParams, ReadModifyParameterType.EconomyBand), out loEconomyBand)
                                    && UInt16.TryParse(ReadModify.Utility.ExtractParameterValueAsString(readModifyParams, ReadModifyParameterType.PoorEconomy), out loPoorEconomyBand))
                                {
                                    // With values in multiples of 100 the fields do not overlap.
                                    // Bits 0-1 hold the low power step above 700, bits 2-5 the
                                    // economy step above low + 200 (dividing by 25 gives that step
                                    // times 4), and bits 6-8 the poor economy step above economy +
                                    // 200. Example: 800, 1200, 1600 gives 1 + 8 + (2 << 6) = 137,
                                    // sent as 0x89 then 0x00.
                                    loData = (byte)((loLowPBand - 700) / POWERBAND_STEPS);
                                    loData += (byte)((loEconomyBand - loLowPBand - RANGEADJUSTMENT_SRE8400_LOWECONOMY_MIN) / (POWERBAND_STEPS/4));
                                    loData += (Int16)(((loPoorEconomyBand - loEconomyBand - RANGEADJUSTMENT_SRE8400_POORECONOMY_MIN) / POWERBAND_STEPS) << 6);
                                    loTxData[4] = (byte)loData;
                                    loTxData[5] = (byte)(loData >> 8);
                                }
                            }
                            break;
                    }
                }
                else
                {
                    Trace.WriteLine("(Tacho VR8400) Forcing Reset");
                    loTxData[3] = SetBitsRam;
                    loTxData[4] = AddressRflags;
                    loTxData[5] = CopyEepromRam;
                    resetState = true;
                }

                // Byte arithmetic wraps, so the checksum is the value that makes bytes 3 to 6 sum
                // to zero modulo 256. For pulses per rev 8 (0x0B, 8, 0) it is 256 - 19 = 237, or
                // 0xED.
                byte loChk = 0;
                loChk -= loTxData[3];
                loChk -= loTxData[4];
                loChk -= loTxData[5];
                loTxData[6] = loChk;
                loTxData[7] = 0;

                // Each frame is tried at most twice, with a wait after every attempt before the
                // result is checked.
                loErrorCode = tx84(InterfaceComms, loTxData);
                InterfaceComms.Wait(500);

                if (loErrorCode != EnumErrorCode.None)
                {
                    loErrorCode = tx84(InterfaceComms, loTxData);
                    InterfaceComms.Wait(500);
                }

                if (loErrorCode == EnumErrorCode.None)
                {
                    loExit = true;
                }
                else
                {
                       // Any error code other than None, including ReadModifyResponseTimeout from
                       // tx84, ends up as this one result.
                       return EnumReadModifyDataProviderSaveSingleParameterResult.WriteMessageReceiveRetryInstructionTimeout;
                }
            }
            while (resetState == false);

            if (loErrorCode != EnumErrorCode.None)
            {
                var loMessage = new KlineHeaderClass.responseMesssage
                {
                    errorCode = (int)loErrorCode
                };
                KLine.CheckForException(loMessage);
                toReturn = false;
            }
            return toReturn
                ? EnumReadModifyDataProviderSaveSingleParameterResult.Success
                : EnumReadModifyDataProviderSaveSingleParameterResult.WriteMessageReceiveRetryInstructionTimeout;
        }

        public override bool SaveReadModifyParams(List<ReadModify> readModifyParams)
        {
            // One failed item makes the whole result false, but the loop still tries every other
            // dirty item.
            bool isSuccessfulSave = true;

            for (int readModifyParamsIndex = 0; readModifyParamsIndex < readModifyParams.Count; readModifyParamsIndex++)
            {
                ReadModify localParam = readModifyParams[readModifyParamsIndex];
                if (localParam.IsDirty == false)
                {
                    //Do not save anything other than what was set by the user
                    continue;
                }

                EnumReadModifyDataProviderSaveSingleParameterResult localSaveFeedBackToUi;
                switch (localParam.Type)
                {
                    case ReadModifyParameterType.EconomyBand:
                    case ReadModifyParameterType.LowPowerBand:
                    case ReadModifyParameterType.PoorEconomy:
                        // SaveEconomyBands clears IsDirty on all three bands. When several bands
                        // are dirty, only the first one met in the list sends a frame and the
                        // others are then skipped as clean.
                        localSaveFeedBackToUi = this.SaveEconomyBands(this.TachoType, localParam, readModifyParams);
                        break;
                    default:
                        localSaveFeedBackToUi = this.SaveSingleReadModifyParameter(readModifyParams, localParam.Type);
                        break;
                }

                // Success and ParameterWasNotDirty both clear IsDirty, and only a timeout leaves a
                // non-band parameter dirty for a later save. For bands the flag is already
                // cleared, and a failure shows in ErrorOnSave instead.
                if (localSaveFeedBackToUi == EnumReadModifyDataProviderSaveSingleParameterResult.WriteMessageReceiveRetryInstructionTimeout)
                {
                    isSuccessfulSave = false;
                }
                else
                {
                    localParam.IsDirty = false;
                }
            }

            return isSuccessfulSave;
        }

        private EnumReadModifyDataProviderSaveSingleParameterResult SaveEconomyBands(ITachoType tachoType, ReadModify param, List<ReadModify> readModifyParams)
        {
            switch (param.Type)
            {
                case ReadModifyParameterType.EconomyBand:
                case ReadModifyParameterType.LowPowerBand:
                    // Limits of the dependent bands are updated before the frame is built.
                    // float.Parse throws FormatException if the value is not a number. PoorEconomy
                    // has no band above it, so it is only sent.
                    RecalculateEconomyBands(readModifyParams, param.Type, float.Parse(param.Value));
                    break;
            }

            EnumReadModifyDataProviderSaveSingleParameterResult localSaveFeedBackToUi = this.SaveSingleReadModifyParameter(readModifyParams, param.Type);

            // On failure all three bands get ErrorOnSave, and their IsDirty flags are then cleared
            // whether or not the write worked.
            if (localSaveFeedBackToUi == EnumReadModifyDataProviderSaveSingleParameterResult.WriteMessageReceiveRetryInstructionTimeout)
                FlagErrorOnEconomyBands(param, readModifyParams);
                
            ResetEconomyBandsIsDirty(param, readModifyParams);

            return localSaveFeedBackToUi;
        }

        private static void ResetEconomyBandsIsDirty(ReadModify param, List<ReadModify> readModifyParams)
        {
            switch (param.Type)
            {
                case ReadModifyParameterType.PoorEconomy:
                case ReadModifyParameterType.LowPowerBand:
                case ReadModifyParameterType.EconomyBand:
                    ReadModify.Utility.ExtractParameter(readModifyParams, ReadModifyParameterType.LowPowerBand).IsDirty = false;
                    ReadModify.Utility.ExtractParameter(readModifyParams, ReadModifyParameterType.EconomyBand).IsDirty = false;
                    ReadModify.Utility.ExtractParameter(readModifyParams, ReadModifyParameterType.PoorEconomy).IsDirty = false;
                    break;
            }
        }

        private static void FlagErrorOnEconomyBands(ReadModify param, List<ReadModify> readModifyParams)
        {
            switch (param.Type)
            {
                case ReadModifyParameterType.PoorEconomy:
                case ReadModifyParameterType.LowPowerBand:
                case ReadModifyParameterType.EconomyBand:
                    ReadModify.Utility.ExtractParameter(readModifyParams, ReadModifyParameterType.LowPowerBand).ErrorOnSave = true;
                    ReadModify.Utility.ExtractParameter(readModifyParams, ReadModifyParameterType.EconomyBand).ErrorOnSave = true;
                    ReadModify.Utility.ExtractParameter(readModifyParams, ReadModifyParameterType.PoorEconomy).ErrorOnSave = true;
                    break;
            }
        }

        /// <summary>
        /// Narrows the limits of the band above the one that changed: low power L gives economy
        /// limits L + 200 to L + 1700, and economy E gives poor economy limits E + 200 to E + 900.
        /// Only the limits change; the other band's current value is left as it is. Example: low
        /// power 800 with economy at 1200 sets economy to 1000-2500, then poor economy to
        /// 1400-2100.
        /// </summary>
        private static void RecalculateEconomyBands(List<ReadModify> readModifyParams, ReadModifyParameterType type, float newBandValue)
        {
            // Despite their names, these two hold the new minimum and maximum for whichever band
            // is being adjusted.
            float lnEconomyMinValue = 0;
            float lnPoorEconomyMaxValue = 0;
            ReadModifyParameterType lyOtherBandType;

            switch (type)
            {
                case ReadModifyParameterType.LowPowerBand:
                    lyOtherBandType = ReadModifyParameterType.EconomyBand;
                    lnEconomyMinValue = newBandValue + RANGEADJUSTMENT_SRE8400_LOWECONOMY_MIN;
                    lnPoorEconomyMaxValue = newBandValue + RANGEADJUSTMENT_SRE8400_LOWECONOMY_MAX;
                    break;
                case ReadModifyParameterType.EconomyBand:
                    lyOtherBandType = ReadModifyParameterType.PoorEconomy;
                    lnEconomyMinValue = newBandValue + RANGEADJUSTMENT_SRE8400_POORECONOMY_MIN;
                    lnPoorEconomyMaxValue = newBandValue + RANGEADJUSTMENT_SRE8400_POORECONOMY_MAX;
                    break;
                default:
                    return;
            }

            if (lnEconomyMinValue.Equals(0) == false || lnPoorEconomyMaxValue.Equals(0) == false)
            {
                int nRmIndex = ReadModify.Utility.ExtractParameterIndex(readModifyParams, lyOtherBandType);

                // A negative index leaves the limits unchanged and skips the follow-on update.
                if (nRmIndex >= 0)
                {
                    if (lnEconomyMinValue.Equals(0) == false)
                        readModifyParams[nRmIndex].Metadata.MinValue = lnEconomyMinValue;

                    if (lnPoorEconomyMaxValue.Equals(0) == false)
                        readModifyParams[nRmIndex].Metadata.MaxValue = lnPoorEconomyMaxValue;

                    // A low power change moves the economy limits, so the poor economy limits are
                    // then recomputed from the economy band's current value. This recursion is one
                    // level deep, since the EconomyBand branch never recurses. If the value does
                    // not parse, poor economy keeps its old limits.
                    if (type == ReadModifyParameterType.LowPowerBand)
                    {
                        float lnEconomyMin;
                        if (float.TryParse(ReadModify.Utility.ExtractParameter(readModifyParams, ReadModifyParameterType.EconomyBand).Value, out lnEconomyMin))
                        {
                            RecalculateEconomyBands(readModifyParams, ReadModifyParameterType.EconomyBand, lnEconomyMin);
                        }
                    }
                }
            }
        }

        private static ReadModify GetEconomyBand()
        {
            // Limits 900 to 2700 span every range RecalculateEconomyBands can give: 700 + 200 up
            // to 1000 + 1700. Likewise the poor economy limits 1100 to 3600 are 900 + 200 up to
            // 2700 + 900.
            return new ReadModify(ReadModifyParameterType.EconomyBand, WPResources.EconomyBand, "900")
            {
                Metadata =
                    new ReadModifyParameterMetadata(KeyboardDataType.IntegerOnly, 3, 4, 900, 2700,
                        KeyboardInputType.Standard)
                    {
                        Steps = POWERBAND_STEPS
                    }
            };
        }

        private ReadModify GetIgnitionOnRecord()
        {
            // Marks Off as the selected entry of the shared list and uses its label as the default
            // text. The save path later reads the selection from this Enabled flag.
            string defaultIgnitionOnRecordValue = _ignOnRecordList[1].LabelText;
            _ignOnRecordList[1].Enabled = false;
            return new ReadModify(ReadModifyParameterType.IgnitionOnRecord,
                WPResources.IgnitionOnRecording,
                defaultIgnitionOnRecordValue,
                _ignOnRecordList, true);
        }

        private static ReadModify GetLowPowerBand()
        {
            // The 700 to 1000 range gives four steps, which is what the two low bits of the
            // RevBands word can hold.
            return new ReadModify(ReadModifyParameterType.LowPowerBand, WPResources.LowPowerBand, "700")
            {
                Metadata =
                    new ReadModifyParameterMetadata(KeyboardDataType.IntegerOnly, 3, 4, 700, 1000, KeyboardInputType.Standard)
                    {
                        Steps = POWERBAND_STEPS
                    }
            };
        }

        private static ReadModify GetOverspeed()
        {
            // The 1 to 180 limit keeps values within the Convert.ToByte range used on save.
            return new ReadModify(ReadModifyParameterType.Overspeed, // Overspeed
               WPResources.Overspeed,
               "60",
               new ReadModifyParameterMetadata(KeyboardDataType.IntegerOnly, 1, 3, 1, 180, KeyboardInputType.Standard));
        }

        private static ReadModify GetPoorEconomyBand()
        {
            return new ReadModify(ReadModifyParameterType.PoorEconomy, WPResources.PoorEconomy, "1100")
            {
                Metadata =
                    new ReadModifyParameterMetadata(KeyboardDataType.IntegerOnly, 4, 4, 1100, 3600,
                        KeyboardInputType.Standard)
                    {
                        Steps = POWERBAND_STEPS
                    }
            };
        }

        private static ReadModify GetPulsesPerRev()
        {
            return new ReadModify(ReadModifyParameterType.PulsesPerRev,
                WPResources.PulsesPerRev,
                 // 8 is the VR 8400 default
                "8", new ReadModifyParameterMetadata(KeyboardDataType.IntegerOnly, 1, 2, 1, 64, KeyboardInputType.Standard));
        }

        private ReadModify GetScaleType()
        {
            var defaultScaleType = String.Format(WPResources.KmPerH, "125");
            // The lookup label is built with the same format as the list entry, so the 125 km/h
            // entry is the one marked as selected.
            _scaleTypeList.Find(vli => vli.LabelText.Equals(defaultScaleType)).Enabled = false;

            return new ReadModify(ReadModifyParameterType.Unit,
                WPResources.WPScaleType,
                defaultScaleType,
                _scaleTypeList, true);
        }

        /// <summary>
        /// Turns an overspeed value on the selected scale into the step count sent to the tacho.
        /// The byte is promoted to int, so the multiply cannot overflow. Odd products are
        /// truncated: 61 on the 140 km/h scale gives 671 / 2 = 335, minus 44 = 291. Low values can
        /// go negative: 10 on the 180 km/h scale gives 45 - 90 = -45, which is then sent as its
        /// two's complement bytes.
        /// </summary>
        private short calcOverspeedSteps(ScaleTypes scale, byte ovspdkmh)
        {
            //Overspeed calculation
            short ovDefRam;
            switch (scale)
            {
                //Optical & Electronic measured
                case ScaleTypes.Scale140Kmh:
                    ovDefRam = (short)(ovspdkmh * 11 / 2 - 44);
                    break;
                case ScaleTypes.Scale80Mph:
                    // For example, 80 mph at 40 gives 342. Integer division truncates
                    // before the subtraction.
                    ovDefRam = (short)(ovspdkmh * 19 / 2 - 38);
                    break;
                case ScaleTypes.Scale160Kmh:
                    ovDefRam = (short)(ovspdkmh * 9 / 2 - 36);
                    break;
                case ScaleTypes.Scale180Kmh:
                    ovDefRam = (short)(ovspdkmh * 9 / 2 - 90);
                    break;
                // This branch handles Scale125Kmh and any value outside the enum.
                default: //Scale125Kmh
                    //Extracted values needed to make KMH match what was on the tacho face
                    ovDefRam = (short)(ovspdkmh * 6 - 48);
                    break;
            }
            return ovDefRam;
        }

        /// <summary>
        /// Sends one 8-byte Ne84 frame and waits up to 2000 for a Pos84 reply. ReceivedMessageType
        /// is reset to 0 both before sending and before waiting, so the check in the catch block
        /// sees only what arrived for this frame.
        /// </summary>
        private static EnumErrorCode tx84(IInterfaceComms boardComms, byte[] txdata)
        {
            try
            {
                boardComms.ReceivedMessageType = 0;
                boardComms.Wait(50);
                boardComms.SendMessage(MessageTypes.Ne84, 8, txdata);
                boardComms.ReceivedMessageType = 0;
                boardComms.WaitForResponse(MessageTypes.Pos84, 2000, null, false);
                ResponseMessageType loResponseMessageType = boardComms.ResponseMessage;
            }
            catch (SyleliaCommunicationException loException)
            {
                // Communication errors other than timeouts are passed straight back, and
                // exceptions of other types are not caught here.
                if (loException.ErrorCode != EnumErrorCode.Timeout)
                {
                    return loException.ErrorCode;
                }

                // A timeout counts as a failure only when the comms report TimeoutState or a
                // QuestionError reply; otherwise it falls through and is treated as None.
                if (boardComms.TimeoutState || boardComms.ReceivedMessageType == MessageTypes.QuestionError)
                {
                    return EnumErrorCode.ReadModifyResponseTimeout;
                }
            }
            return EnumErrorCode.None;
        }

        /// <summary>
        /// These codes go into byte 3 of the frame; IgnitionOnRecord and the reset frame use raw
        /// byte values instead.
        /// </summary>
        public enum Instruction : byte
        {
            Rvdil = 0x0B,
            Osdef = 0x08,
            RevBands = 0x0A,
        }

        /// <summary>
        /// These values are stored in the scale list entries and cast back in the Overspeed case to
        /// choose the formula.
        /// </summary>
        public enum ScaleTypes : byte
        {
            Scale125Kmh = 0,
            Scale140Kmh = 1,
            Scale80Mph = 2,
            Scale160Kmh = 3,
            Scale180Kmh = 4,
        }

        /// <summary>
        /// All entries start with Enabled true, and GetScaleType marks one as selected. The 80 mph
        /// label is built differently from the km/h ones, so lookups by label must use the same
        /// format.
        /// </summary>
        private readonly List<ReadModify.ValueListItem> _scaleTypeList = new List<ReadModify.ValueListItem>()
            {
                new ReadModify.ValueListItem(
                    String.Format(WPResources.KmPerH, "125"), true,
                    ScaleTypes.Scale125Kmh),
                new ReadModify.ValueListItem(
                    String.Format(WPResources.KmPerH, "140"), true,
                    ScaleTypes.Scale140Kmh),
                new ReadModify.ValueListItem(
                    String.Format("{0} {1}", "80", WPResources.Mph), true,
                    ScaleTypes.Scale80Mph),
                new ReadModify.ValueListItem(
                    String.Format(WPResources.KmPerH, "160"), true,
                    ScaleTypes.Scale160Kmh),
                new ReadModify.ValueListItem(
                    String.Format(WPResources.KmPerH, "180"), true,
                    ScaleTypes.Scale180Kmh)
            };

        /// <summary>
        /// The stored values 1 and 0 are what the IgnitionOnRecord frame sends as its data byte.
        /// </summary>
        private readonly List<ReadModify.ValueListItem> _ignOnRecordList = new List<ReadModify.ValueListItem>
                                       {
                                           new ReadModify.ValueListItem(WPResources.ON, true, (byte)1),
                                           new ReadModify.ValueListItem(WPResources.Off, true, (byte)0)
                                       };
    }
}
