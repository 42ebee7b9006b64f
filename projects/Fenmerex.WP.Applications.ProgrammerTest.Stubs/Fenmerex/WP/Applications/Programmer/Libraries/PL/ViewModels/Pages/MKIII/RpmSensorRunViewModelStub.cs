using Fenmerex.WP.Applications.Programmer.BL.Interfaces.Models;

namespace Fenmerex.WP.Applications.Programmer.Libraries.PL.ViewModels.Pages.MKIII
{
    /// <summary>
    /// The RPM sensor run page of the uidebug stubs, which PluginBootstrapper registers for IRpmSensorRunViewModel:
    /// the Programmer's own page over the model the stubs register (RpmSensorModelStub); its view is the page's.
    /// </summary>
    public class RpmSensorRunViewModelStub : RpmSensorRunViewModel
    {
        public RpmSensorRunViewModelStub(IRpmSensorModel model)
            : base(model)
        {
        }
    }
}
