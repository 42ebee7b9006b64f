/*
 * Day and Month fit one byte each; Year is a byte array of a length the interface leaves open.
 */
namespace Fenmerex.WP.Common.Annex1bDataDefinitions.Interfaces
{
    internal interface IDatefDefinition
    {
        byte Day { get; set; }
        byte Month { get; set; }
        byte[] Year { get; set; }
    }
}
