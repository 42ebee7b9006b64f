namespace Fenmerex.WP.Applications.DSRC622.Libraries.PL.Interfaces
{
    /// <summary>
    /// The RSE622 signal (BST) test page (DetectDsrcRSE622ViewModel).
    /// </summary>
    public interface IDetectDsrcRSE622ViewModel
    {
    }
}
