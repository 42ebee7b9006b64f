namespace Fenmerex.WP.Common.Annex1bDataDefinitions.Interfaces
{
    /// <summary>
    /// Chip manufacturer reference and chip serial number, both raw bytes.
    /// </summary>
    interface ICardChipIdentificationDefinition
    {
        /// <summary>
        /// Identification of IC manufacturer
        /// </summary>
        byte[] IcManufacturingReferences { get; set; }
        /// <summary>
        /// fixed value defined by the IC manufacturer
        /// </summary>
        byte[] IcSerialNumber { get; set; }
    }
}
