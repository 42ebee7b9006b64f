using System.Collections.Generic;
using Fenmerex.WP.Common.Services.Libraries.ConnectedService;
using Fenmerex.WP.Common.Services.Libraries.ConnectedService.DataModels;
using Fenmerex.WP.Applications.DSRCConfigStation.Libraries.DA.Interfaces.DataModels;
using Fenmerex.WP.Applications.DSRCConfigStation.Libraries.DA.Interfaces.DataProviders;
using Fenmerex.WP.Applications.DSRCConfigStation.Libraries.DA.DataModels;
using System.Text;
using System;
using System.Linq;
using System.Threading.Tasks;

namespace Fenmerex.WP.Applications.DSRCConfigStation.Libraries.DA.DataProviders
{
    /// <summary>
    /// Cloud repository
    /// </summary>
    public class DSRCCloudDataProvider : IDSRCCloudDataProvider
    {
        private readonly UpgradeCentralService ucService;

        /// <summary>
        /// Constructor
        /// </summary>
        public DSRCCloudDataProvider() : base()
        {
            ucService = new UpgradeCentralService();
        }

        /// <summary>
        /// Retrieves the available informations to flash the DSRC from the upgrade central
        /// </summary>
        /// <param name="dsrcData">The current ECU data</param>
        /// <returns>The data retrieved from upgrade central regarding the DSRC</returns>
        public IDSRCData GetDSRCData(IDSRCData dsrcData)
        {
            DSRCDataResponse response = new();
            // The service call is async but this interface is synchronous, so it runs on the
            // thread pool and blocks until done; a failure surfaces as an AggregateException from
            // Wait rather than the service's own exception.
            Task.Run(async () => { response = await ucService.DSRCDataRequestAsync(dsrcData.SerialNumber); }).Wait();
            dsrcData.HWNumber = response.HardwareNumber;
            // Version is the suffix followed by the revision with no separator, for example "A"
            // and "03" give "A03"; this combined form is what the upgrade requests send back as
            // HardwareVersion.
            dsrcData.HWVersion = response.HardwareVersionSuffix + response.HardwareVersionRevision;
            dsrcData.SWNumber = response.SoftwareNumber;
            dsrcData.SWVersion = response.SoftwareVersion;
            return dsrcData;
        }

        /// <summary>
        /// Gets the content of the SW update from central
        /// </summary>
        /// <param name="dsrcData">The information regarding the ECU</param>
        /// <returns>The binaries to flash</returns>
        public IDSRCUpdate GetDSRCUpdate(IDSRCData dsrcData)
        {
            DSRCUpgradeRequest request = new()
            {
                ECUSerialNumber = dsrcData.SerialNumber,
                HardwareNumber = dsrcData.HWNumber,
                HardwareVersion = dsrcData.HWVersion,
                SoftwareNumber = dsrcData.SWNumber,
                SoftwareVersion = dsrcData.SWVersion,
                ConfigurationFileOnly = false,
                UpdateCheck = false
            };
            DSRCUpgradeResponse response = new();
            Task.Run(async () => { response = await ucService.DSRCUpgradeRequestAsync(request); }).Wait();
            List<IDSRCBinary> binaries = new()
            {
                new DSRCBinary("application", Convert.FromBase64String(response.SoftwareFile), true, (ushort)0xF184)
            };

            // The configuration file arrives as Base64 of UTF-8 text and is parsed from its
            // "[EOL_DATA]" section onward.
            List<IDSRCParameter> parameters = ParseConfig(Encoding.UTF8.GetString(Convert.FromBase64String(response.ConfigurationFile)));

            IDSRCUpdate dsrcUpdate = new DSRCUpdate(
                response.NextHardwareNumber,
                response.NextHardwareVersion,
                response.NextSoftwareNumber,
                response.NextSoftwareVersion,
                binaries,
                parameters
            );

            return dsrcUpdate;
        }

        /// <summary>
        /// Gets the upgrade information (next HW/SW configuration to request)
        /// </summary>
        /// <param name="dsrcData">The information regarding the ECU</param>
        /// <returns>The parameters that should be updated on the ECU</returns>
        public IDSRCUpdate GetDSRCUpdateInfo(IDSRCData dsrcData)
        {
            // UpdateCheck set to true asks only for the next hardware and software target, so no
            // files are decoded from this response.
            DSRCUpgradeRequest request = new()
            {
                ECUSerialNumber = dsrcData.SerialNumber,
                HardwareNumber = dsrcData.HWNumber,
                HardwareVersion = dsrcData.HWVersion,
                SoftwareNumber = dsrcData.SWNumber,
                SoftwareVersion = dsrcData.SWVersion,
                ConfigurationFileOnly = false,
                UpdateCheck = true
            };
            DSRCUpgradeResponse response = new();
            Task.Run(async () => { response = await ucService.DSRCUpgradeRequestAsync(request); }).Wait();
            IDSRCUpdate dsrcUpdate = new DSRCUpdate()
            {
                HWNumber = response.NextHardwareNumber,
                HWVersion = response.NextHardwareVersion,
                SWVersion = response.NextSoftwareVersion,
                SWNumber = response.NextSoftwareNumber
            };
            
            return dsrcUpdate;
        }

        /// <summary>
        /// Retrieves the content of the configured configuration file
        /// </summary>
        /// <param name="dsrcData">The information regarding the ECU</param>
        /// <param name="variant">The variant to retrieves</param>
        /// <returns>The parameters retrieved from the upgrade central</returns>
        public IEnumerable<IDSRCParameter> GetDSRCConfig(IDSRCData dsrcData, string variant)
        {
            // Here the hardware version field carries the variant name, and ConfigurationFileOnly
            // limits the response to the configuration file.
            DSRCUpgradeRequest request = new()
            {
                ECUSerialNumber = dsrcData.SerialNumber,
                HardwareNumber = dsrcData.HWNumber,
                HardwareVersion = variant,
                SoftwareNumber = dsrcData.SWNumber,
                SoftwareVersion = dsrcData.SWVersion,
                ConfigurationFileOnly = true,
                UpdateCheck = false
            };
            DSRCUpgradeResponse response = new();
            Task.Run(async () => { response = await ucService.DSRCUpgradeRequestAsync(request); }).Wait();
            return ParseConfig(Encoding.UTF8.GetString(Convert.FromBase64String(response.ConfigurationFile)));
        }

        /// <summary>
        /// Retrieves the content of the configured configuration file
        /// </summary>
        /// <param name="dsrcData">The information regarding the ECU</param>
        /// <param name="dsrcUpdate">The upgrade target</param>
        /// <param name="variant">The variant under which the config file was created</param>
        /// <returns>The parameters retrieved from the upgrade central</returns>
        public IEnumerable<IDSRCParameter> GetDSRCConfig(IDSRCData dsrcData, IDSRCUpdate dsrcUpdate, string variant)
        {
            // The target numbers and software version come from the upgrade rather than the
            // current unit, so the configuration matches what will be flashed.
            DSRCUpgradeRequest request = new()
            {
                ECUSerialNumber = dsrcData.SerialNumber,
                HardwareNumber = dsrcUpdate.HWNumber,
                HardwareVersion = variant,
                SoftwareNumber = dsrcUpdate.SWNumber,
                SoftwareVersion = dsrcUpdate.SWVersion,
                ConfigurationFileOnly = true,
                UpdateCheck = false
            };
            DSRCUpgradeResponse response = new();
            Task.Run(async () => { response = await ucService.DSRCUpgradeRequestAsync(request); }).Wait();
            return ParseConfig(Encoding.UTF8.GetString(Convert.FromBase64String(response.ConfigurationFile)));
        }

        /// <summary>
        /// Retrieves the available configurations for the hardware/software version given
        /// </summary>
        /// <param name="dsrcData">The information regarding the DSRC</param>
        /// <returns>Raw config list as retrieved from the central</returns>
        public IEnumerable<string> GetDSRCConfigList(IDSRCData dsrcData)
        {
            DSRCConfigsRequest request = new()
            {
                HardwareNumber = dsrcData.HWNumber,
                SoftwareNumber = dsrcData.SWNumber,
                SoftwareVersion = dsrcData.SWVersion
            };
            DSRCConfigsResponse response = new();
            Task.Run(async () => { response = await ucService.DSRCConfigsRequestAsync(request); }).Wait();
            // A missing response or list yields an empty list instead of null.
            return response?.HardwareVersions ?? new List<string>();
        }

        /// <summary>
        /// Parses the config retrieved from the server
        /// </summary>
        private static List<IDSRCParameter> ParseConfig(string config)
        {
            // Identifiers in this set carry their value as text; every other identifier's value is
            // read as a hex byte string.
            ISet<string> ascii = new HashSet<string>() { 
                "F182",
                "F187",
                "F188",
                "F191",
                "F192",
                "F193",
                "F1F8",
                "FD97",
                "F194",
                "F195"
            };

            List<IDSRCParameter> parameters = new();
            // Everything before the first "[EOL_DATA]" marker is dropped and carriage returns are
            // removed so lines split on '\n' alone; if the marker is missing, IndexOf returns -1
            // and Substring throws.
            config = config.Substring(config.IndexOf("[EOL_DATA]")).Replace("\r", "");

            // Only lines containing '=' are kept, so blank lines and section headers are skipped.
            List<string> eolList = config.Split('\n').Where(line => line.Contains('=')).ToList();
            foreach (var entry in eolList)
            {
                int indexOfEqual = entry.IndexOf('=');

                // Each entry is laid out as four hex digits of identifier, one separator
                // character, a name up to '=', then the value, for example "F190 VIN=..." gives
                // identifier 0xF190 and name "VIN". Lines shorter than five characters or with '='
                // before position 5 throw.
                if (ascii.Contains(entry[..4]))
                {
                    parameters.Add(new DSRCParameter(entry.Substring(5, indexOfEqual - 5), ushort.Parse(entry[..4], System.Globalization.NumberStyles.HexNumber), entry[(indexOfEqual + 1)..]));
                }
                else
                {
                    // The value is split into two-character pairs, each parsed as a hex byte, for
                    // example "0A1F" gives { 0x0A, 0x1F }; an odd length leaves a one-digit final
                    // pair, and any non-hex character throws.
                    parameters.Add(new DSRCParameter(entry.Substring(5, indexOfEqual - 5), ushort.Parse(entry[..4], System.Globalization.NumberStyles.HexNumber), entry[(indexOfEqual + 1)..].Chunk(2).Select(a => byte.Parse(a, System.Globalization.NumberStyles.HexNumber)).ToArray()));
                }
            }

            return parameters;
        }
    }
}
