/*
 * Tachograph identity held as settable strings: supplier, ECU and VU serials, hardware and
 * software numbers and versions, system name, activation time, map version and type-approval
 * revision. Manufacturing and activation times are held as text, and Error is the only member that
 * is not a string.
 */
namespace Fenmerex.WP.Applications.Programmer.Libraries.DA.Interfaces.DataModels
{
    public interface ITachographInformation
    {
        string SystemSupplierIdentifier { get; set; }
        string EcuManufacturingDate { get; set; }
        string EcuSerialNumber { get; set; }
        string VuSerialNumber { get; set; }
        string SystemSupplierEcuHardwareNumber { get; set; }
        string SystemSupplierEcuHardwareVersionNumber { get; set; }
        string SystemSupplierEcuSoftwareNumber { get; set; }
        string SystemSupplierEcuSoftwareVersionNumber { get; set; }
        string SystemName { get; set; }
        bool Error { get; set; }
        string TimeOfActivation { get; set; }
        string DigitalMapVersionIdentifier { get; set; }

        string TypeApprovalRevision { get; set; }
    }
}
