/*
 * Lists the two screen orientations, with explicit values 0 and 1.
 */
namespace Fenmerex.WP.Applications.Calibration.Libraries.PL.ViewModels.Pages.MKIII
{
    public enum OptimoOrientation
    {
        Portrait = 0,
        Landscape = 1
    }
}
