/*
 * Reads and writes tachograph calibration parameters over a K-line link, choosing the protocol
 * path from TachoType's name id and model id. GetAllReadModifyParameters builds the editable
 * ReadModify list from TachoParamDataStub.Annex1b and throws on the first value that reads as
 * invalid. The private Get* helpers attach a label and keyboard metadata to each value. On saving,
 * SaveReadModifyParams walks the dirty entries, converts some of them to their wire form and calls
 * SaveSingleReadModifyParameter, which maps type and model to an identifier.
 * UpdateReadModifyParameter then routes to WriteDigitalAnnexData or WriteAnalogueAnnexData, which
 * set up session, security and fingerprint before FormatSendAnnex1bParameters sends the value. The
 * injected CommsState flags and the inherited CommsOpen flag are shared state that these write
 * paths read and reset, and K or W factor writes end by replacing the list's K and W entries with
 * fresh device reads.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading;
using Fenmerex.WP.Applications.Programmer.Libraries.DA.Interfaces.DataModels;
using Fenmerex.WP.Applications.Programmer.Libraries.DA.Interfaces.DataProviders;
using Fenmerex.WP.Common.Controls.ControlsXCut.KeyBoardControl.Enums;
using Fenmerex.WP.Common.Services.Contracts.KLine.Messaging;
using Fenmerex.WP.Common.Services.Libraries.DateTimeConversion;
using Fenmerex.WP.Common.Services.Libraries.IFBoardComms;
using Fenmerex.WP.Common.Services.Libraries.KLine;
using static Fenmerex.WP.Common.Services.Libraries.KLine.KlineHeader;
using static Fenmerex.WP.Common.Services.Libraries.KLine.KlineMessage;
using Fenmerex.WP.Common.Services.Libraries.KLine.Messaging;
using Fenmerex.WP.Common.Services.Libraries.KLine.Parameters.Legal;
using Fenmerex.WP.Common.XCut.DTO;
using Fenmerex.WP.Common.XCut.Enum;
using Fenmerex.WP.Common.XCut.SyleliaExceptions;
using Fenmerex.WP.Resources.Properties;

namespace Fenmerex.WP.Applications.ProgrammerTest.Stubs.DA.DataProviders
{
    /// <summary>
    /// TachoType, InterfaceComms, CommsState and CommsOpen are not declared here, so they come from
    /// ReadModifyBaseDataProviderStub; the base constructor receives interfaceComms and tachoType.
    /// </summary>
    public class ReadModifyAnnex1BDataProviderStub : ReadModifyBaseDataProviderStub
    {
        /// <summary>
        /// Written to the tachograph by KLine.WriteFingerPrint each time a write path runs its
        /// security step; the constructor rejects null, so the write paths can pass it without
        /// checking.
        /// </summary>
        private readonly IKLineFingerprint _fingerprint;
        /// <summary>
        /// Set once in the constructor from the culture conversion; every '.' in dates, times and
        /// offsets is replaced with it before the value is shown or sent, so it must not change
        /// between a read and the following save.
        /// </summary>
        private string _separator;
        /// <summary>
        /// Used only in the constructor, to look up the separator for the current culture.
        /// </summary>
        private DateTimeConversion dc = new DateTimeConversion();

        /// <summary>
        /// Neither tachoType nor commsState is null-checked here; a null commsState only shows up
        /// later, as a NullReferenceException on the first CommsState access in a read or write.
        /// </summary>
        public ReadModifyAnnex1BDataProviderStub(ITachoType tachoType, IInterfaceComms interfaceComms, IKLineFingerprint fingerprint,
            IReadModifyComms commsState)
                : base(interfaceComms, tachoType)
        {
            // This check runs after base(interfaceComms, tachoType), so the base constructor has
            // already received the value by the time a null is rejected.
            if (interfaceComms == null)
                throw new ArgumentNullException("interfaceComms");

            if (fingerprint == null)
                throw new ArgumentNullException("fingerprint");

            _fingerprint = fingerprint;
            _separator = dc.GetValueForCulture("S");
            // CommsState is held by reference, so flag changes made by the write paths are visible
            // to whoever else holds the same object.
            CommsState = commsState;
            // False means this instance has not set up a programming session yet, so the first
            // analogue or digital write runs session start, security and fingerprint before
            // sending data.
            CommsOpen = false;
        }

        /// <summary>
        /// Gets the decimal delimiter.
        /// </summary>
        /// <returns>The decimal delimiter.</returns>
        private string DecimalDelimiter
        {
            // Read on every access, so it follows the calling thread's culture at that moment: "."
            // under en-US, "," under many European cultures; SaveReadModifyParams relies on it
            // matching the delimiter GetOdometer used.
            get { return Thread.CurrentThread.CurrentCulture.NumberFormat.NumberDecimalSeparator; }
        }

        /// <summary>
        /// Reads every value from TachoParamDataStub.Annex1b, checks it against the invalid-read
        /// markers, and appends the ReadModify objects in an order that depends on the name id; any
        /// failed check sets commCheck, skips all later checks, and ends in a
        /// SyleliaCommunicationException, so the caller gets either a complete list or nothing.
        /// </summary>
        public override List<ReadModify> GetAllReadModifyParameters()
        {
            // Filled only on success; on any failed check the method throws and the partly filled
            // list is dropped.
            List<ReadModify> resultParameters = new List<ReadModify>();
            responseMesssage commsState = new responseMesssage();
            string tachoType = TachoType.TachoNameId;
            // Once true it stays true: every later block is guarded by !commCheck, so the first
            // failure decides the outcome.
            bool commCheck = false;

            // Marks the shared comms flag as open without opening any link; only the "1324" case
            // below talks to the device.
            if (CommsState.CommsOpen == false)
            {
                CommsState.CommsOpen = true;
            }
            else
            {
                commsState.status = true;
            }

            // Whichever branch above ran, the local status is true by the time the switch is
            // evaluated.
            commsState.status = true;

            // Name ids not listed here fall through without a case, and an empty list is returned
            // instead of an exception.
            switch (tachoType)
            {
                case "SE5000":
                case "1381":
                case "Smartach":
                case "Efkon":
                    if (commsState.status)
                    {
                        // The string must hold time, date and offset separated by single spaces;
                        // the three helpers below each cut out one part, and a string with fewer
                        // than two spaces makes them throw ArgumentOutOfRangeException.
                        string timeDateOffset = TachoParamDataStub.Annex1b.TimeDateOffset;
                        var timeDate = GetDatePartDate(timeDateOffset);
                        var timeOnly = GetDatePartTime(timeDateOffset);
                        var offset = GetDatePartOffset(timeDateOffset);
                        // Both the objects and their Value strings are checked, because the
                        // helpers always return an object but the cut-out text could still be
                        // null.
                        if (timeDate == null || timeOnly == null || offset == null)
                        {
                            commCheck = true;
                        }
                        else
                        {
                            if (timeDate.Value == null || timeOnly.Value == null || offset.Value == null)
                            {
                                commCheck = true;
                            }
                            else
                            {
                                // For this group time is added before date; the "2400" case adds
                                // date before time, so consumers should look parameters up by
                                // type, not by position.
                                resultParameters.Add(timeOnly);
                                resultParameters.Add(timeDate);
                                resultParameters.Add(offset);
                            }
                        }

                        if (!commCheck)
                        {
                            var odometer = TachoParamDataStub.Annex1b.Odometer;
                            // The raw odometer read as 0xFEFFFFFF is treated as a failed read:
                            // commCheck is set and the method ends in the exception.
                            if (odometer == 0xFEFFFFFF)
                            {
                                commCheck = true;
                            }
                            else
                            {
                                // The raw value is divided by 20 here and then split into tenths
                                // by GetOdometer: a raw 200000 becomes 10000, shown as "1000" +
                                // delimiter + "0"; integer division drops any remainder of the
                                // first step.
                                ReadModify odometerParameter = GetOdometer(odometer/20);
                                if (odometerParameter != null)
                                    resultParameters.Add(odometerParameter);
                            }
                        }

                        if (!commCheck)
                        {
                            var value = TachoParamDataStub.Annex1b.KFactor;
                            // Convert.ToUInt16("FEFF", 16) is 65279; a K factor of exactly that
                            // value is treated as a failed read.
                            if (value == Convert.ToUInt16("FEFF", 16))
                            {
                                commCheck = true;
                            }
                            else
                            {
                                // Convert.ToString of the ushort gives the plain decimal form, so
                                // 8000 becomes "8000" with no grouping or decimal part.
                                var kfactor = GetKFactor(Convert.ToString(value));
                                if (kfactor != null)
                                    resultParameters.Add(kfactor);
                            }
                        }

                        if (!commCheck)
                        {
                            var value = TachoParamDataStub.Annex1b.LFactor;
                            if (value == Convert.ToUInt16("FEFF", 16))
                            {
                                commCheck = true;
                            }
                            else
                            {
                                var lfactor = GetLFactor(Convert.ToString(value));
                                if (lfactor != null)
                                    resultParameters.Add(lfactor);
                            }
                        }
                        
                        if (!commCheck)
                        {
                            var value = TachoParamDataStub.Annex1b.WFactor;
                            if (value == Convert.ToUInt16("FEFF", 16))
                            {
                                commCheck = true;
                            }
                            else
                            {
                                var wfactor = GetWFactor(Convert.ToString(value));
                                if (wfactor != null)
                                    resultParameters.Add(wfactor);
                            }
                        }

                        if (!commCheck)
                        {
                            var tyreSize = TachoParamDataStub.Annex1b.TyreSize;
                            // A null tyre size fails the whole read, while a null result from
                            // GetTyreSize (for models it does not support) is just skipped.
                            if (tyreSize == null)
                            {
                                commCheck = true;
                            }
                            else
                            {
                                var tyreParameter = GetTyreSize(tyreSize);
                                if (tyreParameter != null)
                                    resultParameters.Add(tyreParameter);
                            }
                        }

                        if (!commCheck)
                        {
                            var nextCalDate = TachoParamDataStub.Annex1b.NextCalDate;
                            // The calibration date arrives as three bytes; 0xFE in any one of them
                            // counts as a failed read, and the array must hold at least three
                            // bytes or indexing throws.
                            if (nextCalDate[0] == 0xFE || nextCalDate[1] == 0xFE || nextCalDate[2] == 0xFE)
                            {
                                commCheck = true;
                            }
                            else
                            {
                                var calDateParameter = GetNextCalibrationDate(nextCalDate);
                                if (calDateParameter != null)
                                    resultParameters.Add(calDateParameter);
                            }
                        }

                        if (!commCheck)
                        {
                            var value = TachoParamDataStub.Annex1b.SpeedAuthorised;
                            if (value == Convert.ToUInt16("FEFF", 16))
                            {
                                commCheck = true;
                            }
                            else
                            {
                                // GetSpeedAuthorised returns null for Efkon24, so that model gets
                                // no speed entry without failing the read.
                                var speedParameter = GetSpeedAuthorised(value);
                                if (speedParameter != null)
                                    resultParameters.Add(speedParameter);
                            }
                        }

                        if (!commCheck)
                        {
                            // A null result is skipped. GetRegNation returns null for
                            // SmartachRadio and Efkon24, as with the optional tyre size and
                            // calibration date.
                            var regNationParameter = GetRegNation(TachoParamDataStub.Annex1b.VehRegNation);
                            if (regNationParameter != null)
                            {
                                resultParameters.Add(regNationParameter);
                            }

                        }
                        
                        if (!commCheck)
                        {
                            // Here a null object and a null Value are both failures, unlike the
                            // reg nation step above, where a null object is simply skipped.
                            var vrnParameter = GetVrn(TachoParamDataStub.Annex1b.Vrn);
                            if (vrnParameter == null || vrnParameter.Value == null)
                            {
                                commCheck = true;
                            }
                            else
                            {
                                resultParameters.Add(vrnParameter);
                            }
                        }

                        if (!commCheck)
                        {
                            var vinParameter = GetVin(TachoParamDataStub.Annex1b.Vin);

                            if (vinParameter == null || vinParameter.Value == null)
                            {
                                commCheck = true;
                            }
                            else
                            {
                                resultParameters.Add(vinParameter);
                            }
                        }

                        // Reached with commCheck true only through one of the checks above; the
                        // message does not say which parameter failed.
                        if (commCheck)
                            throw new SyleliaCommunicationException("kline parameter not read", EnumErrorCode.UnknownError);
                    }
                    else
                    {
                        throw new SyleliaCommunicationException("kLine comms not started", EnumErrorCode.UnknownError);
                    }

                    break;
                // Reads the same fields as the first group but in a different order and without
                // tyre size, calibration date, reg nation or VRN.
                case "2400":
                    if (commsState.status)
                    {
                        var value = TachoParamDataStub.Annex1b.WFactor;
                        if (value == Convert.ToUInt16("FEFF", 16))
                        {
                            commCheck = true;
                        }
                        else
                        {
                            var wfactor = GetWFactor(Convert.ToString(value));
                            // The W factor is added only when it carries metadata; GetWFactor
                            // always sets Metadata, so a W factor that passed the marker check is
                            // always added.
                            if (wfactor.Metadata != null)
                                resultParameters.Add(wfactor);
                        }

                        if (!commCheck)
                        {
                            var kFactorValue = TachoParamDataStub.Annex1b.KFactor;
                            if (kFactorValue == Convert.ToUInt16("FEFF", 16))
                            {
                                commCheck = true;
                            }
                            else
                            {
                                var kfactor = GetKFactor(Convert.ToString(kFactorValue));
                                // GetKFactor leaves Metadata unset for C1324, C1381 and Efkon24,
                                // so for those models no K factor entry is added in this case even
                                // when the value read is valid.
                                if (kfactor != null && kfactor.Metadata != null)
                                    resultParameters.Add(kfactor);
                            }
                        }

                        if (!commCheck)
                        {
                            var odometer = TachoParamDataStub.Annex1b.Odometer;
                            if (odometer == 0xFEFFFFFF)
                            {
                                commCheck = true;
                            }
                            else
                            {
                                ReadModify odometerParameter = GetOdometer(odometer/20);
                                if (odometerParameter != null)
                                    resultParameters.Add(odometerParameter);
                            }
                        }

                        if (!commCheck)
                        {
                            var timeDateOffset = TachoParamDataStub.Annex1b.TimeDateOffset;
                            var timeDate = GetDatePartDate(timeDateOffset);
                            var timeOnly = GetDatePartTime(timeDateOffset);
                            var offset = GetDatePartOffset(timeDateOffset);
                            if (timeDate == null || timeOnly == null || offset == null)
                            {
                                commCheck = true;
                            }
                            else
                            {
                                // A null Value in any of the three parts fails the read, even
                                // though the objects themselves were built.
                                if (timeDate.Value == null || timeOnly.Value == null || offset.Value == null)
                                {
                                    commCheck = true;
                                }
                                else
                                {
                                    // Date comes before time in this case, the reverse of the
                                    // other two groups.
                                    resultParameters.Add(timeDate);
                                    resultParameters.Add(timeOnly);
                                    resultParameters.Add(offset);
                                }
                            }
                        }

                        if (!commCheck)
                        {
                            var lFactorValue = TachoParamDataStub.Annex1b.LFactor;
                            if (lFactorValue == Convert.ToUInt16("FEFF", 16))
                            {
                                commCheck = true;
                            }
                            else
                            {
                                var lfactor = GetLFactor(Convert.ToString(lFactorValue));
                                if (lfactor != null)
                                    resultParameters.Add(lfactor);
                            }
                        }

                        if (!commCheck)
                        {
                            var speedAuthorisedValue = TachoParamDataStub.Annex1b.SpeedAuthorised;
                            if (speedAuthorisedValue == Convert.ToUInt16("FEFF", 16))
                            {
                                commCheck = true;
                            }
                            else
                            {
                                var speedParameter = GetSpeedAuthorised(speedAuthorisedValue);
                                if (speedParameter != null)
                                    resultParameters.Add(speedParameter);
                            }
                        }
                        
                        if (!commCheck)
                        {
                            var vinParameter = GetVin(TachoParamDataStub.Annex1b.Vin);
                            // GetVin always returns an object, so only a null Value can fail this
                            // step.
                            if (vinParameter != null)
                            {
                                if (vinParameter.Value == null)
                                {
                                    commCheck = true;
                                }
                                else
                                {
                                    resultParameters.Add(vinParameter);
                                }
                            }
                        }

                        if (commCheck)
                            throw new SyleliaCommunicationException("kline parameter not read", EnumErrorCode.UnknownError);
                    }
                    else
                    {
                        throw new SyleliaCommunicationException("kLine comms not started", EnumErrorCode.UnknownError);
                    }

                    break;
                // The only case that touches the device: a K-line session is started before the
                // stub values are read, and CheckForException reacts to a failed start before any
                // value is used.
                case "1324":
                    if (commsState.status)
                    {
                        // The local commsState is replaced by the session response, so the inner
                        // status check below reflects the real session start rather than the
                        // forced true set earlier.
                        commsState = KLine.StartKlineSession(InterfaceComms, 0x02, true);
                        KLine.CheckForException(commsState);
                        if (commsState.status)
                        {
                            var value = TachoParamDataStub.Annex1b.WFactor;
                            if (value == Convert.ToUInt16("FEFF", 16))
                            {
                                commCheck = true;
                            }
                            else
                            {
                                var wfactor = GetWFactor(Convert.ToString(value));
                                // Unlike the "2400" case, the W factor is null-checked before its
                                // Metadata is read.
                                if (wfactor != null && wfactor.Metadata != null)
                                    resultParameters.Add(wfactor);
                            }

                            if (!commCheck)
                            {
                                var kFactorValue = TachoParamDataStub.Annex1b.KFactor;
                                if (kFactorValue == Convert.ToUInt16("FEFF", 16))
                                {
                                    commCheck = true;
                                }
                                else
                                {
                                    var kfactor = GetKFactor(Convert.ToString(kFactorValue));
                                    if (kfactor != null)
                                        resultParameters.Add(kfactor);
                                }
                            }

                            if (!commCheck)
                            {
                                var odometer = TachoParamDataStub.Annex1b.Odometer;
                                if (odometer == 0xFEFFFFFF)
                                {
                                    commCheck = true;
                                }
                                else
                                {
                                    ReadModify odometerParameter = GetOdometer(odometer/20);
                                    if (odometerParameter != null)
                                        resultParameters.Add(odometerParameter);
                                }
                            }

                            if (!commCheck)
                            {
                                var timeDateOffset = TachoParamDataStub.Annex1b.TimeDateOffset;
                                var timeDate = GetDatePartDate(timeDateOffset);
                                var timeOnly = GetDatePartTime(timeDateOffset);
                                var offset = GetDatePartOffset(timeDateOffset);
                                if (timeDate == null || timeOnly == null || offset == null)
                                {
                                    commCheck = true;
                                }
                                else
                                {
                                    if (timeDate.Value == null || timeOnly.Value == null || offset.Value == null)
                                    {
                                        commCheck = true;
                                    }
                                    else
                                    {
                                        resultParameters.Add(timeOnly);
                                        resultParameters.Add(timeDate);
                                        resultParameters.Add(offset);
                                    }
                                }
                            }

                            if (!commCheck)
                            {
                                var lFactorValue = TachoParamDataStub.Annex1b.LFactor;
                                if (lFactorValue == Convert.ToUInt16("FEFF", 16))
                                {
                                    commCheck = true;
                                }
                                else
                                {
                                    var lfactor = GetLFactor(Convert.ToString(lFactorValue));
                                    if (lfactor != null)
                                        resultParameters.Add(lfactor);
                                }
                            }

                            if (!commCheck)
                            {
                                var vinParameter = GetVin(TachoParamDataStub.Annex1b.Vin);
                                // A VIN object with a null Value is a failure here, in the same
                                // way as in the first group.
                                if (vinParameter != null && vinParameter.Value != null)
                                    resultParameters.Add(vinParameter);
                                else
                                    commCheck = true;
                            }
                        }

                        // Reached when a value check failed inside the session block; if the
                        // session status was false, the inner block is skipped, commCheck stays
                        // false and an empty list is returned.
                        if (commCheck)
                            throw new SyleliaCommunicationException("kline parameter not read", EnumErrorCode.UnknownError);
                    }
                    else
                    {
                        throw new SyleliaCommunicationException("kLine comms not started", EnumErrorCode.UnknownError);
                    }

                    break;
            }

            return resultParameters;
        }

        /// <summary>
        /// Only KFactor and WFactor are read live from the device through
        /// FormatDisplayAnnex1bParameters; every other type returns null, which callers that store
        /// the result in the list must tolerate.
        /// </summary>
        public override ReadModify GetSingleReadModifyParameter(ReadModifyParameterType parameterType)
        {
            ReadModify readModifyParam = null;
            // A new decoder is created per call, so no decoded state is kept between reads.
            var decodingParams = new FormatDisplayAnnex1bParameters();

            if (parameterType == ReadModifyParameterType.KFactor)
            {
                var tachoType = TachoType.TachoNameId;
                // A 50 ms pause on the comms interface comes before each read; callers that write
                // and then read back add a longer 800 ms wait of their own.
                InterfaceComms.Wait(50);
                var value = decodingParams.FormatKfactor(InterfaceComms, tachoType);
                // The decoder returns 65279 (0xFEFF) when the read fails, and that value is turned
                // into an exception instead of a parameter.
                if (value != Convert.ToUInt16("FEFF", 16))
                    readModifyParam = GetKFactor(Convert.ToString(value));
                else
                    throw new SyleliaCommunicationException("kFactor parameter not read", EnumErrorCode.UnknownError);
            }
            else if (parameterType == ReadModifyParameterType.WFactor)
            {
                var tachoType = TachoType.TachoNameId;
                InterfaceComms.Wait(50);
                var value = decodingParams.FormatWfactor(InterfaceComms, tachoType);
                if (value != Convert.ToUInt16("FEFF", 16))
                    readModifyParam = GetWFactor(Convert.ToString(value));
                else
                    throw new SyleliaCommunicationException("wFactor parameter not read", EnumErrorCode.UnknownError);
            }
            
            // Null here means the requested type is not one of the two live-readable factors.
            return readModifyParam;
        }

        /// <summary>
        /// Writes nothing and reports success; the real per-parameter writes go through
        /// SaveReadModifyParams.
        /// </summary>
        public override bool SaveAllReadModifyParameters(List<ReadModify> readModifyParams)
        {
            return true;
        }

        /// <summary>
        /// Maps one parameter type and tachograph model to a K-line identifier and writes the value
        /// of the matching list entry; a type or model with no matching case writes nothing and
        /// returns FailWithNoDetails.
        /// </summary>
        public override EnumReadModifyDataProviderSaveSingleParameterResult SaveSingleReadModifyParameter(List<ReadModify> readModifyParams, ReadModifyParameterType type)
        {
            // Looks the parameter up in the list by type, so the value written is whatever the
            // list holds for that type at this moment, including any parsed value set by
            // SaveReadModifyParams just before the call.
            ReadModify param = Fenmerex.WP.Common.XCut.DTO.ReadModify.Utility.ExtractParameter(readModifyParams, type);

            // These three models return NotSupported before any write, and SaveReadModifyParams
            // does not count NotSupported as a failure.
            switch (TachoType.TachoId)
            {
                case EnumSupportedTachographModel.H1381:
                case EnumSupportedTachographModel.DigitalGreen:
                case EnumSupportedTachographModel.DigitalEfkon:
                    return EnumReadModifyDataProviderSaveSingleParameterResult.NotSupported;
            }

            // Stays false for type and model combinations with no case below, which the final line
            // turns into FailWithNoDetails.
            bool writeResult = false;

            switch (param.Type)
            {
                case ReadModifyParameterType.WFactor:
                    switch (TachoType.TachoId)
                    {
                        case EnumSupportedTachographModel.SE5000:
                        case EnumSupportedTachographModel.SmartachRadio:
                            // Both the W and the K address get the same value; writeResult is
                            // overwritten by the second write, so only that write's result is
                            // reported.
                            if (TachoType.TachoId == EnumSupportedTachographModel.SE5000)
                            {
                                writeResult = UpdateReadModifyParameter((int)KlineDigitalRDITypes.W_Factor_PRTC_MEM_Addr_2, param.Value);
                                writeResult = UpdateReadModifyParameter((int)KlineDigitalRDITypes.K_Factor_PRTC_MEM_Addr_1, param.Value);
                            }
                            else if (TachoType.TachoId == EnumSupportedTachographModel.SmartachRadio)
                            {
                                writeResult = UpdateReadModifyParameter((int)KlineRDITypes.W_Factor, param.Value);
                                writeResult = UpdateReadModifyParameter((int)KlineRDITypes.kFactor_cal_Constant_0b_Kline_Screen, param.Value);
                            }

                            // After the write, the K and W entries in the caller's list are
                            // replaced by values read back from the device.
                            UpdateWKFactorParams(readModifyParams);
                            break;
                        case EnumSupportedTachographModel.C1324:
                        case EnumSupportedTachographModel.C1381:
                            // No read-back here; for C1324 and C1381, SaveReadModifyParams
                            // refreshes the K factor after a successful W factor save.
                            writeResult = UpdateReadModifyParameter((int)KlineDigitalRDITypes.W_Factor_PRTC_MEM_Addr_2, param.Value);
                            break;
                        default:
                            // Other models use the analogue identifier; UpdateReadModifyParameter
                            // still chooses the write path from IsDigital and IsRadioStyle, not
                            // from this enum.
                            writeResult = UpdateReadModifyParameter((int)KlineRDITypes.W_Factor, param.Value);
                            break;
                    }
                    break;
                case ReadModifyParameterType.KFactor:
                    // A tachograph that is neither digital nor radio-style writes nothing, so
                    // writeResult stays false, though the refresh below still runs.
                    if(TachoType.IsDigital)
                    {
                        if (TachoType.TachoId == EnumSupportedTachographModel.SE5000)
                        {
                            writeResult = UpdateReadModifyParameter((int)KlineDigitalRDITypes.W_Factor_PRTC_MEM_Addr_2, param.Value);
                            writeResult = UpdateReadModifyParameter((int)KlineDigitalRDITypes.K_Factor_PRTC_MEM_Addr_1, param.Value);
                        }
                        else
                            writeResult = UpdateReadModifyParameter((int)KlineDigitalRDITypes.K_Factor_PRTC_MEM_Addr_1, param.Value);
                       
                        UpdateWKFactorParams(readModifyParams);
                    }
                    else if (TachoType.IsRadioStyle)
                    {
                        if (TachoType.TachoId == EnumSupportedTachographModel.SmartachRadio)
                        {
                            writeResult = UpdateReadModifyParameter((int)KlineRDITypes.W_Factor, param.Value);
                            writeResult = UpdateReadModifyParameter((int)KlineRDITypes.kFactor_cal_Constant_0b_Kline_Screen, param.Value);
                        }
                        else
                            writeResult = UpdateReadModifyParameter((int)KlineRDITypes.kFactor_cal_Constant_0b_Kline_Screen, param.Value);
                    }
                    // Runs for every K factor save after the branches above, so the list's K and W
                    // entries are re-read whichever model was written to.
                    UpdateWKFactorParams(readModifyParams);
                    break;
                case ReadModifyParameterType.Odometer:
                    // The value is expected to be the digit string in tenths prepared by
                    // SaveReadModifyParams, for example "10000" for 1000.0, since the write paths
                    // parse it with Convert.ToUInt32.
                    if (TachoType.IsDigital)
                        writeResult = UpdateReadModifyParameter((int)KlineDigitalRDITypes.Odometer_rtcm_memory_Addr_0, param.Value);
                    else if (TachoType.IsRadioStyle)
                        writeResult = UpdateReadModifyParameter((int)KlineRDITypes.Odometer_Kline_Screen, param.Value);

                    break;
                case ReadModifyParameterType.Time:
                case ReadModifyParameterType.Date:
                case ReadModifyParameterType.TimeOffset:
                    // For all three types the value sent is the combined "time date offset" string
                    // that SaveReadModifyParams places in the entry before calling here.
                    switch (TachoType.TachoId)
                    {
                        case EnumSupportedTachographModel.SE5000:
                        case EnumSupportedTachographModel.C1324:
                        case EnumSupportedTachographModel.C1381:
                            writeResult = UpdateReadModifyParameter((int)KlineDigitalRDITypes.Date_and_Time, param.Value);
                            break;
                        default:
                            // Only an Efkon24 time offset goes to the separate Time_Adjust_Factor
                            // identifier; on other analogue paths offset, time and date share
                            // Date_and_Time, with '.' replaced by _separator.
                            if (param.Type == ReadModifyParameterType.TimeOffset
                                && TachoType.TachoId == EnumSupportedTachographModel.Efkon24)
                                writeResult = UpdateReadModifyParameter((int)KlineRDITypes.Time_Adjust_Factor, param.Value.Replace(".", _separator));
                            else
                                writeResult = UpdateReadModifyParameter((int)KlineRDITypes.Date_and_Time, param.Value.Replace(".", _separator));
                            break;
                    }
                    break;
                case ReadModifyParameterType.LFactor:
                    switch (TachoType.TachoId)
                    {
                        case EnumSupportedTachographModel.SE5000:
                        case EnumSupportedTachographModel.C1324:
                        case EnumSupportedTachographModel.C1381:
                            writeResult = UpdateReadModifyParameter((int)KlineDigitalRDITypes.L_Factor, param.Value);
                            break;
                        default:
                            writeResult = UpdateReadModifyParameter((int)KlineRDITypes.L_Factor, param.Value);
                            break;
                    }
                    break;
                case ReadModifyParameterType.TyreSize:
                    // Tyre size, calibration date, reg nation and VRN have cases only for SE5000,
                    // C1324 and C1381; any other model gets FailWithNoDetails.
                    switch (TachoType.TachoId)
                    {
                        case EnumSupportedTachographModel.SE5000:
                        case EnumSupportedTachographModel.C1324:
                        case EnumSupportedTachographModel.C1381:
                            writeResult = UpdateReadModifyParameter((int)KlineDigitalRDITypes.Tyre_Size, param.Value);
                            break;
                    }

                    break;
                case ReadModifyParameterType.NextCalibDate:
                    switch (TachoType.TachoId)
                    {
                        case EnumSupportedTachographModel.SE5000:
                        case EnumSupportedTachographModel.C1324:
                        case EnumSupportedTachographModel.C1381:
                            writeResult = UpdateReadModifyParameter((int)KlineDigitalRDITypes.Expiry_Date, param.Value);
                            break;
                    }
                    break;
                case ReadModifyParameterType.VehRegNation:
                    switch (TachoType.TachoId)
                    {
                        case EnumSupportedTachographModel.SE5000:
                        case EnumSupportedTachographModel.C1324:
                        case EnumSupportedTachographModel.C1381:
                            writeResult = UpdateReadModifyParameter((int)KlineDigitalRDITypes.Vehicle_Registration_Nation, param.Value);
                            break;
                    }

                    break;
                case ReadModifyParameterType.VRN:
                    switch (TachoType.TachoId)
                    {
                        case EnumSupportedTachographModel.SE5000:
                        case EnumSupportedTachographModel.C1324:
                        case EnumSupportedTachographModel.C1381:
                            writeResult = UpdateReadModifyParameter((int)KlineDigitalRDITypes.Vrn, param.Value);
                            break;
                    }
                    break;
                case ReadModifyParameterType.SpeedAuthorised:
                    switch (TachoType.TachoId)
                    {
                        case EnumSupportedTachographModel.SE5000:
                        case EnumSupportedTachographModel.C1324:
                        case EnumSupportedTachographModel.C1381:
                            writeResult = UpdateReadModifyParameter((int)KlineDigitalRDITypes.Speed_Authorisation, param.Value);
                            break;
                        default:
                            writeResult = UpdateReadModifyParameter((int)KlineRDITypes.Speed_Authorisation_Kline_Screen, param.Value);
                            break;
                    }
                    break;
                case ReadModifyParameterType.VIN:
                    switch (TachoType.TachoId)
                    {
                        case EnumSupportedTachographModel.SE5000:
                        case EnumSupportedTachographModel.C1324:
                        case EnumSupportedTachographModel.C1381:
                            writeResult = UpdateReadModifyParameter((int)KlineDigitalRDITypes.Vin, param.Value);
                            break;
                        default:
                            writeResult = UpdateReadModifyParameter((int)KlineRDITypes.Vin, param.Value);
                            break;
                    }
                    break;
            }

            // Only two results come out of this point: Success when the last write reported true,
            // FailWithNoDetails otherwise.
            return writeResult ? EnumReadModifyDataProviderSaveSingleParameterResult.Success : EnumReadModifyDataProviderSaveSingleParameterResult.FailWithNoDetails;
        }

        /// <summary>
        /// Saves every dirty parameter in list order. The return value is true only when no dirty
        /// parameter failed to save. With no dirty parameters it returns false.
        /// </summary>
        public override bool SaveReadModifyParams(List<ReadModify> readModifyParams)
        {
            // Tracking anyFailed separately keeps one failure from being overwritten by a later
            // success: dirty results ok, fail, ok give true, false, then !true = false, which is
            // returned.
            bool success = false;
            bool anyFailed = false;
            ReadModify param = null;

            // Indexed access is used because some cases replace list entries while the loop runs;
            // param keeps pointing at the object read at this index, not at any replacement.
            for (int index = 0; index < readModifyParams.Count; index++)
            {
                param = readModifyParams[index];

                // Entries that are not dirty are neither written nor counted, so a list with no
                // dirty entries returns the initial false.
                if (param.IsDirty)
                {
                    EnumReadModifyDataProviderSaveSingleParameterResult validateResult = EnumReadModifyDataProviderSaveSingleParameterResult.FailWithNoDetails;

                    switch (param.Type)
                    {
                        case ReadModifyParameterType.WFactor:
                            // SaveSingleReadModifyParameter receives the whole list and looks the
                            // W factor up by type, so a list with two W factor entries writes
                            // whichever one ExtractParameter returns.
                            validateResult = SaveSingleReadModifyParameter(readModifyParams, param.Type);
                            if (validateResult == EnumReadModifyDataProviderSaveSingleParameterResult.Success)
                            {
                                // On these models a W factor change also affects the K factor, so
                                // after an 800 ms wait the K factor entry is replaced by a fresh
                                // device read.
                                if (TachoType.TachoId == EnumSupportedTachographModel.C1324
                                    || TachoType.TachoId == EnumSupportedTachographModel.C1381
                                    || TachoType.TachoId == EnumSupportedTachographModel.Efkon24)
                                {
                                    //Allow time for setting complete b4 read
                                    InterfaceComms.Wait(800);
                                    var indexValue =
                                        Fenmerex.WP.Common.XCut.DTO.ReadModify.Utility.ExtractParameterIndex(readModifyParams, ReadModifyParameterType.KFactor);
                                    // A negative index means the list has no K factor entry, and
                                    // the read-back is skipped.
                                    if (indexValue >= 0)
                                    {
                                        readModifyParams[indexValue] = GetSingleReadModifyParameter(ReadModifyParameterType.KFactor);
                                    }
                                }
                            }
                            break;
                        case ReadModifyParameterType.Odometer:
                            // Removes the decimal delimiter and any comma so the value becomes a
                            // count in tenths: "1000.0" becomes "10000"; if the current culture's
                            // delimiter is ",", both replacements remove the same character.
                            string odometerParameterString = param.Value.Replace(DecimalDelimiter, "");
                            odometerParameterString = odometerParameterString.Replace(",", "");
                            // uint.Parse throws FormatException for letters or a sign and
                            // OverflowException above 4294967295, before anything is written.
                            uint odometerParameter = uint.Parse(odometerParameterString);
                            // The device write reads this parsed value through the list entry, so
                            // it must be set before the save call.
                            param.SetParsedValue(odometerParameterString);

                            validateResult = SaveSingleReadModifyParameter(readModifyParams, param.Type);

                            // Restores the displayed form after the write: 10000 becomes "1000" +
                            // delimiter + "0".
                            param.SetParsedValue((Convert.ToString(odometerParameter / 10) + DecimalDelimiter +
                                Convert.ToString(odometerParameter % 10)));

                            break;
                        case ReadModifyParameterType.TimeOffset:
                        case ReadModifyParameterType.Time:
                        case ReadModifyParameterType.Date:
                            // All three entries are read from the list whatever type triggered the
                            // save; if any of them is missing, the string join below fails before
                            // the write.
                            ReadModify tParam = Fenmerex.WP.Common.XCut.DTO.ReadModify.Utility.ExtractParameter(readModifyParams, ReadModifyParameterType.Time);
                            ReadModify dParam = Fenmerex.WP.Common.XCut.DTO.ReadModify.Utility.ExtractParameter(readModifyParams, ReadModifyParameterType.Date);
                            ReadModify offsetParameter = Fenmerex.WP.Common.XCut.DTO.ReadModify.Utility.ExtractParameter(readModifyParams, ReadModifyParameterType.TimeOffset);

                            // Builds the combined value in the triggering entry, for example time
                            // "A", date "B" and offset "C" give "A B C"; when more than one of the
                            // three is dirty, each sends the combined string again.
                            param.SetParsedValue(tParam.Value + " " + dParam.Value + " " +
                            offsetParameter.Value);

                            validateResult = SaveSingleReadModifyParameter(readModifyParams, param.Type);

                            // Resets the parsed value after the write and sets it again from Value
                            // with each '.' replaced by _separator.
                            param.ClearParsedValue();
                            param.SetParsedValue(param.Value.Replace(".", _separator));
                            break;
                        case ReadModifyParameterType.VehRegNation:
                            // The registration nation is upper-cased before being written, so "d"
                            // is sent as "D".
                            param.SetParsedValue(param.Value.ToUpper());
                            validateResult = SaveSingleReadModifyParameter(readModifyParams, param.Type);
                            break;
                        case ReadModifyParameterType.NextCalibDate:
                            validateResult = SaveSingleReadModifyParameter(readModifyParams, param.Type);
                            // The date is written first and only afterwards given the culture
                            // separator for display.
                            param.SetParsedValue(param.Value.Replace(".", _separator));
                            break;
                        default:
                            validateResult = SaveSingleReadModifyParameter(readModifyParams, param.Type);
                            break;
                    }

                    // Only FailWithNoDetails counts as a failure; NotSupported is treated like
                    // Success here.
                    if (validateResult == EnumReadModifyDataProviderSaveSingleParameterResult.FailWithNoDetails)
                    {
                        success = false;
                        anyFailed = true;
                    }
                    else
                    {
                        // For DigitalGreen the entry stays dirty even after a non-failing save, so
                        // it is offered again on the next save.
                        if (TachoType.TachoId != EnumSupportedTachographModel.DigitalGreen)
                            param.IsDirty = false;
                        // Success is true only if no earlier dirty entry in this call failed.
                        success = !anyFailed;
                    }
                }
            }
            return success;
        }

        public void ResetComms()
        {
        }

        public void StopCommsResources()
        {
        }

        /// <summary>
        /// Cuts out the date between the first and second space after '.' has been replaced with
        /// _separator: for "A B C" it returns "B"; with fewer than two spaces, IndexOf returns -1
        /// and Substring throws.
        /// </summary>
        private ReadModify GetDatePartDate(string value)
        {
            string tempDate = value.Replace(".", _separator);
            int pos = tempDate.IndexOf(" ", StringComparison.Ordinal);
            tempDate = tempDate.Remove(0, pos + 1);
            pos = tempDate.IndexOf(" ", StringComparison.Ordinal);

            return new ReadModify(ReadModifyParameterType.Date,
               WPResources.WPDate, tempDate.Substring(0, pos),
                new ReadModifyParameterMetadata(KeyboardDataType.Text, 1, 10, -1, -1,
                 KeyboardInputType.Date));
        }

        /// <summary>
        /// Removes everything up to the second space and returns the rest: for "A B C" the result
        /// is "C", which keeps any further spaces that follow.
        /// </summary>
        private ReadModify GetDatePartOffset(string value)
        {
            int pos = value.IndexOf(" ", StringComparison.Ordinal);

            value = value.Remove(0, pos + 1);

            pos = value.IndexOf(" ", StringComparison.Ordinal);

            // TachoType must also implement ITachoTypeExt or this cast throws
            // InvalidCastException; only when an RTC is fitted does the offset get signed numeric
            // keyboard metadata, otherwise it is created without metadata.
            if (((ITachoTypeExt)TachoType).IsRtcFitted)
            {
                return new ReadModify(ReadModifyParameterType.TimeOffset,
                   WPResources.TimeOffset, value.Remove(0, pos + 1),
                    new ReadModifyParameterMetadata(KeyboardDataType.Text, 5, 6, -1, -1,
                     KeyboardInputType.NumericalSigned));
            }

            return new ReadModify(ReadModifyParameterType.TimeOffset, WPResources.TimeOffset, value.Remove(0, pos + 1));
        }

        /// <summary>
        /// Returns the text before the first space, so "A B C" gives "A"; a string with no space
        /// makes Substring(0, -1) throw.
        /// </summary>
        private static ReadModify GetDatePartTime(string value)
        {
            int pos = value.IndexOf(" ", StringComparison.Ordinal);

            return new ReadModify(ReadModifyParameterType.Time,
                WPResources.WPTime, value.Substring(0, pos),
                    new ReadModifyParameterMetadata(KeyboardDataType.Text, 4, 5, -1, -1,
                     KeyboardInputType.Time));
        }

        /// <summary>
        /// The raw K factor text is kept as given; keyboard metadata with bounds from
        /// TachoType.KFactorMin and KFactorMax is added for every model except C1324, C1381 and
        /// Efkon24, whose entries have no Metadata.
        /// </summary>
        private ReadModify GetKFactor(string value)
        {
            ReadModify parameter = new ReadModify(ReadModifyParameterType.KFactor, WPResources.WPKFactor,
                value);

            if (TachoType.TachoId != EnumSupportedTachographModel.C1324
                && TachoType.TachoId != EnumSupportedTachographModel.C1381
                && TachoType.TachoId != EnumSupportedTachographModel.Efkon24)
            {
                // SmartachRadio is the only model that gets 3 instead of 4 as the first number of
                // its metadata; the other arguments are the same.
                if (TachoType.TachoId == EnumSupportedTachographModel.SmartachRadio)
                    parameter.Metadata = new ReadModifyParameterMetadata(KeyboardDataType.Numeric, 3, 5, TachoType.KFactorMin,
                        TachoType.KFactorMax, KeyboardInputType.Numerical);
                else
                    parameter.Metadata = new ReadModifyParameterMetadata(KeyboardDataType.Numeric, 4, 5, TachoType.KFactorMin,
                        TachoType.KFactorMax, KeyboardInputType.Numerical);
            }
            return parameter;
        }

        /// <summary>
        /// Always returns an object, with bounds from TachoType.LFactorMin and LFactorMax, so
        /// callers' null checks on the L factor never fail.
        /// </summary>
        private ReadModify GetLFactor(string value)
        {
            return new ReadModify(ReadModifyParameterType.LFactor, WPResources.WPLFactor,
                value, new ReadModifyParameterMetadata(KeyboardDataType.Numeric, 1, 4, TachoType.LFactorMin
                    , TachoType.LFactorMax, KeyboardInputType.Numerical));
        }

        /// <summary>
        /// The first two bytes are padded to two digits and the third is added to 1985: bytes 7, 1
        /// and 15 give "07", "01" and "2000", joined with '.' and then with _separator.
        /// </summary>
        private ReadModify GetNextCalibrationDate(byte[] value)
        {
            string nextCalibrationDate = (Convert.ToString(value[0])).PadLeft(2, '0') + "." +
                (Convert.ToString(value[1])).PadLeft(2, '0') + "." +
                       (Convert.ToString(value[2] + 1985));

            string formattedDate = nextCalibrationDate.Replace(".", _separator);

            ReadModify nextCalDate = null;

            // SmartachRadio and Efkon24 get null, which GetAllReadModifyParameters skips without
            // failing.
            if (TachoType.TachoId != EnumSupportedTachographModel.SmartachRadio
                && TachoType.TachoId != EnumSupportedTachographModel.Efkon24)
            {
                nextCalDate = new ReadModify(ReadModifyParameterType.NextCalibDate,
                    WPResources.NextCalibrationDate, formattedDate,
                    new ReadModifyParameterMetadata(KeyboardDataType.Text, 1, 10, -1, -1,
                        KeyboardInputType.Date));
            }
            return nextCalDate;
        }

        /// <summary>
        /// The value is split into whole and tenth parts: 12345 gives "1234" + delimiter + "5";
        /// SaveReadModifyParams later removes the delimiter again to recover 12345.
        /// </summary>
        private ReadModify GetOdometer(uint odometer)
        {
            return new ReadModify(ReadModifyParameterType.Odometer, WPResources.Odometer,
           (Convert.ToString(odometer / 10) + DecimalDelimiter +
                Convert.ToString(odometer % 10)), new ReadModifyParameterMetadata(
                  KeyboardDataType.Decimal, 1, 9, 0, Math.Pow(10, 7) - 1 / Math.Pow(10, 1),
                  KeyboardInputType.Numerical));
        }

        /// <summary>
        /// Returns null for SmartachRadio and Efkon24, and the caller skips a null result instead
        /// of failing.
        /// </summary>
        private ReadModify GetRegNation(string value)
        {
            ReadModify regNation = null;
            if (TachoType.TachoId != EnumSupportedTachographModel.SmartachRadio
                && TachoType.TachoId != EnumSupportedTachographModel.Efkon24)
            {
                regNation = new ReadModify(ReadModifyParameterType.VehRegNation,
                WPResources.VehRegNation, value,
                new ReadModifyParameterMetadata(KeyboardDataType.Text, 1, 3, -1, -1,
                 KeyboardInputType.Text));
            }
            return regNation;
        }

        /// <summary>
        /// The ushort is divided by 256 with integer division, so 23040 gives "90" and the low byte
        /// is dropped; the keyboard range is 0 to 250 and Efkon24 gets null.
        /// </summary>
        private ReadModify GetSpeedAuthorised(ushort value)
        {
            ReadModify speedAuth = null;
            if (TachoType.TachoId != EnumSupportedTachographModel.Efkon24)
            {
                speedAuth = new ReadModify(ReadModifyParameterType.SpeedAuthorised,
                  WPResources.SpeedAuthorisation,
             (Convert.ToString(value / 256)),
                  new ReadModifyParameterMetadata(KeyboardDataType.Numeric, 1, 3, 0, 250,
                   KeyboardInputType.Numerical));
            }
            return speedAuth;
        }

        /// <summary>
        /// Returns null for SmartachRadio and Efkon24; the tyre size text is kept as given.
        /// </summary>
        private ReadModify GetTyreSize(string value)
        {
            ReadModify tyreSize = null;
            if (TachoType.TachoId != EnumSupportedTachographModel.SmartachRadio
                && TachoType.TachoId != EnumSupportedTachographModel.Efkon24)
            {
                tyreSize = new ReadModify(ReadModifyParameterType.TyreSize,
                WPResources.WPTyreSize, value,
                  new ReadModifyParameterMetadata(KeyboardDataType.Text, 1, 15, -1, -1,
                   KeyboardInputType.Text));
            }
            return tyreSize;
        }

        /// <summary>
        /// Static and always returns an object; only its Value can be null, which is what the VIN
        /// checks test.
        /// </summary>
        private static ReadModify GetVin(string value)
        {
            return new ReadModify(ReadModifyParameterType.VIN,
                  WPResources.WPVIN, value,
                  new ReadModifyParameterMetadata(KeyboardDataType.Text, 1, 17, -1, -1,
                   KeyboardInputType.Text));
        }

        /// <summary>
        /// Returns null for SmartachRadio and Efkon24; GetAllReadModifyParameters treats a null VRN
        /// as a failed read.
        /// </summary>
        private ReadModify GetVrn(string value)
        {
            ReadModify vrn = null;
            if (TachoType.TachoId != EnumSupportedTachographModel.SmartachRadio
                && TachoType.TachoId != EnumSupportedTachographModel.Efkon24)
            {
                vrn = new ReadModify(ReadModifyParameterType.VRN,
                   WPResources.WPVRN, value,
                  new ReadModifyParameterMetadata(KeyboardDataType.Text, 1, 13, -1, -1,
                   KeyboardInputType.Text));
            }
            return vrn;
        }

        /// <summary>
        /// Metadata is always set, with bounds from TachoType.WFactorMin and WFactorMax; as with
        /// the K factor, SmartachRadio gets 3 in place of 4.
        /// </summary>
        private ReadModify GetWFactor(string value)
        {
            ReadModify wfactor = new ReadModify(ReadModifyParameterType.WFactor, WPResources.WPWFactor,
                Convert.ToString(value));

            if (TachoType.TachoId == EnumSupportedTachographModel.SmartachRadio)
                wfactor.Metadata = new ReadModifyParameterMetadata(KeyboardDataType.Numeric, 3, 5, TachoType.WFactorMin,
                    TachoType.WFactorMax, KeyboardInputType.Numerical);
            else
                wfactor.Metadata = new ReadModifyParameterMetadata(KeyboardDataType.Numeric, 4, 5, TachoType.WFactorMin,
                TachoType.WFactorMax, KeyboardInputType.Numerical);

            return wfactor;
        }

        /// <summary>
        /// Runs the sensor pairing routine and waits for its result.
        /// </summary>
        /// <returns>Returns pairing result</returns>
        private bool SmartachPairSender()
        {
            // Stays false unless both the start request and the results request end with response
            // byte 4 equal to 0x71.
            bool result = false;
            byte responseCode;
            responseMesssage response;

            do
            {
                // Each start request waits 300 ms first; the request repeats for as long as byte 4
                // of the response is 0x7F, with no retry limit.
                InterfaceComms.Wait(300);
                // A new CancellationTokenSource is created per call and never cancelled, so the
                // token passed in cannot stop the routine.
                response = KLine.PairSensorDigital(InterfaceComms, KlineRoutineControlTypes.StartRoutine,
                    new CancellationTokenSource().Token);
                // receivedData must hold at least five bytes or this index throws.
                responseCode = response.receivedData[4];
            } while (responseCode == 0x7F);

            // Any other code after the start phase skips polling and leaves result false.
            if (responseCode == 0x71)
            {
                do
                {
                    // Results are polled every 3800 ms, again repeating while byte 4 is 0x7F.
                    InterfaceComms.Wait(3800);
                    response = KLine.PairSensorDigital(InterfaceComms, KlineRoutineControlTypes.RequestRoutineResults,
                        new CancellationTokenSource().Token);
                    if (response.status)
                    {
                        // Only byte 0 is overwritten when status is true; byte 4, which decides
                        // the loop, is left as received.
                        response.receivedData[0] = 0xff;
                    }
                    responseCode = response.receivedData[4];
                } while (responseCode == 0x7F);

                if (responseCode == 0x71)
                {
                    result = true;
                }
            }

            // Tester present is restarted after a 300 ms pause whether or not pairing succeeded,
            // followed by a 50 ms settle time.
            InterfaceComms.Wait(300);
            KLine.StartTesterPresent(InterfaceComms, KLineMessageRoutines.Test.ON);
            InterfaceComms.Wait(50);

            return result;
        }

        /// <summary>
        /// Chooses the write path from the tachograph family and casts the identifier back to that
        /// family's enum; DigitalGreen and tachographs that are neither digital nor radio-style
        /// return false without sending anything.
        /// </summary>
        private bool UpdateReadModifyParameter(int parameter, string value)
        {
            bool validResult = false;

            if (TachoType.IsDigital)
            {
                if (TachoType.TachoId != EnumSupportedTachographModel.DigitalGreen)
                {
                    validResult = WriteDigitalAnnexData((KlineDigitalRDITypes)parameter, value);
                }
            }
            else if (TachoType.IsRadioStyle)
            {
                validResult = WriteAnalogueAnnexData((KlineRDITypes)parameter, value);
            }

            return validResult;
        }

        /// <summary>
        /// Only name ids "2400" and "1324" are handled; any other id throws KLineCommsNotStarted,
        /// which SaveSingleReadModifyParameter does not catch.
        /// </summary>
        private bool WriteAnalogueAnnexData(KlineRDITypes parameter, string value)
        {
            // A new formatter is created per call; it does both the encoding and the sending for
            // the value.
            FormatSendAnnex1bParameters paramFormatter = new FormatSendAnnex1bParameters();
            responseMesssage commsState = new responseMesssage();
            string tachoType = TachoType.TachoNameId;
            bool writeResult = false;

            // The numbered trace lines show how far the "2400" path got before a failure.
            Trace.WriteLine("[Annex1B][WriteAnalogueAnnexData] --- 1");
            switch (tachoType)
            {
                case "2400":
                    Trace.WriteLine("[Annex1B][WriteAnalogueAnnexData] --- 2");
                    // Shared comms are opened only when the injected state says they are closed;
                    // the open status is stored back there and decides whether writing continues.
                    if (CommsState.CommsOpen == false)
                    {
                        Trace.WriteLine("[Annex1B][WriteAnalogueAnnexData] --- 3");
                        commsState = OpenComms();
                        CommsState.CommsOpen = commsState.status;
                        writeResult = commsState.status;
                    }
                    else
                    {
                        writeResult = true;
                    }

                    if (writeResult)
                    {
                        Trace.WriteLine("[Annex1B][WriteAnalogueAnnexData] --- 4");
                        // The session, security and fingerprint steps run once per instance: after
                        // CommsOpen is set true, later "2400" writes go straight to sending the
                        // value.
                        if (!CommsOpen)
                        {
                            Trace.WriteLine("[Annex1B][WriteAnalogueAnnexData] --- 5");
                            commsState = KLine.StartKlineSession(InterfaceComms, 0x02, true);
                            KLine.CheckForException(commsState);
                            commsState = KLine.SecurityProcess(InterfaceComms, tachoType, "");
                            KLine.CheckForException(commsState);
                            // SaveInitialised is set right after security passes, before the
                            // fingerprint write, so it is already true if the fingerprint step
                            // throws.
                            CommsState.SaveInitialised = true;
                            commsState = KLine.WriteFingerPrint(InterfaceComms, tachoType, _fingerprint);
                            KLine.CheckForException(commsState);
                            writeResult = commsState.status;
                            CommsOpen = true;

                        }

                        Trace.WriteLine("[Annex1B][WriteAnalogueAnnexData] --- 6");
                        if (writeResult)
                        {
                            switch (parameter)
                            {
                                case KlineRDITypes.Date_and_Time:
                                    // Analogue values are sent with 0x7B, except the VIN, which
                                    // uses 0x6E; the formatter's bool result becomes the write
                                    // result.
                                    writeResult = paramFormatter.FormatTimeDate(InterfaceComms, value, tachoType, 0x7B);
                                    break;
                                case KlineRDITypes.Odometer_Kline_Screen:
                                    writeResult = paramFormatter.FormatOdometer(InterfaceComms, Convert.ToUInt32(value), tachoType, 0x7B);
                                    break;
                                case KlineRDITypes.kFactor_cal_Constant_0b_Kline_Screen:
                                    writeResult = paramFormatter.FormatKfactor(InterfaceComms, Convert.ToUInt16(value), tachoType, 0x7B);
                                    break;
                                case KlineRDITypes.W_Factor:
                                    writeResult = paramFormatter.FormatWfactor(InterfaceComms, Convert.ToUInt16(value), tachoType, 0x7B);
                                    break;
                                case KlineRDITypes.L_Factor:
                                    writeResult = paramFormatter.FormatLFactor(InterfaceComms, Convert.ToUInt16(value), tachoType, 0x7B);
                                    break;
                                case KlineRDITypes.Speed_Authorisation_Kline_Screen:
                                    writeResult = paramFormatter.FormatSpeedAuthorised(InterfaceComms, Convert.ToUInt16(value), tachoType, 0x7B);
                                    break;
                                case KlineRDITypes.Vin:
                                    writeResult = paramFormatter.FormatVin(InterfaceComms, value, tachoType, 0x6E);
                                    break;
                                default:
                                    // Identifiers not handled on this path, Time_Adjust_Factor
                                    // among them, throw instead of returning false.
                                    throw new SyleliaCommunicationException("invalid data parameter", EnumErrorCode.KLineDataError);
                            }
                        }
                        else
                        {
                            throw new SyleliaCommunicationException("kLine programming session or security not valid",
                                                                EnumErrorCode.KLineCommunicationFailed);
                        }
                    }
                    else
                    {
                        throw new SyleliaCommunicationException("kLine comms not started", EnumErrorCode.KLineCommsNotStarted);
                    }
                    break;
                // Unlike "2400", this path tears the session down after every write, so each write
                // runs open, session, security and fingerprint again.
                case "1324":
                    if (CommsState.CommsOpen == false)
                    {
                        commsState = OpenComms();
                        CommsState.CommsOpen = commsState.status;
                        writeResult = commsState.status;
                        // Clearing CommsOpen whenever shared comms were just opened forces the
                        // session setup below even if this instance had set it up before.
                        CommsOpen = false;
                    }
                    else
                    {
                        writeResult = true;
                    }

                    if (writeResult)
                    {
                        if (!CommsOpen)
                        {
                            commsState = KLine.StartKlineSession(InterfaceComms, 0x02, true);
                            KLine.CheckForException(commsState);
                            commsState = KLine.SecurityProcess(InterfaceComms, tachoType, "");
                            KLine.CheckForException(commsState);
                            CommsState.SaveInitialised = true;
                            commsState = KLine.WriteFingerPrint(InterfaceComms, tachoType, _fingerprint);
                            KLine.CheckForException(commsState);
                            writeResult = commsState.status;
                            CommsOpen = true;
                        }

                        if (writeResult)
                        {
                            // This path supports W factor, date and time, time offset, odometer, L
                            // factor and VIN; a K factor or speed write throws here.
                            if (parameter == KlineRDITypes.W_Factor)
                            {
                                writeResult = paramFormatter.FormatWfactor(InterfaceComms, Convert.ToUInt16(value), tachoType, 0x7B);
                            }
                            else if (parameter == KlineRDITypes.Date_and_Time)
                            {
                                writeResult = paramFormatter.FormatTimeDate(InterfaceComms, value, tachoType, 0x7B);
                            }
                            else if (parameter == KlineRDITypes.Time_Adjust_Factor)
                            {
                                writeResult = paramFormatter.FormatTimeOffset(InterfaceComms, value, tachoType, 0x7B);
                            }
                            else if (parameter == KlineRDITypes.Odometer_Kline_Screen)
                            {
                                writeResult = paramFormatter.FormatOdometer(InterfaceComms, Convert.ToUInt32(value),
                                                                            tachoType, 0x7B);
                            }
                            else if (parameter == KlineRDITypes.L_Factor)
                            {
                                writeResult = paramFormatter.FormatLFactor(InterfaceComms, Convert.ToUInt16(value), tachoType,
                                                                           0x7B);
                            }
                            else if (parameter == KlineRDITypes.Vin)
                            {
                                writeResult = paramFormatter.FormatVin(InterfaceComms, value, tachoType, 0x6E);
                            }
                            else
                            {
                                throw new SyleliaCommunicationException("invalid data parameter", EnumErrorCode.KLineDataError);
                            }
                        }
                        else
                        {
                            throw new SyleliaCommunicationException("kLine programming session or security not valid",
                                                                EnumErrorCode.KLineCommunicationFailed);
                        }
                    }
                    else
                    {
                        throw new SyleliaCommunicationException("kLine comms not started", EnumErrorCode.KLineCommsNotStarted);
                    }

                    // Stops tester present, restarts the session with 0x02, and marks the shared
                    // state as closed and not save-initialised, so the next write starts from the
                    // beginning; the instance CommsOpen stays true but is reset at the next open.
                    if (CommsOpen)
                    {
                        KLine.StopTesterPresent();
                        commsState = KLine.StartKlineSession(InterfaceComms, 0x02, true);
                        CommsState.SaveInitialised = false;
                        CommsState.CommsOpen = false;
                    }
                    break;
                default:
                    throw new SyleliaCommunicationException("kLine comms not started", EnumErrorCode.KLineCommsNotStarted);
            }

            return writeResult;
        }

        /// <summary>
        /// Only "SE5000", "1381" and "Efkon" run the session setup; for any other name id the write
        /// depends on CommsOpen having been set by an earlier call, and throws otherwise.
        /// </summary>
        private bool WriteDigitalAnnexData(KlineDigitalRDITypes parameter, string value)
        {
            FormatSendAnnex1bParameters paramFormatter = new FormatSendAnnex1bParameters();
            responseMesssage commsState = new responseMesssage();
            string tachoType = TachoType.TachoNameId;
            bool writeResult = false;
            // Pause in milliseconds between consecutive K-line steps on this path.
            const int DELAY_TIME = 50;

            if (tachoType == "SE5000"
                || tachoType == "1381"
                || tachoType == "Efkon")
            {
                if (CommsState.CommsOpen == false)
                {
                    commsState = OpenComms();
                    CommsState.CommsOpen = commsState.status;
                }
                else
                {
                    // With shared comms already open, the local status is set so the session setup
                    // below still runs.
                    commsState.status = true;
                }

                InterfaceComms.Wait(DELAY_TIME);

                if (commsState.status)
                {
                    // A session with 0x02 is started on every write on this path, even when this
                    // instance already set one up.
                    commsState = KLine.StartKlineSession(InterfaceComms, 0x02, true);
                    KLine.CheckForException(commsState);
                    InterfaceComms.Wait(DELAY_TIME);

                    // "1381" skips security and the fingerprint and is simply marked initialised
                    // and open; writeResult stays false until the value itself is sent.
                    if (tachoType != "1381")
                    {
                        try
                        {
                            // The security and fingerprint steps run inside the try so that any
                            // failure tears the session down before the exception reaches the
                            // caller.
                            commsState = KLine.SecurityProcess(InterfaceComms, tachoType, "");
                            KLine.CheckForException(commsState);
                            CommsState.SaveInitialised = true;
                            InterfaceComms.Wait(DELAY_TIME);
                            commsState = KLine.WriteFingerPrint(InterfaceComms, tachoType, _fingerprint);
                            KLine.CheckForException(commsState);
                            writeResult = commsState.status;
                            CommsOpen = true;
                        }
                        catch (Exception)
                        {
                            // Cleanup on failure stops tester present, starts a session with 0x04,
                            // fast-stops the link and clears both open flags, so the next write
                            // reopens everything; the original exception is then rethrown
                            // unchanged.
                            KLine.StopTesterPresent();
                            commsState = KLine.StartKlineSession(InterfaceComms, 0x04, true);
                            CommsState.SaveInitialised = false;
                            commsState = KLine.FastStopKlineComms(InterfaceComms);
                            CommsOpen = false;
                            CommsState.CommsOpen = false;
                            throw;
                        }
                    }
                    else
                    {
                        CommsState.SaveInitialised = true;
                        CommsOpen = true;
                    }
                }
            }

            // If shared comms failed to open, CommsOpen is not changed above, so this check falls
            // back to whatever an earlier call left in place.
            if (CommsOpen)
            {
                switch (parameter)
                {
                    case KlineDigitalRDITypes.K_Factor_PRTC_MEM_Addr_1:
                        // Digital values are always sent with 0x6E; numeric ones are converted
                        // first, so a non-numeric value throws FormatException from Convert.
                        writeResult = paramFormatter.FormatKfactor(InterfaceComms, Convert.ToUInt16(value), tachoType, 0x6E);
                        break;
                    case KlineDigitalRDITypes.Odometer_rtcm_memory_Addr_0:
                        writeResult = paramFormatter.FormatOdometer(InterfaceComms, Convert.ToUInt32(value), tachoType, 0x6E);
                        break;
                    case KlineDigitalRDITypes.Date_and_Time:
                        writeResult = paramFormatter.FormatTimeDate(InterfaceComms, value, tachoType, 0x6E);
                        break;
                    case KlineDigitalRDITypes.L_Factor:
                        writeResult = paramFormatter.FormatLFactor(InterfaceComms, Convert.ToUInt16(value), tachoType, 0x6E);
                        break;
                    case KlineDigitalRDITypes.Tyre_Size:
                        writeResult = paramFormatter.FormatTyreSize(InterfaceComms, value, tachoType, 0x6E);
                        break;
                    case KlineDigitalRDITypes.W_Factor_PRTC_MEM_Addr_2:
                        writeResult = paramFormatter.FormatWfactor(InterfaceComms, Convert.ToUInt16(value), tachoType, 0x6E);
                        break;
                    case KlineDigitalRDITypes.Expiry_Date:
                        writeResult = paramFormatter.FormatNextCalDate(InterfaceComms, value, tachoType, 0x6E);
                        break;
                    case KlineDigitalRDITypes.Vin:
                        writeResult = paramFormatter.FormatVin(InterfaceComms, value, tachoType, 0x6E);
                        break;
                    case KlineDigitalRDITypes.Vehicle_Registration_Nation:
                        writeResult = paramFormatter.FormatVehRegNation(InterfaceComms, value, tachoType, 0x6E);
                        break;
                    case KlineDigitalRDITypes.Vrn:
                        writeResult = paramFormatter.FormatVrn(InterfaceComms, value, tachoType, 0x6E);
                        break;
                    case KlineDigitalRDITypes.Speed_Authorisation:
                        writeResult = paramFormatter.FormatSpeedAuthorised(InterfaceComms, Convert.ToUInt16(value), tachoType, 0x6E);
                        break;
                    default:
                        // Identifiers outside this list throw, so an analogue-only identifier
                        // reaching this path after the cast ends here.
                        throw new SyleliaCommunicationException("invalid data parameter", EnumErrorCode.KLineDataError);
                }
            }
            else
            {
                throw new SyleliaCommunicationException("kLine programming session or security not valid", EnumErrorCode.KLineCommunicationFailed);
            }

            return writeResult;
        }

        /// <summary>
        /// Re-reads both factors from the device and replaces the list entries with newly built
        /// objects; the replacement happens only when the list holds both a K and a W factor entry.
        /// </summary>
        private void UpdateWKFactorParams(List<ReadModify> readModifyParams)
        {
            var kfactorIndex = -1;
            var wfactorIndex = -1;

            //Artificial delay to allow time for setting complete b4 read
            InterfaceComms.Wait(800);

            // ExtractParameterIndex returns -1 for a missing type, which the check below uses to
            // skip the read-back.
            kfactorIndex = Fenmerex.WP.Common.XCut.DTO.ReadModify.Utility.ExtractParameterIndex(readModifyParams, ReadModifyParameterType.KFactor);
            wfactorIndex = Fenmerex.WP.Common.XCut.DTO.ReadModify.Utility.ExtractParameterIndex(readModifyParams, ReadModifyParameterType.WFactor);

            // GetSingleReadModifyParameter throws when either read fails, so a failed read-back
            // propagates out of the save even when the write itself succeeded.
            if (kfactorIndex >= 0 && wfactorIndex >= 0)
            {
                readModifyParams[kfactorIndex] = GetSingleReadModifyParameter(ReadModifyParameterType.KFactor);
                readModifyParams[wfactorIndex] = GetSingleReadModifyParameter(ReadModifyParameterType.WFactor);
            }
        }
    }
}
