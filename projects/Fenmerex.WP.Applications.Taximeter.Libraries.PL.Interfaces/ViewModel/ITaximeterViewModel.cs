namespace Fenmerex.WP.Applications.Taximeter.Libraries.PL.Interfaces.ViewModel
{
    /// <summary>
    /// The Taximeter page (implemented by TaximeterViewModel, part 020; registered by the host, part 015).
    /// </summary>
    public interface ITaximeterViewModel
    {
    }
}
