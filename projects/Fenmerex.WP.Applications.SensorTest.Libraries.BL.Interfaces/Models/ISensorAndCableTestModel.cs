using Fenmerex.WP.Common.Controls.MKIIIButtonLib.Interface;
using Fenmerex.WP.Common.Controls.MKIIIButtonLib.Models;

namespace Fenmerex.WP.Applications.SensorTest.BL.Interfaces.Models
{
    /// <summary>
    /// The SensorTest main menu (implemented by SensorAndCableTestModel).
    /// </summary>
    public interface ISensorAndCableTestModel
    {
        PaginatedObservableCollection<IWizardMenuButton> GetMenuOptions();

        void NextWizard(IWizardMenuButton wizButton);
    }
}
