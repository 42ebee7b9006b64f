/*
 * Declares the operations for reading a DSRC device, fetching update info and candidate
 * configurations, preloading a chosen one, and then flashing or configuring the device with
 * progress reporting and cancellation, while Exception holds the latest failure.
 */
using Fenmerex.WP.Applications.DSRCConfigStation.Libraries.DA.Interfaces.DataModels;
using System.ComponentModel;

namespace Fenmerex.WP.Applications.DSRCConfigStation.Libraries.BL.Interfaces.Models
{
    public interface IDSRCConfigStationModel
    {
        string AvailableSW { get; }
        IDSRCData DSRCData { get; }
        bool Connected { get; }
        IDSRCVariantConfig? SelectedConfig { get; set; }

        IDSRCData ReadDSRCData();
        IDSRCUpdate GetUpdateInfo();
        IDSRCVariantConfig PreloadSelectedConfig(IDSRCVariantConfig config);
        IEnumerable<IDSRCVariantConfig> DSRCConfigs { get; }
        /// <summary>
        /// With next set, the list is built for the hardware and software of the pending update
        /// rather than for the device as it was read.
        /// </summary>
        IEnumerable<IDSRCVariantConfig> GetConfigsList(bool next = false);

        void RequestFlash();
        bool FlashRequested();
        void ProcessFlashRequest(ProgressChangedEventHandler progressHandler, CancellationToken token);

        Exception? Exception { get; }

        void FlashDSRC(ProgressChangedEventHandler progressHandler, CancellationToken token);
        void ConfigureDSRC(ProgressChangedEventHandler progressHandler, CancellationToken token);
        bool IsDSRCAftermarket();
    }
}
