namespace Fenmerex.WP.Applications.TachographSwap.Libraries.UI.Interfaces
{
    /// <summary>
    /// The view of the stored-data page.
    /// </summary>
    public interface ISwapViewStoredDataPageView
    {
    }
}
