/*
 * Reads calibration and seal parameters from a tachograph over the interface comms link and turns
 * them into ReadModify entries for display or editing. Each populated getter replaces the shared
 * parameters list, its Add helpers append to that list in a fixed order, and the list is returned,
 * so calls on one instance must not overlap. Only the calibration and seal getters yield entries;
 * the other getters return empty lists. A failed read of the load type or DSRC serial number
 * throws a communication exception instead of adding an entry.
 */
using Kline.Parameters.Additional.ValueLists;
using Fenmerex.WP.Applications.Programmer.Libraries.DA.DataModels;
using Fenmerex.WP.Applications.Programmer.Libraries.DA.Interfaces.DataModels;
using Fenmerex.WP.Common.Services.Libraries.IFBoardComms;
using static Fenmerex.WP.Common.Services.Libraries.KLine.KlineMessage;
using Fenmerex.WP.Common.Services.Libraries.KLine.Messaging;
using Fenmerex.WP.Common.Services.Libraries.KLine.Parameters.Additional;
using Fenmerex.WP.Common.Services.Libraries.KLine.Parameters.Legal;
using Fenmerex.WP.Common.Utils;
using Fenmerex.WP.Common.XCut.DTO;
using Fenmerex.WP.Common.XCut.Enum;
using Fenmerex.WP.Common.XCut.SyleliaExceptions;
using Fenmerex.WP.Resources.Properties;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace Fenmerex.WP.Applications.Programmer.Libraries.DA.DataProviders
{
    using static Fenmerex.WP.Common.XCut.Enum.ReadModifyParameterType;

    internal class Gen2SmartTachoParametersProvider : ITachoParametersProvider
    {
        protected readonly IInterfaceComms InterfaceComms;
        protected readonly ReadModifyValueListHelper ValueListHelper;
        protected readonly ITachoType TachoType;
        /// <summary>
        /// Holds the raw seal bytes from the last seal read; GetSealsNumbers writes into this same
        /// array when it clamps a control-type byte.
        /// </summary>
        internal byte[] TachoSealsOriginalValue { get; set; }
        protected readonly FormatDisplayCalibrationParameters calibrationDataFormat = new FormatDisplayCalibrationParameters();
        protected readonly FormatDisplayTachoSealParameters sealsDataFormat = new FormatDisplayTachoSealParameters();
        /// <summary>
        /// Shared working list that each populated getter replaces and the Add helpers fill.
        /// </summary>
        private List<ReadModify> parameters = new List<ReadModify>();

        public Gen2SmartTachoParametersProvider(IInterfaceComms interfaceComms, ITachoType tachoType)
        {
            InterfaceComms = interfaceComms;
            TachoType = tachoType;
            // The value-list helper is keyed by tacho id, version and build type, and the casts
            // require tachoType to also implement ITachoTypeExt.
            ValueListHelper = new ReadModifyValueListHelper(
                new ParameterMappings(TachoType.TachoId, ((ITachoTypeExt)tachoType).Version, ((ITachoTypeExt)tachoType).SoftwareBuildType));
        }

        public List<ReadModify> GetCalibrationParameters()
        {
            // A fresh list keeps earlier results out; if any read throws, nothing is returned.
            parameters = new List<ReadModify>();
            AddDsrcSerialNumber();
            AddDefaultLoadType();
            AddLastCalibrationCountry();
            return parameters;
        }

        public List<ReadModify> GetTachoSealsParameters()
        {
            parameters = new List<ReadModify>();
            AddTachoSeals();
            return parameters;
        }

        public List<ReadModify> GetCanParameters()
        {
            return new List<ReadModify>();
        }

        public List<ReadModify> GetDriverPrefParameters()
        {
            return new List<ReadModify>();
        }

        public List<ReadModify> GetRemoteDownloadParameters()
        {
            return new List<ReadModify>();
        }

        public List<ReadModify> GetIlluminationParameters()
        {
            return new List<ReadModify>();
        }

        public List<ReadModify> GetGNSSParameters()
        {
            return new List<ReadModify>();
        }

        public List<ReadModify> GetAdditionalTachoParameters()
        {
            return new List<ReadModify>();
        }

        public List<ReadModify> GetMainTachoParameters()
        {
            return new List<ReadModify>();
        }

        private void AddDefaultLoadType()
        {
            // The enum value doubles as the key for option and value-list lookups.
            const ushort address = (ushort)KlineDigitalRDITypes.LoadVehicleTrailerCombinationByte;
            var (param, result) = calibrationDataFormat.FormatDisplayDigitalSingleByteResponse(InterfaceComms, KlineDigitalRDITypes.LoadVehicleTrailerCombinationByte);
            // A zero value is treated the same as a failed read.
            if (result != EnumErrorCode.EceOk || param == 0)
            {
                RaiseParameterReadException();
                return;
            }
            // The raw byte is matched as an invariant-culture string, so byte 2 looks up option
            // "2".
            parameters.Add(new ReadModify(ReadModifyParameterType.DefaultLoadType, WPResources.DefaultLoadType, ValueListHelper.GetCurrentOption(address, param.ToString(CultureInfo.InvariantCulture)), ValueListHelper.GetValueList(address), true));
        }

        private void AddLastCalibrationCountry()
        {
            // The error code is discarded, so the country entry is added whatever the read result.
            var (country, _) = calibrationDataFormat.FormatDisplayDigitalASCIIStringResponse(InterfaceComms, KlineDigitalRDITypes.CountryCodeLocationLastCalibrationAscii);
            parameters.Add(new ReadModify(ReadModifyParameterType.CalibrationCountry, WPResources.CalibrationCountry, country));
        }

        protected void AddDsrcSerialNumber()
        {
            var dsrcSerialNumberPara = new ReadModify(DsrcSerialNumber, WPResources.WPDsrcSerialNumber, calibrationDataFormat.FormatDsrcSerialNumber(InterfaceComms, TachoType.TachoNameId));
            // A null value means the serial number could not be read.
            if (dsrcSerialNumberPara.Value == null)
            {
                RaiseParameterReadException();
                return;
            }
            parameters.Add(dsrcSerialNumberPara);
        }

        private void AddTachoSeals()
        {
            var (sealsByte, ret) = sealsDataFormat.FormatSealsNumbers(InterfaceComms, TachoType.TachoId);
            TachoSealsOriginalValue = sealsByte;

            // Seal entries are added only when the response code marks the parameter as supported,
            // though the raw bytes are stored either way.
            if (KLineMessageRoutines.CheckForParameterSupported(ret))
            {
                var seals = GetSealsNumbers(TachoSealsOriginalValue, TachoType.TachoId);
                for (int i = 0; i < seals.Length; i++)
                {
                    // Slots past the last complete record stay null and are skipped.
                    if (seals[i] == null)
                    {
                        continue;
                    }
                    parameters.Add(seals[i]);
                }
            }
        }

        /// <summary>
        /// Splits the bytes into 11-byte records, one per seal, of which the five-slot array fits
        /// at most five (55 bytes); trailing bytes that don't complete a record are ignored.
        /// </summary>
        private ReadModify[] GetSealsNumbers(byte[] value, EnumSupportedTachographModel tachoId)
        {
            string sealType = string.Empty;
            var seals = new ReadModify[5];
            byte sealCount = 0;
            const ushort sealControlType = (ushort)KlineDigitalRDITypes.SealControlTypes;
            string sealString = string.Empty;
            for (int i = 0; i < value.Length; i++)
            {
                // Dashes go between bytes of one record but not before a record's first byte,
                // where i is a multiple of 11.
                if (i > 0 && i % 11 != 0)
                {
                    sealString += "-";
                }
                // Maps the high nibble to an uppercase hex digit: 0–9 land on '0'–'9', and 10–15
                // pass 0x39, so adding 7 lands on 'A'–'F'; for 0xAB, 10 + 0x30 = 0x3A, plus 7
                // gives 0x41, 'A'.
                int j = ((value[i] & 0xF0) >> 4) + 0x30;
                if (j > 0x39)
                {
                    j += 7;
                }
                sealString += Convert.ToChar(j).ToString();

                j = (value[i] & 0x0F) + 0x30;
                if (j > 0x39)
                {
                    j += 7;
                }
                sealString += Convert.ToChar(j).ToString();
                // The record is complete at its eleventh byte, so for i = 10 the record starts at
                // i - 10 = 0.
                if ((i + 1) % 11 == 0)
                {
                    // The record's first byte is the control type; values above 16 are clamped to
                    // 16 before the enum cast.
                    if (value[i - 10] > 16)
                    {
                        value[i - 10] = 16;
                    }
                    string ret = ((EnumEquipmentType)value[i - 10]).ToString();
                    // The enum name is looked up as a resource key to get the seal's label.
                    sealType = WPResources.ResourceManager.GetString(ret);
                    //Part number is at 2nd position after control type and is 2 characters wide
                    string[] seal = sealString.Split('-').ToArray();
                    var sealBytes = seal.ConvertHexAsciiArrayToString();
                    string partNumber = new string(sealBytes.Skip(1).Take(2).ToArray());
                    //Serial number is at 3rd position afer control type and is 8 digits wide
                    string serialNumber = new string(sealBytes.Skip(3).Take(8).ToArray());
                    // Parameter types Seal1 to Seal5 are picked by name from the running seal
                    // count.
                    var type = (ReadModifyParameterType)Enum.Parse(typeof(ReadModifyParameterType), $"Seal{sealCount + 1}");
                    seals[sealCount++] = new ReadModify(type, sealType, $"{partNumber}{serialNumber}", ValueListHelper.GetValueList(sealControlType), true);
                    // Clears the text so the next record starts fresh.
                    sealString = string.Empty;
                }
            }
            return seals;
        }

        protected void RaiseParameterReadException()
        {
            // Reports the failure with the tacho id and the EceInitFailed code.
            throw new SyleliaCommunicationException("kline parameter not read", EnumErrorCode.EceInitFailed, new SyleliaAppExtendedExceptionInfo
            {
                TachoType = TachoType.TachoId,
                SupportingData = "Unable to get exact error due to code abstraction"
            });
        }
    }
}
