using Fenmerex.WP.Applications.SensorTest.Libraries.PL.Interfaces;
using Fenmerex.WP.Frameworks.WizardFramework.Libraries.PL.Base.ViewModels.Pages.Generic;

namespace Fenmerex.WP.Applications.SensorTest.Libraries.PL.ViewModels.Pages
{
    // Sensor connect view model
    public class SensorConnectViewModel : PageViewModel, ISensorConnectViewModel
    {
    }
}
