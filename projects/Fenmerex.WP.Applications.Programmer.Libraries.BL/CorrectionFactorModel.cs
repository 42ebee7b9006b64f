/*
 * Holds an L-factor correction factor and an L-factor track value as freely settable doubles; the
 * constructor sets only the correction factor, to zero, and leaves the track value at the double
 * default.
 */
#region

using Fenmerex.WP.Applications.Programmer.BL.Interfaces.Models;

#endregion

namespace Fenmerex.WP.Applications.Programmer.Libraries.BL.Models
{
    public class CorrectionFactorModel : ICorrectionFactorModel, IChainedModel
    {
        #region Properties

        public double LFactorCorrectionFactor { get; set; }

        public double LFactorTrackValue { get; set; }

        #endregion Properties

        #region Constructors

        public CorrectionFactorModel()
        { LFactorCorrectionFactor = 0.0; }

        #endregion Constructors
    }
}
