namespace Fenmerex.WP.Applications.Taximeter.Libraries.PL.Interfaces.ViewModel
{
    /// <summary>
    /// The TaximeterSelectTariffs page (implemented by TaximeterSelectTariffsViewModel, part 020; registered by the host, part 015).
    /// </summary>
    public interface ITaximeterSelectTariffsViewModel
    {
    }
}
