// Declared in no part: the DSRCConfigStation data classes, written from their callers in parts 200 (providers) and 201
// (DSRCConfigStationModel).
using System.Text;
using Fenmerex.WP.Applications.DSRCConfigStation.Libraries.DA.DataProviders;
using Fenmerex.WP.Applications.DSRCConfigStation.Libraries.DA.Interfaces.DataModels;

namespace Fenmerex.WP.Applications.DSRCConfigStation.Libraries.DA.DataModels
{
    /// <summary>The unit a DSRCData describes; DSRCDataProvider reads DSRC units only.</summary>
    public enum DevicePart
    {
        DSRC,
    }

    public class DSRCData : IDSRCData
    {
        public DSRCData()
        {
        }

        public DSRCData(DevicePart part)
        {
            Part = part;
        }

        public DevicePart Part { get; }
        public string SerialNumber { get; set; }
        public string HWNumber { get; set; }
        public string HWVersion { get; set; }
        public string SWNumber { get; set; }
        public string SWVersion { get; set; }
        public string SystemSupplier { get; set; }
        public DateTime ManufacturingDate { get; set; }
        public DateTime InstallationDate { get; set; }
        public string VehicleManufacturerHWNumber { get; set; }
        public string VehicleManufacturerSparePartNumber { get; set; }
        public string DSRCSerialNumber { get; set; }
        public string DSRCCertID { get; set; }
        public string RTMPGN { get; set; }
        public byte? DSRCCANAddress { get; set; }
        public byte? DSRCCANSelection { get; set; }
    }

    public class DSRCParameter : IDSRCParameter
    {
        /// <summary>A parameter whose value is text (the ASCII identifiers of a configuration file).</summary>
        public DSRCParameter(string name, ushort rdi, string asciiData) : this(name, rdi, Encoding.ASCII.GetBytes(asciiData))
        {
        }

        public DSRCParameter(string name, ushort rdi, byte[] data)
        {
            Name = name;
            RDI = rdi;
            Data = data;
        }

        public string Name { get; }
        public ushort RDI { get; }
        public byte[] Data { get; }
        public string ASCIIData => Encoding.ASCII.GetString(Data);
        public bool Display { get; set; }
        public string DisplayName => DSRCParameterHelper.MapName(RDI) ?? Name;
        public string DisplayValue => DSRCParameterHelper.MapDisplayValue(RDI, Data) ?? ASCIIData;
    }

    public class DSRCBinary : IDSRCBinary
    {
        public DSRCBinary(string name, byte[] data, bool writeFingerprint, ushort fingerprintRDI)
        {
            Name = name;
            Data = data;
            WriteFingerprint = writeFingerprint;
            FingerprintRDI = fingerprintRDI;
        }

        public string Name { get; }
        public byte[] Data { get; }
        public bool WriteFingerprint { get; }
        public ushort FingerprintRDI { get; }
    }

    public class DSRCUpdate : IDSRCUpdate
    {
        public DSRCUpdate()
        {
        }

        public DSRCUpdate(string hwNumber, string hwVersion, string swNumber, string swVersion, List<IDSRCBinary> binaries, IEnumerable<IDSRCParameter> parameters)
        {
            HWNumber = hwNumber;
            HWVersion = hwVersion;
            SWNumber = swNumber;
            SWVersion = swVersion;
            Binaries = binaries;
            Parameters = parameters;
        }

        public string HWNumber { get; set; }
        public string HWVersion { get; set; }
        public string SWNumber { get; set; }
        public string SWVersion { get; set; }
        public IEnumerable<IDSRCBinary> Binaries { get; set; } = new List<IDSRCBinary>();
        public IEnumerable<IDSRCParameter> Parameters { get; set; } = new List<IDSRCParameter>();
    }

    public class DSRCVariantConfig : IDSRCVariantConfig
    {
        public DSRCVariantConfig(string name) : this(name, new List<IDSRCParameter>())
        {
        }

        public DSRCVariantConfig(string name, IEnumerable<IDSRCParameter> parameters)
        {
            Name = name;
            Parameters = parameters.ToList();
        }

        public string Name { get; }
        public IList<IDSRCParameter> Parameters { get; }
    }

    public class DSRCVariantDB : IDSRCVariantDB
    {
        public DSRCVariantDB(string variant, bool termination, bool aftermarket)
        {
            Variant = variant;
            Termination = termination;
            Aftermarket = aftermarket;
        }

        public string Variant { get; }
        public bool Termination { get; }
        public bool Aftermarket { get; }
    }

    public class DSRCVariantEquivalence : IDSRCVariantEquivalence
    {
        public DSRCVariantEquivalence(string variant, string oldVariant)
        {
            Variant = variant;
            OldVariant = oldVariant;
        }

        public string Variant { get; }
        public string OldVariant { get; }
    }
}
