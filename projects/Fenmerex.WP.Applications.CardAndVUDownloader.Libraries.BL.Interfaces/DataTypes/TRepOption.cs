/*
 * Holds one selectable option keyed by a byte code fixed at construction, with a mutable display
 * name, a selection flag and three per-generation text values.
 */
#nullable enable
namespace Fenmerex.WP.Applications.CardAndVUDownloader.Libraries.BL.DataTypes
{
    public class TREPOption
    {
        public byte TREP { get; private set; }
        public string Name { get; set; } = string.Empty;
        public bool IsSelected { get; set; } = false;
        public string Gen1 { get; set; } = string.Empty;
        public string Gen2v1 { get; set; } = string.Empty;
        public string Gen2v2 { get; set; } = string.Empty;
        public TREPOption(byte trep)
        {
            TREP = trep;
        }
    }
}
