namespace Fenmerex.WP.Applications.DSRC622.Libraries.PL.Interfaces
{
    /// <summary>
    /// The RSE622 DSRC transaction page (DsrcRSE622TransactionViewModel).
    /// </summary>
    public interface IDsrcRSE622TransactionViewModel
    {
    }
}
