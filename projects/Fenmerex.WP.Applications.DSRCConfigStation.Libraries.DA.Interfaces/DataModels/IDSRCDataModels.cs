namespace Fenmerex.WP.Applications.DSRCConfigStation.Libraries.DA.Interfaces.DataModels
{
    /// <summary>What is known of the connected DSRC unit: read over UDS (DSRCDataProvider) and completed from the cloud.</summary>
    public interface IDSRCData
    {
        string SerialNumber { get; set; }
        string HWNumber { get; set; }
        string HWVersion { get; set; }
        string SWNumber { get; set; }
        string SWVersion { get; set; }
        string SystemSupplier { get; set; }
        DateTime ManufacturingDate { get; set; }
        DateTime InstallationDate { get; set; }
        string VehicleManufacturerHWNumber { get; set; }
        string VehicleManufacturerSparePartNumber { get; set; }
        string DSRCSerialNumber { get; set; }
        string DSRCCertID { get; set; }
        string RTMPGN { get; set; }
        byte? DSRCCANAddress { get; set; }
        byte? DSRCCANSelection { get; set; }
    }

    /// <summary>One RDI (UDS data identifier) of a configuration, with its value as bytes and as text.</summary>
    public interface IDSRCParameter
    {
        string Name { get; }
        ushort RDI { get; }
        byte[] Data { get; }
        string ASCIIData { get; }
        /// <summary>Shown on the configurations page (set by the model's display filter).</summary>
        bool Display { get; set; }
        string DisplayName { get; }
        string DisplayValue { get; }
    }

    /// <summary>A file to flash: written by name, then its fingerprint RDI written when asked.</summary>
    public interface IDSRCBinary
    {
        string Name { get; }
        byte[] Data { get; }
        bool WriteFingerprint { get; }
        ushort FingerprintRDI { get; }
    }

    /// <summary>An upgrade target: the next hardware and software and, when fetched, its files and parameters.</summary>
    public interface IDSRCUpdate
    {
        string HWNumber { get; }
        string HWVersion { get; }
        string SWNumber { get; }
        string SWVersion { get; }
        IEnumerable<IDSRCBinary> Binaries { get; }
        IEnumerable<IDSRCParameter> Parameters { get; }
    }

    /// <summary>A variant configuration by name; its parameters are empty until preloaded from the cloud.</summary>
    public interface IDSRCVariantConfig
    {
        string Name { get; }
        IList<IDSRCParameter> Parameters { get; }
    }

    /// <summary>A row of usp_DSRCVariants_Select.</summary>
    public interface IDSRCVariantDB
    {
        string Variant { get; }
        bool Termination { get; }
        bool Aftermarket { get; }
    }

    /// <summary>A row of usp_DSRCVariantsEquivalence_Select: an older variant that a current one stands for.</summary>
    public interface IDSRCVariantEquivalence
    {
        string Variant { get; }
        string OldVariant { get; }
    }

    /// <summary>The stage of a flash or configuration, reported as the progress user state (DSRCConfigStationViewModel).</summary>
    public enum UpgradeState
    {
        STARTING,
        CREATING_BACKUP,
        UPLOADING_FILE,
        RESTARTING,
        CONFIGURING,
    }
}
