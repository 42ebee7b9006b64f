/*
 * Holds one orientation value, which is set at construction and can be changed afterwards.
 * CalibrationViewModel creates one fixed to Landscape and exposes it as Positioning.
 */
namespace Fenmerex.WP.Applications.Calibration.Libraries.PL.ViewModels.Pages.MKIII
{
    public class OrientationPositioning
    {
        #region Private Members
       OptimoOrientation _orientation;
        #endregion

        #region CTOR
        public OrientationPositioning(OptimoOrientation orientation)
        {
            Orientation = orientation;
        }
        #endregion

        #region Properties
        public OptimoOrientation Orientation
        {
            get { return _orientation; }
            set { _orientation = value; }
        }
        #endregion
    }
}
