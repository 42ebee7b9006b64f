/*
 * Declares a public class with no members, so it holds no state and does nothing.
 */
namespace Fenmerex.WP.Applications.DSRC651.Libraries.PL.ViewModels.Helpers
{
    public class ViewModelHelpers
    {
    }
}
