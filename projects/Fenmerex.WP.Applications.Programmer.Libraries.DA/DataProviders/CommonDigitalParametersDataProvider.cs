/*
 * Reads tachograph calibration values over the interface link and turns each one into a ReadModify
 * entry with display text, a label and, for most of them, keyboard metadata for editing.
 * GetCalibrationParameters starts a fresh shared list r and runs the Add helpers in a fixed order.
 * Each helper asks calibrationDataFormat for the raw value and checks it against a failure marker.
 * It then either appends an entry or throws SyleliaCommunicationException through
 * RaiseParameterReadException, which stops the whole build. The other parameter groups return
 * empty lists here and are virtual; the value-list, metadata and conversion helpers at the end are
 * protected or public for use by other code.
 */
using System;
using System.Collections.Generic;
using Kline.Parameters.Additional;
using Fenmerex.WP.Applications.Programmer.Libraries.DA.Interfaces.DataModels;
using Fenmerex.WP.Applications.Programmer.Libraries.DA.Interfaces.DataProviders;
using Fenmerex.WP.Common.Helpers.CaliburnMicroExtensions;
using Fenmerex.WP.Common.Services.Libraries.DateTimeConversion;
using Fenmerex.WP.Common.Services.Libraries.IFBoardComms;
using Fenmerex.WP.Common.Services.Libraries.KLine.Parameters.Additional;
using Fenmerex.WP.Common.Services.Libraries.KLine.Parameters.Legal;
using Fenmerex.WP.Common.XCut.DTO;
using Fenmerex.WP.Common.XCut.Enum;
using Fenmerex.WP.Common.XCut.SyleliaExceptions;
using Fenmerex.WP.Frameworks.ApplicationFramework.Libraries.DA.DataProviders;
using XCut = Fenmerex.WP.Common.Controls.ControlsXCut;

namespace Fenmerex.WP.Applications.Programmer.Libraries.DA.DataProviders
{
    public partial class CommonDigitalParametersDataProvider : IDigitalTachoParametersDataProvider
    {
        protected readonly IInterfaceComms InterfaceComms;
        protected readonly ITachoType TachoType;
        protected readonly FormatDisplayCalibrationParameters calibrationDataFormat = new FormatDisplayCalibrationParameters();
        protected readonly FormatDisplayTachoSealParameters sealsDataFormat = new FormatDisplayTachoSealParameters();
        protected readonly FormatDisplayCANParameters canDataFormat = new FormatDisplayCANParameters();
        protected readonly FormatDisplayDriverPreferenceParameters driverPrefDataFormat = new FormatDisplayDriverPreferenceParameters();
        protected readonly FormatDisplayRemoteDownloadParameters remoteDownloadDataFormat = new FormatDisplayRemoteDownloadParameters();
        protected readonly FormatDisplayIlluminationParameters illuminationDataFormat = new FormatDisplayIlluminationParameters();
        protected readonly FormatDisplayGNSSParameters gnssDataFormat = new FormatDisplayGNSSParameters();
        protected readonly FormatDisplayTachoAdditionalParameters AdditionalParamsDataFormat = new FormatDisplayTachoAdditionalParameters();
        protected readonly FormatDisplayTachoMainParameters MainParamsDataFormat = new FormatDisplayTachoMainParameters();
        /// <summary>
        /// Result list shared by the Add helpers. GetCalibrationParameters replaces it with a new
        /// list at the start of each call, so entries left from a read that threw are discarded
        /// then, not appended to.
        /// </summary>
        protected List<ReadModify> r = new List<ReadModify>();
        private AppEnvironmentDataProvider appDataProvider;
        protected readonly SettingsDataProvider settingsDataProvider;
        /// <summary>
        /// Culture date separator that replaces each '.' in date text read from the tacho; it is
        /// set once in the constructor.
        /// </summary>
        protected string separator;
        /// <summary>
        /// Keyed to the tacho's id, version and software build type, so option lists and current
        /// options are looked up for that tacho.
        /// </summary>
        protected ReadModifyValueListHelper ValueListHelper;
        /// <summary>
        /// Difference between UTC now and the time parsed from the tacho. AddDateTimeValues sets it
        /// before the date and time are validated, so it is updated even when that read then
        /// throws.
        /// </summary>
        protected TimeSpan timeAccuracy;

        /// <summary>
        /// tachoType must also implement ITachoTypeExt, or the casts below throw
        /// InvalidCastException. ServerName and DatabaseName come from appSettings; a missing key
        /// yields null, which is handed to the providers as is.
        /// </summary>
        public CommonDigitalParametersDataProvider(IInterfaceComms interfaceComms, ITachoType tachoType)
        {
            this.InterfaceComms = interfaceComms;
            this.TachoType = tachoType;
            string serverName = System.Configuration.ConfigurationManager.AppSettings["ServerName"];
            string databaseName = System.Configuration.ConfigurationManager.AppSettings["DatabaseName"];
            ValueListHelper = new ReadModifyValueListHelper(
                    new Kline.Parameters.Additional.ValueLists.ParameterMappings(TachoType.TachoId, ((ITachoTypeExt)tachoType).Version, ((ITachoTypeExt)tachoType).SoftwareBuildType));

            separator = new DateTimeConversion().GetValueForCulture("S");
            appDataProvider = new AppEnvironmentDataProvider(serverName, databaseName);
            settingsDataProvider = new SettingsDataProvider(serverName, databaseName, new TachoDataProvider(serverName, databaseName));
        }

        /// <summary>
        /// The order of calls fixes the display order: time, date and offset come first and the VIN
        /// comes last. Any helper that meets its failure marker throws, so the caller gets either
        /// the complete list or an exception.
        /// </summary>
        public virtual List<ReadModify> GetCalibrationParameters()
        {
            r = new List<ReadModify>();
            this.AddDateTimeValues();
            AddOdometer();
            AddKFactor();
            AddLFactor();
            AddWFactor();
            AddTyreSize();
            AddNextCalDate();
            AddSpeedAuthorized();
            AddVechRegNation();
            AddVrn();
            AddVin();

            return r;
        }

        /// <summary>
        /// Empty here; the group getters are virtual, so a derived class can return its own list.
        /// </summary>
        public virtual List<ReadModify> GetTachoSealsParameters()
        {
            return new List<ReadModify>();
        }

        public virtual List<ReadModify> GetCanParameters()
        {
            return new List<ReadModify>();
        }

        public virtual List<ReadModify> GetDriverPrefParameters()
        {
            return new List<ReadModify>();
        }

        public virtual List<ReadModify> GetRemoteDownloadParameters()
        {
            return new List<ReadModify>();
        }

        public virtual List<ReadModify> GetIlluminationParameters()
        {
            return new List<ReadModify>();
        }

        public virtual List<ReadModify> GetGNSSParameters()
        {
            return new List<ReadModify>();
        }

        public virtual List<ReadModify> GetAdditionalTachoParameters()
        {
            return new List<ReadModify>();
        }

        public virtual List<ReadModify> GetMainTachoParameters()
        {
            return new List<ReadModify>();
        }

        /// <summary>
        /// Builds a choice entry: ValueListHelper maps the raw value to its current option for this
        /// rdi, and the full option list for the same rdi is attached with the flag set to true.
        /// </summary>
        public ReadModify GetParamFromValueList(string value, ushort rdi, ReadModifyParameterType parameterType, string displayName)
        {
            return new ReadModify(parameterType, displayName, ValueListHelper.GetCurrentOption(rdi, value),
                ValueListHelper.GetValueList(rdi), true);
        }

        /// <summary>
        /// Same lookup as GetParamFromValueList but without the option list, so the entry carries
        /// only the mapped current option.
        /// </summary>
        public ReadModify GetParamFromValueListReadOnly(string value, ushort rdi, ReadModifyParameterType parameterType, string displayName)
        {
            return new ReadModify(parameterType, displayName, ValueListHelper.GetCurrentOption(rdi, value));
        }

        public ReadModify GetParamWithMetaData(string value, ReadModifyParameterType parameterType, string displayName, ReadModifyParameterMetadata parameterMetadata)
        {
            return new ReadModify(parameterType, displayName, value, parameterMetadata);
        }

        /// <summary>
        /// Read from the current thread's culture on each access. AddOdometer uses it, so the
        /// odometer text follows that culture, e.g. "617,2" where the culture uses a comma.
        /// </summary>
        private string DecimalDelimiter
        {
            get { return System.Threading.Thread.CurrentThread.CurrentCulture.NumberFormat.NumberDecimalSeparator; }
        }

        /// <summary>
        /// The formatter returns one string laid out as time, space, date, space, offset, which the
        /// three GetDatePart helpers split. The text before the first space is parsed with
        /// DateTime.TryParse to set timeAccuracy. If the string has no space, Substring gets a
        /// length of -1 and throws ArgumentOutOfRangeException before any check below runs.
        /// </summary>
        private void AddDateTimeValues()
        {
            string dateAndTime = calibrationDataFormat.FormatTimeDateOffset(InterfaceComms, TachoType.TachoNameId);
            DateTime systemTime = DateTime.UtcNow;
            DateTime tachoDate;
            bool tacho = DateTime.TryParse(dateAndTime.Substring(0, dateAndTime.IndexOf(' ')), out tachoDate);
            timeAccuracy = systemTime - tachoDate;

            ReadModify datePart = GetDatePartDate(dateAndTime);
            ReadModify timePart = GetDatePartTime(dateAndTime);
            ReadModify timeOffset = GetDatePartOffset(dateAndTime);

            // A failed parse or any missing piece raises the read exception. Otherwise the three
            // entries are added with the time before the date.
            if (!tacho
                || datePart == null
                || timePart == null
                || timeOffset == null
                || datePart.Value == null
                || timePart.Value == null
                || timeOffset.Value == null)
                RaiseParameterReadException();
            else
            {
                r.Add(timePart);
                r.Add(datePart);
                r.Add(timeOffset);
            }
        }

        /// <summary>
        /// Every '.' is replaced by the culture separator first. Then the time and its space are
        /// cut off, and the text up to the next space is kept. For "T D.M.Y O" with separator "/",
        /// this yields "D/M/Y". With only one space in the input, Substring receives -1 and throws.
        /// </summary>
        private ReadModify GetDatePartDate(string value)
        {
            string dateAndTime = value.Replace(".", separator);

            // remove time
            int index = dateAndTime.IndexOf(" ", StringComparison.Ordinal);
            dateAndTime = dateAndTime.Remove(0, index + 1);

            index = dateAndTime.IndexOf(" ", StringComparison.Ordinal);

            // values 
            return new ReadModify(ReadModifyParameterType.WPDate, Fenmerex.WP.Resources.Properties.WPResources.WPDate, dateAndTime.Substring(0, index));
        }

        /// <summary>
        /// Drops everything up to the first space and then everything up to the next one, so the
        /// offset is the rest of the string, including any later spaces. For "T D O" it returns
        /// "O".
        /// </summary>
        private ReadModify GetDatePartOffset(string value)
        {
            int index = value.IndexOf(" ", StringComparison.Ordinal);

            // remove time
            value = value.Remove(0, index + 1);

            index = value.IndexOf(" ", StringComparison.Ordinal);

            // When IsRtcFitted is true, the offset gets keyboard metadata with a value-list combo
            // input. Otherwise the entry carries no metadata.
            if (((ITachoTypeExt)TachoType).IsRtcFitted)
            {
                return new ReadModify(ReadModifyParameterType.TimeOffset, Fenmerex.WP.Resources.Properties.WPResources.TimeOffset, value.Remove(0, index + 1),
              new ReadModifyParameterMetadata(XCut.KeyBoardControl.Enums.KeyboardDataType.Int, 5, 6, -1, -1, Fenmerex.WP.Common.Controls.ControlsXCut.KeyBoardControl.Enums.KeyboardInputType.COMBOREALBOXWITHVALUELIST));
            }
            else
            {
                return new ReadModify(ReadModifyParameterType.TimeOffset, Fenmerex.WP.Resources.Properties.WPResources.TimeOffset, value.Remove(0, index + 1));
            }
        }

        /// <summary>
        /// The time is the text before the first space; no separator replacement is applied to it.
        /// </summary>
        private ReadModify GetDatePartTime(string value)
        {
            int index = value.IndexOf(" ", StringComparison.Ordinal);

            // values 
            return new ReadModify(ReadModifyParameterType.WPTime, Fenmerex.WP.Resources.Properties.WPResources.WPTime, value.Substring(0, index));
        }

        private void AddVin()
        {
            // VIN, VRN and registration nation are added without a failure check, so whatever text
            // the formatter returns is used.
            ReadModify vin = new ReadModify(ReadModifyParameterType.WPVIN, Fenmerex.WP.Resources.Properties.WPResources.WPVIN, calibrationDataFormat.FormatVin(InterfaceComms, TachoType.TachoNameId),
                new ReadModifyParameterMetadata(XCut.KeyBoardControl.Enums.KeyboardDataType.Int, 1, 17, -1, -1, XCut.KeyBoardControl.Enums.KeyboardInputType.ALPHA));
            r.Add(vin);
        }

        private void AddVrn()
        {
            // The VRN bytes are turned into text with the encoding of the code page that
            // appDataProvider reports as current.
            ReadModify vrn = new ReadModify(ReadModifyParameterType.WPVRN, Fenmerex.WP.Resources.Properties.WPResources.WPVRN, calibrationDataFormat.FormatVrn(InterfaceComms, TachoType.TachoNameId,
                appDataProvider.GetCurrentCodePage().Encoding), new ReadModifyParameterMetadata(XCut.KeyBoardControl.Enums.KeyboardDataType.Int, 1, 13, -1, -1, XCut.KeyBoardControl.Enums.KeyboardInputType.ALPHA));
            r.Add(vrn);
        }

        private void AddVechRegNation()
        {
            ReadModify vechRegNation = new ReadModify(ReadModifyParameterType.VehRegNation, Fenmerex.WP.Resources.Properties.WPResources.VehRegNation,
                calibrationDataFormat.FormatVehRegNation(InterfaceComms, TachoType.TachoNameId),
                new ReadModifyParameterMetadata(XCut.KeyBoardControl.Enums.KeyboardDataType.Int, 1, 3, -1, -1, XCut.KeyBoardControl.Enums.KeyboardInputType.ALPHA));

            r.Add(vechRegNation);
        }

        private void AddSpeedAuthorized()
        {
            ushort speedAuthorised = calibrationDataFormat.FormatSpeedAuthorised(InterfaceComms, TachoType.TachoNameId);
            // 0xFEFF marks a failed read.
            if (speedAuthorised == 0xFEFF)
                RaiseParameterReadException();
            else
            {
                // Only the high byte is shown: integer division by 256 turns 0x5A00 (23040) into
                // "90". The 0 and 250 sit in the metadata slots that AddWFactor fills with
                // TachoType.WFactorMin and WFactorMax.
                ReadModify speedAuthorisation = new ReadModify(ReadModifyParameterType.SpeedAuthorisation, Fenmerex.WP.Resources.Properties.WPResources.SpeedAuthorisation,
                    Convert.ToString(speedAuthorised / 256),
                    new ReadModifyParameterMetadata(XCut.KeyBoardControl.Enums.KeyboardDataType.Uint, 1, 3, 0, 250, XCut.KeyBoardControl.Enums.KeyboardInputType.NUMERIC));
                r.Add(speedAuthorisation);
            }
        }

        private void AddNextCalDate()
        {
            byte[] nextCalDate = calibrationDataFormat.FormatNextCalDate(InterfaceComms, TachoType.TachoNameId);
            // A 0xFE in any of the three bytes marks a failed read.
            if (nextCalDate[0] == 0xFE || nextCalDate[1] == 0xFE || nextCalDate[2] == 0xFE)
                RaiseParameterReadException();
            else
            {
                // The first two bytes are padded to two digits and the third is added to 1985. So
                // bytes 7, 9 and 10 give "07.09.1995" before the dots become the culture
                // separator.
                string date = Convert.ToString(nextCalDate[0]).PadLeft(2, '0') + "." +
                              Convert.ToString(nextCalDate[1]).PadLeft(2, '0') + "." +
                              Convert.ToString(nextCalDate[2] + 1985);

                string dateValue = date.Replace(".", separator);
                ReadModify dateKfactor = new ReadModify(ReadModifyParameterType.NextCalibrationDate,
                                                        Fenmerex.WP.Resources.Properties.WPResources.NextCalibrationDate,
                                                        dateValue,
                                                        new ReadModifyParameterMetadata(XCut.KeyBoardControl.Enums.KeyboardDataType.Int, 1, 10, -1, -1, Fenmerex.WP.Common.Controls.ControlsXCut.KeyBoardControl.Enums.KeyboardInputType.DATE_TIME_GROUP));
                r.Add(dateKfactor);
            }
        }

        private void AddTyreSize()
        {
            string tyreSize = calibrationDataFormat.FormatTyreSize(InterfaceComms, TachoType.TachoNameId);
            // A null string from the formatter marks a failed read.
            if (tyreSize == null)
                RaiseParameterReadException();
            else
            {
                ReadModify tyre = new ReadModify(ReadModifyParameterType.WPTyreSize, Fenmerex.WP.Resources.Properties.WPResources.WPTyreSize, tyreSize,
                    new ReadModifyParameterMetadata(XCut.KeyBoardControl.Enums.KeyboardDataType.Int, 1, 15, -1, -1, XCut.KeyBoardControl.Enums.KeyboardInputType.ALPHA));
                r.Add(tyre);
            }
        }

        private void AddWFactor()
        {
            ushort wFactor = calibrationDataFormat.FormatWfactor(InterfaceComms, TachoType.TachoNameId);
            // 0xFEFF marks a failed read; the metadata bounds come from the tacho type's
            // WFactorMin and WFactorMax.
            if (wFactor == 0xFEFF)
                RaiseParameterReadException();
            else
            {
                ReadModify wFactorKfactor = new ReadModify(ReadModifyParameterType.WPWFactor, Fenmerex.WP.Resources.Properties.WPResources.WPWFactor,
                    Convert.ToString(wFactor), new ReadModifyParameterMetadata(XCut.KeyBoardControl.Enums.KeyboardDataType.Uint, 4, 5, TachoType.WFactorMin, TachoType.WFactorMax, XCut.KeyBoardControl.Enums.KeyboardInputType.NUMERIC));

                r.Add(wFactorKfactor);
            }
        }

        private void AddLFactor()
        {
            ushort lFactor = calibrationDataFormat.FormatLFactor(InterfaceComms, TachoType.TachoNameId);
            // Same pattern as AddWFactor, bounded by the tacho type's LFactorMin and LFactorMax.
            if (lFactor == 0xFEFF)
                RaiseParameterReadException();
            else
            {
                ReadModify lFactorKfactor = new ReadModify(ReadModifyParameterType.WPLFactor, Fenmerex.WP.Resources.Properties.WPResources.WPLFactor,
                    Convert.ToString(lFactor), new ReadModifyParameterMetadata(XCut.KeyBoardControl.Enums.KeyboardDataType.Uint, 1, 4, TachoType.LFactorMin, TachoType.LFactorMax, XCut.KeyBoardControl.Enums.KeyboardInputType.NUMERIC));

                r.Add(lFactorKfactor);
            }
        }

        private void AddKFactor()
        {
            ushort kFactor = calibrationDataFormat.FormatKfactor(InterfaceComms, TachoType.TachoNameId);
            if (kFactor == 0xFEFF)
                RaiseParameterReadException();
            else
            {
                // Built through the virtual GetKFactor, so a derived class can change how the
                // entry is made.
                ReadModify kFactorKfactor = this.GetKFactor(Convert.ToString(kFactor));
                r.Add(kFactorKfactor);
            }
        }

        /// <summary>
        /// The base version attaches no metadata, unlike the W and L factor entries.
        /// </summary>
        protected virtual ReadModify GetKFactor(string value)
        {
            return new ReadModify(ReadModifyParameterType.WPKFactor, Fenmerex.WP.Resources.Properties.WPResources.WPKFactor, value);
        }

        private void AddOdometer()
        {
            uint odometer = calibrationDataFormat.FormatOdometer(InterfaceComms, TachoType.TachoNameId);
            // 0xFEFFFFFF marks a failed read. The raw count is divided by 20, and the result is
            // shown in tenths. For example, 123456 / 20 = 6172, shown as "617", the separator and
            // "2". The remainder of the division by 20 is dropped.
            if (odometer == 0xFEFFFFFF)
                RaiseParameterReadException();
            else
            {
                odometer = odometer / 20;
                ReadModify odo = new ReadModify(ReadModifyParameterType.Odometer, Fenmerex.WP.Resources.Properties.WPResources.Odometer,
                                                    Convert.ToString(odometer / 10) + DecimalDelimiter + Convert.ToString(odometer % 10), new ReadModifyParameterMetadata(XCut.KeyBoardControl.Enums.KeyboardDataType.Ulong, 1, 9, 0, 9999999.9, XCut.KeyBoardControl.Enums.KeyboardInputType.NUMERIC));
                if (odo != null) r.Add(odo);
            }
        }

        /// <summary>
        /// Common method to call when the parameter which is being read is missing from the tacho / stamp
        /// </summary>
        protected void RaiseParameterReadException()
        {
            // The exception carries the tacho id and FAILED_TO_READ_KLINE, and it unwinds out of
            // the Get method that started the read.
            throw new SyleliaCommunicationException("kline parameter not read", EnumErrorCode.FAILED_TO_READ_KLINE, new SyleliaAppExtendedExceptionInfo() { TachoType = TachoType.TachoId, SupportingData = "Unable to get exact error due to code abstraction" });
        }

        /// <summary>
        /// Returns a one-item list holding the option at index for msgType. The list from
        /// ValueListHelper is cleared and refilled in place. An index past its end throws
        /// ArgumentOutOfRangeException before the clear.
        /// </summary>
        protected List<ReadModify.ValueListItem> GetSingleValueListItem(ushort msgType, byte index)
        {
            List<ReadModify.ValueListItem> valueList = ValueListHelper.GetValueList(msgType);
            ReadModify.ValueListItem valueListItem = valueList[index];
            valueList.Clear();
            valueList.Add(valueListItem);
            return valueList;
        }

        /// <summary>
        /// Convert throws FormatException for non-numeric text and OverflowException outside 0 to
        /// 255; ValueToUShort has the same behaviour for 0 to 65535.
        /// </summary>
        protected static byte ValueToByte(string value)
        {
            return Convert.ToByte(value);
        }

        protected static ushort ValueToUShort(string value)
        {
            return Convert.ToUInt16(value);
        }

        /// <summary>
        /// The loop only checks that some member name contains paramName, case-sensitively. The
        /// value returned is Enum.Parse of paramName itself with case ignored. When no name
        /// contains it, SyleliaException is thrown with the name in SupportingData.
        /// </summary>
        protected static ReadModifyParameterType ParamTypeFromName(string paramName)
        {
            string[] names = Enum.GetNames(typeof(ReadModifyParameterType));
            for (int i = 0; i < names.Length; i++)
            {
                if (names[i].Contains(paramName))
                {
                    return (ReadModifyParameterType)Enum.Parse(typeof(ReadModifyParameterType), paramName, true);
                }
            }
            throw new SyleliaException("Could not find paramName in array", EnumErrorCode.GENERIC_ERROR, new SyleliaAppExtendedExceptionInfo() { SupportingData = "paramName = " + paramName });
        }

        /// <summary>
        /// Each nibble is added to '0', so 0x42 gives "42". Nibbles above 9 give the characters
        /// after '9', e.g. 0x3A gives "3:".
        /// </summary>
        protected static string BcdToString(byte bcd)
        {
            string strBcd = string.Empty;
            int code = ((bcd & 0xf0) >> 4) + '0';
            strBcd += Convert.ToChar(code).ToString();
            code = (bcd & 0x0f) + '0';
            strBcd += Convert.ToChar(code).ToString();
            return strBcd;
        }

        /// <summary>
        /// Divides by 1000 and uses the current culture for both the parse and the output. So
        /// "12345" becomes "12.345", or "12,345" under a comma culture.
        /// </summary>
        protected static string ShortToDoubleFormat(string value)
        {
            double kfactorValueAsDouble = Convert.ToDouble(value);
            kfactorValueAsDouble /= 1000;
            return kfactorValueAsDouble.ToString();
        }
    }
}
