namespace Fenmerex.WP.Applications.ApplicationSheet.Libraries.PL.Interfaces
{
    /// <summary>
    /// The PDFSheet page (implemented by PDFSheetViewModel, part 152).
    /// </summary>
    public interface IPDFSheetViewModel
    {
    }
}
