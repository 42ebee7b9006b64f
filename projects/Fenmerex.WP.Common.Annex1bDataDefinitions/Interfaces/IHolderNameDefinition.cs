/*
 * Holds two NameDefinition values, so first names and surname share one representation.
 */
namespace Fenmerex.WP.Common.Annex1bDataDefinitions.Interfaces
{
    internal interface IHolderNameDefinition
    {
        NameDefinition HolderFirstNames { get; set; }
        NameDefinition HolderSurname { get; set; }
    }
}
