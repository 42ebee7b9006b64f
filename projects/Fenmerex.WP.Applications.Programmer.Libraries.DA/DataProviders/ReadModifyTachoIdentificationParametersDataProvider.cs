/*
 * Reads a tachograph's identification parameters through the interface comms and turns each one
 * into a ReadModify entry for display and editing. The constructor resolves the tacho model and
 * builds the value-list mappings that supply option lists. GetAllReadModifyParameters opens comms
 * if the shared comms state says they are closed, then reads two selector bytes, FD45 and FD51.
 * For SE5000 variants it then reads each parameter, with those bytes choosing the length, the
 * format and which read to issue. Each read returns a value paired with an error code, and an
 * entry is added only when that code reports the parameter as supported.
 */
using Fenmerex.WP.Applications.Programmer.Libraries.DA.Interfaces.DataModels;
using System;
using System.Collections.Generic;
using System.Globalization;
using Fenmerex.WP.Common.Controls.ControlsXCut.KeyBoardControl.Enums;
using Fenmerex.WP.Common.Services.Contracts.KLine.Messaging;
using Fenmerex.WP.Common.Services.Libraries.IFBoardComms;
using Fenmerex.WP.Common.Services.Libraries.KLine.Messaging;
using Fenmerex.WP.Common.Services.Libraries.KLine.Parameters.Additional;
using Fenmerex.WP.Common.Services.Libraries.KLine.Parameters.Additional.CompoundParameters;
using Fenmerex.WP.Common.XCut.DTO;
using Fenmerex.WP.Common.XCut.Enum;
using Fenmerex.WP.Common.XCut.SyleliaExceptions;
using Fenmerex.WP.Resources.Properties;
using Fenmerex.WP.Resources;
using Fenmerex.WP.Common.Services.Libraries.Canbus;
using Fenmerex.WP.Common.Services.Libraries.KLine.Parameters.Legal;

using Kline.Parameters.Additional.ValueLists;

namespace Fenmerex.WP.Applications.Programmer.Libraries.DA.DataProviders
{
    public class ReadModifyTachoIdentificationParametersDataProvider  : ReadModifyBaseDataProvider
    {
        /// <summary>
        /// Scratch results shared by successive reads in GetAllReadModifyParameters; each read
        /// overwrites the previous pair before it is checked.
        /// </summary>
        private Tuple<byte, EnumErrorCode> _byteResponse;
        /// <summary>
        /// Same role as _byteResponse for reads that return text; reassigned by each string read in
        /// turn.
        /// </summary>
        private Tuple<string, EnumErrorCode> _stringResponse;
        private readonly IKLineFingerprint _fingerprint;
        /// <summary>
        /// Parsed from the tacho id in the constructor; attached to the exception raised when a
        /// version string fails to parse.
        /// </summary>
        private EnumSupportedTachographModel _enumTacho;
        /// <summary>
        /// Value-list mappings for this model, version and software build type; they feed
        /// _ValListHelper when option lists are built.
        /// </summary>
        private Kline.Parameters.Additional.ValueLists.ParameterMappings _params;
        private ReadModifyValueListHelper _ValListHelper;

        /// <summary>
        /// KLINE
        /// </summary>
        protected readonly IKLineMessageRoutines _kLine = new KLineMessageRoutines();
        /// <summary>
        /// Selector byte from the ACAN diagnostics read. It decides which reads run and which
        /// lengths they use. As a field it is overwritten only when the read is supported, so an
        /// unsupported read keeps the value from an earlier call (0 on the first call).
        /// </summary>
        private byte parameterFD45 = 0;
        /// <summary>
        /// Selector byte from the identifier version read; it only takes part in choosing the spare
        /// part number length, and is kept across calls the same way as parameterFD45.
        /// </summary>
        private byte parameterFD51 = 0;

        public ReadModifyTachoIdentificationParametersDataProvider(ITachoType tachoType, IInterfaceComms interfaceComms, IKLineFingerprint fingerprint, IReadModifyComms commsState)
            : base(interfaceComms, tachoType)
        {
            _fingerprint = fingerprint;
            CommsState = commsState;

            // Case-insensitive parse of the tacho id's text into the model enum; an id with no
            // matching member makes Enum.Parse throw, so construction fails.
            _enumTacho = (EnumSupportedTachographModel)Enum.Parse(typeof(EnumSupportedTachographModel), tachoType.TachoId.ToString(), true);
            // tachoType must also implement ITachoTypeExt; otherwise these casts throw
            // InvalidCastException.
            _params = new Kline.Parameters.Additional.ValueLists.ParameterMappings(_enumTacho, ((ITachoTypeExt)tachoType).Version, ((ITachoTypeExt)tachoType).SoftwareBuildType);
            _ValListHelper = new ReadModifyValueListHelper(_params);
        }

        public override List<ReadModify> GetAllReadModifyParameters()
        {
  
                //Instantiate the classes that represent each paramater
                var acanDiagnosticsClass = new FormatDisplayCANParameters();
                var tachoIdentificationClass = new FormatDisplayTachoIdentificationParameters();

                var params_list = new List<ReadModify>();
                // Reused for every parameter below; any branch that assigns nothing leaves the
                // value from the previous step, or 0 before the first assignment.
                byte size = 0;

                // Comms are opened once and the resulting status is stored in the shared
                // CommsState, so later calls that see CommsOpen skip reopening.
                if (!CommsState.CommsOpen)
                {
                    var comms = OpenComms();
                    CommsState.CommsOpen = comms.status;
                }

                // The two selector reads run for every tacho type, even when the switch below adds
                // nothing.
                _byteResponse = acanDiagnosticsClass.FormatACANDiagnostics(InterfaceComms, TachoType.TachoNameId);
                if (KLineMessageRoutines.CheckForParameterSupported(_byteResponse.Item2))
                {
                    parameterFD45 = _byteResponse.Item1;
                }

                _byteResponse = tachoIdentificationClass.FormatIdentifierVersion(InterfaceComms, TachoType.TachoNameId);
                if (KLineMessageRoutines.CheckForParameterSupported(_byteResponse.Item2))
                {
                    parameterFD51 = _byteResponse.Item1;
                }

                // Only the two SE5000 names produce entries; any other name returns an empty list
                // after the selector reads.
                switch (TachoType.TachoNameId)
                {
                    case "SE5000":
                    case "SE5000_Connekt":

                        #region Platform ID
                        _stringResponse = tachoIdentificationClass.FormatChassisIdentification(InterfaceComms, TachoType.TachoNameId);

                        if (KLineMessageRoutines.CheckForParameterSupported(_stringResponse.Item2))
                        {
                            params_list.Add(GetChassisIdent(_stringResponse.Item1));
                        }
                        #endregion
                        #region Functional Identification & Application Software ID
                        var appSwIdent = tachoIdentificationClass.FormatApplicationSwId(InterfaceComms, TachoType.TachoNameId);

                        if (KLineMessageRoutines.CheckForParameterSupported(appSwIdent.Item2))
                        {
                            params_list.Add(GetAppSwIdent(appSwIdent.Item1));
                        }
                        #endregion
                        #region Application Data ID
                        _byteResponse = tachoIdentificationClass.FormatApplicationDataId(InterfaceComms, TachoType.TachoNameId);

                        if (KLineMessageRoutines.CheckForParameterSupported(_byteResponse.Item2))
                        {
                            // The byte is shown in invariant decimal, so 7 becomes "7".
                            params_list.Add(GetAppDataIdent(_byteResponse.Item1.ToString(CultureInfo.InvariantCulture)));
                        }
                        #endregion
                        #region Active diagnostic session
                        // When FD45 is 1, the extended ECU identification is read in place of the
                        // active diagnostic session, so the list holds one or the other, never
                        // both.
                        if (parameterFD45 == 1)
                        {
                            var ecuIdentification = tachoIdentificationClass.FormatECUId(InterfaceComms, TachoType.TachoNameId);
                            if (KLineMessageRoutines.CheckForParameterSupported(ecuIdentification.Item2))
                            {
                                params_list.Add(GetECUIdentification(ecuIdentification.Item1));
                            }
                        }
                        else
                        {
                            _byteResponse = tachoIdentificationClass.FormatActiveDiagnosticSession(InterfaceComms, TachoType.TachoNameId);

                            if (KLineMessageRoutines.CheckForParameterSupported(_byteResponse.Item2))
                            {
                                params_list.Add(GetActiveDiagnosticSession(_byteResponse.Item1.ToString(CultureInfo.InvariantCulture)));
                            }
                        }
                        #endregion
                        #region VehicleManufacturerSparePartNumber
                        // Length trace: FD45 0 gives 13, FD45 2 gives 11. Otherwise FD51 other
                        // than 1 gives 7, and FD45 1 with FD51 1 gives 5. Any other pair, such as
                        // FD45 3 with FD51 1, matches no branch and leaves size at its initial 0.
                        if (parameterFD45 == 0)
                        {
                            size = 13;
                        }
                        else if (parameterFD45 == 2)
                        {
                            size = 11;
                        }
                        else if (parameterFD51 != 1)
                        {
                            size = 7;
                        }
                        else if ((parameterFD45 == 1) && (parameterFD51 == 1))
                        {
                            size = 5;
                        }

                        _stringResponse = tachoIdentificationClass.FormatVMSparePartNumber(InterfaceComms, TachoType.TachoNameId, size, false);
                        if (KLineMessageRoutines.CheckForParameterSupported(_stringResponse.Item2))
                        {
                            // The same size is passed on so the entry's metadata matches the
                            // length that was read.
                            params_list.Add(GetVMSparePartNumber(_stringResponse.Item1, size));
                        }
                        #endregion
                        #region Vehicle Manufacturer ECU software number (FD51_VehicleManufacturerECUSoftwareNumber)
                        // Only FD45 3 turns on hex format. FD45 0 reads 13 characters and every
                        // other value reads 10; GetVMECUSN then doubles 10 to 20 hex digits when
                        // hex is set.
                        var hexFormat = false;
                        if (parameterFD45 == 0)
                        {
                            size = 13;
                        }
                        else if (parameterFD45 == 3)
                        {
                            size = 10;
                            hexFormat = true;
                        }
                        else
                        {
                            size = 10;
                        }
                        
                        _stringResponse = tachoIdentificationClass.FormatVMECUSN(InterfaceComms, TachoType.TachoNameId, size, hexFormat);
                        if (KLineMessageRoutines.CheckForParameterSupported(_stringResponse.Item2))
                        {
                            params_list.Add(GetVMECUSN(_stringResponse.Item1, size, hexFormat));
                        }
                        #endregion
                        #region Vehicle Manufacture ECU software version number (FD52_VehicleManufacturerECUSoftwareVersionNumber)
                        // The software version number is read, with length 4, only when FD45 is
                        // below 3; otherwise no entry is added for it.
                        if (parameterFD45 < 3)
                        {
                            size = 4;
                            _stringResponse = tachoIdentificationClass.FormatVMECUSWVN(InterfaceComms, TachoType.TachoNameId, size);
                            if (KLineMessageRoutines.CheckForParameterSupported(_stringResponse.Item2))
                            {
                                params_list.Add(GetVMECUSVN(_stringResponse.Item1, size));
                            }
                        }
                        else
                        {
                            size = 3;
                        }
                        #endregion
                        #region Vehicle Manufacture ECU Hardware Number
                        // FD45 3 reads the structured hardware number and builds the string from
                        // its fields; other values read it as a plain string.
                        if (parameterFD45 == 3)
                        {
                            var ecuHardwareArray = tachoIdentificationClass.FormatVMECUHNArray(InterfaceComms, TachoType.TachoNameId);

                            if (KLineMessageRoutines.CheckForParameterSupported(ecuHardwareArray.Item2))
                            {
                                params_list.Add(GetVMECUHNArray(ecuHardwareArray.Item1));
                            }
                        }
                        else
                        {
                            _stringResponse = tachoIdentificationClass.FormatVMECUHN(InterfaceComms, TachoType.TachoNameId);
                            if (KLineMessageRoutines.CheckForParameterSupported(_stringResponse.Item2))
                            {
                                params_list.Add(GetVMECUHN(_stringResponse.Item1));
                            }
                        }
                        #endregion
                        #region System Name or engine type (FD54_SystemNameOrEngineType)
                        // Reset so the system name is always requested and shown as text, whatever
                        // the previous block set.
                        hexFormat = false;
                        // Length trace: FD45 2 gives 13, FD45 3 gives 8, and any other value gives
                        // 32.
                        if (parameterFD45 == 2)
                        {
                            size = 13;
                        }
                        else if (parameterFD45 == 3)
                        {
                            size = 8;
                        }
                        else
                        {
                            size = 32;
                        }
                        
                        _stringResponse = tachoIdentificationClass.FormatSystemNameOrEngineType(InterfaceComms, TachoType.TachoNameId, size, hexFormat);
                        if (KLineMessageRoutines.CheckForParameterSupported(_stringResponse.Item2))
                        {
                            params_list.Add(GetSystemName(_stringResponse.Item1, size, hexFormat));
                        }
                        #endregion
                        break;
                        }

                // Entries appear in the order the reads ran, and each one is included only if its
                // read was supported.
                return params_list;
            
        }

        #region version 


        /// <summary>
        /// Parses with the invariant culture and allows only a decimal point, so "1.3" gives 1.3 on
        /// any locale. Signs, thousands separators and exponents make the parse fail, which throws
        /// a SyleliaException.
        /// </summary>
        private double GetTachoVersion(string version)
        {
            var retval = -1.0;

            if (
                !double.TryParse(version, NumberStyles.AllowDecimalPoint, CultureInfo.InvariantCulture, out retval))
            {
                throw new SyleliaException(
                    string.Format("Failure trying to parse an DTCO1381 version number of: {0}.", version),
                    EnumErrorCode.SDI_P_DTCONumericParseError,
                    new SyleliaAppExtendedExceptionInfo
                    {
                        SupportingData = "version = " + version,
                        TachoType = _enumTacho
                    });
            }
            return retval;
        }
        #endregion
        #region helper functions

        /// <summary>
        /// bool.ToString gives "True" or "False", so lowering and comparing maps true to "1" and
        /// false to "0".
        /// </summary>
        private static string BoolToString(bool val)
        {
            return (val.ToString().ToLowerInvariant() == "true") ? "1" : "0";
        }

        /// <summary>
        /// Always returns false.
        /// </summary>
        private bool CanTachoSaveSingleParams()
        {
            return false;
        }
        #endregion
        #region read modify compound parameter return types
        #region identification
        private ReadModify GetChassisIdent(string value)
        {
            // The platform identification string is passed through unchanged under the chassis
            // identification label.
            return new ReadModify(ReadModifyParameterType.FD29_PlatformIdent, WPResources.WPChassisIdentification,
                value);
        }

        private ReadModify GetAppSwIdent(ApplicationSoftwareIdentificationParameters value)
        {
            // Appends one character per field via Convert.ToChar, in field order 0 to 11, so the
            // result is twelve characters long.
            var appSWId = String.Empty;
            appSWId += Convert.ToChar(value.SwIdString0);
            appSWId += Convert.ToChar(value.SwIdString1);
            appSWId += Convert.ToChar(value.SwIdString2);
            appSWId += Convert.ToChar(value.SwIdString3);
            appSWId += Convert.ToChar(value.SwIdString4);
            appSWId += Convert.ToChar(value.SwIdString5);
            appSWId += Convert.ToChar(value.SwIdString6);
            appSWId += Convert.ToChar(value.SwIdString7);
            appSWId += Convert.ToChar(value.SwIdString8);
            appSWId += Convert.ToChar(value.SwIdString9);
            appSWId += Convert.ToChar(value.SwIdString10);
            appSWId += Convert.ToChar(value.SwIdString11);

            return new ReadModify(ReadModifyParameterType.FD36_ApplSwId, WPResources.WPApplicationSwIdentification, appSWId);
        }

        private ReadModify GetAppDataIdent(string value)
        {
            // The label comes from Utils.Translate by key, not from a typed WPResources property.
            return new ReadModify(ReadModifyParameterType.FD37_ApplDataId, Utils.Translate("WPAppDataIdent"),
                value);
        }
        #endregion
#region Read_Modify

        private ReadModify GetECUIdentification(ECUIdentification value)
        {
            // Builds a 32-character string. Nine BCD bytes give two digits each (18). The supplier
            // id and three diagnostic ids give two uppercase hex digits each (8). Three BCD date
            // bytes add 6. For example, SupplierId 0x0A appends "0A" and a BCD byte 0x25 appends
            // "25".
            var retString = String.Empty;

            retString += BcdToString(value.MBSachnummer0);
            retString += BcdToString(value.MBSachnummer1);
            retString += BcdToString(value.MBSachnummer2);
            retString += BcdToString(value.MBSachnummer3);
            retString += BcdToString(value.MBSachnummer4);
            retString += BcdToString(value.HardwareReleaseWeek);
            retString += BcdToString(value.HardwareReleaseYear);
            retString += BcdToString(value.SoftwareReleaseWeek);
            retString += BcdToString(value.SoftwareReleaseYear);
            retString += value.SupplierId.ToString("X2");
            retString += value.DiagnosticId0.ToString("X2");
            retString += value.DiagnosticId1.ToString("X2");
            retString += value.DiagnosticId2.ToString("X2");
            retString += BcdToString(value.ManufacturingDate0);
            retString += BcdToString(value.ManufacturingDate1);
            retString += BcdToString(value.ManufacturingDate2);


            return new ReadModify(ReadModifyParameterType.FD46_ECUIdentificationExtended, Utils.Translate("WPECUIdent"),
                retString);
        }

        private ReadModify GetActiveDiagnosticSession(string value)
        {
            // The value-list helper maps the raw session value to its current option under this id
            // and also supplies the full option list for the same id.
            var masterParamId = 0xF186;

            return
                new ReadModify(ReadModifyParameterType.FD5C_ActiveDiagSession,
                    Utils.Translate("WPActiveDiagSession"),
                    _ValListHelper.GetCurrentOption((ushort)masterParamId, value), _ValListHelper.GetValueList((ushort)masterParamId), true);
        }

        private ReadModify GetVMSparePartNumber(string value, byte expectedLength)
        {
            // The expected length is given as both length arguments of the metadata, tying entry
            // to the length that was read.
            return new ReadModify(ReadModifyParameterType.Id61_VMSparePartNo, Utils.Translate("WPVMSparePartNum"),
                value,
                new ReadModifyParameterMetadata(
                    KeyboardDataType.String, expectedLength, expectedLength));
        }

        private ReadModify GetVMECUSN(string value, byte expectedLength, bool hexFormat)
        {
            if (hexFormat)
            {
                // Each byte appears as two hex digits, so the entry length doubles: size 10 allows
                // 20 characters, and the hex keyboard input type is selected.
                int hexLen = expectedLength * 2;
                return new ReadModify(ReadModifyParameterType.FD4B_VMECUSN, Utils.Translate("WPVMECUSoftNum"),
                value, new ReadModifyParameterMetadata(KeyboardDataType.String, hexLen, hexLen, -1, -1, KeyboardInputType.Hex));
            }
            else
            {
                return new ReadModify(ReadModifyParameterType.FD4B_VMECUSN, Utils.Translate("WPVMECUSoftNum"),
                value, new ReadModifyParameterMetadata(KeyboardDataType.String, expectedLength, expectedLength));

            }
        }

        private ReadModify GetVMECUSVN(string value, byte expectedLength)
        {
            // The entry uses the FD4C type even though it holds the FD52 software version number
            // read.
            return new ReadModify(ReadModifyParameterType.FD4C_VMECUSWVN, Utils.Translate("WPVMECUSWVerNo"), value,
                new ReadModifyParameterMetadata(KeyboardDataType.String, expectedLength, expectedLength));
        }

        private ReadModify GetVMECUHN(string value)
        {
            // The hardware number string is passed through unchanged; GetVMECUHNArray produces the
            // same parameter type from the structured read.
            return new ReadModify(ReadModifyParameterType.FD4D_VMECUHN,
                WPResources.WPVehicleManufacturerHardwareNumber, value);
        }

        private ReadModify GetVMECUHNArray(VehicleManufacturerECUHardwareNumberParameters value)
        {
            var params_list = String.Empty;

            // Five characters taken directly from the field values by Convert.ToChar.
            params_list += Convert.ToChar(value.Vmecuhn0);
            params_list += Convert.ToChar(value.Vmecuhn1);
            params_list += Convert.ToChar(value.Vmecuhn2);
            params_list += Convert.ToChar(value.Vmecuhn3);
            params_list += Convert.ToChar(value.Vmecuhn4);

            // Each nibble of ModuleNumber and ModuleType gets 48 added, the code of '0', so 0x12
            // gives "12". A nibble above 9 yields a character after '9', so 0x1A gives "1:".
            byte nib = (byte)(((value.ModuleNumber & 0xF0) >> 4) + 48);
            params_list += Convert.ToChar(nib);
            nib = (byte)((value.ModuleNumber & 0x0F) + 48);
            params_list += Convert.ToChar(nib);

            nib = (byte)(((value.ModuleType & 0xF0) >> 4) + 48);
            params_list += Convert.ToChar(nib);
            nib = (byte)((value.ModuleType & 0x0F) + 48);
            params_list += Convert.ToChar(nib);

            // Eight part number, three revision and eight serial characters follow. With the five
            // leading characters and four nibble digits, the string is 28 characters long.
            params_list += Convert.ToChar(value.HwPartNumber0);
            params_list += Convert.ToChar(value.HwPartNumber1);
            params_list += Convert.ToChar(value.HwPartNumber2);
            params_list += Convert.ToChar(value.HwPartNumber3);
            params_list += Convert.ToChar(value.HwPartNumber4);
            params_list += Convert.ToChar(value.HwPartNumber5);
            params_list += Convert.ToChar(value.HwPartNumber6);
            params_list += Convert.ToChar(value.HwPartNumber7);

            params_list += Convert.ToChar(value.HwRevision0);
            params_list += Convert.ToChar(value.HwRevision1);
            params_list += Convert.ToChar(value.HwRevision2);

            params_list += Convert.ToChar(value.HwSerialNumber0);
            params_list += Convert.ToChar(value.HwSerialNumber1);
            params_list += Convert.ToChar(value.HwSerialNumber2);
            params_list += Convert.ToChar(value.HwSerialNumber3);
            params_list += Convert.ToChar(value.HwSerialNumber4);
            params_list += Convert.ToChar(value.HwSerialNumber5);
            params_list += Convert.ToChar(value.HwSerialNumber6);
            params_list += Convert.ToChar(value.HwSerialNumber7);

            return new ReadModify(ReadModifyParameterType.FD4D_VMECUHN,
                WPResources.WPVehicleManufacturerHardwareNumber, params_list);
        }

        private ReadModify GetSystemName(string value, byte expectedLength, bool hexFormat)
        {
            if (hexFormat)
            {
                int hexLen = expectedLength * 2;
                return new ReadModify(ReadModifyParameterType.FD54_SysNameOrEngType, WPResources.SystemName,
                value, new ReadModifyParameterMetadata(KeyboardDataType.String, hexLen, hexLen, -1, -1, KeyboardInputType.Hex));
            }
            else
            {
                return new ReadModify(ReadModifyParameterType.FD54_SysNameOrEngType, WPResources.SystemName,
                 value, new ReadModifyParameterMetadata(KeyboardDataType.String, expectedLength, expectedLength));

            }
        }

        private ReadModify GetSytemNameArray(SystemNameParameters value)
        {
            var retString = String.Empty;

            // Each byte becomes two uppercase hex digits. A nibble above 9 gets 55 added, so 10
            // maps to 'A'; one of 9 or less gets 48 added, the code of '0'. For example, 0xAF
            // gives "AF".
            for (byte i = 0; i < value.SystemNameParametersId.Length; i++)
            {
                var nib = (byte)((((byte)value.SystemNameParametersId[i]) & 0xF0) >> 4);
                nib = (byte)(nib + (nib > 9 ? 55 : 48));
                retString += Convert.ToChar(nib);
                nib = (byte)(((byte)value.SystemNameParametersId[i]) & 0x0F);
                nib = (byte)(nib + (nib > 9 ? 55 : 48));
                retString += Convert.ToChar(nib);
            }

            return new ReadModify(ReadModifyParameterType.FD54_SysNameOrEngType, WPResources.SystemName,
                retString);
        }

        private ReadModify GetACANDiagnostics(string value)
        {
            // Wraps a ready-made string under the FD45 parameter type with no length metadata.
            return new ReadModify(ReadModifyParameterType.FD45_TachoIdentCANFunMessDiag,
                WPResources.ACANDiagnostics,
                value);
        }
        #endregion
        #region convertors

        private static byte ValueToByte(string value)
        {
            // Convert.ToByte parses the text with the current culture and throws on non-numeric
            // text or on values above 255.
            return Convert.ToByte(value);
        }

        private static ushort ValueToDoubleToUShort(string value)
        {
            var convertNum = Convert.ToDouble(value);
            convertNum = Math.Round(convertNum * 1000);
            return (ushort) convertNum;
            
        }

        /// <summary>
        /// Converts a bcd encoded byte to logical string value.
        /// This presumes that the programmers input masking should never place
        /// an invalid bcd value in ECU memory.
        /// </summary>
        /// <param name="bcd"></param>
        /// <returns></returns>
        private static string BcdToString(byte bcd)
        {
            var retString = String.Empty;
            // Adds 48, the code of '0', to each nibble, so 0x47 gives "47". A nibble above 9 would
            // give a character after '9' rather than a digit.
            var nib = ((bcd & 0xF0) >> 4) + 48;
            retString += Convert.ToChar(nib);
            nib = (bcd & 0x0F) + 48;
            retString += Convert.ToChar(nib);
            return retString;
        }
        #endregion

        #endregion
        public void StopCommsResources()
        {
            // Smartach is matched here by its name string, while InitialiseCommsForSaving matches
            // it by its enum value. For other tachos the comms state returned by the base overload
            // replaces the stored one.
            if (TachoType.TachoNameId == "Smartach") return;
            CommsState = StopCommsResources(CommsState);
        }

        public override void InitialiseCommsForSaving(IReadModifyComms commsState, IKLineFingerprint fingerprint)
        {
            // Skips set-up when saving was already initialised on the shared state, or for
            // Smartach; otherwise the base class performs the initialisation.
            if (commsState.SaveInitialised || TachoType.TachoId == EnumSupportedTachographModel.Smartach) return;
            base.InitialiseCommsForSaving(commsState, fingerprint);
        }

        private void InterfaceCommsWait()
        {
            // Waits through InterfaceComms with an argument of 20.
            InterfaceComms.Wait(20);
        }
    }
}
