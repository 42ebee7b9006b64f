using System.Windows;

namespace Fenmerex.WP.Applications.Programmer.Libraries.PL.Interfaces.ViewContexts
{
    /// <summary>
    /// The rolling-road calculation page's context: whether the L-factor correction field is shown.
    /// </summary>
    public interface IFenmerexRollingRoadCalculatePageViewContext
    {
        Visibility LFactorCorrectionFactorVisibility { get; }
    }
}
