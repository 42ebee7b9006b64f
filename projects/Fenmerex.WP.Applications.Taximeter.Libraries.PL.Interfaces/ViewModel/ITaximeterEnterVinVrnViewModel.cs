namespace Fenmerex.WP.Applications.Taximeter.Libraries.PL.Interfaces.ViewModel
{
    /// <summary>
    /// The TaximeterEnterVinVrn page (implemented by TaximeterEnterVinVrnViewModel, part 020; registered by the host, part 015).
    /// </summary>
    public interface ITaximeterEnterVinVrnViewModel
    {
    }
}
