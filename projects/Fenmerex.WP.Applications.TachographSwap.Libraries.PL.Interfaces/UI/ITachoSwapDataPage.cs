namespace Fenmerex.WP.Applications.TachographSwap.Libraries.UI.Interfaces
{
    /// <summary>
    /// What the stored-data view reads from its page: 1 when the row count is even, else 0.
    /// </summary>
    public interface ITachoSwapDataPage
    {
        int AlternationIndex { get; }
    }
}
