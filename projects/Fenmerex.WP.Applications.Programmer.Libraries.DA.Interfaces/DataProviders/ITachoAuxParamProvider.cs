using Fenmerex.WP.Applications.Programmer.Libraries.DA.Interfaces.DataModels;
using Fenmerex.WP.Common.Services.Libraries.IFBoardComms;

namespace Fenmerex.WP.Applications.Programmer.Libraries.DA.Interfaces.DataProviders
{
    /// <summary>
    /// Defines the <see cref="ITachoAuxParamProvider" />
    /// </summary>
    public interface ITachoAuxParamProvider
    {
        /// <summary>
        /// The GetAllAuxParams
        /// </summary>
        /// <param name="interfaceComms">The interfaceComms<see cref="IInterfaceComms"/></param>
        /// <param name="tacho">The tacho<see cref="string"/></param>
        /// <returns>The <see cref="ITachoAuxParams"/></returns>
        ITachoAuxParams GetAllAuxParams(IInterfaceComms interfaceComms, string tacho);

    }
}
