/*
 * Declares the calibration menu: it builds the paged button list and takes presses, with wizard
 * buttons and other buttons going through separate calls.
 */
using Fenmerex.WP.Common.Controls.MKIIIButtonLib.Interface;
using Fenmerex.WP.Common.Controls.MKIIIButtonLib.Models;

namespace Fenmerex.WP.Applications.Calibration.BL.Interfaces.Models
{
    /// <summary>
    /// The Calibration main menu (implemented by CalibrationModel).
    /// </summary>
    public interface ICalibrationModel
    {
        PaginatedObservableCollection<ICustomButton> GetMenuOptions();

        /// <summary>
        /// CalibrationModel publishes a chain message for the button's WizardType and ignores null.
        /// </summary>
        void WizardButtonAction(IWizardMenuButton wizButton);

        void CustomButtonAction(ICustomButton button);
    }
}
