/*
 * Four settable boolean flags, each true or false on its own, with no behaviour attached.
 */
namespace Fenmerex.WP.Common.Annex1bDataDefinitions.Interfaces
{
    internal interface IControlTypeDefinition
    {
        bool CardDownloading { get; set; }
        bool Display { get; set; }
        bool Printing { get; set; }
        bool VuDownloading { get; set; }
    }
}
