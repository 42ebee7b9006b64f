namespace Fenmerex.WP.Applications.Taximeter.Libraries.PL.Interfaces.ViewModel
{
    /// <summary>
    /// The TaximeterEnterLFactor page (implemented by TaximeterEnterLFactorViewModel, part 020; registered by the host, part 015).
    /// </summary>
    public interface ITaximeterEnterLFactorViewModel
    {
    }
}
