/*
 * Runs the station workflow over four providers. ReadDSRCData reads the device and fills gaps from
 * the cloud, GetUpdateInfo and GetConfigsList fetch the update and candidate configs for it,
 * PreloadSelectedConfig loads one config's parameters, and FlashDSRC or ConfigureDSRC writes to
 * the device. DSRCData, DSRCUpdate, DSRCConfigs and SelectedConfig are set by earlier calls and
 * read by later ones, so ReadDSRCData must run first and GetConfigsList before
 * PreloadSelectedConfig. Public operations clear Exception on entry and store any failure there
 * before rethrowing.
 */
using Fenmerex.WP.Applications.DSRCConfigStation.Libraries.DA.DataModels;
using System.ComponentModel;
using Fenmerex.WP.Applications.DSRCConfigStation.Libraries.BL.Interfaces.Models;
using Fenmerex.WP.Applications.DSRCConfigStation.Libraries.DA.Interfaces.DataModels;
using Fenmerex.WP.Applications.DSRCConfigStation.Libraries.DA.Interfaces.DataProviders;
using Fenmerex.WP.Common.Services.Libraries.Canbus;
using Fenmerex.WP.Common.XCut.SyleliaExceptions;
using Fenmerex.WP.Resources.Properties;
using System.Text;
using static Fenmerex.WP.Common.Services.Libraries.Canbus.CANBusSetup;

namespace Fenmerex.WP.Applications.DSRCConfigStation.Libraries.BL.Models
{
    public class DSRCConfigStationModel : IDSRCConfigStationModel
    {
        /// <summary>
        /// Loaded once in the constructor and looked up by the first three characters of a hardware
        /// version or config name.
        /// </summary>
        private readonly IEnumerable<IDSRCVariantDB> variants;
        /// <summary>
        /// Pairs of OldVariant and Variant prefixes that EquivalentVariants accepts as
        /// interchangeable.
        /// </summary>
        private readonly IEnumerable<IDSRCVariantEquivalence> variantsEquivalence;
        private readonly IDSRCDataProvider dataProvider;
        private readonly IDSRCUpdateProvider updateProvider;
        private readonly IDSRCDatabaseProvider databaseProvider;
        private readonly IDSRCCloudDataProvider cloudDataProvider;
        /// <summary>
        /// Set only by RequestFlash and not cleared in this class. It gates ProcessFlashRequest and
        /// makes PreloadSelectedConfig fetch configs against the pending update.
        /// </summary>
        private bool requestedFlash = false;
        /// <summary>
        /// Passed by reference to the read so the data provider can replace these starting values.
        /// The result is reused for the serial check, flashing and configuration.
        /// </summary>
        private byte detectedAddress = 126;
        private BaudRateTypes detectedBaud = default;

        public IDSRCVariantConfig? SelectedConfig { get; set; } = null;
        /// <summary>
        /// Set true when a read starts and false when flashing or configuration starts. Nothing
        /// else here changes it.
        /// </summary>
        public bool Connected { get; private set; } = false;
        public Exception? Exception { get; private set; } = null;

        public DSRCConfigStationModel(
            IDSRCDataProvider dataProvider,
            IDSRCUpdateProvider updateProvider,
            IDSRCDatabaseProvider databaseProvider,
            IDSRCCloudDataProvider cloudDataProvider)
        {
            this.dataProvider = dataProvider;
            this.updateProvider = updateProvider;
            this.databaseProvider = databaseProvider;
            this.cloudDataProvider = cloudDataProvider;

            variants = databaseProvider.GetDSRCVariants();
            variantsEquivalence = databaseProvider.GetDSRCVariantsEquivalence();
        }

        public IDSRCData DSRCData { get; private set; }
        public IDSRCUpdate DSRCUpdate { get; private set; }

        public IEnumerable<IDSRCVariantConfig> DSRCConfigs { get; private set; }

        /// <summary>
        /// Number and version are joined with no separator, so "AB" and "12" give "AB12". Empty
        /// until GetUpdateInfo or FlashDSRC sets DSRCUpdate.
        /// </summary>
        public string AvailableSW => DSRCUpdate is not null ? DSRCUpdate.SWNumber + DSRCUpdate.SWVersion : string.Empty;

        public void RequestFlash() => requestedFlash = true;
        public bool FlashRequested() => requestedFlash;

        /// <summary>
        /// Does nothing unless RequestFlash was called earlier.
        /// </summary>
        public void ProcessFlashRequest(ProgressChangedEventHandler progressHandler, CancellationToken token)
        {
            if (!requestedFlash)
            {
                return;
            }

            FlashDSRC(progressHandler, token);
            return;
        }

        public IDSRCData ReadDSRCData()
        {
            Exception = null;

            try
            {
                Connected = true;
                DSRCData = dataProvider.ReadDSRCData(ref detectedAddress, ref detectedBaud);
                // Only a device whose serial is not the literal "N/A" but that lacks one of the
                // four identity fields is completed from the cloud. The cloud result then replaces
                // DSRCData entirely.
                if (DSRCData.SerialNumber != "N/A" && (DSRCData.SWNumber == null || DSRCData.SWVersion == null || DSRCData.HWNumber == null || DSRCData.HWVersion == null))
                {
                    DSRCData = cloudDataProvider.GetDSRCData(DSRCData);
                }

                return DSRCData;
            }
            catch (Exception ex)
            {
                Exception = ex;
                throw;
            }
        }

        public IDSRCUpdate GetUpdateInfo()
        {
            Exception = null;
            try
            {
                // A null reply keeps the previous DSRCUpdate instead of clearing it.
                DSRCUpdate = cloudDataProvider.GetDSRCUpdateInfo(DSRCData) ?? DSRCUpdate;
                return DSRCUpdate;
            }
            catch (Exception ex)
            {
                Exception = ex;
                throw;
            }
        }

        public IDSRCVariantConfig PreloadSelectedConfig(IDSRCVariantConfig config)
        {
            Exception = null;

            try
            {
                IDSRCVariantConfig preloadedConfig;
                // With a flash requested, the config is fetched for the update's software.
                // Otherwise it is fetched for the device as it is, and the configOnly filter also
                // drops RDI 61843.
                if (requestedFlash)
                {
                    preloadedConfig = new DSRCVariantConfig(config.Name, FilterParameters(cloudDataProvider.GetDSRCConfig(DSRCData, DSRCUpdate, config.Name)));
                }
                else
                {
                    preloadedConfig = new DSRCVariantConfig(config.Name, FilterParameters(cloudDataProvider.GetDSRCConfig(DSRCData, config.Name), true));
                }
                // Replaces the matching entry in place so later reads of DSRCConfigs see the
                // loaded parameters. This relies on DSRCConfigs still being the List that
                // GetConfigsList built.
                int i = DSRCConfigs.ToList().FindIndex(x => x.Name == config.Name);
                ((List<IDSRCVariantConfig>)DSRCConfigs)[i] = preloadedConfig;

                return preloadedConfig;
            }
            catch (Exception ex)
            {
                Exception = ex;
                throw;
            }
        }

        public IEnumerable<IDSRCVariantConfig> GetConfigsList(bool next = false)
        {
            Exception = null;

            try
            {
                if (next)
                {
                    // Combines the device serial with the update's hardware number and software,
                    // so the list targets the software after the update.
                    var data = new DSRCData() { SerialNumber = DSRCData.SerialNumber, HWNumber = DSRCUpdate.HWNumber, SWNumber = DSRCUpdate.SWNumber, SWVersion = DSRCUpdate.SWVersion };
                    DSRCConfigs = cloudDataProvider.GetDSRCConfigList(data).Select(x => new DSRCVariantConfig(x)).ToList();
                    DSRCConfigs = DSRCConfigs.Where(x => SameTermination(DSRCUpdate.HWVersion, x)).ToList();

                    // The aftermarket check reads DSRCData.HWVersion in both branches.
                    // Non-aftermarket devices are further limited to the same or equivalent
                    // variants.
                    if (!IsDSRCAftermarket())
                    {
                        DSRCConfigs = DSRCConfigs.Where(x => EquivalentVariants(DSRCUpdate.HWVersion, x)).ToList();
                    }
                }
                else
                {
                    DSRCConfigs = cloudDataProvider.GetDSRCConfigList(DSRCData).Select(x => new DSRCVariantConfig(x)).ToList();
                    DSRCConfigs = DSRCConfigs.Where(x => SameTermination(DSRCData.HWVersion, x)).ToList();

                    if (!IsDSRCAftermarket())
                    {
                        DSRCConfigs = DSRCConfigs.Where(x => EquivalentVariants(DSRCData.HWVersion, x)).ToList();
                    }
                }

                return DSRCConfigs;
            }
            catch (Exception ex)
            {
                Exception = ex;
                throw;
            }
        }

        public void ConfigureDSRC(ProgressChangedEventHandler progressHandler, CancellationToken token)
        {
            Exception = null;
            Connected = false;
            // Re-reads the serial at the detected address and baud, so configuration never goes to
            // a unit other than the one that was read.
            if (DSRCData is not null && dataProvider.ReadDSRCSerialNumber(detectedAddress, detectedBaud) != DSRCData.SerialNumber)
            {
                Exception = new SyleliaException("Serial number mismatch between detection and configuration", WPResources.UnrecognizedSerialNumber, WPResources.PressHomeAndRestartTest);
                throw Exception;
            }

            // A config picked without preloading has no parameters yet, so it is loaded before
            // writing.
            if (SelectedConfig.Parameters.Count == 0)
            {
                SelectedConfig = PreloadSelectedConfig(SelectedConfig);
            }
            // On cancellation the attempt is logged and the method returns normally. Any other
            // failure is logged as a bracketed exception tree cut to 2048 characters and then
            // rethrown.
            try
            {
                updateProvider.ConfigureDSRC(SelectedConfig.Parameters, detectedAddress, detectedBaud, progressHandler, token);
                databaseProvider.LogDSRCConfig(DSRCData, SelectedConfig);
            }
            catch (OperationCanceledException)
            {
                databaseProvider.LogDSRCConfig(DSRCData, SelectedConfig, "DSRC module configuration cancelled!");
            }
            catch (Exception ex)
            {
                databaseProvider.LogDSRCConfig(DSRCData, SelectedConfig, DSRCConfigStationModel.Truncate(ProcessExceptionMessage(ex), 2048));
                Exception = ex;
                throw;
            }
        }

        public void FlashDSRC(ProgressChangedEventHandler progressHandler, CancellationToken token)
        {
            // Records whether the binaries were written. After that point a failure is logged
            // against the configuration, and the update itself is logged as done.
            bool flashed = false;
            Connected = false;
            Exception = null;
            if (DSRCData is not null && dataProvider.ReadDSRCSerialNumber(detectedAddress, detectedBaud) != DSRCData.SerialNumber)
            {
                Exception = new SyleliaException("Serial number mismatch between detection and update", WPResources.UnrecognizedSerialNumber, WPResources.PressHomeAndRestartTest);
                throw Exception;
            }

            // Fetches the full update for the device, overwriting whatever GetUpdateInfo stored.
            DSRCUpdate = cloudDataProvider.GetDSRCUpdate(DSRCData);

            if (SelectedConfig is not null)
            {
                if (SelectedConfig.Parameters.Count == 0)
                {
                    SelectedConfig = PreloadSelectedConfig(SelectedConfig);
                }
                // The selected config's parameters are used, except RDI 61843, which is taken from
                // the update's own defaults.
                DSRCUpdate = new DSRCUpdate(DSRCUpdate.HWNumber, DSRCUpdate.HWVersion, DSRCUpdate.SWNumber, DSRCUpdate.SWVersion, DSRCUpdate.Binaries.ToList(), CombineConfigs(DSRCUpdate.Parameters, SelectedConfig.Parameters));
            }

            try
            {
                // Filtering removes the excluded RDIs and sets Display before anything is sent.
                // RDI 61843 is kept because configOnly is false here.
                DSRCUpdate = new DSRCUpdate(DSRCUpdate.HWNumber, DSRCUpdate.HWVersion, DSRCUpdate.SWNumber, DSRCUpdate.SWVersion, DSRCUpdate.Binaries.ToList(), FilterParameters(DSRCUpdate.Parameters.ToList()));
                updateProvider.FlashDSRC(DSRCUpdate, detectedAddress, detectedBaud, progressHandler, token);

                flashed = true;
                // The same filtered parameters are written as configuration straight after the
                // binaries, using the same address, baud and token.
                updateProvider.ConfigureDSRC(DSRCUpdate.Parameters, detectedAddress, detectedBaud, progressHandler, token);

                databaseProvider.LogDSRCUpdate(DSRCData);

                if (SelectedConfig is not null)
                {
                    databaseProvider.LogDSRCConfig(DSRCData, SelectedConfig);
                }
            }
            catch (OperationCanceledException)
            {
                // Cancellation after flashing logs the update without a message. Cancellation
                // before it logs the update as cancelled.
                if (flashed)
                {
                    databaseProvider.LogDSRCUpdate(DSRCData);
                }
                else
                {
                    databaseProvider.LogDSRCUpdate(DSRCData, "DSRC module flashing cancelled!");
                }

                if (SelectedConfig is not null)
                {
                    databaseProvider.LogDSRCConfig(DSRCData, SelectedConfig, "DSRC module configuration cancelled!");
                }
            }
            catch (Exception ex)
            {
                if (flashed)
                {
                    databaseProvider.LogDSRCUpdate(DSRCData);
                }
                else
                {
                    databaseProvider.LogDSRCUpdate(DSRCData, DSRCConfigStationModel.Truncate(ProcessExceptionMessage(ex), 2048));
                }

                if (SelectedConfig is not null)
                {
                    databaseProvider.LogDSRCConfig(DSRCData, SelectedConfig, DSRCConfigStationModel.Truncate(ProcessExceptionMessage(ex), 2048));
                }

                Exception = ex;
                throw;
            }
        }

        public bool IsDSRCAftermarket()
        {
            // Matches the first three characters of the device HWVersion, so "XYZ9" looks up
            // "XYZ". An unknown prefix counts as not aftermarket, and HWVersion must have at least
            // three characters.
            if (variants.Any(x => x.Variant == DSRCData.HWVersion.Substring(0, 3)))
            {
                return variants.First(x => x.Variant == DSRCData.HWVersion.Substring(0, 3)).Aftermarket;
            }

            return false;
        }

        private static IEnumerable<IDSRCParameter> FilterParameters(IEnumerable<IDSRCParameter> parameters, bool configOnly = false)
        {
            // The Where is lazy, but setting Display changes the parameter objects themselves, so
            // the flags stay set whenever the result is enumerated again.
            IEnumerable<IDSRCParameter> filtered = parameters.Where(x => RDIExceptionFilters(x.RDI));

            foreach (var param in filtered)
            {
                param.Display = RDIDisplayFilter(param.RDI);
            }

            return configOnly ? filtered.Where(x => x.RDI != 61843) : filtered;
        }

        /// <summary>
        /// Keeps the config if either prefix is unknown. Otherwise a device variant with
        /// Termination true accepts any config, and one with Termination false accepts only configs
        /// whose variant also has Termination false.
        /// </summary>
        private bool SameTermination(string variant, IDSRCVariantConfig config)
        {
            if (variants.Any(x => x.Variant == variant.Substring(0, 3)) && variants.Any(x => x.Variant == config.Name.Substring(0, 3)))
            {
                var variantInfo = variants.First(x => x.Variant == variant.Substring(0, 3));
                return variantInfo.Termination || variantInfo.Termination == variants.First(x => x.Variant == config.Name.Substring(0, 3)).Termination;
            }

            return true;
        }

        /// <summary>
        /// Accepts an identical three-character prefix, or an equivalence row whose OldVariant is
        /// the device prefix and whose Variant is the config prefix.
        /// </summary>
        private bool EquivalentVariants(string variant, IDSRCVariantConfig config) => variant.Substring(0, 3) == config.Name.Substring(0, 3) || variantsEquivalence.Any(x => x.OldVariant == variant.Substring(0, 3) && x.Variant == config.Name.Substring(0, 3));

        /// <summary>
        /// Returning false removes the parameter. Only these five RDIs are removed.
        /// </summary>
        private static bool RDIExceptionFilters(ushort rdi)
        {
            switch (rdi)
            {
                case 61842: return false;
                case 61873: return false;
                case 64919: return false;
                case 61844: return false;
                case 61845: return false;
                default: return true;
            };
        }

        /// <summary>
        /// True marks a parameter for display, and every other RDI gets Display set to false.
        /// </summary>
        private static bool RDIDisplayFilter(ushort rdi)
        {
            switch (rdi)
            {
                case 61831: return true;
                case 61832: return true;
                case 61841: return true;
                case 61842: return true;
                case 61843: return true;
                case 61936: return true;
                case 61938: return true;
                case 61943: return true;
                case 61945: return true;
                default: return false;
            };
        }

        /// <summary>
        /// Copies the loaded list and rebuilds its RDI 61843 entry with the same name and the ASCII
        /// bytes of the default's ASCIIData. Both lists must contain that RDI.
        /// </summary>
        private static IEnumerable<IDSRCParameter> CombineConfigs(IEnumerable<IDSRCParameter> defaultConfig, IEnumerable<IDSRCParameter> loadedConfig)
        {
            List<IDSRCParameter> combined = loadedConfig.ToList();
            int i = combined.FindIndex(x => x.RDI == 61843);
            combined[i] = new DSRCParameter(combined[i].Name, 61843, Encoding.ASCII.GetBytes(defaultConfig.First(a => a.RDI == 61843).ASCIIData));
            return combined;
        }

        /// <summary>
        /// Nests messages in tab-indented brackets, so exception A with inner B gives
        /// "[\n\tA\n\t[\n\t\tB\n\t]\n]". For an AggregateException every entry in InnerExceptions
        /// is nested, and its own InnerException is skipped.
        /// </summary>
        private static string ProcessExceptionMessage(Exception exception, string padding = "")
        {
            if (exception is null)
            {
                return string.Empty;
            }

            string output = padding + "[\n" + padding + "\t" + exception.Message;

            if (exception is AggregateException aggregateEx && !(aggregateEx.InnerExceptions is null))
            {
                foreach (var ex in aggregateEx.InnerExceptions)
                {
                    output += "\n" + ProcessExceptionMessage(ex, padding + "\t");
                }
            }
            else if (!(exception.InnerException is null))
            {
                output += "\n" + ProcessExceptionMessage(exception.InnerException, padding + "\t");
            }

            output += "\n" + padding + "]";
            return output;
        }

        /// <summary>
        /// Null or empty input is returned unchanged. A 3000-character message with maxLength 2048
        /// keeps its first 2048 characters, and shorter text is returned whole.
        /// </summary>
        public static string Truncate(string value, int maxLength)
        {
            if (string.IsNullOrEmpty(value))
            {
                return value;
            }

            return value.Substring(0, Math.Min(value.Length, maxLength));
        }
    }
}
