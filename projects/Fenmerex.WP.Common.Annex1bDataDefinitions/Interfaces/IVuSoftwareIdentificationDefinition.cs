/*
 * Splits software identification into an installation date and a version, each its own definition
 * type.
 */
namespace Fenmerex.WP.Common.Annex1bDataDefinitions.Interfaces
{
    internal interface IVuSoftwareIdentificationDefinition
    {
        VuSoftInstallationDateDefinition VuSoftInstallationDate { get; set; }
        VuSoftwareVersionDefinition VuSoftwareVersion { get; set; }
    }
}
