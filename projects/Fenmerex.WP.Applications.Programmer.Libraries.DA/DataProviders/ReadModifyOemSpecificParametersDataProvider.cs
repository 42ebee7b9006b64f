/*
 * Reads a model-specific set of identification fields from a connected tachograph unit over the
 * K-line link and writes edited ones back, one field at a time. GetAllReadModifyParameters opens
 * comms if the shared CommsState says they are closed and checks the unit's serial against a
 * stored vehicle configuration. It then picks which fields to read from two inputs: a variant byte
 * reported by the unit and the manufacturer string on the matched vehicle record. Each supported
 * response becomes a ReadModify entry with a label and keyboard limits. On save, each dirty
 * entry's type is mapped to a KlineDigitalRDITypes value and sent by a send formatter after the
 * session is switched to system-level security. Fields that share one block on the unit rely on
 * originals stored by the read getters, so the read must run on the same instance first.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using Kline.Parameters.Additional.CompoundParameters;
using Fenmerex.WP.Applications.Programmer.Libraries.DA.Interfaces.DataModels;
using Fenmerex.WP.Applications.Programmer.Libraries.DA.Interfaces.DataProviders;
using Fenmerex.WP.Applications.SE5000CS.Libraries.DA.Interfaces.DataModels;
using Fenmerex.WP.Applications.SE5000CS.Libraries.DA.Interfaces.DataProviders;
using Fenmerex.WP.Common.Controls.ControlsXCut.KeyBoardControl.Enums;
using Fenmerex.WP.Common.Services.Contracts.KLine.Messaging;
using Fenmerex.WP.Common.Services.Libraries.IFBoardComms;
using Fenmerex.WP.Common.Services.Libraries.KLine;
using static Fenmerex.WP.Common.Services.Libraries.KLine.KlineMessage;
using Fenmerex.WP.Common.Services.Libraries.KLine.Parameters.Additional;
using Fenmerex.WP.Common.Services.Libraries.KLine.Parameters.Legal;
using Fenmerex.WP.Common.Services.Libraries.KLine.Messaging;
using Fenmerex.WP.Common.XCut.DTO;
using Fenmerex.WP.Common.XCut.SyleliaExceptions;
using Fenmerex.WP.Common.XCut.Enum;
using Fenmerex.WP.Resources.Properties;

namespace Fenmerex.WP.Applications.Programmer.Libraries.DA.DataProviders
{
    /// <summary>
    /// The base class supplies InterfaceComms, TachoType, CommsState, OpenComms and
    /// InitialiseCommsForSaving as they are used here. The instance carries state from a read into
    /// later saves through the stored originals. Block writes therefore send the read values for
    /// the untouched parts only when this same instance performed the read.
    /// </summary>
    public class ReadModifyOemSpecificParametersDataProvider : ReadModifyBaseDataProvider
    {
        /// <summary>
        /// This is compared with the byte from the FD45 variant request. A value of 3 switches only
        /// the system supplier hardware version field to its longer form; every other field is read
        /// the same way.
        /// </summary>
        private const int TORRONIX = 3;
        /// <summary>
        /// A value of 1 switches the diagnostic standard from one free-text field to a four-byte
        /// block shown as hex entries. Any other value, including the 0 used when the request is
        /// unsupported, takes the plain form of both fields.
        /// </summary>
        private const int MERCEDES = 1;

        /// <summary>
        /// These hold only the most recent response of each shape. They are overwritten field by
        /// field during a read and do not keep a per-field history.
        /// </summary>
        private (ushort Value, EnumErrorCode ErrorCode) _ushortResponse;
        private (byte Value, EnumErrorCode ErrorCode) _byteResponse;
        private (string Value, EnumErrorCode ErrorCode) _stringResponse;
        /// <summary>
        /// This is read only on one tacho model inside the third manufacturer group. The tuple
        /// keeps the whole response, while the getters copy its halves into the stored original
        /// that writes use.
        /// </summary>
        private (SecondaryDTCSupplyThresholdParameter Value, EnumErrorCode ErrorCode) _secondaryDTCSupplyThresholdResponse;
        /// <summary>
        /// This holds the block read for the second manufacturer group. Its ID and message are
        /// split into two list entries from this one response.
        /// </summary>
        private (SubsystemIdentificationParameter Value, EnumErrorCode ErrorCode) _subsystemIdentificationResponse;
        /// <summary>
        /// This is filled only when the unit reports variant 1. Otherwise it keeps its default
        /// value from construction.
        /// </summary>
        private (DiagnosticStandardParameter Value, EnumErrorCode ErrorCode) _diagnosticStandardResponse;

        /// <summary>
        /// This is used only on the save path, where it is handed to InitialiseCommsForSaving
        /// together with CommsState.
        /// </summary>
        private readonly IKLineFingerprint _fingerprint;
        /// <summary>
        /// This is used only on the read path, to turn the unit's serial number into a vehicle
        /// record. A null result is treated as an unknown unit.
        /// </summary>
        private readonly IVerifyTachoDataProvider _verifyTachoProvider;

        /// <summary>
        /// These originals are filled during a read and sent back in part on a write. They start as
        /// default objects, so a save without a read sends those defaults for the halves that were
        /// not edited.
        /// </summary>
        private SecondaryDTCSupplyThresholdParameter _secondaryDTCSupplyThresholdParameterOriginalValue = new SecondaryDTCSupplyThresholdParameter();
        /// <summary>
        /// The two subsystem getters change this object field by field. It is then passed whole to
        /// the send formatter together with paramType, so both halves travel in every subsystem
        /// write.
        /// </summary>
        private SubsystemIdentificationParameter _subsystemIdentificationParameterOriginalValue = new SubsystemIdentificationParameter();
        /// <summary>
        /// Unlike the other two originals, this one is replaced by reference with the block
        /// returned by the read instead of being updated field by field. It is the same object the
        /// read formatter produced.
        /// </summary>
        private DiagnosticStandardParameter _diagnosticStandardParameterOriginalValue = new DiagnosticStandardParameter();

        /// <summary>
        /// CommsState is stored here and not passed to the base constructor. No argument is checked
        /// for null, so a null dependency fails only when the first method uses it.
        /// </summary>
        public ReadModifyOemSpecificParametersDataProvider(ITachoType tachoType, IInterfaceComms interfaceComms,
                                                           IKLineFingerprint fingerprint, IReadModifyComms commsState, IVerifyTachoDataProvider verifyTachoProvider) :
                                                           base (interfaceComms, tachoType)
        {
            _fingerprint = fingerprint;
            CommsState = commsState;
            _verifyTachoProvider = verifyTachoProvider;
        }

        /// <summary>
        /// Reads run one after another on the shared InterfaceComms, and entries are added in read
        /// order: diagnostic standard, system supplier identifier, hardware version, then the
        /// manufacturer group. For example, variant 1 with a record in the second group yields the
        /// four block entries, the two common entries, the two subsystem entries and eight strings.
        /// That is sixteen entries if every field is supported.
        /// </summary>
        public override List<ReadModify> GetAllReadModifyParameters()
        {
            // The read formatter is created fresh on each call. The response fields of the class,
            // not the formatter, hold the last results.
            var formatter = new FormatDisplayOemSpecificParameters();
            var parameters = new List<ReadModify>();
            IVehicle vehicle = null;

            // Comms are opened only when the shared state says they are closed, and the state
            // records whatever OpenComms reported. A failed open is not raised here; it shows up
            // in the reads that follow.
            if (!CommsState.CommsOpen)
            {
                var commsResult = OpenComms();
                CommsState.CommsOpen = commsResult.status;
            }

            // The serial number must be read and matched before anything else. The vehicle found
            // here decides which group of maker fields is read further down.
            _stringResponse = formatter.FormatECUSerialNumber(InterfaceComms);

            // A serial that does not parse as an int, including an empty string, stops the whole
            // read with an exception, and no parameters are returned.
            if(int.TryParse(_stringResponse.Value, out int serialNumber))
            {
                // TryParse uses the current culture with integer style, so whitespace around the
                // text and a leading sign are accepted. "0001234" becomes 1234 and " 42" becomes
                // 42, while "12A4", null or a value above int.MaxValue fails. The serial
                // response's own error code is not checked; only whether its text parses matters.
                vehicle = _verifyTachoProvider.VerifySE5000SerialData(TachoType.TachoId, serialNumber);

                // If the serial parses but has no known configuration, the method throws too, so
                // vehicle is never null past this point.
                if(vehicle == null)
                {
                    // Throwing here leaves comms as they were: CommsState.CommsOpen has already
                    // been set from OpenComms, and nothing in this method closes them.
                    throw new SyleliaException($"No configuration found for tachograpgh serial number: {serialNumber}.", EnumErrorCode.WPSE5KDNTBISR);
                }
            }
            else
            {
                // The message text reads Version through an explicit cast of TachoType to
                // ITachoTypeExt. If TachoType does not implement that interface, the cast throws
                // InvalidCastException before this exception is built.
                throw new SyleliaException($"Failure trying to parse an SE5000's version number of: {((ITachoTypeExt)TachoType).Version}.", EnumErrorCode.WPTBG_DEVREPVERFAIL);
            }

            // Only the two SE5000 name IDs yield any parameters. Any other name returns an empty
            // list, even though the serial check above has already passed.
            switch (TachoType.TachoNameId)
            {
                // The switch matches TachoNameId against these literals with ordinal,
                // case-sensitive equality. A name that differs only in case falls through to the
                // empty result.
                case "SE5000":
                case "SE5000_Connekt":
                {
                    // This defaults to 0 when the unit does not support the request. With 0,
                    // neither the MERCEDES branch nor the TORRONIX branch is taken, so the generic
                    // readers are used.
                    byte diagnosticVariatntOnACAN = 0;
                    (byte Value, EnumErrorCode ErrorCode) fd45DiagnosticVariatntOnACANResponse = formatter.GetFD45DiagnosticVariantOnACAN(InterfaceComms);

                    // Support is judged from the error code alone. A supported response whose
                    // value is 0 is kept as 0, which again selects the generic readers.
                    if (KLineMessageRoutines.CheckForParameterSupported(fd45DiagnosticVariatntOnACANResponse.ErrorCode))
                    {
                        diagnosticVariatntOnACAN = fd45DiagnosticVariatntOnACANResponse.Value;
                    }

                    // The numeric variant reported by the unit, compared with the constants above,
                    // picks the diagnostic-standard layout. This choice is separate from the
                    // manufacturer string on the vehicle record that is checked later.
                    if (diagnosticVariatntOnACAN == MERCEDES)
                    {
                        // The whole block object returned here is handed to the block getter,
                        // which keeps it as the stored original for later single-byte writes.
                        _diagnosticStandardResponse = formatter.FormatDiagnosticStandardBradeto(InterfaceComms);

                        // Each field is added only if the unit reports it as supported.
                        // Unsupported fields are left out silently instead of failing the read.
                        if (KLineMessageRoutines.CheckForParameterSupported(_diagnosticStandardResponse.ErrorCode))
                        {
                            // AddRange appends four entries from the one response, in the fixed
                            // order status, variant, version, session.
                            parameters.AddRange(GetDiagnosticStandardParametersMercedes(_diagnosticStandardResponse.Value));
                        }
                    }
                    else
                    {
                        _stringResponse = formatter.FormatDiagnosticStandard(InterfaceComms);
                        if (KLineMessageRoutines.CheckForParameterSupported(_stringResponse.ErrorCode))
                        {
                            // ToString(IFormatProvider) on a string returns that same string, so
                            // the culture argument changes nothing for string reads. It only
                            // affects the byte and numeric values converted further down.
                            parameters.Add(GetDiagnosticStandardParameters(_stringResponse.Value.ToString(CultureInfo.InvariantCulture)));
                        }
                    }

                    // The system supplier identifier is read for every variant and before the
                    // hardware version, so when both are supported it comes before that entry in
                    // the list.
                    _stringResponse = formatter.FormatSystemSupplierIdentifier(InterfaceComms);
                    if (KLineMessageRoutines.CheckForParameterSupported(_stringResponse.ErrorCode))
                    {
                        parameters.Add(GetSystemSupplierIdentifier(_stringResponse.Value.ToString(CultureInfo.InvariantCulture)));
                    }

                    // Only the hardware version field differs by variant here. The TORRONIX form is
                    // stored under its own parameter type but both forms write through the same
                    // RDI, told apart by paramType.
                    if (diagnosticVariatntOnACAN == TORRONIX)
                    {
                        // Only one of the two hardware version forms is read in one call. The list
                        // therefore holds at most one of the two entry types that share this
                        // label.
                        _stringResponse = formatter.FormatSystemSupplierECUHardwareVersionNumberTorronix(InterfaceComms);
                        if (KLineMessageRoutines.CheckForParameterSupported(_stringResponse.ErrorCode))
                        {
                            parameters.Add(GetSystemSupplierECUHardwareVersionNumberTorronix(_stringResponse.Value.ToString(CultureInfo.InvariantCulture)));
                        }
                    }
                    else
                    {
                        _stringResponse = formatter.FormatSystemSupplierECUHardwareVersionNumber(InterfaceComms);
                        if (KLineMessageRoutines.CheckForParameterSupported(_stringResponse.ErrorCode))
                        {
                            parameters.Add(GetSystemSupplierECUHardwareVersionNumber(_stringResponse.Value.ToString(CultureInfo.InvariantCulture)));
                        }
                    }

                    // The manufacturer test uses a case-sensitive substring match on the
                    // configured name, and the first match wins. A name holding two of these
                    // strings gets only the first group.
                    if (vehicle.VehicleManufacturer.Contains("MERCEDES"))
                    {
                        // For byte values, invariant ToString gives plain decimal text; for
                        // example, 12 becomes "12". That is the form ValueToByte parses back on
                        // save.
                        _byteResponse = formatter.FormatNumberOfAnalogSignals(InterfaceComms);
                        if (KLineMessageRoutines.CheckForParameterSupported(_byteResponse.ErrorCode))
                        {
                            parameters.Add(GetNumberOfAnalogSignals(_byteResponse.Value.ToString(CultureInfo.InvariantCulture)));
                        }

                        // The discrete signal count follows the same byte-to-decimal-text path as
                        // the analog count just above.
                        _byteResponse = formatter.FormatNumberOfDiscreteSignals(InterfaceComms);
                        if (KLineMessageRoutines.CheckForParameterSupported(_byteResponse.ErrorCode))
                        {
                            parameters.Add(GetNumberOfDiscreteSignals(_byteResponse.Value.ToString(CultureInfo.InvariantCulture)));
                        }

                        // The three part-number reads return text that is shown as read. Their
                        // metadata allows up to 10 or 13 characters of free text.
                        _stringResponse = formatter.FormatBradetoCarGroupHWPartNumber(InterfaceComms);
                        if (KLineMessageRoutines.CheckForParameterSupported(_stringResponse.ErrorCode))
                        {
                            parameters.Add(GetMercedesCarGroupHWPartNumber(_stringResponse.Value.ToString(CultureInfo.InvariantCulture)));
                        }

                        _stringResponse = formatter.FormatBradetoTruckHWPartNumber(InterfaceComms);
                        if (KLineMessageRoutines.CheckForParameterSupported(_stringResponse.ErrorCode))
                        {
                            parameters.Add(GetMercedesTruckHWPartNumber(_stringResponse.Value.ToString(CultureInfo.InvariantCulture)));
                        }

                        _stringResponse = formatter.FormatBradetoTruckSWPartNumber(InterfaceComms);
                        if (KLineMessageRoutines.CheckForParameterSupported(_stringResponse.ErrorCode))
                        {
                            parameters.Add(GetMercedesTruckSWPartNumber(_stringResponse.Value.ToString(CultureInfo.InvariantCulture)));
                        }

                        // Version and supplier information are read as text. The getters then
                        // limit edits to exactly four digits for the version fields and four hex
                        // characters for the supplier fields.
                        _stringResponse = formatter.FormatHWVersionInformation(InterfaceComms);
                        if (KLineMessageRoutines.CheckForParameterSupported(_stringResponse.ErrorCode))
                        {
                            parameters.Add(GetHWVersionInformation(_stringResponse.Value.ToString(CultureInfo.InvariantCulture)));
                        }

                        _stringResponse = formatter.FormatSWVersionInformation(InterfaceComms);
                        if (KLineMessageRoutines.CheckForParameterSupported(_stringResponse.ErrorCode))
                        {
                            parameters.Add(GetSWVersionInformation(_stringResponse.Value.ToString(CultureInfo.InvariantCulture)));
                        }

                        // The two supplier reads close this group. Each is added or left out on
                        // its own support result, like every read before it.
                        _stringResponse = formatter.FormatHWSupplierInformation(InterfaceComms);
                        if (KLineMessageRoutines.CheckForParameterSupported(_stringResponse.ErrorCode))
                        {
                            parameters.Add(GetHWSupplierInformation(_stringResponse.Value.ToString(CultureInfo.InvariantCulture)));
                        }

                        _stringResponse = formatter.FormatSWSupplierInformation(InterfaceComms);
                        if (KLineMessageRoutines.CheckForParameterSupported(_stringResponse.ErrorCode))
                        {
                            parameters.Add(GetSWSupplierInformation(_stringResponse.Value.ToString(CultureInfo.InvariantCulture)));
                        }
                    }
                    else if (vehicle.VehicleManufacturer.Contains("VOLKSWAGEN"))
                    {
                        // The subsystem block is one response. If it is unsupported, neither of
                        // its two entries appears.
                        _subsystemIdentificationResponse = formatter.FormatSubsystemIdentification(InterfaceComms);
                        if (KLineMessageRoutines.CheckForParameterSupported(_subsystemIdentificationResponse.ErrorCode))
                        {
                            // The numbers pass through decimal text and back. An ID of 26 becomes
                            // "26", is parsed to 26 by the getter and shown as "1A". A message of
                            // 4660 becomes "4660" and is shown as "1234".
                            var result = _subsystemIdentificationResponse.Value;
                            // The ID and message are added as two entries but come from one read.
                            // The getters also fill the stored original used for writes.
                            parameters.Add(GetSubsystemIdentificationId(result.IdentificationId.ToString(CultureInfo.InvariantCulture)));
                            parameters.Add(GetSubsystemIdentificationMessage(result.IdentificationMessage.ToString(CultureInfo.InvariantCulture)));
                        }

                        // The remaining fields in this group are separate string reads. Any one of
                        // them can be missing from the list without affecting the others.
                        _stringResponse = formatter.FormatECUSupplierNumber(InterfaceComms);
                        if (KLineMessageRoutines.CheckForParameterSupported(_stringResponse.ErrorCode))
                        {
                            parameters.Add(GetECUSupplierNumber(_stringResponse.Value.ToString(CultureInfo.InvariantCulture)));
                        }

                        // The identification string allows the longest free text in this group, up
                        // to 23 characters in its getter.
                        _stringResponse = formatter.FormatVWFAZITIdentificationString(InterfaceComms);
                        if (KLineMessageRoutines.CheckForParameterSupported(_stringResponse.ErrorCode))
                        {
                            parameters.Add(GetVWFAZITIdentificationString(_stringResponse.Value.ToString(CultureInfo.InvariantCulture)));
                        }

                        // The production test system number and the supplier number that follows
                        // are both short free-text fields, up to 4 and 3 characters.
                        _stringResponse = formatter.FormatECUProductionTestSystemNumber(InterfaceComms);
                        if (KLineMessageRoutines.CheckForParameterSupported(_stringResponse.ErrorCode))
                        {
                            parameters.Add(GetECUProductionTestSystemNumber(_stringResponse.Value.ToString(CultureInfo.InvariantCulture)));
                        }

                        _stringResponse = formatter.FormatVWSupplierNumber(InterfaceComms);
                        if (KLineMessageRoutines.CheckForParameterSupported(_stringResponse.ErrorCode))
                        {
                            parameters.Add(GetVWSupplierNumber(_stringResponse.Value.ToString(CultureInfo.InvariantCulture)));
                        }

                        // The file identifier and file version reads are separate requests with
                        // separate support checks, so one can appear without the other.
                        _stringResponse = formatter.FormatASAMODXFileIdentifier(InterfaceComms);
                        if (KLineMessageRoutines.CheckForParameterSupported(_stringResponse.ErrorCode))
                        {
                            parameters.Add(GetASAMODXFileIdentifier(_stringResponse.Value.ToString(CultureInfo.InvariantCulture)));
                        }

                        _stringResponse = formatter.FormatASAMODXFileVersion(InterfaceComms);
                        if (KLineMessageRoutines.CheckForParameterSupported(_stringResponse.ErrorCode))
                        {
                            parameters.Add(GetASAMODXFileVersion(_stringResponse.Value.ToString(CultureInfo.InvariantCulture)));
                        }

                        // The hardware version number and workshop system name are the last two
                        // reads of this group. They are added only in this order when supported.
                        _stringResponse = formatter.FormatVWECUHardwareVersionNumber(InterfaceComms);
                        if (KLineMessageRoutines.CheckForParameterSupported(_stringResponse.ErrorCode))
                        {
                            parameters.Add(GetVWECUHardwareVersionNumber(_stringResponse.Value.ToString(CultureInfo.InvariantCulture)));
                        }

                        _stringResponse = formatter.FormatVWWorkshopSystemName(InterfaceComms);
                        if (KLineMessageRoutines.CheckForParameterSupported(_stringResponse.ErrorCode))
                        {
                            parameters.Add(GetVWWorkshopSystemName(_stringResponse.Value.ToString(CultureInfo.InvariantCulture)));
                        }
                    }
                    else if (vehicle.VehicleManufacturer.Contains("SCANIA"))
                    {
                        // Even for this manufacturer, the threshold pair is read only on this one
                        // tacho model. On other models these fields never appear and can never be
                        // saved.
                        if (TachoType.TachoId == EnumSupportedTachographModel.SE5000_CONNEKT_INTERNAL_IGN)
                        {
                            // Unlike the other reads, this one also passes TachoNameId to the
                            // formatter.
                            _secondaryDTCSupplyThresholdResponse = formatter.FormatSecondaryDTCSupplyThreshold(InterfaceComms, TachoType.TachoNameId);
                            if (KLineMessageRoutines.CheckForParameterSupported(_secondaryDTCSupplyThresholdResponse.ErrorCode))
                            {
                                var result = _secondaryDTCSupplyThresholdResponse.Value;
                                // Both halves come from one response and are shown as decimal
                                // text. The getters parse them back to bytes, so a value above 255
                                // would throw here.
                                parameters.Add(GetUnderVoltage(result.UnderVoltage.ToString(CultureInfo.InvariantCulture)));
                                parameters.Add(GetOverVoltage(result.OverVoltage.ToString(CultureInfo.InvariantCulture)));
                            }
                        }
                    }
                }
                // One break serves both name IDs. Every other TachoNameId goes straight to the
                // return with the list still empty.
                break;
            }
            // The list can be empty even when nothing failed, for example when no field in a group
            // is supported or the manufacturer string matched none of the three groups.
            return parameters;
        }

        /// <summary>
        /// CommsState.CommsOpen is updated from OpenComms in the same way as in the full read, so
        /// calling this first leaves the state showing comms open for a later read or save.
        /// </summary>
        public override ReadModify GetSingleReadModifyParameter(ReadModifyParameterType parameterType)
        {
            // This opens comms if needed but always returns null. Callers get no parameter from
            // it.
            ReadModify paramType = null;
            
            if (!CommsState.CommsOpen)
            {
                var commsResult = OpenComms();
                CommsState.CommsOpen = commsResult.status;
            }
            return paramType;
        }

        /// <summary>
        /// Returns the formatter's write result. Communication failures pass up unchanged; other
        /// exceptions are wrapped with only their inner exception kept.
        /// </summary>
        private bool UpdateDigitalReadModifyParameter(KlineDigitalRDITypes digitalParam, string value, ReadModifyParameterType paramType = ReadModifyParameterType.NONE)
        {
            // Every write enters system-level security before the field is sent. Only the
            // secondary supply threshold case changes the level again.
            var securityLevelProvider = new SecurityLevelDataProvider(InterfaceComms);
            securityLevelProvider.SetToSystemLevelSecurity();
            // A new send formatter is made for each write. Every call below receives
            // InterfaceComms, the value and the same 0x6E constant as its last argument.
            var formatter = new FormatSendOemSpecificParameters();
            try
            {
                // ret stays false unless a case sets it, and the caller turns a false result into
                // Failant.
                var ret = false;
                // An RDI type not listed here sends nothing and returns false.
                switch (digitalParam)
                {
                // Both threshold halves arrive here. paramType says which half the new byte
                // replaces, and the stored original supplies the other half.
                case KlineDigitalRDITypes.SECONDARY_DTC_SUPPLY_THRESHOLD:
                    securityLevelProvider.ResetToStandardLevelSecurity(TachoType.TachoNameId);
                    // The threshold write runs at standard security, so the level set on entry is
                    // dropped first and system level is restored only when the write reports
                    // success. If the write fails or throws, the session stays at standard level.
                    ret = formatter.FormatSecondaryDTCSupplyTreshold(InterfaceComms, _secondaryDTCSupplyThresholdParameterOriginalValue, paramType, ValueToByte(value), 0x6E);
                    if(ret)
                    {
                        // Every call to this method sets system level again on entry. So even
                        // after a failed threshold write, the next write in the save loop starts
                        // at system level.
                        securityLevelProvider.SetToSystemLevelSecurity();
                    }
                    break;
                case KlineDigitalRDITypes.NUMBER_OF_ANALOG_SIGNALS:
                    // ValueToByte accepts only decimal text from 0 to 255. Anything else throws
                    // inside the try and reaches the caller as a wrapped exception.
                    ret = formatter.FormatNumberOfAnalogSignals(InterfaceComms, ValueToByte(value), 0x6E);
                    break;
                // The same rules apply as for the analog count: decimal text from 0 to 255. "8"
                // sends byte 8, and "300" throws OverflowException.
                case KlineDigitalRDITypes.NUMBER_OF_DISCRETE_SIGNALS:
                    ret = formatter.FormatNumberOfDiscreteSignals(InterfaceComms, ValueToByte(value), 0x6E);
                    break;
                case KlineDigitalRDITypes.SUBSYSTEM_IDENTIFICATION:
                    // The ID and the message are written as one block, so the original read values
                    // are passed along and paramType picks which half the new value replaces. This
                    // relies on GetAllReadModifyParameters having filled the stored original
                    // first.
                    ret = formatter.FormatSubsystemIdentification(InterfaceComms, _subsystemIdentificationParameterOriginalValue, paramType, value, 0x6E);
                    break;
                case KlineDigitalRDITypes.DIAGNOSTIC_STANDARD:
                    // DIAGNOSTIC_STANDARD carries a free string. Every other type routed to this
                    // case is one byte of the block read when the Mercedes diagnostic variant was
                    // reported.
                    if (paramType == ReadModifyParameterType.DIAGNOSTIC_STANDARD)
                    {
                        // The free-text value is sent as typed, with no length check here. The
                        // 10-character limit exists only in the entry's metadata.
                        ret = formatter.FormatDiagnosticStandard(InterfaceComms, value, 0x6E);
                    }
                    else
                    {
                        // All ACTIVE_DIAGNOSTIC_* types land here. The stored original block goes
                        // with paramType so the formatter can change the one selected byte and
                        // resend the others as they were read.
                        ret = formatter.FormatDiagnosticStandardMercedes(InterfaceComms, _diagnosticStandardParameterOriginalValue, paramType, ValueToByte(value), 0x6E);
                    }
                    break;
                case KlineDigitalRDITypes.MERCEDES_CAR_GROUP_HW_PART_NUMBER:
                    // String fields from here down reach the formatter unchanged. This method
                    // neither trims them nor checks their length against the getter metadata.
                    ret = formatter.FormatMercedesCarGroupHWPartNumber(InterfaceComms, value, 0x6E);
                    break;
                case KlineDigitalRDITypes.MERCEDES_TRUCK_HW_PART_NUMBER:
                    ret = formatter.FormatMercedesTruckHWPartNumber(InterfaceComms, value, 0x6E);
                    break;
                case KlineDigitalRDITypes.MERCEDES_TRUCK_SW_PART_NUMBER:
                    ret = formatter.FormatMercedesTruckSWPartNumber(InterfaceComms, value, 0x6E);
                    break;
                case KlineDigitalRDITypes.HW_VERSION_INFORMATION:
                    ret = formatter.FormatHWVersionInformation(InterfaceComms, value, 0x6E);
                    break;
                case KlineDigitalRDITypes.SW_VERSION_INFORMATION:
                    ret = formatter.FormatSWVersionInformation(InterfaceComms, value, 0x6E);
                    break;
                case KlineDigitalRDITypes.HW_SUPPLIER_INFORMATION:
                    ret = formatter.FormatHWSupplierInformation(InterfaceComms, value, 0x6E);
                    break;
                case KlineDigitalRDITypes.SW_SUPPLIER_INFORMATION:
                    ret = formatter.FormatSWSupplierInformation(InterfaceComms, value, 0x6E);
                    break;
                case KlineDigitalRDITypes.ECU_SUPPLIER_NUMBER:
                    ret = formatter.FormatECUSupplierNumber(InterfaceComms, value, 0x6E);
                    break;
                case KlineDigitalRDITypes.VW_FAZIT_IDENTIFICATION_STRING:
                    ret = formatter.FormatVWFAZITIdentificationString(InterfaceComms, value, 0x6E);
                    break;
                case KlineDigitalRDITypes.ECU_PRODUCTION_TEST_SYSTEM_NUMBER:
                    ret = formatter.FormatECUProductionTestSystemNumber(InterfaceComms, value, 0x6E);
                    break;
                case KlineDigitalRDITypes.VW_SUPPLIER_NUMBER:
                    ret = formatter.FormatVWSupplierNumber(InterfaceComms, value, 0x6E);
                    break;
                case KlineDigitalRDITypes.SYSTEM_SUPPLIER_IDENTIFIER:
                    ret = formatter.FormatSystemSupplierIdentifier(InterfaceComms, value, 0x6E);
                    break;
                case KlineDigitalRDITypes.SYSTEM_SUPPLIER_ECU_HARDWARE_VERSION_NUMBER:
                    // paramType tells the formatter whether this is the TORRONIX form or the standard
                    // form of the field, since both arrive on this one RDI type.
                    ret = formatter.FormatSystemSupplierECUHardwareVersionNumber(InterfaceComms, paramType, value, 0x6E);
                    break;
                case KlineDigitalRDITypes.ASAM_ODX_FILE_IDENTIFIER:
                    ret = formatter.FormatASAMODXFileIdentifier(InterfaceComms, value, 0x6E);
                    break;
                case KlineDigitalRDITypes.ASAM_ODX_FILE_VERSION:
                    ret = formatter.FormatASAMODXFileVersion(InterfaceComms, value, 0x6E);
                    break;
                case KlineDigitalRDITypes.VW_ECU_HARDWARE_VERSION_NUMBER:
                    ret = formatter.FormatVWECUHardwareVersionNumber(InterfaceComms, value, 0x6E);
                    break;
                case KlineDigitalRDITypes.VW_WORKSHOP_SYSTEM_NAME:
                    ret = formatter.FormatVWWorkshopSystemName(InterfaceComms, value, 0x6E);
                    break;
                }

                // This is true only when the matched formatter call reported success. A successful
                // threshold write has also restored system-level security by this point.
                return ret;
            }
            catch (SyleliaCommunicationException)
            {
                // A bare throw keeps the original stack trace. Communication failures reach
                // SaveReadModifyParams and its caller unwrapped, and they end the save loop there.
                throw;
            }
            catch (Exception e)
            {
                // Only e.InnerException is carried over. A FormatException from ValueToByte on
                // "1A", for example, has no inner exception, so the caller gets a plain Exception
                // whose InnerException is null. Like the rethrow above, this ends the save loop.
                throw new Exception("General Exception", e.InnerException);
            }
        }

        /// <summary>
        /// An empty list still runs InitialiseCommsForSaving and returns true. Suppose three
        /// entries are dirty and the second write fails: all three are tried, the first and third
        /// lose their dirty flag, the second stays dirty, and the result is false. An exception
        /// from any write ends the loop at that entry, and later entries are not tried and stay
        /// dirty.
        /// </summary>
        public override bool SaveReadModifyParams(List<ReadModify> readModifyParams)
        {
            var success = true;
            ReadModify param = null;

            // Comms and the fingerprint are set up once before the loop, not once per parameter.
            InitialiseCommsForSaving(CommsState, _fingerprint);

            for (int i = 0; i < readModifyParams.Count; i++)
            {
                // The index loop reads entries in list order, and that order decides the order of
                // writes on the unit.
                param = readModifyParams[i];
                // Only edited entries are written. A failure is recorded, but the loop keeps
                // going, so the other fields are still attempted. The result is false if any one
                // write failed.
                if (param.IsDirty)
                {
                    // The whole list is passed along with the type, so the single-save method
                    // finds the entry again by type instead of receiving this one.
                    var result = SaveSingleReadModifyParameter(readModifyParams, param.Type);
                    if (result == EnumReadModifyDataProviderSaveSingleParameterResult.Failant)
                    {
                        // The dirty flag stays set on failure, so the same entry is tried again on
                        // the next save.
                        success = false;
                    }
                    else
                    {
                        // hack for the SE5050, it's currently not very reliable in accepting writes to params outside of the secondary dtc threshold
                        if(TachoType.TachoId != EnumSupportedTachographModel.SE5050_EOL_STANDALONE_EXTERNAL_IGN)
                        {
                            // Clearing the flag means a later save skips this entry unless it is
                            // edited again.
                            param.IsDirty = false;
                        }
                    }
                }
            }
            return success;
        }

        /// <summary>
        /// This has the same behaviour as SaveReadModifyParams: only dirty entries are written, one
        /// at a time.
        /// </summary>
        public override bool SaveAllReadModifyParameters(List<ReadModify> readModifyParams)
        {
            return SaveReadModifyParams(readModifyParams);
        }

        /// <summary>
        /// Writes are resolved in two steps. This method turns the entry's type into an RDI type
        /// and, where needed, a paramType that picks one part of a block.
        /// UpdateDigitalReadModifyParameter then sets security and picks the send formatter call.
        /// </summary>
        public override EnumReadModifyDataProviderSaveSingleParameterResult SaveSingleReadModifyParameter(List<ReadModify> readModifyParams, ReadModifyParameterType type)
        {
            var wasSuccessful = false;
            // The parameter is looked up again by type in the list, not taken from the caller's
            // loop variable. A duplicate type would resolve to whichever entry ExtractParameter
            // returns.
            var targetReadModifyParam = ReadModify.Utility.ExtractParameter(readModifyParams, type);
            // These models never take single-field writes. For them nothing is sent and the result
            // is always Failant, so SaveReadModifyParams reports false for any dirty entry.
            if (CanTachoSaveSingleParams())
            {
                // The switch uses the Type of the entry that was found. Several entry types share
                // one RDI type: the two threshold halves, the two subsystem halves, the two
                // hardware version forms, and five diagnostic-standard types.
                switch (targetReadModifyParam.Type)
                {
                // Each threshold half passes its own type, so UpdateDigitalReadModifyParameter can
                // tell which byte of the pair is being edited.
                case ReadModifyParameterType.SECONDARY_DTC_SUPPLY_UNDER_VOLTAGE:
                    {
                        wasSuccessful = UpdateDigitalReadModifyParameter(KlineDigitalRDITypes.SECONDARY_DTC_SUPPLY_THRESHOLD, targetReadModifyParam.Value, ReadModifyParameterType.SECONDARY_DTC_SUPPLY_UNDER_VOLTAGE);
                    }
                    break;

                case ReadModifyParameterType.SECONDARY_DTC_SUPPLY_OVER_VOLTAGE:
                    {
                        wasSuccessful = UpdateDigitalReadModifyParameter(KlineDigitalRDITypes.SECONDARY_DTC_SUPPLY_THRESHOLD, targetReadModifyParam.Value, ReadModifyParameterType.SECONDARY_DTC_SUPPLY_OVER_VOLTAGE);
                    }
                    break;

                // Types that map to a single field leave out the third argument. paramType then
                // defaults to NONE and is not passed to their formatter call.
                case ReadModifyParameterType.NUMBER_OF_ANALOG_SIGNALS:
                    {
                        wasSuccessful = UpdateDigitalReadModifyParameter(KlineDigitalRDITypes.NUMBER_OF_ANALOG_SIGNALS, targetReadModifyParam.Value);
                    }
                    break;

                case ReadModifyParameterType.NUMBER_OF_DISCRETE_SIGNALS:
                    {
                        wasSuccessful = UpdateDigitalReadModifyParameter(KlineDigitalRDITypes.NUMBER_OF_DISCRETE_SIGNALS, targetReadModifyParam.Value);
                    }
                    break;

                // The subsystem halves pass their own type. The entry value here is the hex text
                // shown by the getter, and it reaches the formatter as a string.
                case ReadModifyParameterType.SUBSYSTEM_IDENTIFICATION_ID:
                    {
                        wasSuccessful = UpdateDigitalReadModifyParameter(KlineDigitalRDITypes.SUBSYSTEM_IDENTIFICATION, targetReadModifyParam.Value, ReadModifyParameterType.SUBSYSTEM_IDENTIFICATION_ID);
                    }
                    break;

                case ReadModifyParameterType.SUBSYSTEM_IDENTIFICATION_MESSAGE:
                    {
                        wasSuccessful = UpdateDigitalReadModifyParameter(KlineDigitalRDITypes.SUBSYSTEM_IDENTIFICATION, targetReadModifyParam.Value, ReadModifyParameterType.SUBSYSTEM_IDENTIFICATION_MESSAGE);
                    }
                    break;

                // Each of the four block bytes passes its own type. They all end in the non-string
                // branch of the DIAGNOSTIC_STANDARD case.
                case ReadModifyParameterType.ACTIVE_DIAGNOSTIC_STATUS_OF_VU:
                    {
                        wasSuccessful = UpdateDigitalReadModifyParameter(KlineDigitalRDITypes.DIAGNOSTIC_STANDARD, targetReadModifyParam.Value, ReadModifyParameterType.ACTIVE_DIAGNOSTIC_STATUS_OF_VU);
                    }
                    break;

                case ReadModifyParameterType.ACTIVE_DIAGNOSTIC_VARIANT:
                    {
                        wasSuccessful = UpdateDigitalReadModifyParameter(KlineDigitalRDITypes.DIAGNOSTIC_STANDARD, targetReadModifyParam.Value, ReadModifyParameterType.ACTIVE_DIAGNOSTIC_VARIANT);
                    }
                    break;

                case ReadModifyParameterType.ACTIVE_DIAGNOSTIC_VERSION:
                    {
                        wasSuccessful = UpdateDigitalReadModifyParameter(KlineDigitalRDITypes.DIAGNOSTIC_STANDARD, targetReadModifyParam.Value, ReadModifyParameterType.ACTIVE_DIAGNOSTIC_VERSION);
                    }
                    break;

                // The free-text form passes DIAGNOSTIC_STANDARD as paramType. That exact value
                // sends UpdateDigitalReadModifyParameter to the string write instead of the block
                // write.
                case ReadModifyParameterType.DIAGNOSTIC_STANDARD:
                    {
                        wasSuccessful = UpdateDigitalReadModifyParameter(KlineDigitalRDITypes.DIAGNOSTIC_STANDARD, targetReadModifyParam.Value, ReadModifyParameterType.DIAGNOSTIC_STANDARD);
                    }
                    break;

                case ReadModifyParameterType.ACTIVE_DIAGNOSTIC_SESSION:
                    {
                        wasSuccessful = UpdateDigitalReadModifyParameter(KlineDigitalRDITypes.DIAGNOSTIC_STANDARD, targetReadModifyParam.Value, ReadModifyParameterType.ACTIVE_DIAGNOSTIC_SESSION);
                    }
                    break;

                // The part-number, version and supplier entries below each map one-to-one onto the
                // RDI type of the same name.
                case ReadModifyParameterType.MERCEDES_CAR_GROUP_HW_PART_NUMBER:
                    {
                        wasSuccessful = UpdateDigitalReadModifyParameter(KlineDigitalRDITypes.MERCEDES_CAR_GROUP_HW_PART_NUMBER, targetReadModifyParam.Value);
                    }
                    break;

                case ReadModifyParameterType.MERCEDES_TRUCK_HW_PART_NUMBER:
                    {
                        wasSuccessful = UpdateDigitalReadModifyParameter(KlineDigitalRDITypes.MERCEDES_TRUCK_HW_PART_NUMBER, targetReadModifyParam.Value);
                    }
                    break;

                case ReadModifyParameterType.MERCEDES_TRUCK_SW_PART_NUMBER:
                    {
                        wasSuccessful = UpdateDigitalReadModifyParameter(KlineDigitalRDITypes.MERCEDES_TRUCK_SW_PART_NUMBER, targetReadModifyParam.Value);
                    }
                    break;

                case ReadModifyParameterType.HW_VERSION_INFORMATION:
                    {
                        wasSuccessful = UpdateDigitalReadModifyParameter(KlineDigitalRDITypes.HW_VERSION_INFORMATION, targetReadModifyParam.Value);
                    }
                    break;

                case ReadModifyParameterType.SW_VERSION_INFORMATION:
                    {
                        wasSuccessful = UpdateDigitalReadModifyParameter(KlineDigitalRDITypes.SW_VERSION_INFORMATION, targetReadModifyParam.Value);
                    }
                    break;

                case ReadModifyParameterType.HW_SUPPLIER_INFORMATION:
                    {
                        wasSuccessful = UpdateDigitalReadModifyParameter(KlineDigitalRDITypes.HW_SUPPLIER_INFORMATION, targetReadModifyParam.Value);
                    }
                    break;

                case ReadModifyParameterType.SW_SUPPLIER_INFORMATION:
                    {
                        wasSuccessful = UpdateDigitalReadModifyParameter(KlineDigitalRDITypes.SW_SUPPLIER_INFORMATION, targetReadModifyParam.Value);
                    }
                    break;

                // The fields of the second manufacturer group also map one-to-one, and so do the
                // common supplier identifier and the file fields further down.
                case ReadModifyParameterType.ECU_SUPPLIER_NUMBER:
                    {
                        wasSuccessful = UpdateDigitalReadModifyParameter(KlineDigitalRDITypes.ECU_SUPPLIER_NUMBER, targetReadModifyParam.Value);
                    }
                    break;

                case ReadModifyParameterType.VW_FAZIT_IDENTIFICATION_STRING:
                    {
                        wasSuccessful = UpdateDigitalReadModifyParameter(KlineDigitalRDITypes.VW_FAZIT_IDENTIFICATION_STRING, targetReadModifyParam.Value);
                    }
                    break;

                case ReadModifyParameterType.ECU_PRODUCTION_TEST_SYSTEM_NUMBER:
                    {
                        wasSuccessful = UpdateDigitalReadModifyParameter(KlineDigitalRDITypes.ECU_PRODUCTION_TEST_SYSTEM_NUMBER, targetReadModifyParam.Value);
                    }
                    break;

                case ReadModifyParameterType.VW_SUPPLIER_NUMBER:
                    {
                        wasSuccessful = UpdateDigitalReadModifyParameter(KlineDigitalRDITypes.VW_SUPPLIER_NUMBER, targetReadModifyParam.Value);
                    }
                    break;

                case ReadModifyParameterType.SYSTEM_SUPPLIER_IDENTIFIER:
                    {
                        wasSuccessful = UpdateDigitalReadModifyParameter(KlineDigitalRDITypes.SYSTEM_SUPPLIER_IDENTIFIER, targetReadModifyParam.Value);
                    }
                    break;

                // Both hardware version forms are sent on the same RDI type. The paramType passed
                // in each case is the only thing that tells them apart.
                case ReadModifyParameterType.SYSTEM_SUPPLIER_ECU_HARDWARE_VERSION_NUMBER:
                    {
                        wasSuccessful = UpdateDigitalReadModifyParameter(KlineDigitalRDITypes.SYSTEM_SUPPLIER_ECU_HARDWARE_VERSION_NUMBER, targetReadModifyParam.Value, ReadModifyParameterType.SYSTEM_SUPPLIER_ECU_HARDWARE_VERSION_NUMBER);
                    }
                    break;

                case ReadModifyParameterType.SYSTEM_SUPPLIER_ECU_HARDWARE_VERSION_NUMBER_TORRONIX:
                    {
                        wasSuccessful = UpdateDigitalReadModifyParameter(KlineDigitalRDITypes.SYSTEM_SUPPLIER_ECU_HARDWARE_VERSION_NUMBER, targetReadModifyParam.Value, ReadModifyParameterType.SYSTEM_SUPPLIER_ECU_HARDWARE_VERSION_NUMBER_TORRONIX);
                    }
                    break;

                case ReadModifyParameterType.ASAM_ODX_FILE_IDENTIFIER:
                    {
                        wasSuccessful = UpdateDigitalReadModifyParameter(KlineDigitalRDITypes.ASAM_ODX_FILE_IDENTIFIER, targetReadModifyParam.Value);
                    }
                    break;

                case ReadModifyParameterType.ASAM_ODX_FILE_VERSION:
                    {
                        wasSuccessful = UpdateDigitalReadModifyParameter(KlineDigitalRDITypes.ASAM_ODX_FILE_VERSION, targetReadModifyParam.Value);
                    }
                    break;

                case ReadModifyParameterType.VW_ECU_HARDWARE_VERSION_NUMBER:
                    {
                        wasSuccessful = UpdateDigitalReadModifyParameter(KlineDigitalRDITypes.VW_ECU_HARDWARE_VERSION_NUMBER, targetReadModifyParam.Value);
                    }
                    break;

                case ReadModifyParameterType.VW_WORKSHOP_SYSTEM_NAME:
                    {
                        wasSuccessful = UpdateDigitalReadModifyParameter(KlineDigitalRDITypes.VW_WORKSHOP_SYSTEM_NAME, targetReadModifyParam.Value);
                    }
                    break;
                }
            }

            // Any type not matched above, including NONE, falls through with wasSuccessful still
            // false and is reported as Failant.
            return wasSuccessful ? EnumReadModifyDataProviderSaveSingleParameterResult.Successful : EnumReadModifyDataProviderSaveSingleParameterResult.Failant;
        }

        /// <summary>
        /// Convert.ToByte returns 0 for null, and throws FormatException for non-numeric text or
        /// OverflowException outside 0 to 255.
        /// </summary>
        private static byte ValueToByte(string value)
        {
            // Parsing uses the current culture. "42" gives 42, and " 7 " gives 7 because
            // whitespace around the number is allowed. "256" throws OverflowException, and "1A" or
            // an empty string throws FormatException.
            return Convert.ToByte(value);
        }

        /// <summary>
        /// Convert.ToUInt16 returns 0 for null, and throws for text that is not numeric or lies
        /// outside 0 to 65535.
        /// </summary>
        private static ushort ValueToUShort(string value)
        {
            // The input is read as decimal, so "1234" gives 1234, not 0x1234. "65536" throws
            // OverflowException.
            return Convert.ToUInt16(value);
        }

        /// <summary>
        /// Models listed here are refused single-field writes. Every other model is allowed.
        /// </summary>
        private bool CanTachoSaveSingleParams()
        {
            // This is checked on every single save before any security change or write, so for
            // these models no command reaches the unit at all.
            switch (TachoType.TachoId)
            {
            case EnumSupportedTachographModel.SE5000_EOL_PEDALS_DISABLED:
            case EnumSupportedTachographModel.SE5050_EOL_STANDALONE_EXTERNAL_IGN:
            case EnumSupportedTachographModel.SE5050_EOL_STANDALONE_INTERNAL_IGN:
                {
                    return false;
                }
            }
            // Every TachoId not matched by the three cases above, including the default enum
            // value, is allowed.
            return true;
        }

        /// <summary>
        /// The metadata arguments come in this order: data type, minimum length, maximum length,
        /// minimum value, maximum value and input type, as the bounds here and in the other getters
        /// show.
        /// </summary>
        private ReadModify GetNumberOfAnalogSignals(string value)
        {
            // The value is entered as a decimal number of 1 to 3 digits, limited to 0..255 to fit
            // the byte that ValueToByte produces on save.
            return new ReadModify(ReadModifyParameterType.NUMBER_OF_ANALOG_SIGNALS,
                                           WPResources.NumberOfAnalogSignals,
                                           value,
                                           new ReadModifyParameterMetadata(KeyboardDataType.Decimal,
                                                                           1,
                                                                           3,
                                                                           0,
                                                                           byte.MaxValue,
                                                                         KeyboardInputType.NumberOnly));
        }

        /// <summary>
        /// Same limits as the analog count: 1 to 3 digits, a value from 0 to 255, digits only.
        /// </summary>
        private ReadModify GetNumberOfDiscreteSignals(string value)
        {
            return new ReadModify(ReadModifyParameterType.NUMBER_OF_DISCRETE_SIGNALS,
                                           WPResources.NumberOfDiscreteSignals,
                                           value,
                                           new ReadModifyParameterMetadata(KeyboardDataType.Decimal,
                                                                           1,
                                                                           3,
                                                                           0,
                                                                           byte.MaxValue,
                                                                         KeyboardInputType.NumberOnly));
        }

        /// <summary>
        /// This is called only from the read path. It both records the byte in the stored original
        /// and builds the display entry, so each call has that side effect.
        /// </summary>
        private ReadModify GetSubsystemIdentificationId(string value)
        {
            // This stores the read value as the original half of the subsystem block. A later
            // write of the message half reuses it unchanged, so the read must come before any
            // save.
            _subsystemIdentificationParameterOriginalValue.IdentificationId = ValueToByte(value);
            // The ID is shown as two uppercase hex digits, for example 26 as "1A" and 5 as "05".
            // That fits the 2-character, hex-only input limit.
            return new ReadModify(ReadModifyParameterType.SUBSYSTEM_IDENTIFICATION_ID,
                                           WPResources.SubsystemIdentificationId,
                                           _subsystemIdentificationParameterOriginalValue.IdentificationId.ToString("X2"),
                                           new ReadModifyParameterMetadata(KeyboardDataType.Decimal,
                                                                           1,
                                                                           2,
                                                                           0,
                                                                           byte.MaxValue,
                                                                          KeyboardInputType.HexOnly));
        }

        private ReadModify GetSubsystemIdentificationMessage(string value)
        {
            // Same as the ID: this half is kept for when only the ID is written back.
            // ValueToUShort throws FormatException on non-numeric text and OverflowException above
            // 65535.
            _subsystemIdentificationParameterOriginalValue.IdentificationMessage = ValueToUShort(value);
            // The message is shown as four uppercase hex digits: 4660 as "1234" and 255 as "00FF".
            // The upper bound 65535 is "FFFF".
            return new ReadModify(ReadModifyParameterType.SUBSYSTEM_IDENTIFICATION_MESSAGE,
                                           WPResources.SubsystemIdentificationMessage,
                                           _subsystemIdentificationParameterOriginalValue.IdentificationMessage.ToString("X4"),
                                           new ReadModifyParameterMetadata(KeyboardDataType.Decimal,
                                                                           1,
                                                                           4,
                                                                           0,
                                                                           ushort.MaxValue,
                                                                         KeyboardInputType.HexOnly));
        }

        /// <summary>
        /// This is called with decimal text from the threshold response. ValueToByte fails for
        /// anything outside 0 to 255, and that exception stops the read.
        /// </summary>
        private ReadModify GetUnderVoltage(string value)
        {
            // This fills the under-voltage half of the stored threshold pair. A write of
            // over-voltage alone sends this value back unchanged.
            _secondaryDTCSupplyThresholdParameterOriginalValue.UnderVoltage = ValueToByte(value);
            // The display value is the decimal text passed in, which matches the decimal parse
            // that ValueToByte applies on save.
            return new ReadModify(ReadModifyParameterType.SECONDARY_DTC_SUPPLY_UNDER_VOLTAGE,
                                           WPResources.SecondaryDTCSupplyUnderVoltage,
                                           value,
                                           new ReadModifyParameterMetadata(KeyboardDataType.Decimal,
                                                                           1,
                                                                           3,
                                                                           0,
                                                                           byte.MaxValue,
                                                                         KeyboardInputType.NumberOnly));
        }

        /// <summary>
        /// This mirrors GetUnderVoltage for the other half of the pair, with the same 0 to 255
        /// limit.
        /// </summary>
        private ReadModify GetOverVoltage(string value)
        {
            // This is the over-voltage half of the stored pair. A read must populate it before a
            // single-half write, or the constructor default for the other half is what gets sent.
            _secondaryDTCSupplyThresholdParameterOriginalValue.OverVoltage = ValueToByte(value);
            return new ReadModify(ReadModifyParameterType.SECONDARY_DTC_SUPPLY_OVER_VOLTAGE,
                                           WPResources.SecondaryDTCSupplyOverVoltage,
                                           value,
                                           new ReadModifyParameterMetadata(KeyboardDataType.Decimal,
                                                                           1,
                                                                           3,
                                                                           0,
                                                                           byte.MaxValue,
                                                                         KeyboardInputType.NumberOnly));
        }

        /// <summary>
        /// This is called only when the variant byte is 1. It returns a new array each time, but
        /// the stored original is the caller's own object.
        /// </summary>
        private ReadModify[] GetDiagnosticStandardParametersMercedes(DiagnosticStandardParameter diagnosticStandardResponse)
        {
            // The block is kept so later writes of a single byte can rebuild the rest of it. The
            // four entries below all share this one stored object.
            _diagnosticStandardParameterOriginalValue = diagnosticStandardResponse;

            // Each byte is shown as two hex digits, for example 0x0A as "0A". The limit of two hex
            // characters covers 0 to 255.
            var response = new List<ReadModify>()
            {
                new ReadModify(ReadModifyParameterType.ACTIVE_DIAGNOSTIC_STATUS_OF_VU,
                                        WPResources.ActiveDiagnosticStatusOfVU,
                                       diagnosticStandardResponse.ActiveDiagnosticStatusOfVU.ToString("X2"),
                                        new ReadModifyParameterMetadata(KeyboardDataType.Decimal,
                                                                        1,
                                                                        2,
                                                                        0,
                                                                        byte.MaxValue,
                                                                        KeyboardInputType.HexOnly)),

                 new ReadModify(ReadModifyParameterType.ACTIVE_DIAGNOSTIC_VARIANT,
                                        WPResources.ActiveDiagnosticVariant,
                                       diagnosticStandardResponse.ActiveDiagnosticVariant.ToString("X2"),
                                        new ReadModifyParameterMetadata(KeyboardDataType.Decimal,
                                                                        1,
                                                                        2,
                                                                        0,
                                                                        byte.MaxValue,
                                                                        KeyboardInputType.HexOnly)),

                 new ReadModify(ReadModifyParameterType.ACTIVE_DIAGNOSTIC_VERSION,
                                        WPResources.ActiveDiagnosticVersion,
                                       diagnosticStandardResponse.ActiveDiagnosticVersion.ToString("X2"),
                                        new ReadModifyParameterMetadata(KeyboardDataType.Decimal,
                                                                        1,
                                                                        2,
                                                                        0,
                                                                        byte.MaxValue,
                                                                        KeyboardInputType.HexOnly)),

                 new ReadModify(ReadModifyParameterType.ACTIVE_DIAGNOSTIC_SESSION,
                                        WPResources.WPActiveDiagSession,
                                       diagnosticStandardResponse.ActiveDiagnosticSession.ToString("x2"),
                                        new ReadModifyParameterMetadata(KeyboardDataType.Decimal,
                                                                        1,
                                                                        2,
                                                                        0,
                                                                        byte.MaxValue,
                                                                        KeyboardInputType.HexOnly)),
            };
            // The session byte uses the lowercase x2 format, so 171 shows as "ab", while the other
            // three bytes use uppercase digits. The list becomes an array for the caller's
            // AddRange.
            return response.ToArray();
        }

        /// <summary>
        /// This is used for every variant except 1. A minimum length of 0 lets an empty string
        /// through.
        /// </summary>
        private ReadModify GetDiagnosticStandardParameters(string value)
        {
            // The -1 bounds mean no numeric range is applied. The value is free text of up to 10
            // characters.
            return new ReadModify(ReadModifyParameterType.DIAGNOSTIC_STANDARD,
                                           WPResources.DiagnosticStandard,
                                           value,
                                           new ReadModifyParameterMetadata(KeyboardDataType.String,
                                                                           0,
                                                                           10,
                                                                           -1,
                                                                           -1,
                                                                           KeyboardInputType.None));
        }

        /// <summary>
        /// Up to 10 characters of free text; a minimum length of 0 accepts an empty value.
        /// </summary>
        private ReadModify GetMercedesCarGroupHWPartNumber(string value)
        {
            return new ReadModify(ReadModifyParameterType.MERCEDES_CAR_GROUP_HW_PART_NUMBER,
                                           WPResources.MercedesCarGroupHWPartNumber,
                                           value,
                                           new ReadModifyParameterMetadata(KeyboardDataType.String,
                                                                           0,
                                                                           10,
                                                                           -1,
                                                                           -1,
                                                                           KeyboardInputType.None));
        }

        /// <summary>
        /// The truck part numbers allow 13 characters, three more than the car group number above.
        /// </summary>
        private ReadModify GetMercedesTruckHWPartNumber(string value)
        {
            return new ReadModify(ReadModifyParameterType.MERCEDES_TRUCK_HW_PART_NUMBER,
                                           WPResources.MercedesTruckHWPartNumber,
                                           value,
                                           new ReadModifyParameterMetadata(KeyboardDataType.String,
                                                                           0,
                                                                           13,
                                                                           -1,
                                                                           -1,
                                                                           KeyboardInputType.None));
        }

        /// <summary>
        /// This has the same 13-character free-text limit as the truck hardware part number.
        /// </summary>
        private ReadModify GetMercedesTruckSWPartNumber(string value)
        {
            return new ReadModify(ReadModifyParameterType.MERCEDES_TRUCK_SW_PART_NUMBER,
                                           WPResources.MercedesTruckSWPartNumber,
                                           value,
                                           new ReadModifyParameterMetadata(KeyboardDataType.String,
                                                                           0,
                                                                           13,
                                                                           -1,
                                                                           -1,
                                                                           KeyboardInputType.None));
        }

        private ReadModify GetHWVersionInformation(string value)
        {
            // Exactly 4 characters are allowed, since the minimum and maximum length are both 4,
            // and only digits can be typed.
            return new ReadModify(ReadModifyParameterType.HW_VERSION_INFORMATION,
                                           WPResources.HWVersionInformation,
                                           value,
                                           new ReadModifyParameterMetadata(KeyboardDataType.String,
                                                                           4,
                                                                           4,
                                                                           -1,
                                                                           -1,
                                                                           KeyboardInputType.NumberOnly));
        }

        /// <summary>
        /// This has the same exactly-four-digit rule as the hardware version information.
        /// </summary>
        private ReadModify GetSWVersionInformation(string value)
        {
            return new ReadModify(ReadModifyParameterType.SW_VERSION_INFORMATION,
                                           WPResources.SWVersionInformation,
                                           value,
                                           new ReadModifyParameterMetadata(KeyboardDataType.String,
                                                                           4,
                                                                           4,
                                                                           -1,
                                                                           -1,
                                                                           KeyboardInputType.NumberOnly));
        }

        private ReadModify GetHWSupplierInformation(string value)
        {
            // Exactly 4 hex characters are required here, unlike the version fields, which take
            // digits only.
            return new ReadModify(ReadModifyParameterType.HW_SUPPLIER_INFORMATION,
                                           WPResources.HWSupplierInformation,
                                           value,
                                           new ReadModifyParameterMetadata(KeyboardDataType.String,
                                                                           4,
                                                                           4,
                                                                           -1,
                                                                           -1,
                                                                           KeyboardInputType.HexOnly));
        }

        /// <summary>
        /// This has the same exactly-four-hex-character rule as the hardware supplier information.
        /// </summary>
        private ReadModify GetSWSupplierInformation(string value)
        {
            return new ReadModify(ReadModifyParameterType.SW_SUPPLIER_INFORMATION,
                                           WPResources.SWSupplierInformation,
                                           value,
                                           new ReadModifyParameterMetadata(KeyboardDataType.String,
                                                                           4,
                                                                           4,
                                                                           -1,
                                                                           -1,
                                                                           KeyboardInputType.HexOnly));
        }

        /// <summary>
        /// Up to 4 characters of free text with no input filter, so letters are allowed.
        /// </summary>
        private ReadModify GetECUSupplierNumber(string value)
        {
            return new ReadModify(ReadModifyParameterType.ECU_SUPPLIER_NUMBER,
                                           WPResources.ECUSupplierNumber,
                                           value,
                                           new ReadModifyParameterMetadata(KeyboardDataType.String,
                                                                           0,
                                                                           4,
                                                                           -1,
                                                                           -1,
                                                                           KeyboardInputType.None));
        }

        private ReadModify GetVWFAZITIdentificationString(string value)
        {
            // Up to 23 characters of free text are allowed, and an empty value passes the length
            // limit.
            return new ReadModify(ReadModifyParameterType.VW_FAZIT_IDENTIFICATION_STRING,
                                           WPResources.VWFAZITIdentificationString,
                                           value,
                                           new ReadModifyParameterMetadata(KeyboardDataType.String,
                                                                           0,
                                                                           23,
                                                                           -1,
                                                                           -1,
                                                                           KeyboardInputType.None));
        }

        /// <summary>
        /// This has the same 0 to 4 free-text limit as the ECU supplier number.
        /// </summary>
        private ReadModify GetECUProductionTestSystemNumber(string value)
        {
            return new ReadModify(ReadModifyParameterType.ECU_PRODUCTION_TEST_SYSTEM_NUMBER,
                                           WPResources.ECUProductionTestSystemNumber,
                                           value,
                                           new ReadModifyParameterMetadata(KeyboardDataType.String,
                                                                           0,
                                                                           4,
                                                                           -1,
                                                                           -1,
                                                                           KeyboardInputType.None));
        }

        /// <summary>
        /// At most 3 characters, the shortest free-text limit here, shared with this group's
        /// hardware version number.
        /// </summary>
        private ReadModify GetVWSupplierNumber(string value)
        {
            return new ReadModify(ReadModifyParameterType.VW_SUPPLIER_NUMBER,
                                           WPResources.VWSupplierNumber,
                                           value,
                                           new ReadModifyParameterMetadata(KeyboardDataType.String,
                                                                           0,
                                                                           3,
                                                                           -1,
                                                                           -1,
                                                                           KeyboardInputType.None));
        }

        /// <summary>
        /// This is read for every variant and allows up to 14 characters of free text.
        /// </summary>
        private ReadModify GetSystemSupplierIdentifier(string value)
        {
            return new ReadModify(ReadModifyParameterType.SYSTEM_SUPPLIER_IDENTIFIER,
                                           WPResources.SystemSupplierIdentifier,
                                           value,
                                           new ReadModifyParameterMetadata(KeyboardDataType.String,
                                                                           0,
                                                                           14,
                                                                           -1,
                                                                           -1,
                                                                           KeyboardInputType.None));
        }

        private ReadModify GetSystemSupplierECUHardwareVersionNumberTorronix(string value)
        {
            // The TORRONIX form allows up to 32 characters. The standard form below allows only 8,
            // though both use the same label.
            return new ReadModify(ReadModifyParameterType.SYSTEM_SUPPLIER_ECU_HARDWARE_VERSION_NUMBER_TORRONIX,
                                           WPResources.SystemSupplierECUHardwareVersionNumber,
                                           value,
                                           new ReadModifyParameterMetadata(KeyboardDataType.String,
                                                                           0,
                                                                           32,
                                                                           -1,
                                                                           -1,
                                                                           KeyboardInputType.None));
        }

        /// <summary>
        /// The standard form, used for every variant byte except 3, is limited to 8 characters.
        /// </summary>
        private ReadModify GetSystemSupplierECUHardwareVersionNumber(string value)
        {
            return new ReadModify(ReadModifyParameterType.SYSTEM_SUPPLIER_ECU_HARDWARE_VERSION_NUMBER,
                                           WPResources.SystemSupplierECUHardwareVersionNumber,
                                           value,
                                           new ReadModifyParameterMetadata(KeyboardDataType.String,
                                                                           0,
                                                                           8,
                                                                           -1,
                                                                           -1,
                                                                           KeyboardInputType.None));
        }

        /// <summary>
        /// Up to 26 characters of free text, with an empty value allowed.
        /// </summary>
        private ReadModify GetASAMODXFileIdentifier(string value)
        {
            return new ReadModify(ReadModifyParameterType.ASAM_ODX_FILE_IDENTIFIER,
                                           WPResources.ASAMODXFileIdentifier,
                                           value,
                                           new ReadModifyParameterMetadata(KeyboardDataType.String,
                                                                           0,
                                                                           26,
                                                                           -1,
                                                                           -1,
                                                                           KeyboardInputType.None));
        }

        /// <summary>
        /// Up to 6 characters of free text, with an empty value allowed.
        /// </summary>
        private ReadModify GetASAMODXFileVersion(string value)
        {
            return new ReadModify(ReadModifyParameterType.ASAM_ODX_FILE_VERSION,
                                           WPResources.ASAMODXFileVersion,
                                           value,
                                           new ReadModifyParameterMetadata(KeyboardDataType.String,
                                                                           0,
                                                                           6,
                                                                           -1,
                                                                           -1,
                                                                           KeyboardInputType.None));
        }

        /// <summary>
        /// Up to 3 characters, the same bound as this group's supplier number.
        /// </summary>
        private ReadModify GetVWECUHardwareVersionNumber(string value)
        {
            return new ReadModify(ReadModifyParameterType.VW_ECU_HARDWARE_VERSION_NUMBER,
                                           WPResources.VWECUHardwareVersionNumber,
                                           value,
                                           new ReadModifyParameterMetadata(KeyboardDataType.String,
                                                                           0,
                                                                           3,
                                                                           -1,
                                                                           -1,
                                                                           KeyboardInputType.None));
        }

        /// <summary>
        /// Up to 5 characters of free text; this is the last field read for the second manufacturer
        /// group.
        /// </summary>
        private ReadModify GetVWWorkshopSystemName(string value)
        {
            return new ReadModify(ReadModifyParameterType.VW_WORKSHOP_SYSTEM_NAME,
                                           WPResources.VWWorkshopSystemName,
                                           value,
                                           new ReadModifyParameterMetadata(KeyboardDataType.String,
                                                                           0,
                                                                           5,
                                                                           -1,
                                                                           -1,
                                                                           KeyboardInputType.None));
        }
    }
}
