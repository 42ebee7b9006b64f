namespace Fenmerex.WP.Applications.DSRC622.Libraries.PL.Interfaces
{
    /// <summary>
    /// The RSE622 find-and-connect page (DetectRSE622ViewModel).
    /// </summary>
    public interface IDetectRSE622ViewModel
    {
    }
}
