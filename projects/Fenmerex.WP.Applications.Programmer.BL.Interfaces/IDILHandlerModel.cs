using Fenmerex.MkIII.Applications.Programmer.DA.Interfaces.DataProviders;
using Fenmerex.WP.Applications.Programmer.BL.Interfaces.Info;

namespace Fenmerex.WP.Applications.Programmer.BL.Interfaces.Models
{
    /// <summary>
    /// DIL Hanlder Model Interface
    /// </summary>
    public interface IDILHandlerModel
    {

        /// <summary>
        /// Calculates the specified data provider.
        /// </summary>
        /// <param name="dataProvider">The data provider.</param>
        /// <param name="wfactor">The wfactor.</param>
        /// <param name="raiseMessage">if set to <c>true</c> [raise message].</param>
        /// <returns></returns>
        IDILInformation DILcalculate(ISettingsDataProvider dataProvider, long wfactor, bool raiseMessage);
    }
}
