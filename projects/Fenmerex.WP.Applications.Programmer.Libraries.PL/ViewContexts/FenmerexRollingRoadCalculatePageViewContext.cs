/*
 * Holds a page's description text and the visibility of the L-factor correction factor field. The
 * base context keeps that field collapsed by default. The Pt subclass differs only in switching it
 * to visible in its constructor, so a page shows the field according to which of the two contexts
 * it is given.
 */
using System.Windows;
using Fenmerex.WP.Applications.Programmer.Libraries.PL.Interfaces.ViewContexts;
using Fenmerex.WP.Frameworks.WizardFramework.Contracts.UI.ViewContexts;

namespace Fenmerex.WP.Applications.Programmer.Libraries.PL.ViewContexts
{
    public class FenmerexRollingRoadCalculatePageViewContext : IPageViewContext, IFenmerexRollingRoadCalculatePageViewContext
    {
        private Visibility _lFactorCorrectionFactorVisibility = Visibility.Collapsed;

        public string Description { get; set; }

        public Visibility LFactorCorrectionFactorVisibility
        {
            get { return _lFactorCorrectionFactorVisibility; }
            set
            { _lFactorCorrectionFactorVisibility = value;
            }
        }
    }

    public class FenmerexRollingRoadPtCalculatePageViewContext : FenmerexRollingRoadCalculatePageViewContext
    {
        public FenmerexRollingRoadPtCalculatePageViewContext()
        {
            LFactorCorrectionFactorVisibility = Visibility.Visible;
        }
    }
}
