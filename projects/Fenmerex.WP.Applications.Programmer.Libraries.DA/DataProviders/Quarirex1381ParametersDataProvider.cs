/*
 * Adds nothing to CommonQuarirex1381ParametersDataProvider, so every member comes from the base
 * class; TachoParametersDataProviderBuilder returns this type for e1381.
 */
using Fenmerex.WP.Applications.Programmer.Libraries.DA.DataModels;
using Fenmerex.WP.Applications.Programmer.Libraries.DA.Interfaces.DataModels;
using Fenmerex.WP.Common.Services.Libraries.IFBoardComms;
using Fenmerex.WP.Common.XCut;
using Fenmerex.WP.Resources.Properties;

namespace Fenmerex.WP.Applications.Programmer.Libraries.DA.DataProviders
{
   public class Quarirex1381ParametersDataProvider : CommonQuarirex1381ParametersDataProvider
   {
      public Quarirex1381ParametersDataProvider(IInterfaceComms interfaceComms, ITachoType tachoType) : base(interfaceComms, tachoType)
      {
      }
   }
}
