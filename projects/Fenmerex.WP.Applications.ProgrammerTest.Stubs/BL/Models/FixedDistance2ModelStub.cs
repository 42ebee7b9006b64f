using Fenmerex.MkIII.Applications.Programmer.DA.Interfaces.DataProviders;
using Fenmerex.WP.Applications.Programmer.BL.Interfaces.Models;
using Fenmerex.WP.Applications.Programmer.Libraries.BL.Models;

namespace Fenmerex.WP.Applications.ProgrammerTest.Stubs.BL.Models
{
    /// <summary>
    /// The fixed distance 2 model of the uidebug stubs, which PluginBootstrapper registers as "Default": the
    /// Programmer's own FixedDistance2Model run over the stub comms helper.
    /// </summary>
    public class FixedDistance2ModelStub : FixedDistance2Model
    {
        public FixedDistance2ModelStub(ISettingsDataProvider dataProvider, FixedDistance2ModelCommsHelperStub commsHelper, IDILHandlerModel dilHelper)
            : base(dataProvider, commsHelper, dilHelper)
        {
        }
    }
}
