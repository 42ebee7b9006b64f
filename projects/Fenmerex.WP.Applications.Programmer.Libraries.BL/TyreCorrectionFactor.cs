/*
 * Holds one tyre size and its correction factor, set only through the constructor and read-only
 * afterwards.
 */
using Fenmerex.WP.Applications.Programmer.BL.Interfaces.Info;

namespace Fenmerex.WP.Applications.Programmer.Libraries.BL.Models
{
    public sealed class TyreCorrectionFactor : ITyreCorrectionFactor
    {
        #region Fields
		private string mTyreSize = string.Empty;
		private double mCorrectionFactor = 0;
        #endregion

        #region Constructors

		public TyreCorrectionFactor(string tyreSize, double correctionFactor)
        {
			TyreSize = tyreSize;
			CorrectionFactor = correctionFactor;
        }
        #endregion
        #region Properties

		/// <summary>
		/// A null tyreSize replaces the empty-string default, since the setter stores the value
		/// without checking.
		/// </summary>
		public string TyreSize {
			get => mTyreSize;
			private set => mTyreSize = value;
		}

		public double CorrectionFactor {
			get => mCorrectionFactor;
			private set => mCorrectionFactor = value;
		}
		#endregion
    }
}
