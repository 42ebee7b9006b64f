/*
 * Groups seven identification parts as definition objects: approval number, manufacturer name and
 * address, manufacturing date, part number, serial number and software identification.
 */
namespace Fenmerex.WP.Common.Annex1bDataDefinitions.Interfaces
{
    internal interface IVuIdentificationDefinition
    {
        VuApprovalNumberDefinition VuApprovalNumber { get; set; }
        VuManufacturerAddressDefinition VuManufacturerAddress { get; set; }
        VuManufacturerNameDefinition VuManufacturerName { get; set; }
        VuManufacturingDateDefinition VuManufacturingDate { get; set; }
        VuPartNumberDefinition VuPartNumber { get; set; }
        VuSerialNumberDefinition VuSerialNumber { get; set; }
        VuSoftwareIdentificationDefinition VuSoftwareIdentification { get; set; }
    }
}
