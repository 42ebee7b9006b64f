using System.ComponentModel;
using Fenmerex.WP.Applications.DSRCConfigStation.Libraries.DA.Interfaces.DataModels;
using static Fenmerex.WP.Common.Services.Libraries.Canbus.CANBusSetup;

namespace Fenmerex.WP.Applications.DSRCConfigStation.Libraries.DA.Interfaces.DataProviders
{
    /// <summary>Reads the DSRC unit over UDS on CAN through the interface box.</summary>
    public interface IDSRCDataProvider
    {
        /// <summary>Finds the unit, starting at the given address and bit rate, which are set to what answered.</summary>
        IDSRCData ReadDSRCData(ref byte detectedAddress, ref BaudRateTypes detectedBaud);

        string ReadDSRCSerialNumber(byte detectedAddress, BaudRateTypes detectedBaud);
    }

    /// <summary>Writes firmware and parameters to the DSRC unit; progress carries an UpgradeState.</summary>
    public interface IDSRCUpdateProvider
    {
        void FlashDSRC(IDSRCUpdate update, byte address, BaudRateTypes baud, ProgressChangedEventHandler progressHandler, CancellationToken token);

        void ConfigureDSRC(IEnumerable<IDSRCParameter> parameters, byte address, BaudRateTypes baud, ProgressChangedEventHandler progressHandler, CancellationToken token);
    }

    /// <summary>The local database: variants and the update and configuration logs.</summary>
    public interface IDSRCDatabaseProvider
    {
        void LogDSRCUpdate(IDSRCData data, string failedMessage = "");

        void LogDSRCConfig(IDSRCData data, IDSRCVariantConfig config, string failedMessage = "");

        IEnumerable<IDSRCVariantDB> GetDSRCVariants();

        IEnumerable<IDSRCVariantEquivalence> GetDSRCVariantsEquivalence();
    }

    /// <summary>Upgrade Central: the unit's data, its upgrades and its variant configurations.</summary>
    public interface IDSRCCloudDataProvider
    {
        IDSRCData GetDSRCData(IDSRCData dsrcData);

        IDSRCUpdate GetDSRCUpdate(IDSRCData dsrcData);

        IDSRCUpdate GetDSRCUpdateInfo(IDSRCData dsrcData);

        IEnumerable<IDSRCParameter> GetDSRCConfig(IDSRCData dsrcData, string variant);

        IEnumerable<IDSRCParameter> GetDSRCConfig(IDSRCData dsrcData, IDSRCUpdate dsrcUpdate, string variant);

        IEnumerable<string> GetDSRCConfigList(IDSRCData dsrcData);
    }
}
