namespace Fenmerex.WP.Applications.DSRC651.Libraries.PL.Interfaces
{
    /// <summary>
    /// The RSE651 RTM transaction page (DsrcRSE651TransactionViewModel).
    /// </summary>
    public interface IDsrcRSE651TransactionViewModel
    {
    }
}
