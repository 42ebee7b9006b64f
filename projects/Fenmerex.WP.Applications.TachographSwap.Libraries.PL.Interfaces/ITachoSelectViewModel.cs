namespace Fenmerex.WP.Applications.TachographSwap.Libraries.PL.Interfaces
{
    /// <summary>
    /// The page that identifies the connected tachograph.
    /// </summary>
    public interface ITachoSelectViewModel
    {
    }
}
