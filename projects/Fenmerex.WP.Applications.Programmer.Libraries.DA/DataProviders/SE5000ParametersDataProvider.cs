/*
 * Parses the tachograph version once in the constructor and uses it to decide whether RDI values
 * get the newer numeric display.
 */
using System;
using System.Globalization;
using Fenmerex.WP.Applications.Programmer.Libraries.DA.Interfaces.DataModels;
using Fenmerex.WP.Common.Services.Libraries.IFBoardComms;
using Fenmerex.WP.Common.Services.Libraries.KLine.Parameters.Legal;
using Fenmerex.WP.Common.XCut;
using Fenmerex.WP.Common.XCut.DTO;
using Fenmerex.WP.Common.XCut.Enum;
using Fenmerex.WP.Common.XCut.SyleliaExceptions;

namespace Fenmerex.WP.Applications.Programmer.Libraries.DA.DataProviders
{
   public sealed class SE5000ParametersDataProvider : CommonSE5000ParametersDataProvider
   {
      public SE5000ParametersDataProvider(IInterfaceComms interfaceComms, ITachoType tachoType) : base(interfaceComms, tachoType)
      {
         // Requires TachoType to implement ITachoTypeExt, because the cast throws otherwise.
         tacho1BVersion = Get1BTachoVersion(((ITachoTypeExt)TachoType).Version);         
      }
      /// <summary>
      /// Parses only when TachoId is 0, so "7.6" gives 7.6, while "7,6" fails invariant
      /// AllowDecimalPoint parsing and throws EF1324. Any other TachoId returns 0.
      /// </summary>
      private double Get1BTachoVersion(string version)
      {
         double versionDbl = 0;
         if (TachoType.TachoId == 0)
         {
            if (!double.TryParse(version, NumberStyles.AllowDecimalPoint, CultureInfo.InvariantCulture, out versionDbl))
            {
               throw new SyleliaException(string.Format("Failure trying to parse an tachograph version number of: {0}.", version), EnumErrorCode.EF1324, new SyleliaAppExtendedExceptionInfo() { TachoType = TachoType.TachoId, SupportingData = "version = " + version });
            }
         }

         return versionDbl;
      }
      protected override bool Se5000NewRdiFormat()
      {         
         bool displayAsNumber = true;

         // False below 7.6, and at exactly 7.6 for OEM, LCT_RMT or LCT_RMTandOEM builds; true
         // above 7.6 or for other builds at 7.6. A version of 0 from a non-zero TachoId gives
         // false.
         if (tacho1BVersion < 7.6
            ||
            (tacho1BVersion == 7.6 && (!(((ITachoTypeExt)TachoType).SoftwareBuildType != (int)EnumSoftawareBuildType.eOEM && ((ITachoTypeExt)TachoType).SoftwareBuildType != (int)EnumSoftawareBuildType.eLCT_RMT)
            || ((ITachoTypeExt)TachoType).SoftwareBuildType == (int)EnumSoftawareBuildType.eLCT_RMTandOEM)))
         {
            displayAsNumber = false;
         }

         return displayAsNumber;
      }      

   }
}
