namespace Fenmerex.WP.Applications.Taximeter.Libraries.PL.Interfaces.ViewModel
{
    /// <summary>
    /// The TaximeterCorrectingLFactor page (implemented by TaximeterCorrectingLFactorViewModel, part 020; registered by the host, part 015).
    /// </summary>
    public interface ITaximeterCorrectingLFactorViewModel
    {
    }
}
