/*
 * Wraps a single uint odometer value, ranging from 0 to 4,294,967,295.
 */
namespace Fenmerex.WP.Common.Annex1bDataDefinitions.Interfaces
{
    internal interface IOdometerShortDefinition
    {
        uint OdometerShort { get; set; }
    }
}
