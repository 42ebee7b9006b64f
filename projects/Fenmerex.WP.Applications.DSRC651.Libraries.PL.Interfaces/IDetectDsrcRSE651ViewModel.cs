namespace Fenmerex.WP.Applications.DSRC651.Libraries.PL.Interfaces
{
    /// <summary>
    /// The RSE651 echo / signal test page (DetectDsrcRSE651ViewModel).
    /// </summary>
    public interface IDetectDsrcRSE651ViewModel
    {
    }
}
