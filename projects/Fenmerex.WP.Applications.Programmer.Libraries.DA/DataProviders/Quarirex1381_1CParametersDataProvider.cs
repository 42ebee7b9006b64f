/*
 * Adds no behaviour to CommonQuarirex1381ParametersDataProvider; the builder returns it for
 * e1381_1C, and Quarirex1381_1Cv2ParametersDataProvider derives from it.
 */
using Fenmerex.WP.Applications.Programmer.Libraries.DA.Interfaces.DataModels;
using Fenmerex.WP.Common.Services.Libraries.IFBoardComms;

namespace Fenmerex.WP.Applications.Programmer.Libraries.DA.DataProviders
{
   public class Quarirex1381_1CParametersDataProvider : CommonQuarirex1381ParametersDataProvider
   {
      
      public Quarirex1381_1CParametersDataProvider(IInterfaceComms interfaceComms, ITachoType tachoType) : base(interfaceComms, tachoType)
      {
      }
   }
}
