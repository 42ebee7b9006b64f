namespace Fenmerex.WP.Applications.DSRC651.Libraries.PL.Interfaces
{
    /// <summary>
    /// The RSE651 connection page (DetectRSE651ViewModel).
    /// </summary>
    public interface IDetectRSE651ViewModel
    {
    }
}
