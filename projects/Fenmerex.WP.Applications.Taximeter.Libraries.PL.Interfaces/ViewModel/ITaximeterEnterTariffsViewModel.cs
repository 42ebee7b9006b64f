namespace Fenmerex.WP.Applications.Taximeter.Libraries.PL.Interfaces.ViewModel
{
    /// <summary>
    /// The TaximeterEnterTariffs page (implemented by TaximeterEnterTariffsViewModel, part 020; registered by the host, part 015).
    /// </summary>
    public interface ITaximeterEnterTariffsViewModel
    {
    }
}
