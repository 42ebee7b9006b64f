/*
 * Reads and writes settings on an SRE8400 tachograph through the interface board.
 * GetAllReadModifyParameters builds seven editable parameters with defaults and keypad limits. The
 * scale and ignition choices live in instance lists, and the item flagged Enabled == false marks
 * the current choice. SaveReadModifyParams walks the dirty parameters: the three rev bands go
 * through SaveEconomyBands, which first adjusts the linked band limits, and every other parameter
 * goes straight to SaveSingleReadModifyParameter. Each save sends one 8-byte frame through tx84,
 * with one retry, and then a second frame built from AddressRflags and CopyEepromRam.
 */
using System;
using System.Collections.Generic;
using Fenmerex.WP.Applications.Programmer.Libraries.DA.DataModels;
using Fenmerex.WP.Applications.Programmer.Libraries.DA.Interfaces.DataModels;
using Fenmerex.WP.Applications.Programmer.Libraries.DA.Interfaces.DataProviders;
using Fenmerex.WP.Common.Controls.ControlsXCut.KeyBoardControl.Enums;
using Fenmerex.WP.Common.Services.Libraries.IFBoardComms;
using Fenmerex.WP.Common.XCut;
using Fenmerex.WP.Common.XCut.DTO;
using static Fenmerex.WP.Common.XCut.DTO.ReadModify;
using Fenmerex.WP.Common.XCut.Enum;
using Fenmerex.WP.Resources.Properties;
using System.Diagnostics;
using Fenmerex.WP.Common.Services.Libraries.KLine;
using Fenmerex.WP.Common.Services.Libraries.KLine.Messaging;

namespace Fenmerex.WP.Applications.Programmer.Libraries.DA.DataProviders
{
    public class ReadModifySre8400DataProvider : ReadModifyBaseDataProvider
    {
        #region Fields

        /// <summary>
        /// Byte codes for the speedometer scale. Each list item in _scaleTypeList carries one of
        /// these as its Value, and calcOverspeedSteps picks its formula by this code.
        /// </summary>
        public enum ScaleTypes : byte
        {
            Scale125Kmh = 0x00,
            Scale140Kmh = 0x01,
            Scale80Mph = 0x02,
            Scale160Kmh = 0x03,
            Scale180Kmh = 0x04,
        }

        /// <summary>
        /// These values match the literal opcodes written to msgData[3]: 0x0B for pulses per rev,
        /// 0x08 for overspeed and 0x0A for the rev bands.
        /// </summary>
        public enum Instruction : byte
        {
            Rvdil = 0x0B,
            Osdef = 0x08,
            RevBands = 0x0A,
        }

        /// <summary>
        /// Sent as byte 4 of the follow-up frame. Byte 3 of that frame is the literal 0x84, which
        /// equals SetBitsRam.
        /// </summary>
        public const byte AddressRflags = 0x9F;

        /// <summary>
        /// Sent as byte 5 of the follow-up frame.
        /// </summary>
        public const byte CopyEepromRam = 0x20;

        public const byte SetBitsRam = 0x84;

        /// <summary>
        /// 100 rpm is the unit used to encode the low power and poor economy bands. It is also the
        /// keypad step for all three band parameters.
        /// </summary>
        private const int POWERBAND_STEPS = 100;

        //SRE8400 scaling minimum value for each speed threshhold ECONOMY/POOR ECONOMY
        private const int RANGEADJUSTMENT_SRE8400_POORECONOMY_MIN = 200;
        /// <summary>
        /// RecalculateEconomyBands adds these offsets to a changed band to get the next band's
        /// limits. Setting EconomyBand to 1100 gives PoorEconomyBand a range of 1300 to 2000.
        /// Setting LowPowerBand to 800 gives EconomyBand a range of 1000 to 2500.
        /// </summary>
        private const int RANGEADJUSTMENT_SRE8400_POORECONOMY_MAX = 900;        
        private const int RANGEADJUSTMENT_SRE8400_LOWECONOMY_MIN = 200;
        private const int RANGEADJUSTMENT_SRE8400_LOWECONOMY_MAX = 1700;

        /// <summary>
        /// The list order matches the enum codes 0 to 4. GetScaleType marks the 125 km/h entry as
        /// the default by setting its Enabled to false.
        /// </summary>
        private readonly List<ValueListItem> _scaleTypeList = new List<ValueListItem>
        {
            new ValueListItem(string.Format(WPResources.KmPerH, "125"), true, ScaleTypes.Scale125Kmh),
            new ValueListItem(string.Format(WPResources.KmPerH, "140"), true, ScaleTypes.Scale140Kmh),
            new ValueListItem(string.Format("{0} {1}", "80", WPResources.Mph), true, ScaleTypes.Scale80Mph),
            new ValueListItem(string.Format(WPResources.KmPerH, "160"), true, ScaleTypes.Scale160Kmh),
            new ValueListItem(string.Format(WPResources.KmPerH, "180"), true, ScaleTypes.Scale180Kmh),
        };

        /// <summary>
        /// The selected item's Value, 1 or 0, becomes byte 5 of the ignition frame.
        /// </summary>
        private readonly List<ValueListItem> _ignOnRecordList = new List<ValueListItem>
        {
            new ValueListItem(WPResources.ON, true, (byte)1),
            new ValueListItem(WPResources.Off, true, (byte)0)
        };


        #endregion

        #region Constructors

        /// <summary>
        /// The base class receives the comms link and the tacho type. This constructor only
        /// supplies a fresh ReadModifyComms state.
        /// </summary>
        public ReadModifySre8400DataProvider(ITachoType tachoType, IInterfaceComms interfaceComms) : base(interfaceComms, tachoType)
        {
            CommsState = new ReadModifyComms();
        }
        #endregion

        #region Properties

        #endregion

        #region Methods

        /// <summary>
        /// The list order here is the order in which SaveReadModifyParams later visits the
        /// parameters.
        /// </summary>
        public override List<ReadModify> GetAllReadModifyParameters()
        {
            List<ReadModify> accelParams = new List<ReadModify>
            {                
                GetPulsesPerRev(),
                GetScaleType(),                                          
                GetOverspeed(),
                GetIgnitionOnRecord(),
                GetLowPowerBand(),
                GetEconomyBand(),
                GetPoorEconomyBand()
            };

            return accelParams;
        }

        /// <summary>
        /// Nothing is held open here, so the state is handed back unchanged.
        /// </summary>
        public override IReadModifyComms StopCommsResources(IReadModifyComms commsState)
        {
            return commsState;
        }

        /// <summary>
        /// Sends the frame for one parameter type and then the follow-up frame. Returns
        /// NothingChanged without any bus traffic when the parameter is not dirty, ErrorOccured
        /// when a frame fails twice, and ParameterSavedSuccess otherwise.
        /// </summary>
        public override EnumReadModifyDataProviderSaveSingleParameterResult SaveSingleReadModifyParameter(List<ReadModify> readModifyParams, ReadModifyParameterType type)
        {
            bool successfulTransaction = true;


            // Checking individual read-modify values
            var changedParam = ReadModify.Utility.ExtractParameter(readModifyParams, type);
            if (changedParam.IsDirty == false)
            {
                // Nothing changed
                return EnumReadModifyDataProviderSaveSingleParameterResult.NothingChanged;
            }

            // Frame layout: bytes 0 to 2 are 0xFF, byte 3 is the opcode, bytes 4 and 5 carry data
            // with the low byte first, byte 6 is the checksum and byte 7 is zero.
            byte[] msgData = new byte[8];
            bool gotLastPassed = false, gotTxSucceeded = false;
            EnumErrorCode status;

            msgData[0] = 0xFF;
            msgData[1] = 0xFF;
            msgData[2] = 0xFF;
            // The loop makes at most two passes: the parameter frame first, then the follow-up
            // frame.
            do
            {
                if (gotTxSucceeded == false)
                {
                    // Send Value based on what changed
                   Trace.WriteLine("(Tacho VR8400) Writing " + changedParam.Type);
                    switch (changedParam.Type)
                    {
                        case ReadModifyParameterType.IgnitionRecord:
                            // Ignition recording uses opcode 0x87 with a fixed 0x0C in byte 4.
                            // Byte 5 is the Value of the item flagged Enabled == false.
                            msgData[3] = 0x87;
                            msgData[4] = 0x0C;
                            var igntionrecordParam = ReadModify.Utility.ExtractParameter(readModifyParams, ReadModifyParameterType.IgnitionRecord);
                            var igrecldr = igntionrecordParam.ValueList;
                            msgData[5] = (byte)igrecldr.Find(vli => vli.Enabled == false).Value;
                            break;
                        case ReadModifyParameterType.Overspeed:
                        // Both types send the same frame, because the step count depends on the
                        // overspeed value and on the chosen scale.
                        case ReadModifyParameterType.ScaleType:
                            var overspeedParams = ReadModify.Utility.ExtractParameter(readModifyParams, ReadModifyParameterType.Overspeed);
                            var ovspdkmh = Convert.ToByte(overspeedParams.Value);
                            var scaletype = ReadModify.Utility.ExtractParameter(readModifyParams, ReadModifyParameterType.ScaleType);
                            var scalelist = scaletype.ValueList;
                            var scaleIndex = ReadModifySre8400DataProvider.ScaleTypes.Scale125Kmh;

                            scaleIndex = (ScaleTypes)scalelist.Find(vli => vli.Enabled == false).Value;

                            // With the 125 km/h scale and 60 km/h, the steps are 60 × 6 − 48 = 312
                            // (0x0138). Byte 4 is 0x38 and byte 5 is 0x01.
                            short ovspdSteps = calcOverspeedSteps(scaleIndex, ovspdkmh);
                            msgData[3] = 0x08;
                            msgData[4] = (byte)ovspdSteps;
                            msgData[5] = (byte)(ovspdSteps >> 8);
                            break;

                        // Pulses per rev is limited to 1–64, so the value fits in byte 4 and byte
                        // 5 stays zero.
                        case ReadModifyParameterType.WegRatio:
                            msgData[3] = 0x0B;
                            msgData[4] = (byte)Convert.ToUInt16(changedParam.Value);
                            msgData[5] = 0x00;
                            break;

                        // All three bands share one frame. Whichever band changed, the current
                        // values of all three are read and packed.
                        case ReadModifyParameterType.PoorEconomyBand:
                        case ReadModifyParameterType.EconomyBand:
                        case ReadModifyParameterType.LowPowerBand:
                            msgData[3] = 0x0A;

                            ushort lowPowerBand;
                            ushort economyBand;
                            ushort poorEconomyBand;

                            // If any of the three values fails to parse, bytes 4 and 5 keep their
                            // zero from array creation.
                            if (ushort.TryParse(ReadModify.Utility.ExtractParameterValueAsString(readModifyParams, ReadModifyParameterType.LowPowerBand), out lowPowerBand) &&
                                ushort.TryParse(ReadModify.Utility.ExtractParameterValueAsString(readModifyParams, ReadModifyParameterType.EconomyBand), out economyBand) &&
                                ushort.TryParse(ReadModify.Utility.ExtractParameterValueAsString(readModifyParams, ReadModifyParameterType.PoorEconomyBand), out poorEconomyBand))

                            {
                                // LowPowerBand from 700rpm in steps of 100
                                short lpb = (byte)((lowPowerBand - 700) / POWERBAND_STEPS);
                                // EconomyBand from LowPowerBand plus 200rpm in steps of 25
                                lpb += (byte)((economyBand - lowPowerBand - 200) / 25);
                                // PoorEconomyBand from EconomyBand plus 200rpm in steps of 100, shifted by 6 bits
                                lpb += (short)(((poorEconomyBand - economyBand - 200) / POWERBAND_STEPS) << 6);

                                // Worked example: low 800, economy 1100 and poor economy 1500 give
                                // 1 + 4 + (2 << 6) = 133. Byte 4 is 0x85 and byte 5 is 0. The
                                // defaults 700, 900 and 1100 encode to 0.
                                msgData[4] = (byte)lpb;
                                msgData[5] = (byte)(lpb >> 8);
                            }

                            break;                   
                    }
                }
                else
                {
                    // Send last value
                    Trace.WriteLine("(Tacho VR8400) Forcing Reset");
                    // Reached only after the parameter frame succeeded.
                    msgData[3] = 0x84;
                    msgData[4] = AddressRflags;
                    msgData[5] = CopyEepromRam;
                    // Exit after this send
                    gotLastPassed = true;
                }
                
                // Byte 6 makes bytes 3 to 6 sum to zero modulo 256, because byte arithmetic wraps.
                // For the follow-up frame, 0x84 + 0x9F + 0x20 = 0x143, so the checksum is 0xBD.
                byte msgbyte6 = 0x00;
                msgbyte6 -= msgData[3];
                msgbyte6 -= msgData[4];
                msgbyte6 -= msgData[5];
                msgData[6] = msgbyte6;
                msgData[7] = 0x00;

                // Try once..
                status = tx84(InterfaceComms, msgData);
                // Make sure nothing is trying to communicate now..
                this.InterfaceComms.Wait(Constants.Wait500Ms);

                // Each attempt is followed by a 500 ms wait. A frame therefore costs at most two
                // sends before it is treated as failed.
                if (status != EnumErrorCode.NoError)
                {
                    // and again if something was wrong.	
                    status = tx84(InterfaceComms, msgData);
                    this.InterfaceComms.Wait(Constants.Wait500Ms);
                }
                // Success moves the next pass to the follow-up frame. A failure returns at once,
                // so the follow-up frame is not sent.
                if (status == EnumErrorCode.NoError)
                {
                    gotTxSucceeded = true;
                }
                else
                {
                    return EnumReadModifyDataProviderSaveSingleParameterResult.ErrorOccured;
                }
            } while (gotLastPassed == false);
            
            if (status != EnumErrorCode.NoError)
            {
                var responseMessage = new KlineHeader.responseMesssage {errorCode = (int) status};
                KLine.CheckForException(responseMessage);
                successfulTransaction = false;
            }

            return successfulTransaction ? EnumReadModifyDataProviderSaveSingleParameterResult.ParameterSavedSuccess : EnumReadModifyDataProviderSaveSingleParameterResult.ErrorOccured;
        }

        /// <summary>
        /// Saves every dirty parameter and keeps going after a failure. Returns false if any save
        /// reported ErrorOccured. IsDirty is cleared on success and on NothingChanged.
        /// </summary>
        public override bool SaveReadModifyParams(List<ReadModify> readModifyParams)
        {
            bool successfulTransaction = true;
            for (int i = 0; i < readModifyParams.Count; i++)
            {
                var param = readModifyParams[i];
                if (param.IsDirty)
                {
                    EnumReadModifyDataProviderSaveSingleParameterResult result;

                    switch (param.Type)
                    {
                        case ReadModifyParameterType.LowPowerBand:
                        case ReadModifyParameterType.EconomyBand:
                        case ReadModifyParameterType.PoorEconomyBand:
                            // SaveEconomyBands clears IsDirty on all three bands. Band entries
                            // later in the list are then skipped, because one frame already
                            // carried all three values.
                            result = SaveEconomyBands(TachoType, param, readModifyParams);
                            break;

                        default:
                            result = SaveSingleReadModifyParameter(readModifyParams, param.Type);
                            break;
                    }

                    if (result == EnumReadModifyDataProviderSaveSingleParameterResult.ErrorOccured)
                    {
                        successfulTransaction = false;
                    }
                    else
                    {
                        param.IsDirty = false;
                    }
                }
            }
            return successfulTransaction;
        }

        /// <summary>
        /// Adjusts the linked limits, sends the shared band frame, marks every band on error, and
        /// then clears the dirty flags of all three bands.
        /// </summary>
        private EnumReadModifyDataProviderSaveSingleParameterResult SaveEconomyBands(ITachoType tachoType, ReadModify param, List<ReadModify> readModifyParams)
        {
            switch (param.Type)
            {
                case ReadModifyParameterType.LowPowerBand:
                case ReadModifyParameterType.EconomyBand:
                    // Changing PoorEconomyBand moves no limits, because no band follows it.
                    RecalculateEconomyBands(readModifyParams, param.Type, float.Parse(param.Value));
                    break;
            }

            var result = SaveSingleReadModifyParameter(readModifyParams, param.Type);

            if (result == EnumReadModifyDataProviderSaveSingleParameterResult.ErrorOccured)
                FlagErrorOnEconomyBands(param, readModifyParams);

            // This runs even after an error, so the bands are not retried in the same pass.
            // ErrorOnSave records the failure instead.
            ResetEconomyBandsIsDirty(param, readModifyParams);

            return result;
        }

        /// <summary>
        /// Any one band type clears all three bands, since they are written together. Overspeed and
        /// other types leave the flags alone.
        /// </summary>
        private static void ResetEconomyBandsIsDirty(ReadModify param, List<ReadModify> readModifyParams)
        {
            switch (param.Type)
            {
                case ReadModifyParameterType.LowPowerBand:
                case ReadModifyParameterType.EconomyBand:
                case ReadModifyParameterType.PoorEconomyBand:
                    ReadModify.Utility.ExtractParameter(readModifyParams, ReadModifyParameterType.LowPowerBand).IsDirty = false;
                    ReadModify.Utility.ExtractParameter(readModifyParams, ReadModifyParameterType.EconomyBand).IsDirty = false;
                    ReadModify.Utility.ExtractParameter(readModifyParams, ReadModifyParameterType.PoorEconomyBand).IsDirty = false;
                    break;

                case ReadModifyParameterType.Overspeed:
                    //Reset done in ViewModel
                    break;
            }
        }

        /// <summary>
        /// Any one band type marks all three bands as failed. Other types are ignored.
        /// </summary>
        private static void FlagErrorOnEconomyBands(ReadModify param, List<ReadModify> readModifyParams)
        {
            switch (param.Type)
            {
                case ReadModifyParameterType.LowPowerBand:
                case ReadModifyParameterType.EconomyBand:
                case ReadModifyParameterType.PoorEconomyBand:
                    ReadModify.Utility.ExtractParameter(readModifyParams, ReadModifyParameterType.LowPowerBand).ErrorOnSave = true;
                    ReadModify.Utility.ExtractParameter(readModifyParams, ReadModifyParameterType.EconomyBand).ErrorOnSave = true;
                    ReadModify.Utility.ExtractParameter(readModifyParams, ReadModifyParameterType.PoorEconomyBand).ErrorOnSave = true;
                    break;

                case ReadModifyParameterType.Overspeed:
                    break;
            }
        }

        /// <summary>
        /// Sets only the Metadata limits of the next band; no band values change. The new minimum
        /// is the band plus 200, and the maximum is the band plus 900 for economy or plus 1700 for
        /// low power.
        /// </summary>
        private static void RecalculateEconomyBands(List<ReadModify> readModifyParams, ReadModifyParameterType type, float newBandValue)
        {
            float economySetMin = 0;
            float poorEconomySetMin = 0;

            ReadModifyParameterType connectedParam;

            switch (type)
            {
                case ReadModifyParameterType.EconomyBand:
                    connectedParam = ReadModifyParameterType.PoorEconomyBand;
                    
                    economySetMin = newBandValue + RANGEADJUSTMENT_SRE8400_POORECONOMY_MIN;
                    poorEconomySetMin = newBandValue + RANGEADJUSTMENT_SRE8400_POORECONOMY_MAX;
                    break;

                case ReadModifyParameterType.LowPowerBand:
                    connectedParam = ReadModifyParameterType.EconomyBand;

                    economySetMin = newBandValue + RANGEADJUSTMENT_SRE8400_LOWECONOMY_MIN;
                    poorEconomySetMin = newBandValue + RANGEADJUSTMENT_SRE8400_LOWECONOMY_MAX;
                    break;

                default:
                    return;
            }

            if (economySetMin.Equals(0) == false ||
                poorEconomySetMin.Equals(0) == false)
            {
                var connectedParamIndex = ReadModify.Utility.ExtractParameterIndex(readModifyParams, connectedParam);
                // If the linked parameter is not in the list, the index is negative and nothing is
                // changed.
                if (connectedParamIndex >= 0)
                {
                    if (economySetMin.Equals(0) == false)
                        readModifyParams[connectedParamIndex].Metadata.MinValue = economySetMin;
                    if (poorEconomySetMin.Equals(0) == false)
                        readModifyParams[connectedParamIndex].Metadata.MaxValue = poorEconomySetMin;

                    // A low power change also re-applies the current economy value, so the poor
                    // economy limits cascade from the new economy range.
                    if (type == ReadModifyParameterType.LowPowerBand)
                    {
                        float economyBandValue;
                        if (float.TryParse(ReadModify.Utility.ExtractParameter(readModifyParams, ReadModifyParameterType.EconomyBand).Value, out economyBandValue))
                            RecalculateEconomyBands(readModifyParams, ReadModifyParameterType.EconomyBand, economyBandValue);
                    }
                }
            }
        }


        private static ReadModify GetEconomyBand()
        {
            // The default of 900 sits at the lowest economy band allowed for the default low power
            // band of 700 (700 + 200).
            return new ReadModify(ReadModifyParameterType.EconomyBand, WPResources.EconomyBand, "900")
            {
                Metadata =
                    new ReadModifyParameterMetadata(KeyboardDataType.UnsignedInt, 3, 4, 900, 2700, KeyboardInputType.NumericKeypad) { Steps = POWERBAND_STEPS }
            };
        }

        /// <summary>
        /// Off (item 1) becomes the default choice by clearing its Enabled flag. Because the list
        /// is an instance field, the flag persists, and the save path finds the selection through
        /// that flag.
        /// </summary>
        private ReadModify GetIgnitionOnRecord()
        {
            string ignOnRecDefault = _ignOnRecordList[1].LabelText;
            _ignOnRecordList[1].Enabled = false;
            return new ReadModify(ReadModifyParameterType.IgnitionRecord, WPResources.IgnitionOnRecording, ignOnRecDefault, _ignOnRecordList, true);
        }

        private static ReadModify GetLowPowerBand()
        {
            return new ReadModify(ReadModifyParameterType.LowPowerBand, WPResources.LowPowerBand, "700")
            {
                Metadata =
                    new ReadModifyParameterMetadata(KeyboardDataType.UnsignedInt, 3, 4, 700, 1000, KeyboardInputType.NumericKeypad) { Steps = POWERBAND_STEPS }
            };
        }

        private static ReadModify GetOverspeed()
        {
            // The default is 60. The 1–180 range keeps the value within a byte for Convert.ToByte
            // in the save path.
            var overspeedkmh = new ReadModify(ReadModifyParameterType.Overspeed, WPResources.Overspeed, "60", new ReadModifyParameterMetadata(KeyboardDataType.UnsignedInt, 1, 3, 1, 180, KeyboardInputType.NumericKeypad));
            return overspeedkmh;
        }

        private static ReadModify GetPoorEconomyBand()
        {
            return new ReadModify(ReadModifyParameterType.PoorEconomyBand, WPResources.PoorEconomy, "1100")
            {
                Metadata =
                    new ReadModifyParameterMetadata(KeyboardDataType.UnsignedInt, 4, 4, 1100, 3600, KeyboardInputType.NumericKeypad) { Steps = POWERBAND_STEPS }
            };
        }

        private static ReadModify GetPulsesPerRev()
        {
            // This setting is stored under the WegRatio parameter type. The default is 8 and the
            // range is 1–64.
            return new ReadModify(ReadModifyParameterType.WegRatio, WPResources.PulsesPerRev, "8", new ReadModifyParameterMetadata(KeyboardDataType.UnsignedInt, 1, 2, 1, 64, KeyboardInputType.NumericKeypad));
        }

        private ReadModify GetScaleType()
        {
           var defaultScaleType = string.Format(WPResources.KmPerH, "125");
            // The entry whose label matches the 125 km/h text is marked as the current choice. The
            // save path reads this flag back.
            _scaleTypeList.Find(vli => vli.LabelText.Equals(defaultScaleType)).Enabled = false;
            return new ReadModify(ReadModifyParameterType.ScaleType, WPResources.WPScaleType, defaultScaleType, _scaleTypeList, true);
        }

        /// <summary>
        /// Integer arithmetic multiplies before dividing, so halves are truncated. For 60 on the 80
        /// mph scale: 60 × 19 / 2 − 38 = 532. For 60 on the 140 km/h scale: 330 − 44 = 286.
        /// </summary>
        private short calcOverspeedSteps(ScaleTypes scale, byte ovspdkmh)
        {
            short steps;

            switch (scale)
            {
                case ScaleTypes.Scale140Kmh:
                    steps = (short)(ovspdkmh * 11 / 2 - 44);
                    break;
                case ScaleTypes.Scale80Mph:
                    steps = (short)(ovspdkmh * 19 / 2 - 38);
                    break;
                case ScaleTypes.Scale160Kmh:
                    steps = (short)(ovspdkmh * 9 / 2 - 36);
                    break;
                case ScaleTypes.Scale180Kmh:
                    steps = (short)(ovspdkmh * 9 / 2 - 90);
                    break;
                default:
                    //Scale125Kmh
                    steps = (short)(ovspdkmh * 6 - 48);
                    break;
            }

           return steps;
        }

        private static EnumErrorCode tx84(IInterfaceComms boardComms, byte[] txdata)
        {
            try
            {
                // The received type is reset before each send and each wait, so an earlier reply
                // is not taken for this one.
                boardComms.ReceivedMessageType = MessageTypes.NoMessage;
                boardComms.Wait(Constants.Wait50Ms);
                boardComms.SendMessage(MessageTypes.TestTachograph, Convert.ToUInt16(txdata.Length), txdata);

                boardComms.ReceivedMessageType = MessageTypes.NoMessage;            
                // Waits up to 2000 ms for a TestTachographResult reply.
                boardComms.WaitForResponse(MessageTypes.TestTachographResult, Constants.Wait2000Ms);
                
                var returnedMsg = boardComms.ResponseMessage;

            }             
            catch (Common.XCut.SyleliaExceptions.SyleliaCommunicationException e)
            {
                // A TestingFailed error with a timeout or an SRE-unavailable message is reported
                // as SREDisconnectedOrNoResponse. Any error code other than TestingFailed is
                // returned as raised.
                if (e.ErrorCode == EnumErrorCode.TestingFailed)
                {
                    if ((boardComms.TimeoutState) || (boardComms.ReceivedMessageType == MessageTypes.ToolboxInformationMessageSreUnavailable))
                        return EnumErrorCode.SREDisconnectedOrNoResponse;
                }
                else
                    return e.ErrorCode;
            }
            
            return EnumErrorCode.NoError;
        }

        #endregion
    }
}
