/*
 * Configures a connected tachograph by loading a vehicle's configuration file, turning it into a
 * list of BlockData records and writing them one by one over K-Line comms. Work chooses a route by
 * tachograph model. SE5000 takes either an XML file or a hex-text file decoded to bytes, the
 * Connekt models take XML, and SE4400, Digital2 and Digital3 take the QUARIREX1381 XML format.
 * Every route parses the file before it opens comms. The SE5000 routes then check that the
 * connected unit's serial number and hardware version match the selected tacho, and drop the FD58
 * block (and FDB2 for Connekt models) if the unit is already activated. SendConfigData then writes
 * the blocks in list order, reports each result and a final completion message, and closes comms.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Diagnostics;
using Fenmerex.WP.Applications.SE5000CS.Libraries.BL.Interfaces.Models;
using Fenmerex.WP.Applications.SE5000CS.Libraries.BL.Messages;
using Fenmerex.WP.Applications.SE5000CS.Libraries.DA.DataProviders;
using Fenmerex.WP.Applications.SE5000CS.Libraries.DA.Interfaces.DataModels;
using Fenmerex.WP.Applications.SE5000CS.Libraries.DA.Interfaces.DataProviders;
using Fenmerex.WP.Common.Helpers.CaliburnMicroExtensions;
using Fenmerex.WP.Common.Services.Libraries.IFBoardComms;
using Fenmerex.WP.Common.Services.Contracts.KLine.TachoProvider.DataModels;
using Fenmerex.WP.Common.Services.Libraries.KLine.Messaging;
using static Fenmerex.WP.Common.Services.Libraries.KLine.KlineMessage;
using Fenmerex.WP.Common.Services.Libraries.SE5000ConfigurationFileParser;
using Fenmerex.WP.Common.XCut.Enum;
using Fenmerex.WP.Common.XCut.SyleliaExceptions;
using System.Threading;
using System.IO;
using System.Text;

namespace Fenmerex.WP.Applications.SE5000CS.Libraries.BL.Models
{
    public class ConfigureTachoModel : IConfigureTachoModel
    {
        /// <summary>
        /// Offset into a K-Line read response where CheckConnectedTacho starts the ASCII conversion
        /// of the returned value.
        /// </summary>
        private const byte            DIGI_DATA_POS                     = 7;
        /// <summary>
        /// Offset of the service byte in a read response; CheckConnectedTacho requires it to equal
        /// RDI_SID + SID_RESP_ADDON, i.e. 0x22 + 0x40 = 0x62, before it uses the data.
        /// </summary>
        private const byte            SID_POS                           = 4;
        private const byte            SID_RESP_ADDON                    = 0x40;
        private const byte            RDI_SID                           = 0x22;

        private readonly IConfigureTachoDataProvider tachoDataProvider;
        private readonly IInterfaceComms             interfaceComms;

        private readonly IManufacturerDataProvider   manufacturerDataProvider;
        /// <summary>
        /// Set by Work and read by CheckConnectedTacho, so the connection check compares against
        /// the tacho from the latest Work call; inside InitialiseComms and SendConfigData a
        /// parameter of the same name hides this field.
        /// </summary>
        private ITachographInformation               tacho;


        /// <summary>
        /// Only tachoDataProvider is checked for null; interfaceComms and manufacturerDataProvider
        /// are stored as given, and CloseComms tolerates a null interfaceComms.
        /// </summary>
        public ConfigureTachoModel(IConfigureTachoDataProvider tachoDataProvider, IInterfaceComms interfaceComms, IManufacturerDataProvider manufacturerDataProvider)
        {
            if (tachoDataProvider == null)
            {
                throw new SyleliaException("IConfigureTachoDataProvider is NULL", new ArgumentNullException(), EnumErrorCode.AllErrorUnexpectedDataReceived, new SyleliaAppExtendedExceptionInfo());
            }

            this.tachoDataProvider          = tachoDataProvider;
            this.interfaceComms             = interfaceComms;
            this.manufacturerDataProvider   = manufacturerDataProvider;
            EA.Subscribe(this);
        }


        /// <summary>
        /// Validates the vehicle and file name, stores currentTacho, then runs one parse-and-send
        /// route chosen by TachoId; outcomes arrive through the messages SendConfigData publishes
        /// rather than a return value, and a model outside the listed ones throws a
        /// SyleliaException.
        /// </summary>
        public void Work(IVehicle currentVehicleObject, ITachographInformation currentTacho, CancellationTokenSource cancellationToken)
        {
            if (currentVehicleObject is null)
                throw new NullReferenceException(nameof(currentVehicleObject));
           

            string fileName = currentVehicleObject.ConfigSheetFilePath;

            if (String.IsNullOrEmpty(fileName))
            {
                throw new SyleliaException("No Configuration File associated with current selected Vehicle", EnumErrorCode.ManufacturerModelConfigFileNameIsNull, new SyleliaAppExtendedExceptionInfo()
                {
                    TachoType   = currentTacho.TachoId,
                    SupportingData = "VehicleID = " + currentVehicleObject.VehicleID.ToString()
                });
            }

            tacho = currentTacho;

            //Check if this is a SE5K
            if(currentTacho.TachoId == EnumSupportedTachographModel.TachoSE5000)
            {
                // GetFilePath resolves the stored partial name to the first file in ConfigFiles
                // that starts with it, so the extension comes from the file found; the comparison
                // is case-sensitive, so only a lower-case .xml takes the XML route.
                if(Path.GetExtension(GetFilePath(fileName)) == ".xml")
                {
                    BeginParseSE5000Connekt(fileName, currentTacho.TachoId, cancellationToken);
                }
                else
                {
                    string result = ReadSE5000ConfigFile(fileName);

                    // An empty hex file yields an empty string, so no comms are opened and no
                    // completion message is published.
                    if (!String.IsNullOrEmpty(result))
                    {
                        BeginParseSE5000(currentTacho.TachoId, result, cancellationToken);
                    }
                }
               
            }
            else if (currentTacho.TachoId == EnumSupportedTachographModel.TachoSE5000Connekt ||
                     currentTacho.TachoId == EnumSupportedTachographModel.OptiDriveHDConnekt)
            {
                BeginParseSE5000Connekt(fileName, currentTacho.TachoId, cancellationToken);
            }
            //Check if this is an SE4400/DTCO
            else if (currentTacho.TachoId == EnumSupportedTachographModel.TachoSE4400 ||
                     currentTacho.TachoId == EnumSupportedTachographModel.TachoDigital2 ||
                     currentTacho.TachoId == EnumSupportedTachographModel.TachoDigital3)
            {
                string partNumber = currentTacho.SystemSupplierEcuHardwareNumber;

                // Drops the first five characters before the lookup, e.g. an 11-character number
                // keeps its last 6; a value shorter than five characters makes Remove throw
                // ArgumentOutOfRangeException.
                partNumber = partNumber.Remove(0, 5);

                int manuSE4400Count = manufacturerDataProvider.GetTachoVehicleConfigurationCount(partNumber);
                bool ignoreWriteErrors = false;
                // When the manufacturer data holds no configurations for this part number, write
                // failures are logged and passed over instead of stopping the run.
                if (manuSE4400Count == 0)
                {
                    ignoreWriteErrors = true;
                }
                BeginParseQUARIREX1381(fileName, cancellationToken, ignoreWriteErrors);
            }
            else
            {
                Trace.WriteLine("Invalid tachograph detected in ManufacturerSelectionModel.GetAllManufacturers()");
                throw new SyleliaException("Invalid tachograph detected", EnumErrorCode.Card_Xml_FatalBadValues, new SyleliaAppExtendedExceptionInfo() { TachoType = currentTacho.TachoId });
            }

        }

        /// <summary>
        /// Wraps any failure, including the SyleliaException that GetStringFromHexFile already
        /// throws, in a further SyleliaException that names the file.
        /// </summary>
        private string ReadSE5000ConfigFile(string configFileName)
        {
            string configFileString;
            try
            {
                configFileString = GetStringFromHexFile(configFileName);
            }
            catch (Exception e)
            {
                Trace.WriteLine(e.Message);
                throw new SyleliaException("Could not Convert Config File from Hex to String", e, EnumErrorCode.AllErrorUnexpectedDataReceived, new SyleliaAppExtendedExceptionInfo() { SupportingData = "ConfigFileName = " + configFileName });
            }

            return configFileString;
        }

        private void BeginParseSE5000(EnumSupportedTachographModel tachoId, string configDataString, CancellationTokenSource cancellationToken)
        {
            // The hex text is decoded to raw bytes, and the whole file is parsed before comms
            // start, so a parse error leaves the tacho untouched.
            ConfigurationDataParser configDataParser = new ConfigurationDataParser(GetByteArrayFromString(configDataString), tachoId);
            List<BlockData> configDataOutput = configDataParser.ParseSE5000ConfigData();

            // Configuration data is parsed here

            //Initialise comms to Tacho
            bool initialisedComms = InitialiseComms(cancellationToken, tachoId);

            if (initialisedComms)
            {
                //Check KLine Message to make sure fitted tacho is what was expected
                if (!CheckConnectedTacho(interfaceComms))
                {
                    // Comms are closed here because the exception skips SendConfigData, which
                    // would otherwise close them.
                    CloseComms();
                    throw new SyleliaException("Connected VU different from detection result", EnumErrorCode.Card_Xml_FatalBadValues, new SyleliaAppExtendedExceptionInfo());
                }

                // Check if the tacho is activated or not
                bool isTachoActivated = this.tachoDataProvider.IsTachoActivated(this.interfaceComms);

                // Tacho activated check and removal of RDI FD 58 if it is activated
                if (isTachoActivated)
                {
                    // Each block's RDI needs at least two bytes for this test; only the first
                    // matching block is removed, and when none matches Remove gets the default
                    // value and the list stays unchanged.
                    var query = configDataOutput.Where(dataBlocks => dataBlocks.RDI[0] == 0xFD && dataBlocks.RDI[1] == 0x58);
                    configDataOutput.Remove(query.FirstOrDefault());
                }

                // isTachoActivated is passed on so that SendConfigData also skips any FD58 block
                // still left in the list.
                SendConfigData(configDataOutput, cancellationToken, tachoId, isTachoActivated);
            }
            else
            {
                Trace.WriteLine("Could not connect to comms");
                throw new SyleliaCommunicationException("Could not connect to comms", EnumErrorCode.AllErrorUnexpectedDataReceived, new SyleliaAppExtendedExceptionInfo() { SupportingData = "Unable to get exact error due to code abstraction" });
            }
        }

        private void BeginParseSE5000Connekt(string configFileName, EnumSupportedTachographModel tachoModel, CancellationTokenSource cancellationToken)
        {
            ConfigurationDataParser configDataParser = new ConfigurationDataParser(tachoModel);
            var configPath = GetFilePath(configFileName);
            // Call description: this call passes an xml configuration file that is to be extracted and umarshalled into class properties
            // for the TachoProvider to utilise and send sequentially to the DUT
            // Actions: extraction and umarshalling to class property are carried out in this call
            List<BlockData> configDataOutput = configDataParser.ParseSE5000ConnektConfigData(configPath);

            bool initialisedComms = InitialiseComms(cancellationToken, tachoModel);

            if (initialisedComms)
            {
                //Check KLine Message to make sure fitted tacho is what was expected
                if (!CheckConnectedTacho(interfaceComms))
                {
                    CloseComms();
                    throw new SyleliaException("Connected VU different from detection result", EnumErrorCode.Card_Xml_FatalBadValues, new SyleliaAppExtendedExceptionInfo());
                }

                //Check activation status of tacho
                bool isTachoActivated = tachoDataProvider.IsTachoActivated(interfaceComms);

                if (isTachoActivated)
                {
                    // SingleOrDefault throws InvalidOperationException if the file yields two
                    // blocks with the same RDI, so a duplicate FD58 or FDB2 aborts the run before
                    // any write.
                    var fd58 = configDataOutput.SingleOrDefault(p => p.RDI[0] == 0xFD && p.RDI[1] == 0x58);
                    var fdb2 = configDataOutput.SingleOrDefault(p => p.RDI[0] == 0xFD && p.RDI[1] == 0xB2);
                    if (fd58 != null)
                        configDataOutput.Remove(fd58);
                    if (fdb2 != null)
                        configDataOutput.Remove(fdb2);
                    Trace.WriteLine("Tacho is activated, removing fd58 & fdB2 from configurable parameters");
                }

                SendConfigData(configDataOutput, cancellationToken, tachoModel, isTachoActivated);
            }
            else
            {
                Trace.WriteLine("Could not connect to comms");
                throw new SyleliaCommunicationException("Could not connect to comms", EnumErrorCode.AllErrorUnexpectedDataReceived, new SyleliaAppExtendedExceptionInfo() { SupportingData = "Unable to get exact error due to code abstraction" });
            }
        }

        private void BeginParseQUARIREX1381(string configFileName, CancellationTokenSource cancellationToken, bool ignoreWriteErrors)
        {
            // The parser, comms and sending all use TachoSE4400, whichever of SE4400, Digital2 or
            // Digital3 Work saw, and this route makes no serial-number or activation check.
            ConfigurationDataParser configDataParser = new ConfigurationDataParser(EnumSupportedTachographModel.TachoSE4400);

            var configPath = GetFilePath(configFileName);

            // Call description: this call passes an xml configuration file that is to be extracted and umarshalled into class properties
            // for the TachoProvider to utilise and send sequentially to the DUT
            // Actions: extraction and umarshalling to class property are carried out in this call
            List<BlockData> configDataOutput = configDataParser.ParseQUARIREX1381ConfigData(configPath);

            //Initialise comms to Tacho
            bool initialisedComms = InitialiseComms(cancellationToken, EnumSupportedTachographModel.TachoSE4400);

            if (initialisedComms)
            {
                // Activation is passed as false, so no block is skipped on this route.
                SendConfigData(configDataOutput, cancellationToken, EnumSupportedTachographModel.TachoSE4400, false, ignoreWriteErrors);
            }
            else
            {
                Trace.WriteLine("Could not connect to comms");
                throw new SyleliaCommunicationException("Could not connect to comms", EnumErrorCode.AllErrorUnexpectedDataReceived, new SyleliaAppExtendedExceptionInfo() { SupportingData = "Unable to get exact error due to code abstraction" });
            }
        }

        /// <summary>
        /// Cancellation is checked on both sides of StartComms; a cancel during start closes any
        /// opened comms and returns false, which callers report as a SyleliaCommunicationException.
        /// </summary>
        private bool InitialiseComms(CancellationTokenSource cancellationToken, EnumSupportedTachographModel tacho)
        {
            bool result;
            if (cancellationToken.IsCancellationRequested)
            {
                return false;
            }

            result = tachoDataProvider.StartComms(interfaceComms, tacho, KlineMessageTypes.KLINE_PROG_MESSAGE, true, 10000);

            if (cancellationToken.IsCancellationRequested)
            {
                tachoDataProvider.CloseComms(interfaceComms);
                return false;
            }

            return result;
        }

        /// <summary>
        /// Reads the serial number and then the hardware version over K-Line, converting each to
        /// ASCII from DIGI_DATA_POS and comparing it with the stored tacho; a failed read, a wrong
        /// service byte or any mismatch returns false, and the hardware read only happens once the
        /// serial matches.
        /// </summary>
        private bool CheckConnectedTacho(IInterfaceComms interfaceComms)
        {
             //Straight after comms configure check vehicle/KLine health
          
            KLineMessageRoutines routines = new KLineMessageRoutines();

            // read fitted Tacho's serial number
            var kLineResult = routines.ReadData(interfaceComms, KlineDigitalRDITypes.SerialNumber1);

            // status is tested first, so receivedData is only indexed after a successful read.
            if (kLineResult.status && kLineResult.receivedData[SID_POS] == (RDI_SID + SID_RESP_ADDON))
            {
                var serialNumber = routines.ConvertToAscii(kLineResult.receivedData, DIGI_DATA_POS);

                if (serialNumber != this.tacho.EcuSerialNumber)
                {
                    return false;
                }
            }
            else
            {
                return false;
            }

            // read fitted Tacho's hardware version number
            kLineResult = routines.ReadData(interfaceComms, KlineDigitalRDITypes.SystemSupplierEcuHardwareVersionNumber);

            if (kLineResult.status && kLineResult.receivedData[SID_POS] == (RDI_SID + SID_RESP_ADDON))
            {
                var hwVersionNumber = routines.ConvertToAscii(kLineResult.receivedData, DIGI_DATA_POS);

                if (hwVersionNumber != this.tacho.SystemSupplierEcuHardwareVersionNumber)
                {
                    return false;
                }
            }
            else
            {
                return false;
            }

            return true;
        }

        // NOTE: ignoreWriteErrors is to ignore Tacho write errors but still record them.
        private void SendConfigData(IList<BlockData> configDataOutput, CancellationTokenSource cancellationToken, EnumSupportedTachographModel tacho, bool isTachoActivated = false, bool ignoreWriteErrors = false)
        {
            bool       success = false;

            // Built over the shared interfaceComms; for the QUARIREX family the level 1 security
            // is set before any write.
            SecurityLevelDataProvider securityLevelServices = new SecurityLevelDataProvider(this.interfaceComms);

            if (tacho == EnumSupportedTachographModel.TachoSE4400 ||
                tacho == EnumSupportedTachographModel.TachoDigital2 || 
                tacho == EnumSupportedTachographModel.TachoDigital3)
            {
                securityLevelServices.SetToQUARIREXLevel1Security();
            }

            // A 1-based position reported with each result; it also advances for skipped blocks,
            // so it tracks the position in configDataOutput against its Count.
            int index = 1;

            foreach (var i in configDataOutput)
            {
                i.PrintRDIData();

                // Cancelling mid-run closes comms and returns without publishing a completion
                // message.
                if (cancellationToken.IsCancellationRequested)
                {
                    tachoDataProvider.CloseComms(interfaceComms);
                    return;
                }

                //Check if FD58 is to be skipped
                if ((tacho == EnumSupportedTachographModel.TachoSE5000 || tacho == EnumSupportedTachographModel.TachoSE5000Connekt || tacho == EnumSupportedTachographModel.OptiDriveHDConnekt)
                    && isTachoActivated && i.RDI[0] == 0xFD && i.RDI[1] == 0x58)
                {
                    // This branch handles an FD58 block left in the list when the tacho is
                    // activated: the block is only printed, neither written nor reported, though
                    // index still advances.
                    i.PrintRDIData();
                }
                else
                {
                    // An empty F91E on an OptiDrive HD Connekt is written as a 1
                    if(tacho == EnumSupportedTachographModel.OptiDriveHDConnekt && i.RDI.Length == 2 && i.RDI[0] == 0xF9 && i.RDI[1] == 0x1E && 
                        i.Data[0] == 0x00 && i.Data[1] == 0x00)
                    {
                        // The block's data is changed in place, e.g. 00 00 becomes 00 01, so the
                        // list keeps the altered value; Data must hold at least two bytes for the
                        // test above.
                        i.Data[1] = 0x01;
                    }
                    // success is overwritten for each block, so after the loop it reflects the
                    // last write made.
                    success = tachoDataProvider.WriteDataToTacho(interfaceComms, cancellationToken, i);

                    EA.Publish(new SE5000CSConfigResultMessage(success, i, index, configDataOutput.Count));

                    // Without ignoreWriteErrors the first failed write stops the loop, and later
                    // blocks are neither written nor reported.
                    if (!success && !ignoreWriteErrors)
                    {
                        break;
                    }

                    if (!success && ignoreWriteErrors)
                    {
                        Trace.WriteLine("Failed to write this RDI but ignoring the failure");
                    }
                }

                index++;
            }

            // Forcing success lets the SE4400 follow-up steps run even after failed writes; with
            // an empty list and errors not ignored, success stays false.
            if (ignoreWriteErrors)
            {
                success = true;
            }

            // Only TachoSE4400 reaches this step; the ticket result replaces success, so a failed
            // print also skips the reset below.
            if (success && tacho == EnumSupportedTachographModel.TachoSE4400)
            {
                securityLevelServices.ResetToStandardLevelSecurity("1381");

                success = tachoDataProvider.PrintQUARIREX1381Ticket(interfaceComms, cancellationToken);
            }

            // Comms are closed before the reset call, which still receives interfaceComms.
            tachoDataProvider.CloseComms(interfaceComms);

            //Hard reset the tacho
            if(success && tacho == EnumSupportedTachographModel.TachoSE4400)
            {
                success = tachoDataProvider.ResetDigitalTacho(interfaceComms, cancellationToken, KlineMessageTypes.ECU_RESET);
            }

            EA.Publish(new SE5000CSConfigCompleteMessage(success));
        }

        /// <summary>
        /// Returns false without calling the provider when interfaceComms is null; otherwise it
        /// returns the provider's result.
        /// </summary>
        public bool CloseComms()
        {
            if(this.interfaceComms != null)
            {
                return tachoDataProvider.CloseComms(interfaceComms);
            }

            return false;
        }

        /// <summary>
        /// Both overloads forward to the provider and differ only in whether the serial number is
        /// an int or a string.
        /// </summary>
        public void UpdateDb(int vehicleId, int serialNumber, string tachoPartNumber)
        {
            tachoDataProvider.UpdateDB(vehicleId, serialNumber, tachoPartNumber);
        }

        public void UpdateDb(int vehicleId, string serialNumber, string tachoPartNumber)
        {
            tachoDataProvider.UpdateDB(vehicleId, serialNumber, tachoPartNumber);
        }

        private string GetStringFromHexFile(string fileName)
        {
            string configPath = GetFilePath(fileName);
            StringBuilder fileContents = new StringBuilder();

            try
            {
                using (StreamReader sr = new StreamReader(configPath))
                {
                    string line;
                    while ((line = sr.ReadLine()) != null)
                    {
                        fileContents.Append(line);
                    }
                }
            }
            catch (Exception e)
            {
                throw new SyleliaException(e.Message, e, EnumErrorCode.AllErrorUnexpectedDataReceived, new SyleliaAppExtendedExceptionInfo() { SupportingData = "fileName = " + fileName });
            }
            return fileContents.ToString();
        }

        private string GetFilePath(string partialName)
        {
            Trace.WriteLine("GetFilePath(" + partialName + ")");

            // ConfigFiles is a relative path, so it is resolved against the process's current
            // directory.
            DirectoryInfo hdDirectoryInWhichToSearch = new DirectoryInfo("ConfigFiles");

            string fullName;
            try
            {
                // GetFiles runs twice, once for the trace and once for the result; with no match,
                // First throws InvalidOperationException, which becomes an AllErrorFileNotExists
                // SyleliaException, and with several matches the winner depends on the order
                // GetFiles returns.
                Trace.WriteLine("Directory.GetFiles = " + hdDirectoryInWhichToSearch.GetFiles(partialName + "*").First().FullName);

                fullName = hdDirectoryInWhichToSearch.GetFiles(partialName + "*").First().FullName;
            }
            catch (Exception e)
            {
                throw new SyleliaException(e.Message, e, EnumErrorCode.AllErrorFileNotExists, new SyleliaAppExtendedExceptionInfo() { SupportingData = "fileName = " + partialName });
            }

            return fullName;
        }

        /// <summary>
        /// Reads the text two characters at a time as hex bytes, e.g. 0A1B2 gives 0x0A and 0x1B and
        /// drops the unpaired final 2; a non-hex pair makes Convert.ToByte throw FormatException.
        /// </summary>
        private byte[] GetByteArrayFromString(string fullHexString)
        {
            List<byte> byteArray = new List<byte>();

            for (int i = 0; i < fullHexString.Length; i++)
            {
                if (i + 1 < fullHexString.Length)
                {
                    string concString = String.Format("{0}{1}", fullHexString[i], fullHexString[i + 1]);
                    byteArray.Add(Convert.ToByte(concString, 16));
                    i++;
                }
            }

            return byteArray.ToArray();
        } 
    }
}
