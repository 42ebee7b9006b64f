/*
 * Extends the 1381_1C provider with an internal Gen2SmartTachoParametersProvider built from the
 * same comms and tacho type. Calibration parameters are the base list plus the Gen2 ones, with
 * card-support and time-accuracy entries inserted into r. Seals parameters and their original
 * value come wholly from the Gen2 provider.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using Fenmerex.WP.Applications.Programmer.Libraries.DA.DataModels;
using Fenmerex.WP.Applications.Programmer.Libraries.DA.Interfaces.DataModels;
using Fenmerex.WP.Common.Services.Libraries.IFBoardComms;
using static Fenmerex.WP.Common.Services.Libraries.KLine.KlineMessage;
using Fenmerex.WP.Common.Services.Libraries.KLine.Messaging;
using Fenmerex.WP.Common.Services.Libraries.KLine.Parameters.Additional;
using Fenmerex.WP.Common.XCut.DTO;
using Fenmerex.WP.Common.XCut.Enum;
using Fenmerex.WP.Resources.Properties;


namespace Fenmerex.WP.Applications.Programmer.Libraries.DA.DataProviders
{
   public class Quarirex1381_1Cv2ParametersDataProvider : Quarirex1381_1CParametersDataProvider
   {
      
      private ITachoParametersProvider gen2SmartTachoParametersProvider;

      /// <summary>
      /// Returns an empty array, not null, if the helper is not a Gen2SmartTachoParametersProvider,
      /// and the private setter then does nothing.
      /// </summary>
      public byte[] TachoSealsOriginalValue
      {
         get
         {
            if (gen2SmartTachoParametersProvider is Gen2SmartTachoParametersProvider provider)
            {
               return provider.TachoSealsOriginalValue;
            }

            return Array.Empty<byte>();
         }
         private set
         {
            if (gen2SmartTachoParametersProvider is Gen2SmartTachoParametersProvider provider)
            {
               provider.TachoSealsOriginalValue = value;
            }
         }
      }

      public Quarirex1381_1Cv2ParametersDataProvider(IInterfaceComms interfaceComms, ITachoType tachoType) : base(interfaceComms, tachoType)
      {
         gen2SmartTachoParametersProvider = new Gen2SmartTachoParametersProvider(interfaceComms, tachoType);
      }

      /// <summary>
      /// Base parameters come first, then the Gen2 ones, then card support. An exception from the
      /// Gen2 read or from AddCardSupport is swallowed, which skips the remaining steps but still
      /// returns parameters. AddTimeAccuracy runs outside the try either way.
      /// </summary>
      public override List<ReadModify> GetCalibrationParameters()
      {
         List<ReadModify> parameters = base.GetCalibrationParameters();
         try
         {
            parameters.AddRange(gen2SmartTachoParametersProvider.GetCalibrationParameters());
            AddCardSupport();
         }
         catch
         {
            //this is only for smart and above, but no failure should happen on other Tachographs
         }

         AddTimeAccuracy();
         return parameters;
      }

      private void AddCardSupport()
      {
         ushort parameterNumber = (ushort)KlineDigitalRDITypes.RDI_CardSupport;
         (byte displayData, EnumErrorCode resp) = ((FormatDisplayParameters)calibrationDataFormat).FormatDisplayDigitalSingleByteResponse(InterfaceComms, KlineDigitalRDITypes.RDI_CardSupport);
         // Only a supported response adds the value-list entry, at index 15 of r, with the current
         // option looked up from the byte formatted as invariant text.
         if (KLineMessageRoutines.CheckForParameterSupported(resp))
         {
            r.Insert(15, new ReadModify(Common.XCut.Enum.ReadModifyParameterType.String_ValueList, WPResources.WPCardSupport, ValueListHelper.GetCurrentOption(parameterNumber, displayData.ToString(CultureInfo.InvariantCulture)), ValueListHelper.GetValueList(parameterNumber), true));
         }
         else
         {
            RaiseParameterReadException();
         }

      }

      public override List<ReadModify> GetTachoSealsParameters()
      {
         return gen2SmartTachoParametersProvider.GetTachoSealsParameters();
      }

      /// <summary>
      /// Shows the absolute clock deviation to one decimal, so -12.34 s gives "12.3" followed by
      /// the seconds label; 300 s or more shows "&gt;300". The entry is inserted at index 1 of r.
      /// </summary>
      private void AddTimeAccuracy() => r.Insert(1, new ReadModify(Common.XCut.Enum.ReadModifyParameterType.String_Outputonly, WPResources.TimeAccuracy, (Math.Abs(timeAccuracy.TotalSeconds) < 300 ? Math.Abs(timeAccuracy.TotalSeconds).ToString("N1") : ">300") + " " + WPResources.WPSeconds));
   }
}
