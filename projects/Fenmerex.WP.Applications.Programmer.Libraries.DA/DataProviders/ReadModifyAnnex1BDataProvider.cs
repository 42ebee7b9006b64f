/*
 * Reads a tachograph's calibration and vehicle parameters over the K-Line interface into
 * ReadModify items for display and editing, and writes edited items back. Reads branch on the
 * tacho type's name id into a digital group, a 2400/2200 group and a 1324 group. Each group stops
 * at the first failed read and throws. Saves run from SaveReadModifyParams through
 * SaveSingleReadModifyParameter and UpdateReadModifyParameter to the digital or analogue writer,
 * which first opens comms and sets up a session, security and fingerprint. The shared
 * CommsState.CommsOpen flag and this instance's CommsOpen flag decide when those set-up steps are
 * repeated.
 */
#define TRACE
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Diagnostics;
using System.Globalization;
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
using Fenmerex.WP.Common.Services.Libraries.SQLDataProvider;
using Fenmerex.WP.Common.XCut.DTO;
using Fenmerex.WP.Common.XCut.Enum;
using Fenmerex.WP.Common.XCut.SyleliaExceptions;
using Fenmerex.WP.Resources.Properties;
using Fenmerex.WP.Common.Annex1bDataDefinitions;
using Fenmerex.WP.Common.Utils;

namespace Fenmerex.WP.Applications.Programmer.Libraries.DA.DataProviders
{
    /// <summary>
    /// Every read and write goes through the inherited InterfaceComms. CommsState.CommsOpen records
    /// whether the link was opened with OpenComms. The inherited CommsOpen records whether this
    /// instance has run the write set-up of session, security and fingerprint. ResetComms, the 1324
    /// write path and the digital writer's failure path each clear these flags at different points,
    /// so changes to one path can alter when set-up runs on another.
    /// </summary>
    public class ReadModifyAnnex1BDataProvider : ReadModifyBaseDataProvider
    {
        /// <summary>
        /// Get the fingerprint map to be used for this tacho type if one is needed.
        /// </summary>
        private readonly IKLineFingerprint _fingerprint;
        /// <summary>
        /// Culture-dependent text that replaces '.' in date strings, both for display and in some
        /// values before they are written. It is fetched once in the constructor, so a culture
        /// change made later is not reflected, unlike DecimalDelimiter, which is read on every use.
        /// </summary>
        private string _separator;
        /// <summary>
        /// Date Time Conversion object
        /// </summary>
        private DateTimeConversion dc = new DateTimeConversion();

        /// <summary>
        /// Initialises a new instance of the <see cref="ReadModifyAnnex1BDataProvider"/> class.
        /// </summary>
        /// <param name="tachoType">Type of the tacho.</param>
        /// <param name="interfaceComms">The interface comms.</param>
        /// <param name="fingerprint">Fingerprint map</param>
        /// <param name="commsState">State of comms interface</param>
        public ReadModifyAnnex1BDataProvider(ITachoType tachoType,
                                             IInterfaceComms interfaceComms,
                                             IKLineFingerprint fingerprint,
                                             IReadModifyComms commsState)
            : base(interfaceComms, tachoType)
        {
            // The base constructor has already run with interfaceComms by the time this check
            // runs, so a null value reaches the base first. commsState is not checked, and a null
            // one fails with a NullReferenceException at the first CommsState access.
            if (interfaceComms == null)
                throw new ArgumentNullException("interfaceComms");
            if (fingerprint == null)
                throw new ArgumentNullException("fingerprint");
            // The fingerprint map is held for the life of the provider and passed to
            // KLine.WriteFingerPrint in both writers.
            _fingerprint = fingerprint;
            // The "S" key is looked up once here, and every later '.' replacement in this class
            // uses the result.
            _separator = dc.GetValueForCulture("S");
            // CommsState is passed in rather than created here, so its CommsOpen and
            // SaveInitialised flags may be seen and changed by other holders of the same object.
            CommsState = commsState;
            // Starting with CommsOpen false makes the first analogue write run the session,
            // security and fingerprint steps.
            CommsOpen = false;
        }

        private string DecimalDelimiter
        {
            // Read from the current thread's culture on every call, e.g. "." under en-US and ","
            // under de-DE. It formats and parses the odometer's single decimal digit, so display
            // and save must run under the same culture.
            get { return Thread.CurrentThread.CurrentCulture.NumberFormat.NumberDecimalSeparator; }
        }

        /// <summary>
        /// Gets all read modify parameters.
        /// </summary>
        /// <returns></returns>
        public override List<ReadModify> GetAllReadModifyParameters()
        {
            // Opens comms if CommsState says they are closed, then reads parameters one at a time
            // in an order fixed for each tacho family. The first read that returns its failure
            // value or a null item sets timeOutOk, which skips every later read in that branch and
            // leads to an exception instead of a partial list. Name ids outside the three families
            // return an empty list, but only after comms have been opened.
            var returnList = new List<ReadModify>();
            var dataParams = new FormatDisplayAnnex1bParameters();
            responseMesssage res = new responseMesssage();
            // Branch selection uses the string name id, while the getters and the save paths test
            // the TachoId enum, so both must describe the same model for the per-model rules to
            // line up.
            var tachoType = TachoType.TachoNameId;
            // The name is historical to the code: it is set by any failed read, not only by a
            // timeout, and once true it stays true.
            bool timeOutOk = false;

            // Comms are opened before the type is checked, so even an unrecognised tacho type
            // triggers OpenComms. The status also decides whether the branches below read
            // anything.
            if (!CommsState.CommsOpen)
            {
                res = OpenComms();
                // The shared flag follows the open result, so a failed open leaves it false and
                // the next call tries again.
                CommsState.CommsOpen = res.status;
            }
            else
            {
                // When comms are already open, status is set true so the reads go ahead without
                // reopening.
                res.status = true;
            }

            // Digital group: one read per parameter in the order time/date/offset, odometer, k, l,
            // w, tyre size, calibration date, authorised speed, registration nation, VRN and VIN.
            // DSRC and motion sensor serial numbers are added for some name ids. The returned list
            // keeps this read order.
            if (tachoType == "SE5000" || tachoType == "SE5000_Connekt" ||
                tachoType == "1381" || tachoType == "1381_1C" ||
                tachoType == "Smartach" || tachoType == "Efkon" ||
                tachoType == "Intellic_1C")
            {
                // A failed comms open throws with an error code derived from res by
                // DetermineKlineResponseError, which receives true in this digital group and false
                // in the other two.
                if (res.status)
                {
                    // One read returns time, date and offset as a single space-separated string
                    // that the three getters below cut apart. For example, "T D O" gives time "T",
                    // date "D" with '.' replaced by _separator, and offset "O". A string with
                    // fewer than two spaces makes the date and time getters throw.
                    string dateTimeOffsetString = dataParams.FormatTimeDateOffset(InterfaceComms, tachoType);
                    ReadModify dateParam = GetDatePartDate(dateTimeOffsetString);
                    ReadModify timeParam = GetDatePartTime(dateTimeOffsetString);
                    ReadModify offsetParam = GetDatePartOffset(dateTimeOffsetString);

                    // If any of the three parts is missing, the whole read counts as failed and
                    // none of them is added.
                    if (dateParam == null || timeParam == null || offsetParam == null)
                    {
                        timeOutOk = true;
                    }
                    else if (dateParam.Value == null || timeParam.Value == null || offsetParam.Value == null)
                    {
                        timeOutOk = true;
                    }
                    else
                    {
                        // This group adds time before date. The 2400/2200 group adds date first.
                        returnList.Add(timeParam);
                        returnList.Add(dateParam);
                        returnList.Add(offsetParam);
                    }

                    if (!timeOutOk)
                    {
                        var odometer = dataParams.FormatOdometer(InterfaceComms, tachoType);
                        // The code treats 0xFEFFFFFF as a failed odometer read, and any other
                        // value is scaled.
                        if (odometer == 0xFEFFFFFF)
                        {
                            timeOutOk = true;
                        }
                        else
                        {
                            // Integer division by 20 comes before GetOdometer splits the result
                            // into tenths. For example, raw 2469 gives 123, which is shown as "12"
                            // + delimiter + "3", i.e. "12.3" under en-US.
                            var odometerParam = GetOdometer(odometer / 20u);
                            if (odometerParam != null)
                                returnList.Add(odometerParam);
                        }
                    }

                    if (!timeOutOk)
                    {
                        var kFactor = dataParams.FormatKfactor(InterfaceComms, tachoType);
                        // 0xfeff is treated as a failed read for each 16-bit factor here and in
                        // the other branches. Otherwise the number becomes plain decimal text,
                        // e.g. 8000 gives "8000".
                        if (kFactor == 0xfeff)
                        {
                            timeOutOk = true;
                        }
                        else
                        {
                            // GetKFactor never returns null, so the null test passes whenever this
                            // line is reached.
                            var kFactorParam = GetKFactor(Convert.ToString(kFactor));
                            if (kFactorParam != null)
                                returnList.Add(kFactorParam);
                        }
                    }

                    if (!timeOutOk)
                    {
                        var lFactor = dataParams.FormatLFactor(InterfaceComms, tachoType);
                        // Same failure value and handling as the k factor above.
                        if (lFactor == 0xfeff)
                        {
                            timeOutOk = true;
                        }
                        else
                        {
                            var lFactorParam = GetLFactor(Convert.ToString(lFactor));
                            if (lFactorParam != null)
                                returnList.Add(lFactorParam);
                        }
                    }

                    if (!timeOutOk)
                    {
                        var wFactor = dataParams.FormatWfactor(InterfaceComms, tachoType);
                        // The w factor is read after k and l in this group. The other two groups
                        // read it first.
                        if (wFactor == 0xfeff)
                        {
                            timeOutOk = true;
                        }
                        else
                        {
                            var wFactorParam = GetWFactor(Convert.ToString(wFactor));
                            if (wFactorParam != null)
                                returnList.Add(wFactorParam);
                        }
                    }

                    if (!timeOutOk)
                    {
                        var tyreSize = dataParams.FormatTyreSize(InterfaceComms, tachoType);
                        // A null tyre size string counts as a failed read.
                        if (tyreSize == null)
                        {
                            timeOutOk = true;
                        }
                        else
                        {
                            // For the 2200, 1324 and 2400 ids GetTyreSize returns null, and the
                            // item is then silently left out rather than treated as a failure.
                            var tyreSizeParam = GetTyreSize(tyreSize);
                            if (tyreSizeParam != null)
                                returnList.Add(tyreSizeParam);
                        }
                    }

                    if (!timeOutOk)
                    {
                        var calDate = dataParams.FormatNextCalDate(InterfaceComms, tachoType);
                        // The calibration date arrives as three bytes, and 0xfe in any of them
                        // counts as a failed read. GetNextCalibrationDate shows how the text is
                        // built from the bytes.
                        if ((calDate[0] == 0xfe) || (calDate[1] == 0xfe) || (calDate[2] == 0xfe))
                        {
                            timeOutOk = true;
                        }
                        else
                        {
                            var calDateParam = GetNextCalibrationDate(calDate);
                            if (calDateParam != null)
                                returnList.Add(calDateParam);
                        }
                    }

                    if (!timeOutOk)
                    {
                        var speedAuth = dataParams.FormatSpeedAuthorised(InterfaceComms, tachoType);
                        // Same 0xfeff failure value. Of a successful reading, GetSpeedAuthorised
                        // keeps only value / 256.
                        if (speedAuth == 0xfeff)
                        {
                            timeOutOk = true;
                        }
                        else
                        {
                            var speedAuthParam = GetSpeedAuthorised(speedAuth);
                            if (speedAuthParam != null)
                                returnList.Add(speedAuthParam);
                        }
                    }

                    if (!timeOutOk)
                    {
                        // Unlike tyre size and calibration date, a null item here is treated as a
                        // failed read, including the null that GetRegNation returns for the 2200,
                        // 1324 and 2400 ids.
                        ReadModify regNationParam =
                            GetRegNation(dataParams.FormatVehRegNation(InterfaceComms, tachoType));
                        if (regNationParam == null)
                            timeOutOk = true;
                        else
                            returnList.Add(regNationParam);
                    }
                    if (!timeOutOk)
                    {
                        // For VRN and VIN, both a null item and a null value count as failure.
                        ReadModify vrnParam = GetVrn(dataParams.FormatVrn(InterfaceComms, tachoType));
                        if (vrnParam == null || vrnParam.Value == null)
                            timeOutOk = true;
                        else
                            returnList.Add(vrnParam);
                    }
                    if (!timeOutOk)
                    {
                        ReadModify vinParam = GetVin(dataParams.FormatVin(InterfaceComms, tachoType));
                        if (vinParam == null || vinParam.Value == null)
                            timeOutOk = true;
                        else
                            returnList.Add(vinParam);
                    }
                    // The DSRC serial number is read only for these three name ids, and only after
                    // every common read has succeeded.
                    if (tachoType == "SE5000_Connekt"
                        || tachoType == "1381_1C"
                        || tachoType == "Intellic_1C")
                    {
                        if (!timeOutOk)
                        {
                            // GetDsrcSerialNumber replaces an empty Intellic_1C value with the
                            // invalid-value text, so an empty reply does not fail here. A null
                            // value still does.
                            ReadModify dsrcSerialNumberParam = GetDsrcSerialNumber(dataParams.FormatDsrcSerialNumber(InterfaceComms, tachoType));
                            if (dsrcSerialNumberParam == null || dsrcSerialNumberParam.Value == null)
                            {
                                timeOutOk = true;
                            }
                            else
                            {
                                returnList.Add(dsrcSerialNumberParam);
                            }
                        }
                    }
                    if (tachoType == "SE5000_Connekt")
                    {
                        //get the version number of the se5000, if it is greater than 1.00
                        //the SE5000 has an addition param stored, the Motion Sensor Serial No.

                        double version = 1.00;
                        // TryParse accepts only digits and one decimal point in invariant culture,
                        // so "1.10" parses to 1.1 and enables the motion sensor read, "1.00" does
                        // not, and text such as " 1.2" with a leading space fails to parse.
                        if (
                            !double.TryParse(((ITachoTypeExt) TachoType).Version, NumberStyles.AllowDecimalPoint,
                                             CultureInfo.InvariantCulture, out version))
                        {
                            // A parse failure is only traced. TryParse has set version to 0, which
                            // the check below treats like any version of 1.00 or lower.
                            Trace.WriteLine(string.Format(
                                "Failure trying to parse an SE5000's version number of: {0}.",
                                ((ITachoTypeExt) TachoType).Version));
                        }
                        // The motion sensor read also requires every earlier read to have
                        // succeeded.
                        if (!timeOutOk && version > 1.00)
                        {
                            ReadModify msSerialNumberParam =
                                GetMsSerialNumber(dataParams.FormatMotionSensorSerialNumber(InterfaceComms, tachoType));
                            if (msSerialNumberParam == null || msSerialNumberParam.Value == null)
                            {
                                timeOutOk = true;
                            }
                            else
                            {
                                returnList.Add(msSerialNumberParam);
                            }
                        }
                    }

                    // Throwing here discards the items already collected, so the caller never gets
                    // a partial list. The message does not say which parameter failed.
                    if (timeOutOk)
                        throw new SyleliaCommunicationException("kline parameter not read",
                            EnumErrorCode.ErrAnalogueDataMissing, new SyleliaAppExtendedExceptionInfo
                            {
                                TachoType = TachoType.TachoId,
                                SupportingData = "Unable to get exact error due to code abstraction"
                            });
                }
                else
                    throw new SyleliaCommunicationException("kLine comms not started", KLine.DetermineKlineResponseError(res, true),
                        new SyleliaAppExtendedExceptionInfo { TachoType = TachoType.TachoId });
            }

            else if (tachoType == "2400" ||
                tachoType == "2200")
            {
                // The 2400/2200 group reads w, k, odometer, date/time/offset, l, authorised speed
                // and VIN. Unlike the 1324 group, no session is started before the reads.
                if (res.status)
                {
                    var wFactor = dataParams.FormatWfactor(InterfaceComms, tachoType);
                    if (wFactor == 0xfeff)
                    {
                        timeOutOk = true;
                    }
                    else
                    {
                        var wFactorParam = GetWFactor(Convert.ToString(wFactor));
                        // GetWFactor sets Metadata in both of its paths and never returns null, so
                        // the item is added whenever it is built.
                        if (wFactorParam.Metadata != null)
                            returnList.Add(wFactorParam);
                    }

                    if (!timeOutOk)
                    {
                        var kFactor = dataParams.FormatKfactor(InterfaceComms, tachoType);
                        if (kFactor == 0xfeff)
                        {
                            timeOutOk = true;
                        }
                        else
                        {
                            var kFactorParam = GetKFactor(Convert.ToString(kFactor));
                            // GetKFactor sets Metadata only for ids outside 1381, Tac_1C, Efkon,
                            // Intellic_1C and 1324. A k factor without Metadata is read but not
                            // added, and that does not count as a failure.
                            if (kFactorParam != null && kFactorParam.Metadata != null)
                                returnList.Add(kFactorParam);
                        }
                    }

                    if (!timeOutOk)
                    {
                        var odometer = dataParams.FormatOdometer(InterfaceComms, tachoType);
                        if (odometer == 0xFEFFFFFF)
                        {
                            timeOutOk = true;
                        }
                        else
                        {
                            // Same divide-by-20 scaling as in the digital group.
                            var odometerParam = GetOdometer(odometer / 20u);
                            if (odometerParam != null)
                                returnList.Add(odometerParam);
                        }
                    }

                    if (!timeOutOk)
                    {
                        string dateTimeOffsetString = dataParams.FormatTimeDateOffset(InterfaceComms, tachoType);
                        ReadModify dateParam = GetDatePartDate(dateTimeOffsetString);
                        ReadModify timeParam = GetDatePartTime(dateTimeOffsetString);
                        ReadModify offsetParam = GetDatePartOffset(dateTimeOffsetString);

                        if (dateParam == null || timeParam == null || offsetParam == null)
                        {
                            timeOutOk = true;
                        }
                        else if (dateParam.Value == null || timeParam.Value == null || offsetParam.Value == null)
                        {
                            timeOutOk = true;
                        }
                        else
                        {
                            // Date is added before time here, the reverse of the other two groups.
                            returnList.Add(dateParam);
                            returnList.Add(timeParam);
                            returnList.Add(offsetParam);
                        }
                    }

                    if (!timeOutOk)
                    {
                        var lFactor = dataParams.FormatLFactor(InterfaceComms, tachoType);
                        if (lFactor == 0xfeff)
                        {
                            timeOutOk = true;
                        }
                        else
                        {
                            var lFactorParam = GetLFactor(Convert.ToString(lFactor));
                            if (lFactorParam != null)
                                returnList.Add(lFactorParam);
                        }
                    }

                    if (!timeOutOk)
                    {
                        var speedAuth = dataParams.FormatSpeedAuthorised(InterfaceComms, tachoType);
                        if (speedAuth == 0xfeff)
                        {
                            timeOutOk = true;
                        }
                        else
                        {
                            // GetSpeedAuthorised returns null only for the 1324 id, in which case
                            // the item is left out without a failure.
                            var speedAuthParam = GetSpeedAuthorised(speedAuth);
                            if (speedAuthParam != null)
                                returnList.Add(speedAuthParam);
                        }
                    }

                    if (!timeOutOk)
                    {
                        ReadModify vinParam = GetVin(dataParams.FormatVin(InterfaceComms, tachoType));

                        // GetVin never returns null, so in practice this adds the VIN or fails on
                        // a null value, the same as the other groups.
                        if (vinParam != null)
                        {
                            if (vinParam.Value == null) timeOutOk = true;
                            else returnList.Add(vinParam);
                        }
                    }


                    // Same all-or-nothing rule as the digital group: a single failed read throws
                    // and drops every item already read.
                    if (timeOutOk)
                        throw new SyleliaCommunicationException("kline parameter not read",
                            EnumErrorCode.ErrAnalogueDataMissing, new SyleliaAppExtendedExceptionInfo
                            {
                                TachoType = TachoType.TachoId,
                                SupportingData = "Unable to get exact error due to code abstraction"
                            });
                }
                else
                    throw new SyleliaCommunicationException("kLine comms not started",
                        KLine.DetermineKlineResponseError(res, false),
                        new SyleliaAppExtendedExceptionInfo { TachoType = TachoType.TachoId });
            }
            else if (tachoType == "1324")
            {
                // For 1324, an extended manufacturer session is started after comms open and
                // before any read.
                if (res.status)
                {
                    res = KLine.StartKlineSession(InterfaceComms, (byte)KlineSessionTypes.SessionTypeManufacturerExtended,
                        true);
                    // If CheckForException returns and the status is still false, every read below
                    // is skipped and the empty list is returned without an exception.
                    KLine.CheckForException(res);
                    if (res.status)
                    {
                        var wFactor = dataParams.FormatWfactor(InterfaceComms, tachoType);
                        if (wFactor == 0xfeff)
                        {
                            timeOutOk = true;
                        }
                        else
                        {
                            var wFactorParam = GetWFactor(Convert.ToString(wFactor));
                            // Unlike the 2400/2200 group, a null w item is guarded against here,
                            // although GetWFactor never produces one.
                            if (wFactorParam != null && wFactorParam.Metadata != null)
                                returnList.Add(wFactorParam);
                        }

                        if (!timeOutOk)
                        {
                            var kFactor = dataParams.FormatKfactor(InterfaceComms, tachoType);
                            if (kFactor == 0xfeff)
                            {
                                timeOutOk = true;
                            }
                            else
                            {
                                var kFactorParam = GetKFactor(Convert.ToString(kFactor));
                                // Metadata is not tested in this group, so a k factor without
                                // editing bounds is still added.
                                if (kFactorParam != null)
                                    returnList.Add(kFactorParam);
                            }
                        }

                        if (!timeOutOk)
                        {
                            var odometer = dataParams.FormatOdometer(InterfaceComms, tachoType);
                            if (odometer == 0xFEFFFFFF)
                            {
                                timeOutOk = true;
                            }
                            else
                            {
                                var odometerParam = GetOdometer(odometer / 20u);
                                if (odometerParam != null)
                                    returnList.Add(odometerParam);
                            }
                        }

                        if (!timeOutOk)
                        {
                            // The time, date and offset string is split the same way as in the
                            // other groups, and time is added before date as in the digital group.
                            string dateTimeOffsetString = dataParams.FormatTimeDateOffset(InterfaceComms, tachoType);
                            ReadModify dateParam = GetDatePartDate(dateTimeOffsetString);
                            ReadModify timeParam = GetDatePartTime(dateTimeOffsetString);
                            ReadModify offsetParam = GetDatePartOffset(dateTimeOffsetString);

                            if (dateParam == null || timeParam == null || offsetParam == null)
                            {
                                timeOutOk = true;
                            }
                            else if (dateParam.Value == null || timeParam.Value == null || offsetParam.Value == null)
                            {
                                timeOutOk = true;
                            }
                            else
                            {
                                returnList.Add(timeParam);
                                returnList.Add(dateParam);
                                returnList.Add(offsetParam);
                            }
                        }

                        if (!timeOutOk)
                        {
                            var lFactor = dataParams.FormatLFactor(InterfaceComms, tachoType);
                            if (lFactor == 0xfeff)
                            {
                                timeOutOk = true;
                            }
                            else
                            {
                                var lFactorParam = GetLFactor(Convert.ToString(lFactor));
                                if (lFactorParam != null)
                                    returnList.Add(lFactorParam);
                            }
                        }

                        if (!timeOutOk)
                        {
                            // VIN is the last read for 1324. This group reads no authorised speed,
                            // tyre size, calibration date, nation or VRN.
                            ReadModify vinParam = GetVin(dataParams.FormatVin(InterfaceComms, tachoType));

                            if (vinParam != null && vinParam.Value != null)
                                returnList.Add(vinParam);
                            else
                                timeOutOk = true;
                        }


                        if (timeOutOk)
                            throw new SyleliaCommunicationException(
                                "kline parameter not read",
                                EnumErrorCode.ErrAnalogueDataMissing, new SyleliaAppExtendedExceptionInfo
                                {
                                    TachoType = TachoType.TachoId,
                                    SupportingData = "Unable to get exact error due to code abstraction"
                                });
                    }
                }
                else
                    throw new SyleliaCommunicationException("kLine comms not started",
                        KLine.DetermineKlineResponseError(res, false),
                        new SyleliaAppExtendedExceptionInfo { TachoType = TachoType.TachoId });
            }
            // Reached with a full list on success. It is also reached with an empty list for
            // unrecognised name ids, or when a 1324 session start reports failure without
            // throwing.
            return returnList;
        }

        /// <summary>
        /// Gets a single Read/Modify parameter.
        /// </summary>
        /// <param name="parameterType">Type of the parameter.</param>
        /// <returns></returns>
        public override ReadModify GetSingleReadModifyParameter(ReadModifyParameterType parameterType)
        {
            // Only kFactor and wFactor are handled, and any other type returns null. Neither
            // branch calls OpenComms or starts a session, so the read relies on the link state
            // left by earlier calls.
            ReadModify rmParameter = null;

            if (parameterType == ReadModifyParameterType.kFactor)
            {
                var dataParams = new FormatDisplayAnnex1bParameters();
                var tachoType = TachoType.TachoNameId;

                // This wait runs before every single read. It adds to the 800 wait that
                // UpdateWKFactorParams and SaveReadModifyParams make after a write.
                InterfaceComms.Wait(50);

                var kFactor = dataParams.FormatKfactor(InterfaceComms, tachoType);
                // A failed read throws instead of returning null. Callers that refresh list
                // entries through this method therefore stop at the first failed refresh.
                if (kFactor != 0xfeff)
                    rmParameter = GetKFactor(Convert.ToString(kFactor));
                else
                    throw new SyleliaCommunicationException("kFactor parameter not read",
                        EnumErrorCode.ErrAnalogueDataMissing, new SyleliaAppExtendedExceptionInfo
                        {
                            TachoType = TachoType.TachoId,
                            SupportingData = "Unable to get exact error due to code abstraction"
                        });
            }

            else if (parameterType == ReadModifyParameterType.wFactor)
            {
                var dataParams = new FormatDisplayAnnex1bParameters();
                var tachoType = TachoType.TachoNameId;

                InterfaceComms.Wait(50);

                var wFactor = dataParams.FormatWfactor(InterfaceComms, tachoType);
                // Same pattern as the k factor branch, with its own message text.
                if (wFactor != 0xfeff)
                    rmParameter = GetWFactor(Convert.ToString(wFactor));
                else
                    throw new SyleliaCommunicationException("wFactor parameter not read",
                        EnumErrorCode.ErrAnalogueDataMissing, new SyleliaAppExtendedExceptionInfo
                        {
                            TachoType = TachoType.TachoId,
                            SupportingData = "Unable to get exact error due to code abstraction"
                        });
            }
            return rmParameter;
        }

        /// <summary>
        /// Saves all Read/Modify parameters.
        /// </summary>
        /// <param name="readModifyParams">The read modify params.</param>
        /// <returns></returns>
        public override bool SaveAllReadModifyParameters(List<ReadModify> readModifyParams)
        {
            return true;
        }

        /// <summary>
        /// Saves a single Read/Modify parameter.
        /// </summary>
        /// <param name="readModifyParams">The read modify params.</param>
        /// <param name="type">The type.</param>
        public override EnumReadModifyDataProviderSaveSingleParameterResult SaveSingleReadModifyParameter(List<ReadModify> readModifyParams, ReadModifyParameterType type)
        {
            // The value written always comes from the list item of the requested type. The list is
            // passed along as well because the w and k refresh replaces entries in it.
            ReadModify readModifyParam = ReadModify.Utility.ExtractParameter(readModifyParams, type);
            
            // The three Smartach models return NotSupported before any comms traffic. This is the
            // only place where that result is produced.
            switch (TachoType.TachoId)
            {
                case EnumSupportedTachographModel.SmartachSump:
                case EnumSupportedTachographModel.Smartach:
                case EnumSupportedTachographModel.Enhanced_Smartach:
                    return EnumReadModifyDataProviderSaveSingleParameterResult.NotSupported;
            }

            // result stays false for any type and model pair with no matching branch below, e.g. a
            // tyre size save on a 2400, and is then reported as Failed.
            bool result = false;
            switch (readModifyParam.Type)
                {
                    // For the SE5000 and 2200/2400 families one edited value is written to both
                    // the w and k RDIs, result keeps only the second write's outcome, and both
                    // list entries are then re-read. The 1381, Tac_1C, Efkon and Intellic_1C
                    // models write w alone with no refresh, and every other model uses the
                    // analogue w RDI.
                    case ReadModifyParameterType.wFactor:
                        if (TachoType.TachoId == EnumSupportedTachographModel.SE5000     ||
                            TachoType.TachoId == EnumSupportedTachographModel.SE5000_Connekt ||
                            TachoType.TachoId == EnumSupportedTachographModel.Tac2200     ||
                            TachoType.TachoId == EnumSupportedTachographModel.Tac2400)
                        {
                            if (TachoType.TachoId == EnumSupportedTachographModel.SE5000 ||
                                TachoType.TachoId == EnumSupportedTachographModel.SE5000_Connekt)
                            {
                                result = UpdateReadModifyParameter((int)KlineDigitalRDITypes.WFactor,
                                                                    readModifyParam.Value);
                                result = UpdateReadModifyParameter((int)KlineDigitalRDITypes.KFactor,
                                                                    readModifyParam.Value);
                            }
                            else if (TachoType.TachoId == EnumSupportedTachographModel.Tac2200 ||
                                     TachoType.TachoId == EnumSupportedTachographModel.Tac2400)
                            {
                                result = UpdateReadModifyParameter((int) KlineRDITypes.WFactor, readModifyParam.Value);
                                result = UpdateReadModifyParameter((int) KlineRDITypes.KFactor,
                                                                   readModifyParam.Value);
                            }
                            // This replaces the k and w list entries with fresh reads after an 800
                            // wait, and a failed read throws out of the save.
                            UpdateWKFactorParams(readModifyParams);
                        }
                        else if (TachoType.TachoId == EnumSupportedTachographModel.Tac1381     ||
                                 TachoType.TachoId == EnumSupportedTachographModel.Tac_1C ||
                                 TachoType.TachoId == EnumSupportedTachographModel.Efkon   ||
                                 TachoType.TachoId == EnumSupportedTachographModel.Intellic_1C)
                        {
                            // No refresh happens here. SaveReadModifyParams re-reads k itself
                            // after a successful w save for these models.
                            result = UpdateReadModifyParameter((int)KlineDigitalRDITypes.WFactor, readModifyParam.Value);
                        }
                        else
                        {
                            // For a model that is neither digital nor radio-style,
                            // UpdateReadModifyParameter returns false, so this reports Failed.
                            result = UpdateReadModifyParameter((int)KlineRDITypes.WFactor, readModifyParam.Value);
                        }
                        break;

                    case ReadModifyParameterType.kFactor:
                        // For digital types, the SE5000 variants write the value to both the w and
                        // k RDIs and other digital types write k only. For radio-style types,
                        // 2200/2400 write both and others write k only. A type that is neither
                        // leaves result false.
                        if (TachoType.IsDigital)
                        {
                            if (TachoType.TachoId == EnumSupportedTachographModel.SE5000 ||
                                TachoType.TachoId == EnumSupportedTachographModel.SE5000_Connekt)
                            {
                                result = UpdateReadModifyParameter((int)KlineDigitalRDITypes.WFactor, readModifyParam.Value);
                                result = UpdateReadModifyParameter((int)KlineDigitalRDITypes.KFactor, readModifyParam.Value);
                            }
                            else
                                result = UpdateReadModifyParameter((int)KlineDigitalRDITypes.KFactor, readModifyParam.Value);
                            UpdateWKFactorParams(readModifyParams);
                        }
                        else if (TachoType.IsRadioStyle)
                        {
                            if (TachoType.TachoId == EnumSupportedTachographModel.Tac2200     ||
                                TachoType.TachoId == EnumSupportedTachographModel.Tac2400)
                            {
                                result = UpdateReadModifyParameter((int) KlineRDITypes.WFactor, readModifyParam.Value);
                                result = UpdateReadModifyParameter((int) KlineRDITypes.KFactor, readModifyParam.Value);
                            }
                            else
                                result = UpdateReadModifyParameter((int) KlineRDITypes.KFactor, readModifyParam.Value);
                        }
                        // This runs for every type that reaches this case, so digital types
                        // refresh k and w twice, once inside the branch above and once here.
                        UpdateWKFactorParams(readModifyParams);
                        break;

                    case ReadModifyParameterType.odometer:
                        // The value arrives as whole tenths, because SaveReadModifyParams strips
                        // the decimal delimiter first. A type that is neither digital nor
                        // radio-style leaves result false.
                        if (TachoType.IsDigital)
                            result = UpdateReadModifyParameter((int)KlineDigitalRDITypes.Odometer, readModifyParam.Value);
                        else if (TachoType.IsRadioStyle)
                            result = UpdateReadModifyParameter((int)KlineRDITypes.Odometer, readModifyParam.Value);
                        break;

                    // All three date and time types write the same combined "time date offset"
                    // string built in SaveReadModifyParams. The digital models listed send it
                    // unchanged to the enhanced RDI.
                    case ReadModifyParameterType.timeDate:
                    case ReadModifyParameterType.timeOffset:
                    case ReadModifyParameterType.wfTime:
                        if (TachoType.TachoId == EnumSupportedTachographModel.SE5000     ||
                            TachoType.TachoId == EnumSupportedTachographModel.SE5000_Connekt       ||
                            TachoType.TachoId == EnumSupportedTachographModel.Tac1381 ||
                            TachoType.TachoId == EnumSupportedTachographModel.Tac_1C ||
                            TachoType.TachoId == EnumSupportedTachographModel.Efkon ||
                            TachoType.TachoId == EnumSupportedTachographModel.Intellic_1C)
                        {
                            result = UpdateReadModifyParameter((int)KlineDigitalRDITypes.EnhancedTimeDateOffset, readModifyParam.Value);
                        }
                        else if (readModifyParam.Type == ReadModifyParameterType.timeOffset
                            && TachoType.TachoId == EnumSupportedTachographModel.Tac1324)
                        {
                            // On 1324 a timeOffset save goes to RDI number 252, which
                            // WriteAnalogueAnnexData tests for directly and sends through
                            // FormatTimeOffset. '.' is replaced by _separator first, as on the
                            // TimeDate path below.
                            result = UpdateReadModifyParameter(252, readModifyParam.Value.Replace(".", _separator));
                        }
                        else
                        {
                            // The remaining models, including 1324 for its date and time parts,
                            // send the combined string with '.' replaced through the analogue
                            // TimeDate RDI.
                            result = UpdateReadModifyParameter((int)KlineRDITypes.TimeDate, readModifyParam.Value.Replace(".", _separator));
                        }
                        break;

                    // Digital models in the list use the digital RDI. All others use the analogue
                    // one, which only succeeds for radio-style types.
                    case ReadModifyParameterType.lFactor:
                        if (TachoType.TachoId == EnumSupportedTachographModel.SE5000 ||
                            TachoType.TachoId == EnumSupportedTachographModel.SE5000_Connekt ||
                            TachoType.TachoId == EnumSupportedTachographModel.Tac1381        ||
                            TachoType.TachoId == EnumSupportedTachographModel.Tac_1C         ||
                            TachoType.TachoId == EnumSupportedTachographModel.Efkon          ||
                            TachoType.TachoId == EnumSupportedTachographModel.Intellic_1C)
                        {
                            result = UpdateReadModifyParameter((int)KlineDigitalRDITypes.LFactor, readModifyParam.Value);
                        }
                        else
                        {
                            result = UpdateReadModifyParameter((int)KlineRDITypes.LFactor, readModifyParam.Value);
                        }
                        break;

                // Tyre size, calibration date, registration nation and VRN are written only for
                // the six digital models listed in each case. Every other model falls through with
                // result false and gets Failed.
                case ReadModifyParameterType.tyreSize:
                    if (TachoType.TachoId == EnumSupportedTachographModel.SE5000 ||
                        TachoType.TachoId == EnumSupportedTachographModel.SE5000_Connekt ||
                        TachoType.TachoId == EnumSupportedTachographModel.Tac1381        ||
                        TachoType.TachoId == EnumSupportedTachographModel.Tac_1C         ||
                        TachoType.TachoId == EnumSupportedTachographModel.Efkon          ||
                        TachoType.TachoId == EnumSupportedTachographModel.Intellic_1C)
                    {
                        result = UpdateReadModifyParameter((int)KlineDigitalRDITypes.TyreSize, readModifyParam.Value);
                    }
                    break;
                case ReadModifyParameterType.calDate:
                    if (TachoType.TachoId == EnumSupportedTachographModel.SE5000 ||
                        TachoType.TachoId == EnumSupportedTachographModel.SE5000_Connekt ||
                        TachoType.TachoId == EnumSupportedTachographModel.Tac1381        ||
                        TachoType.TachoId == EnumSupportedTachographModel.Tac_1C         ||
                        TachoType.TachoId == EnumSupportedTachographModel.Efkon          ||
                        TachoType.TachoId == EnumSupportedTachographModel.Intellic_1C)
                    {
                        // The calibration date is written with the value's own separators, because
                        // SaveReadModifyParams converts '.' only after this call.
                        result = UpdateReadModifyParameter((int)KlineDigitalRDITypes.NextCalDate, readModifyParam.Value);
                    }
                    break;
                case ReadModifyParameterType.regNation:
                    if (TachoType.TachoId == EnumSupportedTachographModel.SE5000 ||
                        TachoType.TachoId == EnumSupportedTachographModel.SE5000_Connekt ||
                        TachoType.TachoId == EnumSupportedTachographModel.Tac1381        ||
                        TachoType.TachoId == EnumSupportedTachographModel.Tac_1C         ||
                        TachoType.TachoId == EnumSupportedTachographModel.Efkon          ||
                        TachoType.TachoId == EnumSupportedTachographModel.Intellic_1C)
                    {
                        // The value arrives upper-cased from SaveReadModifyParams.
                        result = UpdateReadModifyParameter((int)KlineDigitalRDITypes.VehicleRegNation, readModifyParam.Value);
                    }
                    break;
                case ReadModifyParameterType.vrn:
                    if (TachoType.TachoId == EnumSupportedTachographModel.SE5000 ||
                        TachoType.TachoId == EnumSupportedTachographModel.SE5000_Connekt ||
                        TachoType.TachoId == EnumSupportedTachographModel.Tac1381        ||
                        TachoType.TachoId == EnumSupportedTachographModel.Tac_1C         ||
                        TachoType.TachoId == EnumSupportedTachographModel.Efkon          ||
                        TachoType.TachoId == EnumSupportedTachographModel.Intellic_1C)
                    {
                        result = UpdateReadModifyParameter((int)KlineDigitalRDITypes.Vrn, readModifyParam.Value);
                    }
                    break;

                    case ReadModifyParameterType.speedAuth:

                        // Models outside the digital list use the analogue RDI. The 1324 branch of
                        // WriteAnalogueAnnexData has no speed case and throws
                        // ErrAnalogueRdiDecodingError for it.
                        if (TachoType.TachoId == EnumSupportedTachographModel.SE5000 ||
                            TachoType.TachoId == EnumSupportedTachographModel.SE5000_Connekt ||
                            TachoType.TachoId == EnumSupportedTachographModel.Tac1381        ||
                            TachoType.TachoId == EnumSupportedTachographModel.Tac_1C         ||
                            TachoType.TachoId == EnumSupportedTachographModel.Efkon          ||
                            TachoType.TachoId == EnumSupportedTachographModel.Intellic_1C)
                        {
                            result = UpdateReadModifyParameter((int)KlineDigitalRDITypes.SpeedAuthorised, readModifyParam.Value);
                        }
                        else
                        {
                            result = UpdateReadModifyParameter((int)KlineRDITypes.SpeedAuthorised, readModifyParam.Value);
                        }
                     break;

                case ReadModifyParameterType.vin:
                    if (TachoType.TachoId == EnumSupportedTachographModel.SE5000 ||
                        TachoType.TachoId == EnumSupportedTachographModel.SE5000_Connekt ||
                        TachoType.TachoId == EnumSupportedTachographModel.Tac1381        ||
                        TachoType.TachoId == EnumSupportedTachographModel.Tac_1C         ||
                        TachoType.TachoId == EnumSupportedTachographModel.Efkon          ||
                        TachoType.TachoId == EnumSupportedTachographModel.Intellic_1C)
                    {
                        // VIN has a write path for both digital and analogue families, which
                        // matches the read side, where every group reads it.
                        result = UpdateReadModifyParameter((int)KlineDigitalRDITypes.VehicleIDNumber, readModifyParam.Value);
                    }
                    else
                    {
                        result = UpdateReadModifyParameter((int)KlineRDITypes.VehicleIDNumber, readModifyParam.Value);
                    }
                    break;

                case ReadModifyParameterType.dsrcSerialNumber:
                    // The DSRC serial number is saved only for Tac_1C. WriteDigitalAnnexData also
                    // writes it only for the SE5000_Connekt and 1381_1C name ids and otherwise
                    // leaves its result false.
                    if (TachoType.TachoId == EnumSupportedTachographModel.Tac_1C)
                    {
                        result = UpdateReadModifyParameter((int)KlineDigitalRDITypes.DsrcSerialNumber, readModifyParam.Value);
                    }
                    break;

            }
            // Only Success or Failed can come from here. NotSupported comes solely from the
            // Smartach check at the top.
            return (result ?
                   EnumReadModifyDataProviderSaveSingleParameterResult.Success :
                   EnumReadModifyDataProviderSaveSingleParameterResult.Failed);

        }

        /// <summary>
        /// Saves the read modify parameters.
        /// </summary>
        /// <param name="readModifyParams">The read modify params.</param>
        /// <returns></returns>
        public override bool SaveReadModifyParams(List<ReadModify> readModifyParams)
        {
            // The result is false if any dirty parameter fails to save, and with nothing dirty the
            // method returns false.
            var returnRes = false;
            // anyFailed records any Failed save, so one failure makes the method return false even
            // when other items saved.
            var anyFailed = false;
            ReadModify param = null;

            // Only dirty items are saved, in list order. Each save receives the whole list,
            // because the time/date save combines three items and the factor saves replace
            // entries.
            for (int i = 0; i < readModifyParams.Count; i++)
            {
                param = readModifyParams[i];
                if (param.IsDirty)
                {
                    EnumReadModifyDataProviderSaveSingleParameterResult saveResult = EnumReadModifyDataProviderSaveSingleParameterResult.Failed;
                    // Some types prepare the item's parsed value before the save and convert it
                    // back for display afterwards. Both steps change what the list holds after the
                    // loop.
                    switch (param.Type)
                    {
                        case ReadModifyParameterType.wFactor:
                            saveResult = SaveSingleReadModifyParameter(readModifyParams, param.Type);
                            // Once the wFactor is saved we need to re-read the kFactor
                            // to update the data set in the app.
                            if (saveResult == EnumReadModifyDataProviderSaveSingleParameterResult.Success)
                            {
                                // These models wrote only the w RDI in
                                // SaveSingleReadModifyParameter and did no refresh there, so k is
                                // re-read here after an 800 wait. The SE5000, 2200 and 2400 paths
                                // have already refreshed both.
                                if (TachoType.TachoId == EnumSupportedTachographModel.Tac1381 ||
                                    TachoType.TachoId == EnumSupportedTachographModel.Tac_1C ||
                                    TachoType.TachoId == EnumSupportedTachographModel.Efkon ||
                                    TachoType.TachoId == EnumSupportedTachographModel.Intellic_1C ||
                                    TachoType.TachoId == EnumSupportedTachographModel.Tac1324)
                                {
                                    InterfaceComms.Wait(800);

                                    var kFactorIndex = ReadModify.Utility.ExtractParameterIndex(readModifyParams,
                                                                                                ReadModifyParameterType.
                                                                                                    kFactor);

                                    // A list without a k item skips the refresh. A negative index
                                    // means ExtractParameterIndex found none.
                                    if (kFactorIndex >= 0)
                                    {
                                        // The k entry is replaced with a new object, so later code
                                        // must read it from the list. A failed read throws and
                                        // ends the whole save loop.
                                        readModifyParams[kFactorIndex] =
                                            GetSingleReadModifyParameter(ReadModifyParameterType.kFactor);
                                    }
                                }
                            }
                            break;
                        case ReadModifyParameterType.odometer:
                            //Odometer is being displayed as X.X But RDI's are sent in units of 0.1km
                            var odoStr = param.Value.Replace(DecimalDelimiter, "");
                            // Removing the delimiter and any commas turns display text into
                            // tenths, e.g. "12345.6" becomes "123456". The text needs exactly one
                            // digit after the delimiter, because "12345" would be sent as 12345
                            // tenths and redisplayed as "1234.5".
                            odoStr = odoStr.Replace(",", "");
                            // UInt32.Parse throws on any remaining non-digit character or on a
                            // value above 4294967295, which ends the save loop.
                            var odometerValue = UInt32.Parse(odoStr);
                            param.SetParsedValue(odoStr);
                            saveResult = SaveSingleReadModifyParameter(readModifyParams, param.Type);
                            // The display text is rebuilt from the parsed tenths whatever the save
                            // result, e.g. 123456 gives "12345" + delimiter + "6".
                            param.SetParsedValue(Convert.ToString((odometerValue/10)) + DecimalDelimiter +
                                                  Convert.ToString((odometerValue%10)));
                            break;
                        case ReadModifyParameterType.timeDate:
                        case ReadModifyParameterType.timeOffset:
                        case ReadModifyParameterType.wfTime:
                            // Any of the three types saves all three values together. If more than
                            // one of them is dirty, the combined string is written once per dirty
                            // item.
                            var timeParam = ReadModify.Utility.ExtractParameter(readModifyParams, ReadModifyParameterType.wfTime);
                            var dateParam = ReadModify.Utility.ExtractParameter(readModifyParams, ReadModifyParameterType.timeDate);
                            var offsetParam = ReadModify.Utility.ExtractParameter(readModifyParams, ReadModifyParameterType.timeOffset);

                            //the time, date and offset are sent together, separated by spaces
                            param.SetParsedValue(timeParam.Value + " " + dateParam.Value + " " + offsetParam.Value);

                            // The combined parsed value is what SaveSingleReadModifyParameter
                            // reads from this item.
                            saveResult = SaveSingleReadModifyParameter(readModifyParams, param.Type);
                            param.ClearParsedValue();   // allow the get to be used
                            // After the save, whatever its result, '.' in the display value is
                            // replaced by _separator.
                            param.SetParsedValue(param.Value.Replace(".", _separator));
                            break;
                        case ReadModifyParameterType.regNation:
                            // Upper-cased before saving, so "ab" is written as "AB" and stays that
                            // way in the item.
                            param.SetParsedValue(param.Value.ToUpper());
                            saveResult = SaveSingleReadModifyParameter(readModifyParams, param.Type);
                            break;
                        case ReadModifyParameterType.calDate:
                            // The write uses the value as it stands, and only the display text is
                            // converted afterwards.
                            saveResult = SaveSingleReadModifyParameter(readModifyParams, param.Type);
                            param.SetParsedValue(param.Value.Replace(".", _separator));
                            break;
                        default:
                            saveResult = SaveSingleReadModifyParameter(readModifyParams, param.Type);
                            break;
                    }
                    // A NotSupported result counts as success, but the parameter stays dirty.
                    if (saveResult == EnumReadModifyDataProviderSaveSingleParameterResult.Failed)
                        anyFailed = true;
                    else
                    {
                        // nothing was written for a NotSupported result, so don't reset the dirty flag
                        if (saveResult != EnumReadModifyDataProviderSaveSingleParameterResult.NotSupported)
                        {
                            // The flag is cleared on the object held in param. If a refresh
                            // replaced that list entry during the save, the new entry's flag is
                            // whatever a newly built ReadModify has.
                            param.IsDirty = false;
                        }
                        // For example, three dirty items where one save returns Failed give false,
                        // while two Success results and one NotSupported give true.
                        returnRes = true;
                    }
                }
            }
            return returnRes && !anyFailed;
        }

        /// <summary>
        /// Clears both flags without any K-Line traffic. The next read or write then calls
        /// OpenComms again, and an analogue write repeats the session, security and fingerprint
        /// set-up.
        /// </summary>
        public void ResetComms()
        {
            CommsState.CommsOpen = false;
            CommsOpen = false;
        }

        public void StopCommsResources()
        {
            // The Smartach name id returns without stopping anything. Other ids pass the shared
            // CommsState to the base overload.
            if (TachoType.TachoNameId == "Smartach")
                return;

            StopCommsResources(CommsState);
        }
        #region Private Methods

        /// <summary>
        /// Returns the middle field of "time date offset". '.' is replaced by _separator across the
        /// whole string first, then the text up to the first space is dropped and the text from the
        /// next space on is cut, e.g. "T 11.22.3333 O" with "/" gives "11/22/3333". A string with
        /// fewer than two spaces makes Substring(0, -1) throw ArgumentOutOfRangeException.
        /// </summary>
        private ReadModify GetDatePartDate(string value)
        {
            string date = value.Replace(".", _separator);
            var firstSpace = date.IndexOf(" ", StringComparison.Ordinal);
            date = date.Remove(0, (firstSpace + 1));
            firstSpace = date.IndexOf(" ", StringComparison.Ordinal);

            // Every date item gets DateTime keyboard metadata, whatever the tacho type.
            return new ReadModify(ReadModifyParameterType.timeDate, WPResources.WPDate, date.Substring(0, firstSpace),
                                   new ReadModifyParameterMetadata(KeyboardDataType.Alphanumeric, 1, 10, -1, -1, KeyboardInputType.DateTime));
        }

        /// <summary>
        /// Keeps everything after the second space, so "T D O" gives "O". With only one space, the
        /// second IndexOf gives -1 and Remove(0, 0) returns the text after the first space. Unlike
        /// the date, '.' is not replaced here.
        /// </summary>
        private ReadModify GetDatePartOffset(string value)
        {
            var firstSpace = value.IndexOf(" ", StringComparison.Ordinal);
            value = value.Remove(0, (firstSpace + 1));
            firstSpace = value.IndexOf(" ", StringComparison.Ordinal);
            // Only tachos with an RTC fitted get TimeZone keyboard metadata on the offset. Other
            // tachos get an item with no Metadata at all.
            if (((ITachoTypeExt) TachoType).IsRtcFitted)
            {
                return new ReadModify(ReadModifyParameterType.timeOffset, WPResources.TimeOffset,
                                    value.Remove(0, (firstSpace + 1)),
                                    new ReadModifyParameterMetadata(KeyboardDataType.Alphanumeric, 5, 6, -1, -1,
                                                                    KeyboardInputType.TimeZone));
            }
            return new ReadModify(ReadModifyParameterType.timeOffset, WPResources.TimeOffset,
                                  value.Remove(0, (firstSpace + 1)));
        }

        /// <summary>
        /// Returns the text before the first space. A string with no space makes Substring(0, -1)
        /// throw ArgumentOutOfRangeException.
        /// </summary>
        private static ReadModify GetDatePartTime(string value)
        {
            var firstSpace = value.IndexOf(" ", StringComparison.Ordinal);
            return new ReadModify(ReadModifyParameterType.wfTime, WPResources.WPTime,
                                  value.Substring(0, firstSpace),
                                  new ReadModifyParameterMetadata(KeyboardDataType.Alphanumeric, 4, 5, -1, -1,
                                                                  KeyboardInputType.Time));
            
        }

        /// <summary>
        /// Keeps the value text unchanged. Metadata is attached only for ids outside 1381, Tac_1C,
        /// Efkon, Intellic_1C and 1324: 2200/2400 get 3 and 5 as the first two numbers and the rest
        /// get 4 and 5, all bounded by TachoType.KFactorMin and KFactorMax.
        /// </summary>
        private ReadModify GetKFactor(string value)
        {
            var returnItem = new ReadModify(ReadModifyParameterType.kFactor, WPResources.WPKFactor, value);
            if (TachoType.TachoId != EnumSupportedTachographModel.Tac1381 &&
                TachoType.TachoId != EnumSupportedTachographModel.Tac_1C &&
                TachoType.TachoId != EnumSupportedTachographModel.Efkon &&
                TachoType.TachoId != EnumSupportedTachographModel.Intellic_1C &&
                TachoType.TachoId != EnumSupportedTachographModel.Tac1324)
            {
                if (TachoType.TachoId == EnumSupportedTachographModel.Tac2200 ||
                    TachoType.TachoId == EnumSupportedTachographModel.Tac2400)
                    returnItem.Metadata = new ReadModifyParameterMetadata(KeyboardDataType.Numeric, 3, 5,
                        TachoType.KFactorMin,
                        TachoType.KFactorMax,
                        KeyboardInputType.Numeric);
                else
                {
                    returnItem.Metadata = new ReadModifyParameterMetadata(KeyboardDataType.Numeric, 4, 5,
                        TachoType.KFactorMin,
                        TachoType.KFactorMax,
                        KeyboardInputType.Numeric);
                }
            }
            return returnItem;
        }

        private ReadModify GetLFactor(string value)
        {
            // Every tacho type gets Metadata on the l factor, bounded by TachoType.LFactorMin and
            // LFactorMax.
            return new ReadModify(ReadModifyParameterType.lFactor, WPResources.WPLFactor, value,
                new ReadModifyParameterMetadata(KeyboardDataType.Numeric, 1, 4,
                                                TachoType.LFactorMin,
                                                TachoType.LFactorMax,
                                                KeyboardInputType.Numeric));
        }

        private ReadModify GetNextCalibrationDate(byte[] value)
        {
            // The first two bytes are padded to two digits (7 gives "07") and the third is added
            // to 1985 (15 gives "2000"). The dots are then swapped for _separator.
            string nextDate = Convert.ToString(value[0]).PadLeft(2, '0') + "." + Convert.ToString(value[1]).PadLeft(2, '0') + "." +
                              Convert.ToString(value[2] + 1985);
            
            var nextDateSeparated = nextDate.Replace(".", _separator);
            ReadModify returnParam = null;
            // The 2200, 1324 and 2400 ids get null after the text is built. The digital read group
            // then leaves the item out without a failure.
            if (TachoType.TachoId != EnumSupportedTachographModel.Tac2200 && 
                TachoType.TachoId != EnumSupportedTachographModel.Tac1324 &&
                TachoType.TachoId != EnumSupportedTachographModel.Tac2400)
            {
                returnParam = new ReadModify(ReadModifyParameterType.calDate, WPResources.NextCalibrationDate, nextDateSeparated,
                                              new ReadModifyParameterMetadata(KeyboardDataType.Alphanumeric, 1, 10, -1, -1,
                                                                              KeyboardInputType.DateTime));
            }

            return returnParam;
        }

        private ReadModify GetOdometer(uint odometer)
        {
            // Splits a count of tenths into whole and decimal parts with the current delimiter,
            // e.g. 123456 gives "12345.6" under en-US. The bounds 0 to 9999999.9 limit what can be
            // typed back.
            return new ReadModify(ReadModifyParameterType.odometer, WPResources.Odometer,
                                  Convert.ToString(odometer/10) + DecimalDelimiter +
                                  Convert.ToString(odometer%10), new ReadModifyParameterMetadata(KeyboardDataType.Decimal, 1, 9, 0, 9999999.9,
                                                                  KeyboardInputType.Numeric));
        }

        private ReadModify GetRegNation(string value)
        {
            ReadModify returnParam = null;
            // A null return for these three ids makes the digital read group treat the nation as a
            // failed read.
            if (TachoType.TachoId != EnumSupportedTachographModel.Tac2200 && 
                TachoType.TachoId != EnumSupportedTachographModel.Tac1324 &&
                TachoType.TachoId != EnumSupportedTachographModel.Tac2400)
            {
                returnParam = new ReadModify(ReadModifyParameterType.regNation, WPResources.VehRegNation, value,
                                                                new ReadModifyParameterMetadata(KeyboardDataType.Alphanumeric, 1, 3, -1, -1,
                                                                                                KeyboardInputType.Alpha));
            }
            return returnParam;
        }

        private ReadModify GetSpeedAuthorised(ushort value)
        {
            ReadModify returnParam = null;

            if (TachoType.TachoId != EnumSupportedTachographModel.Tac1324)
            {
                // Integer division keeps only the upper byte of the 16-bit value, e.g. 0x5A00
                // (23040) and 0x5AFF both give "90". The 1324 id gets null.
                returnParam = new ReadModify(ReadModifyParameterType.speedAuth, WPResources.SpeedAuthorisation, Convert.ToString(value / 256),
                                             new ReadModifyParameterMetadata(KeyboardDataType.Numeric, 1, 3, 0, 250, KeyboardInputType.Numeric));
            }
            return returnParam;
        }

        private ReadModify GetTyreSize(string value)
        {
            ReadModify returnParam = null;
            // Returns null for the 2200, 1324 and 2400 ids. Otherwise the item is alphanumeric
            // with Alpha input.
            if (TachoType.TachoId != EnumSupportedTachographModel.Tac2200 && 
                TachoType.TachoId != EnumSupportedTachographModel.Tac1324 &&
                TachoType.TachoId != EnumSupportedTachographModel.Tac2400)
            {
                returnParam = new ReadModify(ReadModifyParameterType.tyreSize, WPResources.WPTyreSize, value,
                                             new ReadModifyParameterMetadata(KeyboardDataType.Alphanumeric, 1, 15, -1, -1, KeyboardInputType.Alpha));
            }
            return returnParam;
        }

        private static ReadModify GetVin(string value)
        {
            // Always returns an item, so a VIN read failure shows only as a null Value.
            return new ReadModify(ReadModifyParameterType.vin, WPResources.WPVIN, value,
                                  new ReadModifyParameterMetadata(KeyboardDataType.Alphanumeric, 1, 17, -1, -1,
                                                                  KeyboardInputType.Alpha));
            
        }

        private ReadModify GetVrn(string value)
        {
            ReadModify returnParam = null;
            // Returns null for the 2200, 1324 and 2400 ids, and the digital read group counts that
            // as a failed read.
            if (TachoType.TachoId != EnumSupportedTachographModel.Tac2200 && 
                TachoType.TachoId != EnumSupportedTachographModel.Tac1324 &&
                TachoType.TachoId != EnumSupportedTachographModel.Tac2400)
            {
                returnParam =  new ReadModify(ReadModifyParameterType.vrn, WPResources.WPVRN, value,
                                                   new ReadModifyParameterMetadata(KeyboardDataType.Alphanumeric, 1, 13, -1, -1,
                                                                                   KeyboardInputType.Alpha));
            }
            return returnParam;
        }

        private ReadModify GetWFactor(string value)
        {
            // Convert.ToString on a string returns the same text, so the item holds the value as
            // given.
            var returnItem = new ReadModify(ReadModifyParameterType.wFactor, WPResources.WPWFactor,
                                            Convert.ToString(value));
            // Both paths set Metadata bounded by TachoType.WFactorMin and WFactorMax. Only the
            // first two numbers differ, 3 and 5 for 2200/2400 and 4 and 5 otherwise.
            if (TachoType.TachoId == EnumSupportedTachographModel.Tac2200 || TachoType.TachoId == EnumSupportedTachographModel.Tac2400)
                returnItem.Metadata = new ReadModifyParameterMetadata(KeyboardDataType.Numeric, 3, 5, TachoType.WFactorMin,
                    TachoType.WFactorMax, KeyboardInputType.Numeric);
            else
                returnItem.Metadata = new ReadModifyParameterMetadata(KeyboardDataType.Numeric, 4, 5, TachoType.WFactorMin,
                                                                        TachoType.WFactorMax, KeyboardInputType.Numeric);
            return returnItem;
        }

        private ReadModify GetDsrcSerialNumber(string value)
        {
            ReadModify returnItem;
            // Only Tac_1C gets editable Metadata (18 and 18 with NumericB input). Other ids get a
            // plain item, and an empty Intellic_1C value is replaced by the invalid-value text.
            if (TachoType.TachoId == EnumSupportedTachographModel.Tac_1C)
            {
                returnItem = new ReadModify(ReadModifyParameterType.dsrcSerialNumber,
                                                Fenmerex.WP.Resources.Utils.Translate("WPDsrcSerialNumber", null), value,
                                                new ReadModifyParameterMetadata(
                                                    KeyboardDataType.Alphanumeric, 18, 18, -1, -1,
                                                    KeyboardInputType.NumericB));
            }
            else
            {
                if (TachoType.TachoId == EnumSupportedTachographModel.Intellic_1C &&
                    value == string.Empty)
                {
                    value = WPResources.WPInvalid;
                }
                returnItem = new ReadModify(ReadModifyParameterType.dsrcSerialNumber,
                                                Fenmerex.WP.Resources.Utils.Translate("WPDsrcSerialNumber", null), value);
            }
            return returnItem;
        }
        
        private ReadModify GetMsSerialNumber(string value)
        {
            ReadModify returnItem = null;

            // Returns null unless the TachoId is SE5000_Connekt, and the read group treats a null
            // here as a failed read.
            if (TachoType.TachoId == EnumSupportedTachographModel.SE5000_Connekt)
            {
                returnItem = new ReadModify(ReadModifyParameterType.msSerialNumber,
                                                Fenmerex.WP.Resources.Utils.Translate("WPMotionSensorSerialNumber", null), value);
            }

            return returnItem;
        }

        /// <summary>
        /// Starts a sensor pairing routine and then polls for its result. Each start request
        /// follows a 300 wait and is repeated while byte 4 of the reply is 0x7F, and only 0x71
        /// moves on to polling results every 3800, again repeating on 0x7F. Returns true only if
        /// that poll also ends with 0x71. Neither loop has a retry count, and a reply shorter than
        /// five bytes makes the indexing throw.
        /// </summary>
        private bool SmartachPairSender()
        {
            bool returnVal = false;
            byte res;

            do
            {
                InterfaceComms.Wait(300);
                var res1 = KLine.PairSensorDigital(InterfaceComms, KlineRoutineControlTypes.StartRoutine, new CancellationTokenSource().Token);
                res = res1.receivedData[4];
            } while (res == 0x7F);

            if (res == 0x71)
            {
                do
                {
                    InterfaceComms.Wait(3800);
                    var res2 = KLine.PairSensorDigital(InterfaceComms, KlineRoutineControlTypes.RequestRoutineResults, new CancellationTokenSource().Token);
                    if (res2.status)
                    {
                        res2.receivedData[0] = 0xff;
                    }
                    res = res2.receivedData[4];
                } while (res == 0x7F);

                if (res == 0x71)
                {
                    returnVal = true;
                }
            }
            // On every normal return, tester present is switched back on after a 300 wait,
            // whatever the pairing result.
            InterfaceComms.Wait(300);
            KLine.StartTesterPresent(InterfaceComms, KLineMessageRoutines.Test.On);
            InterfaceComms.Wait(50);
            return returnVal;
        }

        /// <summary>
        /// Updates the read modify parameter.
        /// </summary>
        /// <param name="parameter">The parameter.</param>
        /// <param name="value">The value.</param>
        /// <returns></returns>
        private bool UpdateReadModifyParameter(int parameter, string value)
        {
            // Dispatches by tacho kind. Digital types other than Smartach go to
            // WriteDigitalAnnexData with the number cast to KlineDigitalRDITypes. Radio-style
            // types go to WriteAnalogueAnnexData with it cast to KlineRDITypes. Everything else,
            // Smartach included, returns false without traffic. Taking an int lets callers pass
            // either enum or the bare 252 used for the 1324 time offset.
            bool returnValue = false;
            if (TachoType.IsDigital)
            {
                if (TachoType.TachoId != EnumSupportedTachographModel.Smartach)
                {
                    returnValue = WriteDigitalAnnexData((KlineDigitalRDITypes) parameter, value);  
                }
            }
            else if (TachoType.IsRadioStyle)
            {
                returnValue = WriteAnalogueAnnexData((KlineRDITypes) parameter, value);
            }
            return returnValue;
        }

        /// <summary>
        /// Writes the analogue annex data over the K-Line
        /// </summary>
        /// <param name="parameter">The parameter (RDI).</param>
        /// <param name="value">The value.</param>
        /// <returns></returns>
        private bool WriteAnalogueAnnexData(KlineRDITypes parameter, string value)
        {
            // Handles only the 2400, 2200 and 1324 name ids, and any other name throws
            // ErrKlineStartFailed. Each branch opens comms if the shared flag is clear, runs
            // session, security and fingerprint when the instance flag is clear, and then sends
            // one RDI. Each set-up step is followed by CheckForException.
            var dataParams = new FormatSendAnnex1bParameters();
            responseMesssage res = new responseMesssage();
            var bo = false;
            var tachoType = TachoType.TachoNameId;
            var res2 = false;
            Trace.WriteLine("[Annex1B][WriteAnalogueAnnexData] --- 1");
            
            if (tachoType == "2400" || tachoType == "2200")
            {
                Trace.WriteLine("[Annex1B][WriteAnalogueAnnexData] --- 2");
                // If the shared flag is already set, comms are assumed open and res2 is forced
                // true.
                if (!CommsState.CommsOpen)
                {
                    Trace.WriteLine("[Annex1B][WriteAnalogueAnnexData] --- 3");
                    res = OpenComms();
                    CommsState.CommsOpen = res.status;
                    res2 = res.status;
                }
                else
                {
                    res2 = true;
                }

                if (res2)
                {
                    //There maybe no need for the second test but whilst
                    //in test mode we need this
                    Trace.WriteLine("[Annex1B][WriteAnalogueAnnexData] --- 4");
                    // For 2400/2200 the set-up runs once and is then skipped on later writes until
                    // something clears CommsOpen, such as ResetComms.
                    if (!CommsOpen)
                    {
                        Trace.WriteLine("[Annex1B][WriteAnalogueAnnexData] --- 5");
                        res = KLine.StartKlineSession(InterfaceComms,
                                                      (byte) KlineSessionTypes.SessionTypeManufacturerExtended, true);
                        KLine.CheckForException(res);
                        res = KLine.SecurityProcess(InterfaceComms, tachoType, "");
                        KLine.CheckForException(res);
                        // SaveInitialised is set after security succeeds and before the
                        // fingerprint is written, so it stays true even if the fingerprint step
                        // then throws.
                        CommsState.SaveInitialised = true;
                        res = KLine.WriteFingerPrint(InterfaceComms, tachoType, _fingerprint);
                        KLine.CheckForException(res);
                        res2 = res.status;
                        CommsOpen = true;
                    }
                    Trace.WriteLine("[Annex1B][WriteAnalogueAnnexData] --- 6");
                    // res2 here holds the fingerprint write status when set-up ran, or true when
                    // it was skipped.
                    if (res2)
                    {
                        switch (parameter)
                        {
                            case KlineRDITypes.TimeDate:
                                // Analogue writes pass 0x7b to the formatter, except VIN, which
                                // passes 0x6e as the digital writes do.
                                bo = dataParams.FormatTimeDate(InterfaceComms, value, tachoType, 0x7b);
                                break;

                            case KlineRDITypes.Odometer:
                                // Convert.ToUInt32 and Convert.ToUInt16 throw on text that is not
                                // a plain number within the type's range, e.g. "70000" for a
                                // 16-bit factor.
                                bo = dataParams.FormatOdometer(InterfaceComms, Convert.ToUInt32(value), tachoType, 0x7b);
                                break;
                            case KlineRDITypes.KFactor:
                                bo = dataParams.FormatKfactor(InterfaceComms, Convert.ToUInt16(value), tachoType, 0x7b);
                                break;

                            case KlineRDITypes.LFactor:
                                bo = dataParams.FormatLFactor(InterfaceComms, Convert.ToUInt16(value), tachoType, 0x7b);
                                break;

                            case KlineRDITypes.WFactor:
                                bo = dataParams.FormatWfactor(InterfaceComms, Convert.ToUInt16(value), tachoType, 0x7b);
                                break;

                            case KlineRDITypes.SpeedAuthorised:
                                bo = dataParams.FormatSpeedAuthorised(InterfaceComms, Convert.ToUInt16(value), tachoType, 0x7b);
                                break;
                            case KlineRDITypes.VehicleIDNumber:
                                bo = dataParams.FormatVin(InterfaceComms, value, tachoType, 0x6e);
                                break;
                            default:
                                {
                                    // Any other RDI throws, with the RDI named in SupportingData.
                                    // Examples are the digital-only types, or 252 reaching a
                                    // 2400/2200.
                                    throw new SyleliaCommunicationException(
                                        "invalid data parameter",
                                        EnumErrorCode.ErrAnalogueRdiDecodingError, new SyleliaAppExtendedExceptionInfo
                                                                                       {
                                                                                           TachoType =
                                                                                               TachoType.TachoId,
                                                                                           SupportingData = "Parameter = " + parameter
                                                                                       });
                                }
                        }
                    }
                    else
                    {
                        throw new SyleliaCommunicationException(
                            "kLine programming session or security not valid",
                            EnumErrorCode.ErrAnalogueSessionSecurityError, new SyleliaAppExtendedExceptionInfo
                                                                               {TachoType = TachoType.TachoId});
                    }
                }
                else
                {
                    throw new SyleliaCommunicationException("kLine comms not started",
                        KLine.DetermineKlineResponseError(res, false),
                                                        new SyleliaAppExtendedExceptionInfo
                                                            {TachoType = TachoType.TachoId});
                }

            }
            else if (tachoType == "1324")
            {
                // For 1324, opening comms also clears CommsOpen, so set-up always follows a fresh
                // open.
                if (!CommsState.CommsOpen)
                {
                    res = OpenComms();
                    CommsState.CommsOpen = res.status;
                    res2 = res.status;
                    CommsOpen = false;
                }
                else
                {
                    res2 = true;
                }

                if (res2)
                {
                    if (!CommsOpen)
                    {
                        res = KLine.StartKlineSession(InterfaceComms,
                                                      (byte) KlineSessionTypes.SessionTypeManufacturerExtended, true);
                        KLine.CheckForException(res);
                        res = KLine.SecurityProcess(InterfaceComms, tachoType, "");
                        KLine.CheckForException(res);
                        CommsState.SaveInitialised = true;
                        res = KLine.WriteFingerPrint(InterfaceComms, tachoType, _fingerprint);
                        KLine.CheckForException(res);
                        res2 = res.status;
                        CommsOpen = true;
                    }
                    if (res2)
                    {
                        // The 1324 path covers w, time/date, the 252 offset, odometer, l and VIN.
                        // A k factor or authorised speed save throws below.
                        if (parameter == KlineRDITypes.WFactor)
                        {
                            bo = dataParams.FormatWfactor(InterfaceComms, Convert.ToUInt16(value), tachoType, 0x7b);
                        }
                        else if (parameter == KlineRDITypes.TimeDate)
                        {
                            bo = dataParams.FormatTimeDate(InterfaceComms, value, tachoType, 0x7b);
                        }
                        else if ((int)parameter == 252)
                        {
                            bo = dataParams.FormatTimeOffset(InterfaceComms, value, tachoType, 0x7b);
                        }
                        else if (parameter == KlineRDITypes.Odometer)
                        {
                            bo = dataParams.FormatOdometer(InterfaceComms, Convert.ToUInt32(value), tachoType, 0x7b);
                        }
                        else if (parameter == KlineRDITypes.LFactor)
                        {
                            bo = dataParams.FormatLFactor(InterfaceComms, Convert.ToUInt16(value), tachoType, 0x7b);
                        }
                        else if (parameter == KlineRDITypes.VehicleIDNumber)
                        {
                            bo = dataParams.FormatVin(InterfaceComms, value, tachoType, 0x6e);
                        }
                        else
                        {
                            throw new SyleliaCommunicationException(
                                "invalid data parameter",
                                EnumErrorCode.ErrAnalogueRdiDecodingError,
                                new SyleliaAppExtendedExceptionInfo{TachoType = TachoType.TachoId,
                                    SupportingData = "parameter = " + parameter.ToString()});
                        }
                    }
                    else
                    {
                        throw new SyleliaCommunicationException("kLine programming session or security not valid",
                                                         EnumErrorCode.ErrAnalogueSessionSecurityError,
                                                         new
                                                             SyleliaAppExtendedExceptionInfo
                                                             {
                                                                 TachoType =
                                                                     TachoType.TachoId
                                                             });
                    }
                }
                else
                {
                    throw new SyleliaCommunicationException("kLine comms not started",
                                                        KLine.DetermineKlineResponseError(res, false),
                                                      new SyleliaAppExtendedExceptionInfo
                                                           {
                                                               TachoType =
                                                                        TachoType.TachoId
                                                           });
                }
                // After each 1324 write, tester present is stopped, an extended session restarted
                // and both shared flags cleared. The next 1324 write therefore reopens comms and
                // repeats set-up.
                if (CommsOpen)
                {
                    KLine.StopTesterPresent();
                    res = KLine.StartKlineSession(InterfaceComms, (byte)KlineSessionTypes.SessionTypeManufacturerExtended, true);
                    CommsState.SaveInitialised = false;
                    CommsState.CommsOpen = false;
                }
            }
            else
            {
                // Only these three name ids are handled, so a radio-style type with another name
                // ends here.
                throw new SyleliaCommunicationException("kLine comms not started",
                                                    EnumErrorCode.ErrKlineStartFailed,
                                                    new SyleliaAppExtendedExceptionInfo
                                                        {
                                                            TachoType =
                                                                     TachoType.TachoId
                                                        });
            }
            return bo;
        }

        /// <summary>
        /// Writes the digital annex data over the K-Line
        /// </summary>
        /// <param name="parameter">The parameter (RDI).</param>
        /// <param name="value">The value.</param>
        /// <returns></returns>
        private bool WriteDigitalAnnexData(KlineDigitalRDITypes parameter, string value)
        {
            // Unlike the analogue writer, this starts the extended session on every call. For most
            // name ids it also repeats security and fingerprint each time, not only while
            // CommsOpen is false.
            var dataParams = new FormatSendAnnex1bParameters();
            responseMesssage res = new responseMesssage();
            var bo = false;
            var tachoType = TachoType.TachoNameId;
            bool res2 = false;
            
            if (tachoType == "SE5000" || tachoType == "SE5000_Connekt" ||
                tachoType == "1381" || tachoType == "1381_1C" ||
                tachoType == "Efkon" || tachoType == "Intellic_1C" || tachoType == "Smartach")
            {
               
                if (!CommsState.CommsOpen)
                {
                    res = OpenComms();
                    CommsState.CommsOpen = res.status;
                }
                else
                {
                    res.status = true;
                }

                // This wait runs whether or not comms were just opened.
                InterfaceComms.Wait(50);

                if (res.status)
                {
                    res = KLine.StartKlineSession(InterfaceComms,
                                                  (byte) KlineSessionTypes.SessionTypeManufacturerExtended, true);
                    KLine.CheckForException(res);
                    InterfaceComms.Wait(50);
                    // 1381 and 1381_1C are marked ready right after the session starts, with no
                    // security or fingerprint step.
                    if (tachoType != "1381" && tachoType != "1381_1C")
                    {
                        try
                        {
                            res = KLine.SecurityProcess(InterfaceComms, tachoType, "");
                            KLine.CheckForException(res);

                            CommsState.SaveInitialised = true;

                            InterfaceComms.Wait(50);

                            res = KLine.WriteFingerPrint(InterfaceComms, tachoType, _fingerprint);
                            KLine.CheckForException(res);
                            res2 = res.status;
                            CommsOpen = true;
                        }
                        catch (Exception)
                        {
                            // If security or the fingerprint fails, the link is taken down. Tester
                            // present is stopped, a default session is requested, SaveInitialised
                            // is cleared, comms are fast-stopped and both open flags are cleared,
                            // and then the original exception is rethrown to the caller.
                            KLine.StopTesterPresent();
                            res = KLine.StartKlineSession(InterfaceComms, (byte) KlineSessionTypes.SessionTypeDefault,
                                                          true);
                            CommsState.SaveInitialised = false;

                            res = KLine.FastStopKlineComms(InterfaceComms);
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
            // The write is gated only on the instance flag, which an earlier successful call may
            // have left true even when this call's name id was not in the list or comms did not
            // open.
            if (CommsOpen)
            {
                switch (parameter)
                {
                    case KlineDigitalRDITypes.EnhancedTimeDateOffset:
                        // The digital writes all pass 0x6e to the formatter. The combined "time
                        // date offset" text goes through FormatTimeDate unchanged.
                        bo = dataParams.FormatTimeDate(InterfaceComms, value, tachoType, 0x6e);
                        break;

                    case KlineDigitalRDITypes.Odometer:
                        bo = dataParams.FormatOdometer(InterfaceComms, Convert.ToUInt32(value), tachoType, 0x6e);
                        break;
                    case KlineDigitalRDITypes.KFactor:
                        bo = dataParams.FormatKfactor(InterfaceComms, Convert.ToUInt16(value), tachoType, 0x6e);
                        break;

                    case KlineDigitalRDITypes.LFactor:
                        bo = dataParams.FormatLFactor(InterfaceComms, Convert.ToUInt16(value), tachoType, 0x6e);
                        break;

                    case KlineDigitalRDITypes.TyreSize:
                        bo = dataParams.FormatTyreSize(InterfaceComms, value, tachoType, 0x6e);
                        break;

                    case KlineDigitalRDITypes.WFactor:
                        bo = dataParams.FormatWfactor(InterfaceComms, Convert.ToUInt16(value), tachoType, 0x6e);
                        break;

                    case KlineDigitalRDITypes.NextCalDate:
                        bo = dataParams.FormatNextCalDate(InterfaceComms, value, tachoType, 0x6e);
                        break;

                    case KlineDigitalRDITypes.SpeedAuthorised:
                        bo = dataParams.FormatSpeedAuthorised(InterfaceComms, Convert.ToUInt16(value), tachoType, 0x6e);
                        break;
                    case KlineDigitalRDITypes.VehicleIDNumber:
                        bo = dataParams.FormatVin(InterfaceComms, value, tachoType, 0x6e);
                        break;
                    case KlineDigitalRDITypes.VehicleRegNation:
                        bo = dataParams.FormatVehRegNation(InterfaceComms, value, tachoType, 0x6e);
                        break;
                    case KlineDigitalRDITypes.Vrn:
                        bo = dataParams.FormatVrn(InterfaceComms, value, tachoType, 0x6e);
                        break;
                    case KlineDigitalRDITypes.DsrcSerialNumber:
                        // The DSRC write happens only for these two name ids. Others leave bo
                        // false, which the caller reports as Failed.
                        if (tachoType == "SE5000_Connekt" ||
                            tachoType == "1381_1C")
                        {
                        bo = dataParams.FormatDsrcSerialNumber(InterfaceComms, value, tachoType, 0x6e);
                        }
                        break;
                    default:
                        {
                            // Any RDI not listed above throws ErrAnalogueRdiDecodingError even on
                            // digital types, with the RDI named in SupportingData.
                            throw new SyleliaCommunicationException(
                                "invalid data parameter",
                                EnumErrorCode.ErrAnalogueRdiDecodingError, new SyleliaAppExtendedExceptionInfo
                                                                              {
                                                                                  TachoType = TachoType.TachoId,
                                                                                  SupportingData = "Parameter = " + parameter
                                                                              });
                        }
                }
            }
            else
            {
                // This is also the path when comms failed to open and no earlier call left
                // CommsOpen true.
                throw new SyleliaCommunicationException(
                    "kLine programming session or security not valid",
                    EnumErrorCode.ErrAnalogueSessionSecurityError, new SyleliaAppExtendedExceptionInfo
                                                                      {TachoType = TachoType.TachoId});
            }
            return bo;
        }

        /// <summary>
        /// Re-reads both factors after a factor write so the list shows what the device now holds.
        /// </summary>
        private void UpdateWKFactorParams(List<ReadModify> readModifyParams)
        {
            int kFactorIndex = -1;
            int wFactorIndex = -1;
            // The 800 wait comes before the reads, and each read then adds its own 50 wait in
            // GetSingleReadModifyParameter.
            InterfaceComms.Wait(800);

            kFactorIndex = ReadModify.Utility.ExtractParameterIndex(readModifyParams, ReadModifyParameterType.kFactor);
            wFactorIndex = ReadModify.Utility.ExtractParameterIndex(readModifyParams, ReadModifyParameterType.wFactor);

            // Nothing is read unless both the k and w types are in the list.
            if (kFactorIndex >= 0 && wFactorIndex >= 0)
            {
                // Each read throws on its failure value, so a failed w read leaves k already
                // replaced. Because entries are replaced, references taken before this call, such
                // as param in SaveReadModifyParams, keep pointing at the old objects.
                readModifyParams[kFactorIndex] = GetSingleReadModifyParameter(ReadModifyParameterType.kFactor);
                readModifyParams[wFactorIndex] = GetSingleReadModifyParameter(ReadModifyParameterType.wFactor);
            }
        }
        #endregion
    }
}
