/*
 * Reads manufacturer identification values from a tachograph over a K-line link, turns each
 * supported one into a ReadModify entry with editor metadata, and writes edited entries back.
 * GetAllReadModifyParameters checks the unit's serial number against a stored configuration and
 * opens comms if needed. It then reads the FD45 and FD51 option bytes into fields that the later
 * reads and writes consult for lengths and for BCD, hex or ASCII encoding. The configured
 * manufacturer picks which Read methods run. SaveReadModifyParams sets up a save session once and
 * writes each dirty entry, and StopCommsResources closes the link.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;

using Kline.Parameters.Additional;
using Kline.Parameters.Additional.ValueLists;

using Fenmerex.WP.Common.Controls.ControlsXCut.KeyBoardControl.Enums;
using Fenmerex.WP.Common.Services.Contracts.KLine;
using Fenmerex.WP.Common.Services.Contracts.KLine.Messaging;
using Fenmerex.WP.Common.Services.Contracts.KLine.TachoProvider.DataModels;
using Fenmerex.WP.Common.Services.Libraries.IFBoardComms;
using Fenmerex.WP.Common.Services.Libraries.KLine;
using static Fenmerex.WP.Common.Services.Libraries.KLine.KlineMessage;
using Fenmerex.WP.Common.Services.Libraries.KLine.Messaging;
using Fenmerex.WP.Common.Services.Libraries.KLine.Parameters;
using Fenmerex.WP.Common.Services.Libraries.KLine.Parameters.Additional;
using Fenmerex.WP.Common.Services.Libraries.KLine.Parameters.Additional.CompoundParameters;
using Fenmerex.WP.Common.Utils;
using Fenmerex.WP.Common.XCut.DTO;
using Fenmerex.WP.Common.XCut.Enum;
using Fenmerex.WP.Common.XCut.SyleliaExceptions;

using Fenmerex.WP.Resources;
using Fenmerex.WP.Resources.Properties;
using Fenmerex.WP.Applications.SE5000CS.Libraries.DA.DataModels;
using Fenmerex.WP.Applications.Programmer.Libraries.DA.DataProviders;
using Fenmerex.WP.Applications.SE5000CS.Libraries.DA.Interfaces.DataProviders;
using Fenmerex.WP.Applications.SE5000CS.Libraries.DA.Interfaces.DataModels;

namespace Fenmerex.WP.Applications.SE5000CS.Libraries.DA.DataProviders
{
    /// <summary>
    /// Two sets of comms flags are in play. CommsState.CommsOpen and SaveInitialised gate the open,
    /// save-setup and stop sequences. The provider's own CommsOpen is written in this class only by
    /// StopCommsResources. FD45 and FD51 are read only in GetAllReadModifyParameters, so a save
    /// made on a provider that never ran that read uses their default of 0.
    /// </summary>
    public class OEMPartNumberDataProvider: IOEMPartNumberDataProvider
    {
        #region Definitions

        protected const byte Analogue_RDI_Response = 0x7b;                                                                      // Byte sent to the tacho to indicate a read from an analogue RDI
        protected const byte Digital_RDI_Response = 0x6e;                                                                       // Byte sent to the tacho to indicate a read from a digital RDI

        #endregion

        #region Protected

        protected readonly IInterfaceComms InterfaceComms;                                                                      // Interface comms object
        protected readonly IKLineMessageRoutines KLine;                                                                         // KLine message routines object

        /// <summary>
        /// Written to the unit during InitialiseCommsForSaving when the tacho name id or the
        /// digital flag calls for it.
        /// </summary>
        readonly IKLineFingerprint _fingerprint;
        /// <summary>
        /// Looks up the stored vehicle configuration for a serial number. A null result ends
        /// GetAllReadModifyParameters with SER0607.
        /// </summary>
        readonly IVerifyTachoDataProvider _verifyTachoProvider;

        /// <summary>
        /// Shared scratch slot that each single-byte read overwrites, so only the latest result
        /// survives. Item2 carries the code that CheckForParameterSupported tests.
        /// </summary>
        private (byte, EnumErrorCode) _byteResponse;                                                                            // Byte response from the tacho
        /// <summary>
        /// Reused by every string read in the same way; only the most recent response is kept.
        /// </summary>
        private (string, EnumErrorCode) _stringResponse;                                                                        // String response from the tacho
        private Tuple<ApplicationSoftwareIdentificationParameters, EnumErrorCode> _appSwIdResponse;                             // Application software id response from the tacho
        private Tuple<ApplicationDataIdentificationParameters, EnumErrorCode> _appDataIdResponse;                               // Application data id response from the tacho
        private Tuple<ECUIdentification, EnumErrorCode> _ecuIdentResponse;                                                      // ECU Identification response from the tacho
        private Tuple<VehicleManufacturerECUHardwareNumberParameters, EnumErrorCode> _vmecuhnResponse;                          // Vehicle Manufacturer ECU Hardware number response from the tacho
        /// <summary>
        /// Parsed from TachoType.TachoId in the constructor and used only to build the parameter
        /// mappings.
        /// </summary>
        private EnumSupportedTachographModel _enumTacho;                                                                        // Enum tacho type
        /// <summary>
        /// Built once per provider from the model, normalised software version and build type, and
        /// then handed to the value-list helper.
        /// </summary>
        private ParameterMappings _params;                                                                                      // Parameter Mappings
        /// <summary>
        /// Supplies the option list and the current option for the active diagnostic session entry.
        /// </summary>
        private OEMPartNumberValueListHelper _ValListHelper;                                                                    // Helper class supporting Parameter Metadata guidance to UI 

        /// <summary>
        /// Replaced by the list passed to SaveReadModifyParams at the start of each save.
        /// </summary>
        private List<ReadModify> _oemPartNumberParams;                                                                          // List of parameters to be displayed via screens provider.

        /// <summary>
        /// Supplies model, name id, serial number and digital/analogue flags. Most branches test
        /// TachoId, while the fingerprint and software id writes test TachoNameId strings.
        /// </summary>
        public ITachographInformation TachoType { get; set; }
        public bool CommsOpen { get; set; }
        /// <summary>
        /// Holds the open and save-initialised flags that OpenComms' caller,
        /// InitialiseCommsForSaving and StopCommsResources test and set. The object comes from the
        /// caller, so its state outlives a single call.
        /// </summary>
        public IOEMPartNumberComms CommsState { get; set; }

        public int IndexOfLastEditedSubParameter { get; set; }
        #endregion Protected

        #region Properties

        //FD45 is a 0x01 option byte.  The value of the first byte will determine the application data definition.
        //Value of 0 --> SW Identification type APP
        //Value of 1 --> SW Identification type SIS
        //Value of 2 --> SW Identification type VMSN
        //Value of 3 --> SW Identification type ECUSN
        byte parameterFD45 = 0;

        /// <summary>
        /// Like FD45, it starts at 0 and is overwritten only when the tacho reports FD51 as
        /// supported. A value of 1 selects the 5-byte BCD spare part number on the SE5000 models
        /// when FD45 is 1, and on the QUARIREX_DTCO_2088_2188_006 model when FD45 is not 2.
        /// </summary>
        byte parameterFD51 = 0; // SOM ENGINESYSTEM

        #endregion

        #region Constructors

        /// <summary>
        /// Stores the dependencies and derives the model-specific parameter mappings up front, so a
        /// TachoId that cannot be mapped fails at construction.
        /// </summary>
        public OEMPartNumberDataProvider(IInterfaceComms interfaceComms, ITachographInformation tachoType, 
                                         IKLineFingerprint fingerprint, IOEMPartNumberComms commsState,
                                            IVerifyTachoDataProvider verifyTachoProvider)
        {
            _fingerprint = fingerprint;
            CommsState = commsState;
            TachoType = tachoType;
            InterfaceComms = interfaceComms;
            _verifyTachoProvider = verifyTachoProvider;

            // Round-trips TachoId through its name, case-insensitively. A name missing from
            // EnumSupportedTachographModel makes Enum.Parse throw ArgumentException.
            _enumTacho = (EnumSupportedTachographModel)Enum.Parse(typeof(EnumSupportedTachographModel), tachoType.TachoId.ToString(), true);
            _params = new ParameterMappings(_enumTacho, tachoType.NormalisedSwVersion, tachoType.SoftwareBuildType);
            // The helper is bound to these mappings, so the diagnostic session value list follows
            // the model, software version and build type.
            _ValListHelper = new OEMPartNumberValueListHelper(_params);
            // Created here rather than passed in, so every session, tester-present and stop call
            // in this provider goes through this one instance.
            KLine = new KLineMessageRoutines();
        }

        #endregion Constructors

        #region Public

        /// <summary>
        /// Returns the entries in read order: manufacturer-specific ones first, then the hardware
        /// number and system name. It throws before any comms when the serial number has no
        /// configuration or cannot be parsed. An unsupported model with a valid serial number still
        /// opens comms and reads FD45/FD51 before SetStatus_TachoType is thrown.
        /// </summary>
        public List<ReadModify> GetAllReadModifyParameters()
        {
            FormatDisplayCANParameters formatDisplayCanParameters = new FormatDisplayCANParameters();
            FormatDisplayTachoMainParameters formatDisplayTachoMainParameters = new FormatDisplayTachoMainParameters();
            FormatDisplayTachoAdditionalParameters formatDisplayTachoAdditionalParameters = new FormatDisplayTachoAdditionalParameters();

            List<ReadModify> oemPartNumberParameters = new List<ReadModify>();
            IVehicle currentRecord;
            int serialNumber;


            // The SE5000_V01 model accepts a serial number that is not numeric by falling back to
            // the string overload of the lookup. Other models must parse as Int32 or fail with
            // EnumErrorCode.Unknown.
            if (this.TachoType.TachoId == EnumSupportedTachographModel.SE5000_V01)
            {
                if (Int32.TryParse(TachoType.EcuSerialNumber, out int serNum))
                {
                    currentRecord = _verifyTachoProvider.VerifySE5000SerialData(TachoType.TachoId, serNum);
                } else {
                    currentRecord = _verifyTachoProvider.VerifySE5000SerialData(TachoType.TachoId, TachoType.EcuSerialNumber);
                }

                // Either lookup returning null ends the read here, before any comms are opened.
                if (currentRecord == null)
                    throw new SyleliaException(
                        string.Format("No configuration found for tachograph serial number: " + TachoType.EcuSerialNumber + "."),
                        EnumErrorCode.SER0607);


            } else if (Int32.TryParse(TachoType.EcuSerialNumber, out serialNumber)) {

                currentRecord = _verifyTachoProvider.VerifySE5000SerialData(TachoType.TachoId, serialNumber);

                if (currentRecord == null)
                    throw new SyleliaException(
                        string.Format(string.Format("No configuration found for tachograph serial number: {0}.", serialNumber)),
                        EnumErrorCode.SER0607);

            } else {
                // Reached for a model other than SE5000_V01 whose serial number is not an Int32,
                // e.g. "A123".
                throw new SyleliaException(
                    string.Format("Failure trying to parse an SE5000 serial number of: " + TachoType.EcuSerialNumber + "."),
                    EnumErrorCode.Unknown);
            }
            
            // Opens comms only when the shared state says they are closed. The response status
            // becomes the new open flag, because OpenComms does not update CommsState itself.
            if (!CommsState.CommsOpen)
            {
                var response = OpenComms();
                CommsState.CommsOpen = response.status;
            }

            // FD45 must be read before any Read method below, since they choose lengths and
            // encodings from it. When the tacho reports it unsupported, the field keeps its
            // previous value, which is 0 on a new provider.
            _byteResponse = formatDisplayTachoMainParameters.FormatDisplayDigitalSingleByteResponse(InterfaceComms, KlineDigitalRDITypes.CommsParameterFd45);
            if (KLineMessageRoutines.CheckForParameterSupported(_byteResponse.Item2))
            {
                parameterFD45 = _byteResponse.Item1;
            }

            // FD51 affects only the spare part number length and the BCD choice, both on read and
            // on save.
            _byteResponse = formatDisplayTachoMainParameters.FormatDisplayDigitalSingleByteResponse(InterfaceComms, KlineDigitalRDITypes.CommsParameterFd51);
            if (KLineMessageRoutines.CheckForParameterSupported(_byteResponse.Item2))
            {
                parameterFD51 = _byteResponse.Item1;
            }

            //If Tacho type recognised, read all applicable data.
            if (TachoType.TachoId == EnumSupportedTachographModel.QUARIREX_DTCO_2088_2188_006
                || TachoType.TachoId == EnumSupportedTachographModel.SE5000CONNECT_V01 
                || TachoType.TachoId == EnumSupportedTachographModel.SE5000_V01)
            {

                // The manufacturer checks are case-sensitive substring tests tried in this order.
                // A name matching several groups takes only the first matching branch. A name
                // matching none goes straight to the hardware number and system name.
                if (currentRecord.VehicleManufacturer.Contains("MERCEDES"))
                {
                    // In this group the first entry is either the ECU identification or the active
                    // diagnostic session, chosen by model family and FD45.
                    ReadECUIdentOrActiveDiagSession(formatDisplayTachoMainParameters, oemPartNumberParameters);
                    ReadVehManufSparePartNum(formatDisplayTachoMainParameters, oemPartNumberParameters);
                    ReadTruckHWPartNumber(formatDisplayTachoAdditionalParameters, oemPartNumberParameters);
                    ReadTruckSWPartNumber(formatDisplayTachoAdditionalParameters, oemPartNumberParameters);
                    ReadHWVersionInformation(formatDisplayTachoAdditionalParameters, oemPartNumberParameters);
                    ReadSWVersionInformation(formatDisplayTachoAdditionalParameters, oemPartNumberParameters);
                }                      
                else if (currentRecord.VehicleManufacturer.Contains("RENAULT") || currentRecord.VehicleManufacturer.Contains("TORRONIX"))
                {
                    // A separate formatter instance serves the chassis read; the two reads that
                    // follow use the shared one.
                    FormatDisplayTachoMainParameters formatDisplayMainParameters = new FormatDisplayTachoMainParameters();

                    ReadChassisIdent(formatDisplayMainParameters, oemPartNumberParameters);
                    ReadApplicationSoftwareIdent(formatDisplayTachoMainParameters, oemPartNumberParameters);
                    ReadApplicationDataIdent(formatDisplayTachoMainParameters, oemPartNumberParameters);
                }                
                else if (currentRecord.VehicleManufacturer.Contains("DAF") ||
                    currentRecord.VehicleManufacturer.Contains("SCANIA"))
                {
                    // This group reads the spare part and ECU software numbers only; no
                    // application identifiers are read.
                    ReadVehManufSparePartNum(formatDisplayTachoMainParameters, oemPartNumberParameters);
                    ReadVehManufECUSwNum(formatDisplayTachoMainParameters, oemPartNumberParameters);
                }                    
                else if (currentRecord.VehicleManufacturer.Contains("MAN"))
                {
                    // Same two numbers as the previous group, preceded by the application software
                    // and data identifiers.
                    ReadApplicationSoftwareIdent(formatDisplayTachoMainParameters, oemPartNumberParameters);
                    ReadApplicationDataIdent(formatDisplayTachoMainParameters, oemPartNumberParameters);
                    ReadVehManufSparePartNum(formatDisplayTachoMainParameters, oemPartNumberParameters);
                    ReadVehManufECUSwNum(formatDisplayTachoMainParameters, oemPartNumberParameters);
                }

                // Runs for every recognised model after the manufacturer reads, so its entry
                // always follows theirs in the list.
                ReadVehManufECUHwNum(formatDisplayTachoMainParameters, oemPartNumberParameters);

                ReadSystemName(formatDisplayTachoMainParameters, oemPartNumberParameters);
            }
            else
            {
                // Thrown after comms were opened above, so the link stays open until
                // StopCommsResources runs.
                throw new SyleliaException("Tachotype incorrect", EnumErrorCode.SetStatus_TachoType);
            }
            
            return oemPartNumberParameters;
        }

        /// <summary>
        /// A read that fails or is unsupported is silent: nothing is added and no exception comes
        /// from here, so the caller just sees a shorter list. The Read methods below that issue a
        /// request follow the same shape, overwriting a shared response field first.
        /// </summary>
        private void ReadSWVersionInformation(FormatDisplayTachoAdditionalParameters dataFormat, List<ReadModify> paramsData)
        {
            _stringResponse = dataFormat.FormatSWVersionInformation(InterfaceComms);

            // If the parameter is supported, add it to the params
            if (KLineMessageRoutines.CheckForParameterSupported(_stringResponse.Item2))
            {
                paramsData.Add(GetSWVersionInformation(_stringResponse.Item1.ToString(CultureInfo.InvariantCulture)));
            }
        }

        /// <summary>
        /// Paired with ReadSWVersionInformation. Both values are written back as 3 bytes from hex
        /// text by UpdateDigitalReadModifyParameter.
        /// </summary>
        private void ReadHWVersionInformation(FormatDisplayTachoAdditionalParameters dataFormat, List<ReadModify> paramsData)
        {
            _stringResponse = dataFormat.FormatHWVersionInformation(InterfaceComms);

            // If the parameter is supported, add it to the params
            if (KLineMessageRoutines.CheckForParameterSupported(_stringResponse.Item2))
            {
                paramsData.Add(GetHWVersionInformation(_stringResponse.Item1.ToString(CultureInfo.InvariantCulture)));
            }
        }

        /// <summary>
        /// Read only in the first manufacturer group. The value is written back as 13 ASCII bytes.
        /// </summary>
        private void ReadTruckSWPartNumber(FormatDisplayTachoAdditionalParameters dataFormat, List<ReadModify> paramsData)
        {
            _stringResponse = dataFormat.FormatMercedesTruckSWPartNumber(InterfaceComms);

            // If the parameter is supported, add it to the params
            if (KLineMessageRoutines.CheckForParameterSupported(_stringResponse.Item2))
            {
                paramsData.Add(GetMercedesTruckSWPartNumber(_stringResponse.Item1.ToString(CultureInfo.InvariantCulture)));
            }
        }

        private void ReadTruckHWPartNumber(FormatDisplayTachoAdditionalParameters dataFormat, List<ReadModify> paramsData)
        {
            _stringResponse = dataFormat.FormatMercedesTruckHWPartNumber(InterfaceComms);

            // If the parameter is supported, add it to the params
            if (KLineMessageRoutines.CheckForParameterSupported(_stringResponse.Item2))
            {
                paramsData.Add(GetMercedesTruckHWPartNumber(_stringResponse.Item1.ToString(CultureInfo.InvariantCulture)));
            }
        }

        private void ReadChassisIdent(FormatDisplayTachoMainParameters dataFormat, List<ReadModify> paramsData)
        {
            // Chassis identification arrives as plain text and gets a 16-character editor. Saving
            // writes 16 bytes under system-level security.
            _stringResponse = dataFormat.FormatDisplayDigitalASCIIStringResponse(InterfaceComms, KlineDigitalRDITypes.ChassisIdentification);

            // If the parameter is supported, add it to the params
            if (KLineMessageRoutines.CheckForParameterSupported(_stringResponse.Item2))
            {
                paramsData.Add(GetChassisIdent(_stringResponse.Item1));
            }
        }

        private void ReadApplicationSoftwareIdent(FormatDisplayTachoMainParameters dataFormat, List<ReadModify> paramsData)
        {
            // The parsed structure is flattened to 12 characters by GetAppSwIdent.
            _appSwIdResponse = dataFormat.FormatApplicationSwId(InterfaceComms, TachoType.TachoNameId);

            // If the parameter is supported, add it to the params
            if (KLineMessageRoutines.CheckForParameterSupported(_appSwIdResponse.Item2))
            {
                paramsData.Add(GetAppSwIdent(_appSwIdResponse.Item1));
            }
        }

        private void ReadApplicationDataIdent(FormatDisplayTachoMainParameters dataFormat, List<ReadModify> paramsData)
        {
            // The SE5000 models return a 7-character structure. The QUARIREX_DTCO_2088_2188_006
            // model returns a single byte shown as its decimal text, e.g. 0x2A gives "42". Other
            // models add nothing.
            if (TachoType.TachoId == EnumSupportedTachographModel.SE5000CONNECT_V01 ||
                TachoType.TachoId == EnumSupportedTachographModel.SE5000_V01)
            {
                _appDataIdResponse = dataFormat.FormatApplicationDataIdSE5000Connekt(InterfaceComms, TachoType.TachoNameId);

                // If the parameter is supported, add it to the params
                if (KLineMessageRoutines.CheckForParameterSupported(_appDataIdResponse.Item2))
                {
                    paramsData.Add(GetAppDataIdentSE5000Connekt(_appDataIdResponse.Item1));
                }
            
            } else if (TachoType.TachoId == EnumSupportedTachographModel.QUARIREX_DTCO_2088_2188_006) {
                
                // Saving this entry later writes only for the SE5000 models, so an edit made on
                // this byte form comes back from SaveSingleReadModifyParameter as Failure.
                _byteResponse = dataFormat.FormatDisplayDigitalSingleByteResponse(InterfaceComms,
                    KlineDigitalRDITypes.EcuApplicationDataIdFirstbyteF002);

                // If the parameter is supported, add it to the params
                if (KLineMessageRoutines.CheckForParameterSupported(_byteResponse.Item2))
                {
                    paramsData.Add(GetAppDataIdent(_byteResponse.Item1.ToString(CultureInfo.InvariantCulture)));
                }

            }
        }

        /// <summary>
        /// Chooses between two reads by FD45, with the test reversed by model family. On the SE5000
        /// models only FD45 = 1 gives the ECU identification; on other models every FD45 except 3
        /// does. For example, FD45 = 0 yields the diagnostic session on SE5000_V01 but the ECU
        /// identification on the QUARIREX model.
        /// </summary>
        private void ReadECUIdentOrActiveDiagSession(FormatDisplayTachoMainParameters dataFormat, List<ReadModify> paramsData)
        {
            if (TachoType.TachoId == EnumSupportedTachographModel.SE5000CONNECT_V01 || 
                TachoType.TachoId == EnumSupportedTachographModel.SE5000_V01)
            {
                if (this.parameterFD45 == 1)
                {
                    _ecuIdentResponse = dataFormat.FormatECUId(InterfaceComms, TachoType.TachoNameId);

                    // If the parameter is supported, add it to the params
                    if (KLineMessageRoutines.CheckForParameterSupported(_ecuIdentResponse.Item2))
                    {
                        paramsData.Add(GetECUIdentification(_ecuIdentResponse.Item1));
                    }
                }
                else
                {
                    // The byte is passed on as decimal text so the value-list helper can match it
                    // to an option.
                    _byteResponse = dataFormat.FormatDisplayDigitalSingleByteResponse(InterfaceComms, KlineDigitalRDITypes.ActiveDiagnosticSession);

                    // If the parameter is supported, add it to the params
                    if (KLineMessageRoutines.CheckForParameterSupported(_byteResponse.Item2))
                    {
                        paramsData.Add(GetActiveDiagnosticSession(_byteResponse.Item1.ToString(CultureInfo.InvariantCulture)));
                    }
                }
            }
            else
            {
                if (parameterFD45 != 3)
                {
                    _ecuIdentResponse = dataFormat.FormatECUId(InterfaceComms, TachoType.TachoNameId);
                    // If the parameter is supported, add it to the params
                    if (KLineMessageRoutines.CheckForParameterSupported(_ecuIdentResponse.Item2))
                    {
                        paramsData.Add(GetECUIdentification(_ecuIdentResponse.Item1));
                    }
                }
                else
                {
                    _byteResponse = dataFormat.FormatDisplayDigitalSingleByteResponse(InterfaceComms, KlineDigitalRDITypes.ActiveDiagnosticSession);

                    // If the parameter is supported, add it to the params
                    if (KLineMessageRoutines.CheckForParameterSupported(_byteResponse.Item2))
                    {
                        paramsData.Add(GetActiveDiagnosticSession(_byteResponse.Item1.ToString(CultureInfo.InvariantCulture)));

                    }
                }
            }
        }

        /// <summary>
        /// Derives the byte length and BCD flag that the formatter needs, then reuses the same pair
        /// for the editor, so the read and the edit field have matching widths.
        /// </summary>
        private void ReadVehManufSparePartNum(FormatDisplayTachoMainParameters dataFormat, List<ReadModify> paramsData)
        {
            byte expectedLength = 0x00;
            bool bcdFormatRequired = false;

            if (TachoType.TachoId == EnumSupportedTachographModel.SE5000CONNECT_V01 ||
                TachoType.TachoId == EnumSupportedTachographModel.SE5000_V01)
            {
                // The tests run top to bottom, so FD45 = 0 or 2 decides the length whatever FD51
                // holds.
                if (parameterFD45 == 0)      // APP
                {
                    expectedLength = 0x0D;
                }
                else if (parameterFD45 == 2)  // VMSN
                {
                    expectedLength = 0x0B;
                }
                else if (parameterFD51 != 1)
                {
                    // Reached for FD45 = 1, or FD45 of 3 and above, when FD51 is not 1; e.g. FD45
                    // = 3 with FD51 = 0 gives 7.
                    expectedLength = 0x07;
                }
                else if (parameterFD45 == 1 && parameterFD51 == 1) // SIS
                {
                    // Only FD45 = 1 with FD51 = 1 gets here. FD45 = 3 with FD51 = 1 drops to the
                    // empty branch and keeps length 0 without BCD.
                    expectedLength = 0x05;
                    bcdFormatRequired = true;
                }
                else
                {
                    // use default values - expectedLength and BCD format are not Required
                }
            }
            else
            {
                // A tacho that is neither SE5000 nor QUARIREX is sent with length 0 and no BCD mode.
                if (TachoType.TachoId == EnumSupportedTachographModel.QUARIREX_DTCO_2088_2188_006)
                {
                    // For this model FD45 = 2 gives 11 whatever FD51 holds. Otherwise FD51 = 1
                    // selects 5 BCD bytes and any other FD51 gives 7.
                    if ((parameterFD45 != 2) && (parameterFD51 != 1))
                    {
                        expectedLength = 0x07;
                    }
                    else if ((parameterFD45 != 2) && (parameterFD51 == 1))
                    {
                        expectedLength = 0x05;
                        bcdFormatRequired = true;
                    }
                    else if (parameterFD45 == 2)
                    {
                        expectedLength = 0x0B;
                    }
                }
            }
            // Models outside both branches arrive here with length 0 and no BCD, and the read is
            // still made.
            _stringResponse = dataFormat.FormatVMSparePartNumber(InterfaceComms, TachoType.TachoNameId,
                expectedLength, bcdFormatRequired);

            // If the parameter is supported, add it to the params
            if (KLineMessageRoutines.CheckForParameterSupported(_stringResponse.Item2))
            {
                // With BCD, GetVMSparePartNumber doubles the editor length, so 5 bytes become a
                // 10-character field.
                paramsData.Add(GetVMSparePartNumber(_stringResponse.Item1, expectedLength, bcdFormatRequired));
            }
        }

        /// <summary>
        /// The ECU software number is 10 bytes unless FD45 is 0 on an SE5000 model, where it is 13.
        /// Hex mode, with FD45 at 3, doubles the editor length to 20 characters. UpdateECUSwNum
        /// repeats the same choice without the tacho-type test, so for a QUARIREX unit with FD45 at 0 it
        /// writes 13 bytes where 10 were read.
        /// </summary>
        private void ReadVehManufECUSwNum(FormatDisplayTachoMainParameters dataFormat, List<ReadModify> paramsData)
        {
            // The hex flag goes both to the formatter and to GetVMECUSN, which then switches the
            // editor from the alphabetic to the numeric keyboard.
            bool hexFormatRequired = false;
            byte expectedLength=0x00;
          
                if (TachoType.TachoId == EnumSupportedTachographModel.SE5000CONNECT_V01 ||
                    TachoType.TachoId == EnumSupportedTachographModel.SE5000_V01)
                {
                    if (parameterFD45 == 0)                         // APP
                    {
                        expectedLength = 0x0D;
                    }
                    else if (parameterFD45 == 3)                    // ECUSN
                    {
                        expectedLength = 0x0A;
                        hexFormatRequired = true;
                    }
                    else
                    {
                        expectedLength = 0x0A;
                    }
                }
                else if (TachoType.TachoId == EnumSupportedTachographModel.QUARIREX_DTCO_2088_2188_006)
                {
                    if (parameterFD45 == 3)
                    {
                        expectedLength = 0x0A;
                        hexFormatRequired = true;
                    }
                    else { expectedLength = 0x0A; }
                }

            // Models other than the SE5000 and QUARIREX ones reach this call with length 0 and the
            // plain ASCII form.
            _stringResponse = dataFormat.FormatVMECUSN(InterfaceComms, TachoType.TachoNameId,
                expectedLength, hexFormatRequired);

            // If the parameter is supported, add it to the params
            if (KLineMessageRoutines.CheckForParameterSupported(_stringResponse.Item2))
            {
                paramsData.Add(GetVMECUSN(_stringResponse.Item1, expectedLength, hexFormatRequired));
            }
        }

        /// <summary>
        /// Adds an entry only for FD45 below 3, giving it an editor length of 0. For FD45 of 3 or
        /// more, nothing is read or added.
        /// </summary>
        private void ReadVehManufEcuSwVerNum(FormatDisplayTachoMainParameters dataFormat, List<ReadModify> paramsData)
        {
            byte expectedLength = 0;

            if (parameterFD45 < 3)
            {
                _stringResponse = dataFormat.FormatDisplayDigitalASCIIStringResponse(InterfaceComms, KlineDigitalRDITypes.VmEcuSwVersionNumber);

                // If the parameter is supported, add it to the params
                if (KLineMessageRoutines.CheckForParameterSupported(_stringResponse.Item2))
                {
                    paramsData.Add(GetVMECUSVN(_stringResponse.Item1, expectedLength));
                }
            }
            else
            {
                expectedLength = 0x03;
            }
        }


        /// <summary>
        /// FD45 = 3 switches to the structured hardware number, for any model. Otherwise an ASCII
        /// string is read, and its editor length depends on model and FD45.
        /// </summary>
        private void ReadVehManufECUHwNum(FormatDisplayTachoMainParameters dataFormat, List<ReadModify> paramsData)
        {
            byte expectedLength;

            if (parameterFD45 == 3)
            {
                _vmecuhnResponse = dataFormat.FormatVMECUHNArray(InterfaceComms, TachoType.TachoNameId);
                
                // If the parameter is supported, add it to the params
                if (KLineMessageRoutines.CheckForParameterSupported(_vmecuhnResponse.Item2))
                {
                    // GetVMECUHNArray renders the structure as a 28-character string.
                    paramsData.Add(GetVMECUHNArray(_vmecuhnResponse.Item1));
                }
            }
            else
            {
                if (TachoType.TachoId == EnumSupportedTachographModel.SE5000CONNECT_V01 ||
                    TachoType.TachoId == EnumSupportedTachographModel.SE5000_V01)
                {
                    // SE5000 traces: FD45 = 0 gives 13, and 1 or 2 gives 11. FD45 above 3 gives 0,
                    // since 3 itself was taken above.
                    if (parameterFD45 == 0)                             // APP
                    {
                        expectedLength = 0x0D;
                    }
                    else if (parameterFD45 == 1 || parameterFD45 == 2)         // SIS | VMSN
                    {
                        expectedLength = 0x0B;
                    }
                    else
                    {
                        // use default value of zero
                        expectedLength = 0x00;
                    }
                }
                else if (TachoType.TachoId == EnumSupportedTachographModel.QUARIREX_DTCO_2088_2188_006)
                {
                    if (parameterFD45 < 3)
                    {
                        expectedLength = 0x0B;
                    }
                    else
                    {
                        // use default value of zero
                        expectedLength = 0x00;
                    }
                }
                else
                {
                    // use default value of zero
                    expectedLength = 0x00;
                }

                // The length chosen above only sizes the editor; the string itself is whatever the
                // tacho sends. Saving writes value.Length bytes.
                _stringResponse = dataFormat.FormatDisplayDigitalASCIIStringResponse(InterfaceComms, KlineDigitalRDITypes.VmEcuHardwareNumber);

                // If the parameter is supported, add it to the params
                if (KLineMessageRoutines.CheckForParameterSupported(_stringResponse.Item2))
                {
                    paramsData.Add(GetVMECUHN(_stringResponse.Item1, expectedLength));
                }
            }
        }

        /// <summary>
        /// System name lengths are the same for both model families: FD45 = 2 gives 13, 3 gives 8,
        /// and any other value gives 32 (0x20). Other models pass 0.
        /// </summary>
        private void ReadSystemName(FormatDisplayTachoMainParameters dataFormat, List<ReadModify> paramsData)
        {
            bool hexFormatRequired = false;
            byte expectedLength=0x00;

            if (TachoType.TachoId == EnumSupportedTachographModel.SE5000CONNECT_V01 ||
                    TachoType.TachoId == EnumSupportedTachographModel.SE5000_V01)
            {
                if (parameterFD45 == 2)
                {
                    expectedLength = 0x0D;
                }
                else if (parameterFD45 == 3)
                {
                    expectedLength = 0x08;
                } 
                else {
                    expectedLength = 0x20;
                }
            }
            else if (TachoType.TachoId == EnumSupportedTachographModel.QUARIREX_DTCO_2088_2188_006)
            {
                if (parameterFD45 == 2)
                {
                    expectedLength = 0x0D;
                }
                else if (parameterFD45 == 3)
                {
                    expectedLength = 0x08;
                }
                else
                {
                    expectedLength = 0x20;
                }
            }

            // hexFormatRequired stays false on every path here, so GetSystemName takes the
            // alphabetic keyboard with the raw length.
            _stringResponse = dataFormat.FormatSystemNameOrEngineType(InterfaceComms, TachoType.TachoNameId,
                expectedLength, hexFormatRequired);

            // If the parameter is supported, add it to the params
            if (KLineMessageRoutines.CheckForParameterSupported(_stringResponse.Item2))
            {
                paramsData.Add(GetSystemName(_stringResponse.Item1, expectedLength, hexFormatRequired));
            }
        }

        /// <summary>
        /// Extracts the entry of the given type and writes it with the routine and encoding for
        /// that type. Most writes are bracketed by a raise to system-level security and a reset to
        /// standard level. The reset runs only on success, so a failed write leaves the unit at
        /// system level. Types with no write return Failure.
        /// </summary>
        public EnumOEMPartNumberDataProviderSaveSingleParameterResult
            SaveSingleReadModifyParameter(List<ReadModify> oemPartNumberParams, ReadModifyParameterType type)
        {
            var success = false;

            ReadModify param = ReadModify.Utility.ExtractParameter(oemPartNumberParams, type);

            // A fresh security helper per call. It uses the same InterfaceComms as the write, so
            // raise, write and reset go over one link.
            SecurityLevelDataProvider securityLevelProvider = new SecurityLevelDataProvider(InterfaceComms);

            switch (param.Type)
            {
                case (ReadModifyParameterType.ApplicationDataIdentification):
                    securityLevelProvider.SetToSystemLevelSecurity();
                    // Writes only for the SE5000 models. On the QUARIREX model false comes back
                    // and no reset follows.
                    success = this.UpdateApplicationDataId(KlineDigitalRDITypes.EcuApplicationDataIdFirstbyteF002, param);
                    if (success)
                    {
                        securityLevelProvider.ResetToStandardLevelSecurity(TachoType.TachoNameId);
                    }

                    break;
                case (ReadModifyParameterType.EcuIdentification):
                    securityLevelProvider.SetToSystemLevelSecurity();
                    // UpdateECUIdent packs the 32-character edited text back into the
                    // identification structure.
                    success = this.UpdateECUIdent(KlineDigitalRDITypes.ActiveDiagnosticSession, param.Value);
                    if (success)
                    {
                        securityLevelProvider.ResetToStandardLevelSecurity(TachoType.TachoNameId);
                    }

                    break;
                case (ReadModifyParameterType.ActiveDiagnosticSession):
                    // Written without any security change. ValueToByte turns the stored text back
                    // into the byte.
                    success = this.UpdateDigitalReadModifyParameter(KlineDigitalRDITypes.ActiveDiagnosticSession, param.Value);

                    break;
                case (ReadModifyParameterType.VehicleManufacturerSparePartNumber):
                    securityLevelProvider.SetToSystemLevelSecurity();
                    // UpdateDigitalReadModifyParameter repeats the FD45/FD51 and model tests from
                    // ReadVehManufSparePartNum to choose BCD or plain form.
                    success = this.UpdateDigitalReadModifyParameter(KlineDigitalRDITypes.VmSparePartNumberFd21, param.Value);
                    if (success)
                    {
                        securityLevelProvider.ResetToStandardLevelSecurity(TachoType.TachoNameId);
                    }

                    break;
                case (ReadModifyParameterType.VehicleManufacturerEcuSwNumber):
                    securityLevelProvider.SetToSystemLevelSecurity();
                    success = this.UpdateECUSwNum(KlineDigitalRDITypes.VmEcuSoftwareNumb, param.Value);
                    if (success)
                    {
                        securityLevelProvider.ResetToStandardLevelSecurity(TachoType.TachoNameId);
                    }

                    break;
                // Nothing is written, so success stays false and Failure is returned. A dirty
                // entry of this type therefore makes SaveReadModifyParams return false.
                case (ReadModifyParameterType.VehicleManufacturerEcuSwVersionNumber):
                    // Read only
                    break;
                case (ReadModifyParameterType.VehicleManufacturerEcuHwNumber):
                    securityLevelProvider.SetToSystemLevelSecurity();

                    // FD45 = 3 means the value was read as the 28-character structure, so it is
                    // written back in structured form. Any other FD45 writes the text as it
                    // stands.
                    if (this.parameterFD45 == 3)
                    {
                        success = this.UpdateECUHwNum(KlineDigitalRDITypes.VmEcuHardwareNumber, param.Value);
                    }
                    else
                    {
                        // Use default
                        success = this.UpdateDigitalReadModifyParameter(KlineDigitalRDITypes.VmEcuHardwareNumber, param.Value);
                    }

                    if (success)
                    {
                        securityLevelProvider.ResetToStandardLevelSecurity(TachoType.TachoNameId);
                    }

                    break;
                case (ReadModifyParameterType.SystemNameOrEngineType):
                    securityLevelProvider.SetToSystemLevelSecurity();
                    success = this.UpdateSystemNameOrEngineType(KlineDigitalRDITypes.SystemName, param.Value);
                    if (success)
                    {
                        securityLevelProvider.ResetToStandardLevelSecurity(TachoType.TachoNameId);
                    }

                    break;
                case ReadModifyParameterType.HWVersionInformation:
                    securityLevelProvider.SetToSystemLevelSecurity();

                    success = this.UpdateDigitalReadModifyParameter(KlineDigitalRDITypes.HWVersionInformation, param.Value);

                    if (success)
                    {
                        securityLevelProvider.ResetToStandardLevelSecurity(TachoType.TachoNameId);
                    }
                    break;
                case ReadModifyParameterType.SWVersionInformation:
                    securityLevelProvider.SetToSystemLevelSecurity();

                    success = this.UpdateDigitalReadModifyParameter(KlineDigitalRDITypes.SWVersionInformation, param.Value);

                    if (success)
                    {
                        securityLevelProvider.ResetToStandardLevelSecurity(TachoType.TachoNameId);
                    }
                    break;
                // No raise here, because UpdateDigitalReadModifyParameter raises and resets around
                // the chassis write itself.
                case ReadModifyParameterType.ChassisIdent:
                    success = this.UpdateDigitalReadModifyParameter(KlineDigitalRDITypes.ChassisIdentification, param.Value);

                    break;
                // UpdateApplicationSoftwareId performs its own security raise and its reset on
                // success.
                case (ReadModifyParameterType.ApplicationSoftwareIdentification):
                    success = this.UpdateApplicationSoftwareId(KlineDigitalRDITypes.ApplicationSoftwareId, param);

                    break;
                case ReadModifyParameterType.MercedesTruckHWPartNumber:
                    securityLevelProvider.SetToSystemLevelSecurity();

                    success = this.UpdateDigitalReadModifyParameter(KlineDigitalRDITypes.MercedesTruckHWPartnumber, param.Value);

                    if (success)
                    {
                        securityLevelProvider.ResetToStandardLevelSecurity(TachoType.TachoNameId);
                    }
                    break;
                case ReadModifyParameterType.MercedesTruckSWPartNumber:
                    securityLevelProvider.SetToSystemLevelSecurity();

                    success = this.UpdateDigitalReadModifyParameter(KlineDigitalRDITypes.MercedesTruckSWPartnumber, param.Value);

                    if (success)
                    {
                        securityLevelProvider.ResetToStandardLevelSecurity(TachoType.TachoNameId);
                    }
                    break;
                // Unlisted types write nothing and report Failure.
                default:
                    break;
            }

            return success == true ? EnumOEMPartNumberDataProviderSaveSingleParameterResult.Success : EnumOEMPartNumberDataProviderSaveSingleParameterResult.Failure;
        }

        /// <summary>
        /// Tears down in steps with a wait of 20 between them. First, if a save session was set up,
        /// it starts a K-line session with argument 4. Then it stops the tester-present, and then
        /// it fast-stops the link if open. The passed state is updated and returned, and the
        /// provider's own CommsOpen is cleared too.
        /// </summary>
        public virtual IOEMPartNumberComms StopCommsResources(IOEMPartNumberComms commState)
        {
            KlineHeader.responseMesssage response = new KlineHeader.responseMesssage();

            if (commState.SaveInitialised)
            {
                response = KLine.StartKlineSession(InterfaceComms, 4, true);
                KLine.CheckForException(response);
                InterfaceComms.Wait(20);

                commState.SaveInitialised = false;
            }
            // The tester-present is stopped unconditionally, even when the link was never opened.
            KLine.StopTesterPresent();
            InterfaceComms.Wait(20);

            if(commState.CommsOpen)
            {
                response = KLine.FastStopKlineComms(InterfaceComms);
                KLine.CheckForException(response);
                InterfaceComms.Wait(20);

                commState.CommsOpen = false;
            } 

            CommsOpen = false;

            return commState;
        }
       
        /// <summary>
        /// Returns true only when every dirty entry saved. Failed entries keep IsDirty, so calling
        /// again resends just those, while saved entries are cleared and skipped. The save session
        /// is set up before the loop and left open afterwards.
        /// </summary>
        public bool SaveReadModifyParams(List<ReadModify> oemPartNumberParams)
        {
            _oemPartNumberParams = oemPartNumberParams;
            bool saveError = true;

            ReadModify param = null;

            // Does nothing when the save session is already initialised, so repeated saves share
            // one setup.
            InitialiseCommsForSaving(CommsState, _fingerprint);
            
            for (int x = 0; x < oemPartNumberParams.Count; x++)
            {
                param = oemPartNumberParams[x];
                if (param.IsDirty)
                {
                    // The whole list is passed because SaveSingleReadModifyParameter looks the
                    // entry up again by its type.
                    var result = this.SaveSingleReadModifyParameter(oemPartNumberParams, param.Type);

                    if (result == EnumOEMPartNumberDataProviderSaveSingleParameterResult.Failure)
                    {
                        // one of the params failed to save, so flag the error.
                        saveError = false;
                        continue;
                    }
                    else
                    {
                        // entry saved, so set the entry
                        param.IsDirty = false;
                    }
                }
            }

            return saveError;
        }

        /// <summary>
        /// Starts the K-line link and, on success, the tester-present for a digital or an analogue
        /// unit. A unit flagged as neither gets no tester-present. The local commState is dropped,
        /// so callers copy response.status into their own state, as GetAllReadModifyParameters
        /// does.
        /// </summary>
        public KlineHeader.responseMesssage OpenComms()
        {
            OEMPartNumberComms commState = new OEMPartNumberComms();

            KlineHeader.responseMesssage response = KLine.FastStartKlineComms(InterfaceComms, 6000);
            KLine.CheckForException(response);

            if (response.status)
            {

                if (TachoType.IsDigital)
                {
                    KLine.StartTesterPresent(InterfaceComms, KLineMessageRoutines.Test.Digital);
                }
                else if (TachoType.IsAnalogue)
                {
                    KLine.StartTesterPresent(InterfaceComms, KLineMessageRoutines.Test.Analogue);
                }
                commState.CommsOpen = true;
            }

            return response;
        }        

        /// <summary>
        /// Runs the save preconditions in a fixed order: open the link if needed, start a session
        /// with argument 2, pass the security process, then write the fingerprint where required.
        /// SaveInitialised is set only at the end. If a step throws, the next call repeats the
        /// session and security steps, but skips the open step once CommsOpen is set.
        /// </summary>
        public virtual void InitialiseCommsForSaving(IOEMPartNumberComms commsState, IKLineFingerprint fingerprint)
        {
            KlineHeader.responseMesssage response = new KlineHeader.responseMesssage();

            // Nothing to do if the save session is already set up
            if (commsState.SaveInitialised) return;

            if (!commsState.CommsOpen)
            {
                response = KLine.FastStartKlineComms(InterfaceComms, 6000);
                KLine.CheckForException(response);
                commsState.CommsOpen = true;
            }
            InterfaceComms.Wait(20);

            response = KLine.StartKlineSession(InterfaceComms, 2, true);
            KLine.CheckForException(response);
            InterfaceComms.Wait(20);

            response = KLine.SecurityProcess(InterfaceComms, TachoType.TachoNameId, "");
            KLine.CheckForException(response);
            InterfaceComms.Wait(20);

            // The fingerprint is written for the three listed name ids and for any digital unit.
            // Other units go straight to the final wait.
            if (TachoType.TachoNameId == "2400" 
                || TachoType.TachoNameId == "2200" 
                || TachoType.TachoNameId == "1324" 
                || TachoType.IsDigital)
            {
                response = KLine.WriteFingerPrint(InterfaceComms, TachoType.TachoNameId, fingerprint);
                KLine.CheckForException(response);
            }
            InterfaceComms.Wait(20);

            commsState.SaveInitialised = true;
        }

        #endregion Public

        #region Private

        /// <summary>
        /// Builds the value from the seven ASCII fields, one character per byte. The fixed editor
        /// length of 7 matches the bytes UpdateApplicationDataId copies in from index 1.
        /// </summary>
        private ReadModify GetAppDataIdentSE5000Connekt(ApplicationDataIdentificationParameters value)
        {
            string res = string.Empty;

            res += Convert.ToChar(value.AsciiString0).ToString();
            res += Convert.ToChar(value.AsciiString1).ToString();
            res += Convert.ToChar(value.AsciiString2).ToString();
            res += Convert.ToChar(value.AsciiString3).ToString();
            res += Convert.ToChar(value.AsciiString4).ToString();
            res += Convert.ToChar(value.AsciiString5).ToString();
            res += Convert.ToChar(value.AsciiString6).ToString();

            return new ReadModify(
                ReadModifyParameterType.ApplicationDataIdentification,                                  // Type
                Utils.Translate("WPAppDataIdent"),                                                      // Display Value
                res,                                                                                    // Value
                new ReadModifyParameterMetadata(
                                KeyboardDataType.Any,
                                7,
                                7,
                                -1d,
                                -1d,
                                KeyboardInputType.AlphaNumeric));                        // MetaData
        }

        /// <summary>
        /// The single-byte form carries no editor metadata, unlike the 7-character form.
        /// </summary>
        private ReadModify GetAppDataIdent(string value)
        {
            return new ReadModify(
                            ReadModifyParameterType.ApplicationDataIdentification,                          // Type
                            Utils.Translate("WPAppDataIdent"),                                              // Display Value
                            value);                                                                         // Value
        }

        /// <summary>
        /// Renders the identification as one string: nine BCD bytes, then supplier and three
        /// diagnostic ids as hex, then three BCD date bytes. UpdateECUIdent reads it back two
        /// characters per byte (18 + 8 + 6 = 32, the editor length), so the field order here and
        /// there must stay aligned.
        /// </summary>
        private ReadModify GetECUIdentification(ECUIdentification value)
        {
            string res = string.Empty;

            res += BcdConverter.BcdToString(value.MBSachnummer0);
            res += BcdConverter.BcdToString(value.MBSachnummer1);
            res += BcdConverter.BcdToString(value.MBSachnummer2);
            res += BcdConverter.BcdToString(value.MBSachnummer3);
            res += BcdConverter.BcdToString(value.MBSachnummer4);
            res += BcdConverter.BcdToString(value.HardwareReleaseWeek);
            res += BcdConverter.BcdToString(value.HardwareReleaseYear);
            res += BcdConverter.BcdToString(value.SoftwareReleaseWeek);
            res += BcdConverter.BcdToString(value.SoftwareReleaseYear);

            // X2 always yields two uppercase hex digits, e.g. 0x0A gives "0A", so the later
            // offsets stay fixed.
            res += value.SupplierId.ToString("X2");
            res += value.DiagnosticId0.ToString("X2");
            res += value.DiagnosticId1.ToString("X2");
            res += value.DiagnosticId2.ToString("X2");

            res += BcdConverter.BcdToString(value.ManufacturingDate0);
            res += BcdConverter.BcdToString(value.ManufacturingDate1);
            res += BcdConverter.BcdToString(value.ManufacturingDate2);

            return new ReadModify(
                            ReadModifyParameterType.EcuIdentification,                                              // Type
                            Utils.Translate("WPECUIdent"),                                                          // Display Value
                            res,                                                                                    // Value
                            new ReadModifyParameterMetadata(
                                                KeyboardDataType.Any,
                                                32,
                                                32,
                                                -1d,
                                                -1d,
                                                KeyboardInputType.Numeric));                                         // MetaData
        }

        /// <summary>
        /// Uses a value list instead of free text. The RDI type's numeric value, cast to ushort,
        /// keys the list. The decimal text of the read byte picks the current option.
        /// </summary>
        private ReadModify GetActiveDiagnosticSession(string value)
        {
            int readModifyType = (int)KlineDigitalRDITypes.ActiveDiagnosticSession;

            return new ReadModify(
                ReadModifyParameterType.ActiveDiagnosticSession,
                Utils.Translate("WPActiveDiagSession"),                                                                                  // Display Value
                _ValListHelper.GetCurrentOption((ushort) readModifyType, value),                                                                    // Value
                _ValListHelper.GetValueList((ushort) readModifyType), true);                                                 
        }

        /// <summary>
        /// BCD packs two digits per byte, so the editor takes twice the byte count, e.g. 5 bytes
        /// give 10 characters. The plain form uses one character per byte.
        /// </summary>
        private ReadModify GetVMSparePartNumber(string value, byte expectedLength, bool bcdFormat)
        {
            if (bcdFormat)
            {
                int length = expectedLength * 2;

                return new ReadModify(
                                ReadModifyParameterType.VehicleManufacturerSparePartNumber,                         // Type
                                Utils.Translate("WPVMSparePartNum"),                                                 // Display Value
                                value,                                                                              // Value
                                new ReadModifyParameterMetadata(                                                    // MetaData
                                                    KeyboardDataType.Any,
                                                    length,
                                                    length,
                                                    -1d,
                                                    -1d,
                                                    KeyboardInputType.AlphaNumeric));
            }
            else
            {
                return new ReadModify(
                                ReadModifyParameterType.VehicleManufacturerSparePartNumber,                         // Type
                                Utils.Translate("WPVMSparePartNum"),                                                 // Display Value
                                value,                                                                              // Value
                                new ReadModifyParameterMetadata(                                                    // MetaData
                                                    KeyboardDataType.Any,
                                                    expectedLength,
                                                    expectedLength,
                                                    -1d,
                                                    -1d,
                                                    KeyboardInputType.Alphabetic));
            }
        }

        /// <summary>
        /// Hex form uses the numeric keyboard with two characters per byte. The plain form uses the
        /// alphabetic keyboard with one character per byte.
        /// </summary>
        private ReadModify GetVMECUSN(string value, byte expectedLength, bool hexFormat)
        {
            if (hexFormat)
            {
                int length = expectedLength * 2;

                return new ReadModify(
                                ReadModifyParameterType.VehicleManufacturerEcuSwNumber,                             // Type
                                Utils.Translate("WPVMECUSoftNum"),                                                    // Display Value
                                value,                                                                              // Value
                                new ReadModifyParameterMetadata(                                                    // MetaData
                                                    KeyboardDataType.Any,
                                                    length,
                                                    length,
                                                    -1d,
                                                    -1d,
                                                    KeyboardInputType.Numeric));
            }
            else
            {
                return new ReadModify(
                                ReadModifyParameterType.VehicleManufacturerEcuSwNumber,                             // Type
                                Utils.Translate("WPVMECUSoftNum"),                                                    // Display Value
                                value,                                                                              // Value
                                new ReadModifyParameterMetadata(                                                    // MetaData
                                                    KeyboardDataType.Any,
                                                    expectedLength,
                                                    expectedLength,
                                                    -1d,
                                                    -1d,
                                                    KeyboardInputType.Alphabetic));

            }
        }

        /// <summary>
        /// The editor length comes from the caller; ReadVehManufEcuSwVerNum passes 0.
        /// </summary>
        private ReadModify GetVMECUSVN(string value, byte expectedLength)
        {
            return new ReadModify(
                            ReadModifyParameterType.VehicleManufacturerEcuSwVersionNumber,                       // Type
                            Utils.Translate("WPVMECUSWVerNo"),                                                   // Display Value
                            value,                                                                              // Value
                            new ReadModifyParameterMetadata(                                                    // MetaData
                                                KeyboardDataType.Any,
                                                expectedLength,
                                                expectedLength,
                                                -1d,
                                                -1d,
                                                KeyboardInputType.Alphabetic));
        }
        /// <summary>
        /// Used for the plain ASCII hardware number. The label comes from resources rather than a
        /// translation key.
        /// </summary>
        private ReadModify GetVMECUHN(string value, byte expectedLength)
        {
            return new ReadModify(
                            ReadModifyParameterType.VehicleManufacturerEcuHwNumber,                             // Type
                            WPResources.WPVehicleManufacturerHardwareNumber,                                    // Display Value
                            value,                                                                              // Value
                            new ReadModifyParameterMetadata(                                                    // MetaData
                                                KeyboardDataType.Any,
                                                expectedLength,
                                                expectedLength,
                                                -1d,
                                                -1d,
                                                KeyboardInputType.Alphabetic));
        }


        /// <summary>
        /// Builds 28 characters: 5 prefix bytes, 4 digits from ModuleNumber and ModuleType, 8 part
        /// number bytes, 3 revision bytes and 8 serial number bytes.
        /// </summary>
        private ReadModify GetVMECUHNArray(VehicleManufacturerECUHardwareNumberParameters value)
        {
            string res = string.Empty;

            res += Convert.ToChar(value.Vmecuhn0).ToString();
            res += Convert.ToChar(value.Vmecuhn1).ToString();
            res += Convert.ToChar(value.Vmecuhn2).ToString();
            res += Convert.ToChar(value.Vmecuhn3).ToString();
            res += Convert.ToChar(value.Vmecuhn4).ToString();

            // Each nibble becomes one character by adding 0x30, e.g. ModuleNumber 0x01 gives "0"
            // then "1". Nibbles 0–9 map to the digits '0'–'9'.
            byte ch = (byte)(((value.ModuleNumber & 0xF0) >> 4) + 0x30);
            res += Convert.ToChar(ch).ToString();
            ch = (byte)((value.ModuleNumber & 0x0F) + 0x30);
            res += Convert.ToChar(ch).ToString();
            ch = (byte)(((value.ModuleType & 0xF0) >> 4) + 0x30);
            res += Convert.ToChar(ch).ToString();
            ch = (byte)((value.ModuleType & 0x0F) + 0x30);
            res += Convert.ToChar(ch).ToString();

            res += Convert.ToChar(value.HwPartNumber0).ToString();
            res += Convert.ToChar(value.HwPartNumber1).ToString();
            res += Convert.ToChar(value.HwPartNumber2).ToString();
            res += Convert.ToChar(value.HwPartNumber3).ToString();
            res += Convert.ToChar(value.HwPartNumber4).ToString();
            res += Convert.ToChar(value.HwPartNumber5).ToString();
            res += Convert.ToChar(value.HwPartNumber6).ToString();
            res += Convert.ToChar(value.HwPartNumber7).ToString();

            res += Convert.ToChar(value.HwRevision0).ToString();
            res += Convert.ToChar(value.HwRevision1).ToString();
            res += Convert.ToChar(value.HwRevision2).ToString();

            res += Convert.ToChar(value.HwSerialNumber0).ToString();
            res += Convert.ToChar(value.HwSerialNumber1).ToString();
            res += Convert.ToChar(value.HwSerialNumber2).ToString();
            res += Convert.ToChar(value.HwSerialNumber3).ToString();
            res += Convert.ToChar(value.HwSerialNumber4).ToString();
            res += Convert.ToChar(value.HwSerialNumber5).ToString();
            res += Convert.ToChar(value.HwSerialNumber6).ToString();
            res += Convert.ToChar(value.HwSerialNumber7).ToString();

            return new ReadModify(
                            ReadModifyParameterType.VehicleManufacturerEcuHwNumber,                                 // Type
                            WPResources.WPVehicleManufacturerHardwareNumber,                                        // Display Value
                            res,                                                                                    // Value
                            new ReadModifyParameterMetadata(                                                        // MetaData
                                                KeyboardDataType.Any,
                                                28,
                                                28,
                                                -1d,
                                                -1d,
                                                KeyboardInputType.Alphabetic));
        }

        /// <summary>
        /// The 13 matches the 13 ASCII bytes that UpdateDigitalReadModifyParameter writes for this
        /// type.
        /// </summary>
        private ReadModify GetMercedesTruckHWPartNumber(string value)
        {
            return new ReadModify(
                ReadModifyParameterType.MercedesTruckHWPartNumber,                                   // Type
                WPResources.MercedesTruckHWPartNumber,                                          // Display Value
                value,                                                                              // Value
                new ReadModifyParameterMetadata(                                                    // MetaData
                                    KeyboardDataType.Any,
                                    0,
                                    13,
                                    -1d,
                                    -1d,
                                    KeyboardInputType.Alphabetic));
        }

        /// <summary>
        /// Same shape as the hardware part number, also written back as 13 ASCII bytes.
        /// </summary>
        private ReadModify GetMercedesTruckSWPartNumber(string value)
        {
            return new ReadModify(
                ReadModifyParameterType.MercedesTruckSWPartNumber,                                   // Type
                WPResources.MercedesTruckSWPartNumber,                                          // Display Value
                value,                                                                              // Value
                new ReadModifyParameterMetadata(                                                    // MetaData
                                    KeyboardDataType.Any,
                                    0,
                                    13,
                                    -1d,
                                    -1d,
                                    KeyboardInputType.Alphabetic));
        }

        /// <summary>
        /// A 4-character editor; the value is saved through the hex string writer as 3 bytes.
        /// </summary>
        private ReadModify GetHWVersionInformation(string value)
        {
            return new ReadModify(
                ReadModifyParameterType.HWVersionInformation,                   // Type
                WPResources.HWVersionInformation,                               // Display Value
                value,                                                          // Value
                new ReadModifyParameterMetadata(
                    KeyboardDataType.Any,
                    4,
                    4,
                    -1d,
                    -1d,
                    KeyboardInputType.AlphaNumeric));                        // MetaData
        }

        /// <summary>
        /// Same editor as the hardware version, and saved the same way as 3 bytes from hex text.
        /// </summary>
        private ReadModify GetSWVersionInformation(string value)
        {
            return new ReadModify(
                ReadModifyParameterType.SWVersionInformation,                   // Type
                WPResources.SWVersionInformation,                               // Display Value
                value,                                                          // Value
                new ReadModifyParameterMetadata(
                    KeyboardDataType.Any,                  
                    4,
                    4,
                    -1d,
                    -1d,
                    KeyboardInputType.AlphaNumeric));                        // MetaData
        }

        /// <summary>
        /// Appending each char gives 12 characters, matching the 12-character editor and the bytes
        /// UpdateApplicationSoftwareId copies back from index 1.
        /// </summary>
        private ReadModify GetAppSwIdent(ApplicationSoftwareIdentificationParameters value)
        {
            string res = string.Empty;

            res += Convert.ToChar(value.SwIdString0);
            res += Convert.ToChar(value.SwIdString1);
            res += Convert.ToChar(value.SwIdString2);
            res += Convert.ToChar(value.SwIdString3);
            res += Convert.ToChar(value.SwIdString4);
            res += Convert.ToChar(value.SwIdString5);
            res += Convert.ToChar(value.SwIdString6);
            res += Convert.ToChar(value.SwIdString7);
            res += Convert.ToChar(value.SwIdString8);
            res += Convert.ToChar(value.SwIdString9);
            res += Convert.ToChar(value.SwIdString10);
            res += Convert.ToChar(value.SwIdString11);

            return new ReadModify(
                            ReadModifyParameterType.ApplicationSoftwareIdentification,                          // Type
                            WPResources.WPApplicationSwIdentification,                                          // Display Value
                            res,                                                                                // Value
                            new ReadModifyParameterMetadata(                                                    // MetaData
                                                KeyboardDataType.Any,
                                                12,
                                                12,
                                                -1d,
                                                -1d,
                                                KeyboardInputType.Alphabetic));
        }

        /// <summary>
        /// Hex form doubles the editor length and uses the numeric keyboard. ReadSystemName always
        /// passes false.
        /// </summary>
        private ReadModify GetSystemName(string value, byte expectedLength, bool hexFormat)
        {
            if (hexFormat)
            {
                int length = expectedLength * 2;

                return new ReadModify(
                                ReadModifyParameterType.SystemNameOrEngineType,                                 // Type
                                WPResources.SystemName,                                                               // Display Value
                                value,                                                                          // Value
                                new ReadModifyParameterMetadata(                                                // MetaData
                                                    KeyboardDataType.Any,   
                                                    length,
                                                    length,
                                                    -1d,
                                                    -1d,
                                                    KeyboardInputType.Numeric));
            }
            else
            {
                return new ReadModify(
                                ReadModifyParameterType.SystemNameOrEngineType,                                 // Type
                                WPResources.SystemName,                                                               // Display Value
                                value,                                                                          // Value
                                new ReadModifyParameterMetadata(                                                // MetaData
                                                    KeyboardDataType.Any,
                                                    expectedLength,
                                                    expectedLength,
                                                    -1d,
                                                    -1d,
                                                    KeyboardInputType.Alphabetic));
            }
        }
        

        /// <summary>
        /// Fixed at 16 characters, the same count the chassis write sends.
        /// </summary>
        private ReadModify GetChassisIdent(string value)
        {
            return new ReadModify(
                            ReadModifyParameterType.ChassisIdent,                                                   // Type
                            WPResources.WPChassisIdentification,                                                    // Display Value
                            value,                                                                                  // Value
                            new ReadModifyParameterMetadata(                                                        // MetaData
                                                KeyboardDataType.Any, 
                                                16, 
                                                16, 
                                                -1d, 
                                                -1d, 
                                                KeyboardInputType.Alphabetic));
        }

        /// <summary>
        /// Sets AppDataId to 0, copies the edited ASCII into AppDataIdParameters from index 1, and
        /// sends the first 8 bytes for the SE5000 models. For example, a 7-character value fills
        /// indices 1–7, so the 8 bytes sent are index 0 plus those characters. Other models send
        /// nothing and return false.
        /// </summary>
        private bool UpdateApplicationDataId(KlineDigitalRDITypes klineDigitalRDITypes, ReadModify param)
        {
            FormatSendTachoMainParameters dataFormat = new FormatSendTachoMainParameters();
            ApplicationDataIdentificationParameters value = new ApplicationDataIdentificationParameters();
            System.Text.ASCIIEncoding enc = new System.Text.ASCIIEncoding();

            bool retVal = false;

            byte[] data = new byte[8];
            // ASCIIEncoding replaces characters outside ASCII with '?'. A value longer than the
            // array's room after index 1 makes Array.Copy throw ArgumentException.
            byte[] appname = enc.GetBytes(param.Value);

            value.AppDataId = 0x00;
            Array.Copy(appname, 0, value.AppDataIdParameters, 1, appname.Length);

            if (TachoType.TachoId == EnumSupportedTachographModel.SE5000CONNECT_V01 || 
                TachoType.TachoId == EnumSupportedTachographModel.SE5000_V01)
            {
                Array.Copy(value.AppDataIdParameters, 0, data, 0, data.Length);
                retVal = dataFormat.FormatApplicationDataId(InterfaceComms, TachoType.TachoNameId, data, Digital_RDI_Response);
            }

            return retVal;
        }

        /// <summary>
        /// Both writers address the RDI type passed in and are given expectedLength. The hex writer
        /// takes hex text and the ASCII writer takes plain text.
        /// </summary>
        private bool UpdateECUSwNum(KlineDigitalRDITypes klineDigitalRDITypes, string value)
        {
            bool retVal = false;
            FormatSendTachoMainParameters dataFormat = new FormatSendTachoMainParameters();
            bool hexFormat = false;
            byte expectedLength = 0x00;

            // Must stay in step with ReadVehManufECUSwNum so the written length matches the one
            // that was read and edited.
            if (parameterFD45 == 0)             // APP
            {
                expectedLength = 0x0D;
            }
            else if (parameterFD45 == 3)        // ECUSN
            {
                expectedLength = 0x0A;
                hexFormat = true;
            }
            else
            {
                expectedLength = 0x0A;
            }

            if (hexFormat)
            {
                retVal = dataFormat.FormatSendDigitalHEXStringParameter(InterfaceComms, value, expectedLength, klineDigitalRDITypes);
            }
            else
            {
                retVal = dataFormat.FormatSendDigitalASCIIStringParameter(InterfaceComms, value, expectedLength, klineDigitalRDITypes);
            }

            return retVal;
        }

        /// <summary>
        /// Writes the structured hardware number used when FD45 = 3. The prefix and module fields
        /// are set here, not taken from the edited text. ModuleNumber and ModuleType of 0x01 read
        /// back later as "0101".
        /// </summary>
        private bool UpdateECUHwNum(KlineDigitalRDITypes klineDigitalRDITypes, string value)
        {
            bool retVal = false;
            FormatSendTachoMainParameters dataFormat = new FormatSendTachoMainParameters();
            VehicleManufacturerECUHardwareNumberParameters vmecuhnVal = new VehicleManufacturerECUHardwareNumberParameters();
            System.Text.ASCIIEncoding enc = new System.Text.ASCIIEncoding();

            vmecuhnVal.Vmecuhn0 = 0x54;
            vmecuhnVal.Vmecuhn1 = 0x45;
            vmecuhnVal.Vmecuhn2 = 0x41;
            vmecuhnVal.Vmecuhn3 = 0x32;
            vmecuhnVal.Vmecuhn4 = 0x2b;
            vmecuhnVal.ModuleNumber = 0x01;
            vmecuhnVal.ModuleType = 0x01;
            byte[] data = enc.GetBytes(value);
            // The edited text's ASCII bytes go in from offset 7. Text longer than the room after
            // offset 7 makes Array.Copy throw ArgumentException.
            Array.Copy(data, 0, vmecuhnVal.VehicleMECUHNParameters, 7, data.Length);

            retVal = dataFormat.FormatVMECUHNTorronixFormat(InterfaceComms, TachoType.TachoNameId, vmecuhnVal, Digital_RDI_Response);

            return retVal;
        }

        /// <summary>
        /// Inverse of GetECUIdentification. It reads two-character groups at even offsets: BCD for
        /// the part number, release week/year and manufacturing date fields, and hex for the
        /// supplier and first two diagnostic ids. DiagnosticId2 is always written as 0, so
        /// characters 24–25 of the edited text are ignored.
        /// </summary>
        private bool UpdateECUIdent(KlineDigitalRDITypes klineDigitalRDITypes, string value)
        {
            bool retVal = false;
            FormatSendTachoMainParameters dataFormat = new FormatSendTachoMainParameters();
            ECUIdentification unitsVal = new ECUIdentification();

            unitsVal.MBSachnummer0 = BcdConverter.BcdFromString(value, (byte)0);
            unitsVal.MBSachnummer1 = BcdConverter.BcdFromString(value, (byte)2);
            unitsVal.MBSachnummer2 = BcdConverter.BcdFromString(value, (byte)4);
            unitsVal.MBSachnummer3 = BcdConverter.BcdFromString(value, (byte)6);
            unitsVal.MBSachnummer4 = BcdConverter.BcdFromString(value, (byte)8);
            unitsVal.HardwareReleaseWeek = BcdConverter.BcdFromString(value, (byte)10);
            unitsVal.HardwareReleaseYear = BcdConverter.BcdFromString(value, (byte)12);
            unitsVal.SoftwareReleaseWeek = BcdConverter.BcdFromString(value, (byte)14);
            unitsVal.SoftwareReleaseYear = BcdConverter.BcdFromString(value, (byte)16);

            // Convert.ToByte with base 16 throws FormatException on non-hex characters. Substring
            // throws ArgumentOutOfRangeException when the text is shorter than 24 characters.
            unitsVal.SupplierId = Convert.ToByte(value.Substring(18, 2), 16);
            unitsVal.DiagnosticId0 = Convert.ToByte(value.Substring(20, 2), 16);
            unitsVal.DiagnosticId1 = Convert.ToByte(value.Substring(22, 2), 16);
            unitsVal.DiagnosticId2 = 0x00;

            unitsVal.ManufacturingDate0 = BcdConverter.BcdFromString(value, (byte)26);
            unitsVal.ManufacturingDate1 = BcdConverter.BcdFromString(value, (byte)28);
            unitsVal.ManufacturingDate2 = BcdConverter.BcdFromString(value, (byte)30);

            retVal = dataFormat.FormatECUId(InterfaceComms, TachoType.TachoNameId, unitsVal, Digital_RDI_Response); 

            return retVal;
        }

        /// <summary>
        /// Recomputes the length from FD45 alone, e.g. FD45 = 3 sends 8 bytes and FD45 = 0 sends
        /// 32. There is no model test, so a model that read with length 0 is written with one of
        /// these lengths.
        /// </summary>
        private bool UpdateSystemNameOrEngineType(KlineDigitalRDITypes klineDigitalRDITypes, string value)
        {
            bool retVal = false;
            FormatSendTachoMainParameters dataFormat = new FormatSendTachoMainParameters();
            bool hexFormat = false;
            byte expectedLength = 0x00;

            if (parameterFD45 == 2)             // VMSN 
            {
                expectedLength = 0x0D;
            }
            else if (parameterFD45 == 3)        // ECUSN
            {
                expectedLength = 0x08;
            }
            else
            {
                expectedLength = 0x20;
                hexFormat = false;
            }

            if (hexFormat)
            {
                retVal = dataFormat.FormatSendDigitalHEXStringParameter(InterfaceComms, value, expectedLength, klineDigitalRDITypes);
            }
            else
            {
                retVal = dataFormat.FormatSendDigitalASCIIStringParameter(InterfaceComms, value, expectedLength, klineDigitalRDITypes);
            }

            return retVal;
        }

        /// <summary>
        /// Sets NoOfModules to 1, copies the edited ASCII into AppSwIdParameters from index 1 and
        /// sets the terminator. The unit whose name id is "SE5000" gets only the first 13 bytes,
        /// which are index 0 plus 12 characters. Other units get the whole array. Security is
        /// raised here and reset only on success.
        /// </summary>
        private bool UpdateApplicationSoftwareId(KlineDigitalRDITypes klineDigitalRDITypes, ReadModify param)
        {
            FormatSendTachoMainParameters dataFormat = new FormatSendTachoMainParameters();
            ApplicationSoftwareIdentificationParameters value = new ApplicationSoftwareIdentificationParameters();
            SecurityLevelDataProvider securityLevelProvider = new SecurityLevelDataProvider(InterfaceComms);

            securityLevelProvider.SetToSystemLevelSecurity();

            System.Text.ASCIIEncoding enc = new System.Text.ASCIIEncoding();

            bool retVal = false;

            byte[] data = new byte[13];
            byte[] appname = enc.GetBytes(param.Value);

            value.NoOfModules = 0x01;
            // Text longer than the array's room after index 1 makes Array.Copy throw
            // ArgumentException.
            Array.Copy(appname, 0, value.AppSwIdParameters, 1, appname.Length);
            value.NullTerminator = 0x00;

            if (TachoType.TachoNameId == "SE5000")
            {
                Array.Copy(value.AppSwIdParameters, 0, data, 0, 13);
                retVal = dataFormat.FormatApplicationSwId(InterfaceComms, TachoType.TachoNameId, data, Digital_RDI_Response);
            }
            else
            {
                retVal = dataFormat.FormatApplicationSwId(InterfaceComms, TachoType.TachoNameId, value.AppSwIdParameters, Digital_RDI_Response);
            }

            if (retVal)
            {
                securityLevelProvider.ResetToStandardLevelSecurity(TachoType.TachoNameId);
            }

            return retVal;
        }

        /// <summary>
        /// Routes a simple write to the right formatter and byte length by RDI type. Types with no
        /// case, and the three cases that only break, return false. A SyleliaCommunicationException
        /// passes through unchanged. Any other exception is rethrown as a general Exception that
        /// carries only the original's inner exception.
        /// </summary>
        private bool UpdateDigitalReadModifyParameter(KlineDigitalRDITypes digitalParam, string value, 
                                                        ReadModifyParameterType paramType = ReadModifyParameterType.Spare)
        {
            FormatSendTachoMainParameters dataFormat = new FormatSendTachoMainParameters();
            FormatSendTachoAdditionalParameters dataFormatAdditional = new FormatSendTachoAdditionalParameters();

            SecurityLevelDataProvider securityLevelProvider = new SecurityLevelDataProvider(InterfaceComms);

            try
            {
                bool result = false;

                switch (digitalParam)
                {
                    case KlineDigitalRDITypes.EcuApplicationDataIdFirstbyteF002:
                        break;
                    case KlineDigitalRDITypes.ActiveDiagnosticSession:
                        // ValueToByte needs decimal text from 0 to 255; other text throws and is
                        // rewrapped below.
                        result = dataFormat.FormatSendDigitalSingleByteParameter(InterfaceComms, ValueToByte(value), digitalParam);
                        break;
                    case KlineDigitalRDITypes.VmSparePartNumberFd21:
                        // Mirrors the BCD choice in ReadVehManufSparePartNum: the SE5000 models
                        // with FD45 = 1 and FD51 = 1, or the QUARIREX model with FD45 not 2 and
                        // FD51 = 1. Everything else is sent in plain form.
                        if((parameterFD45 == 1 && parameterFD51 == 1 && TachoType.TachoId == EnumSupportedTachographModel.SE5000CONNECT_V01) 
                            || (parameterFD45 == 1 && parameterFD51 == 1 && TachoType.TachoId == EnumSupportedTachographModel.SE5000_V01)                
                            || (parameterFD45 != 2 && parameterFD51 == 1 && TachoType.TachoId == EnumSupportedTachographModel.QUARIREX_DTCO_2088_2188_006))
                        {
                            result = dataFormat.FormatVMSparePartNumber(InterfaceComms, TachoType.TachoNameId, value, true, 
                                                                        Digital_RDI_Response);
                        }
                        else
                        {
                            result = dataFormat.FormatVMSparePartNumber(InterfaceComms, TachoType.TachoNameId, value, false,
                                                                        Digital_RDI_Response);
                        }
                        break;
                    case KlineDigitalRDITypes.VmEcuSoftwareNumb:
                        break;
                    case KlineDigitalRDITypes.VmEcuSwVersionNumber:
                        break;
                    case KlineDigitalRDITypes.VmEcuHardwareNumber:
                        // Writes exactly as many bytes as the text has characters, e.g. 11 for an
                        // 11-character value.
                        result = dataFormat.FormatSendDigitalASCIIStringParameter(InterfaceComms, value, value.Length, digitalParam);
                        break;
                    // EngineType has no body and falls through, so it is sent the same way as the
                    // truck part numbers.
                    case KlineDigitalRDITypes.EngineType:
                    // The Mercedes truck part numbers are the 13 ASCII characters their reads take.
                    case KlineDigitalRDITypes.MercedesTruckHWPartnumber:
                    case KlineDigitalRDITypes.MercedesTruckSWPartnumber:
                        result = dataFormatAdditional.FormatSendDigitalASCIIStringParameter(InterfaceComms, value, 13, digitalParam);
                        break;
                    case KlineDigitalRDITypes.HWVersionInformation:
                        // Version information goes out as 3 bytes built from hex text, for both
                        // hardware and software.
                        result = dataFormatAdditional.FormatSendDigitalHEXStringParameter(InterfaceComms, value, 3, digitalParam);
                        break;
                    case KlineDigitalRDITypes.SWVersionInformation:
                        result = dataFormatAdditional.FormatSendDigitalHEXStringParameter(InterfaceComms, value, 3, digitalParam);
                        break;
                    case KlineDigitalRDITypes.ChassisIdentification:
                        // The reset runs whether or not the write succeeded, unlike in
                        // SaveSingleReadModifyParameter. Only an exception from the write skips
                        // it.
                        securityLevelProvider.SetToSystemLevelSecurity();
                        result = dataFormatAdditional.FormatSendDigitalASCIIStringParameter(InterfaceComms, value, 16, digitalParam);
                        securityLevelProvider.ResetToStandardLevelSecurity(TachoType.TachoNameId);
                        break;
                }

                return result;
            }
            catch (Common.XCut.SyleliaExceptions.SyleliaCommunicationException)
            {
                throw;
            }
            catch (Exception ex)
            {
                throw new Exception("General Exception", ex.InnerException);
            }
        }

        /// <summary>
        /// Convert.ToByte(string) parses decimal text in the current culture. It throws
        /// FormatException on bad text and OverflowException outside 0–255.
        /// </summary>
        static private byte ValueToByte(string value)
        {
            return Convert.ToByte(value);
        }

        static private UInt16 ValueToDoubleToUShort(string value)
        {
            double temp = Convert.ToDouble(value);
            temp = Math.Round((temp * 1000));
            return (UInt16)temp;
        }

        #endregion Private
    }
}
