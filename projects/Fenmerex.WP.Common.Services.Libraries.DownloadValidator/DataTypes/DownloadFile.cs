namespace Fenmerex.WP.Common.Services.Libraries.DownloadValidator.DataTypes
{
    /// <summary>
    /// One file (card EF or VU transfer) of a download, with its signature (written from DldValidator's calls).
    /// </summary>
    public class DownloadFile
    {
        public DownloadFile(ushort fileId, string name, byte fileGen, byte[] data, byte[] signature)
        {
            FileId = fileId;
            Name = name;
            FileGen = fileGen;
            Data = data;
            Signature = signature;
        }

        public ushort FileId { get; }

        public string Name { get; }

        /// <summary>1 or 2 (tachograph generation); other values mean unknown.</summary>
        public byte FileGen { get; }

        public byte[] Data { get; }

        public byte[] Signature { get; }

        public bool SignatureInvalid { get; set; }
    }

    /// <summary>
    /// The type byte after a file identifier in a card download (.ddd, Annex 1C Appendix 7).
    /// </summary>
    public enum EnumTLVType
    {
        DataGen1 = 0,
        SignGen1 = 1,
        DataGen2 = 2,
        SignGen2 = 3,
        Undefined = -1,
    }

    /// <summary>
    /// Equipment types of the certificate holder authorisation (Annex 1C Appendix 1, EquipmentType).
    /// </summary>
    public static class EquipmentType
    {
        public enum EnumEqtType : byte
        {
            Reserved = 0,
            DriverCard = 1,
            WorkshopCard = 2,
            ControlCard = 3,
            CompanyCard = 4,
            ManufacturingCard = 5,
            VehicleUnit = 6,
            MotionSensor = 7,
            Plaque = 11,
            ERCA = 13,
            MSCA = 14,
            Unused = 16,
            DriverCardSign = 17,
            WorkshopCardSign = 18,
            VehicleUnitSign = 19,
        }

        /// <summary>The card certificate's equipment type for a card type (EF_Application_Identification first byte).</summary>
        public static EnumEqtType GetCardEqtType(byte cardType) => (EnumEqtType)cardType;

        /// <summary>The signing certificate's equipment type: only driver and workshop cards have one.</summary>
        public static EnumEqtType GetCardSignEqtType(byte cardType) => cardType switch
        {
            1 => EnumEqtType.DriverCardSign,
            2 => EnumEqtType.WorkshopCardSign,
            _ => EnumEqtType.Unused,
        };
    }
}
