/*
 * Reads auxiliary tachograph parameters into one TachoAuxParams object owned by the provider,
 * opening comms first if CommsState says they are closed. Only the Smart_2 and SE5000_Connekt
 * names read anything, the C2 CAN flag; every other name, listed or not, returns the object
 * unchanged. The same instance is returned on each call, so a value set earlier stays if a later
 * read is unsupported.
 */
using System;
using Kline.Parameters.Additional;
using Fenmerex.WP.Applications.Programmer.Libraries.DA.DataModels;
using Fenmerex.WP.Applications.Programmer.Libraries.DA.Interfaces.DataModels;
using Fenmerex.WP.Common.Services.Libraries.IFBoardComms;
using Fenmerex.WP.Common.Services.Libraries.KLine.Messaging;
using Fenmerex.WP.Common.XCut.Enum;
using BitConverter = System.BitConverter;

namespace Fenmerex.WP.Applications.Programmer.Libraries.DA.DataProviders
{
   public class TachoAuxParamProvider : ReadModifyBaseDataProvider
   {
      private readonly ITachoAuxParams tachoAuxParams;
      Tuple<byte, EnumErrorCode> byteResponse;
      Tuple<byte[], EnumErrorCode> byteArrayResponse;
      Tuple<bool, EnumErrorCode> boolResponse;
      Tuple<ushort, EnumErrorCode> ushortResponse;

      /// <summary>
      /// Uses the caller's CommsState, so an open state recorded there is seen here and by others
      /// holding it; the other constructor starts with a new ReadModifyComms.
      /// </summary>
      public TachoAuxParamProvider(ITachoType tachoType, IInterfaceComms interfaceComms, IReadModifyComms commsState) : base(interfaceComms,tachoType)
      {
         CommsState = commsState;
         tachoAuxParams = new TachoAuxParams();
      }

      public TachoAuxParamProvider(ITachoType tachoType, IInterfaceComms interfaceComms) : base(interfaceComms, tachoType)
      {
         CommsState = new ReadModifyComms();
         tachoAuxParams = new TachoAuxParams();
      }

      public ITachoAuxParams GetAllAuxParams()
      {
         var auxParamProvider = new FormatReadTachoAuxParams();

         if (!CommsState.CommsOpen)
         {
            var response = OpenComms();
            CommsState.CommsOpen = response.status;
         }

         switch (TachoType.TachoNameId)
         {
            case "Smart_2":
            case "SE5000_Connekt":
               byteResponse = auxParamProvider.FormatC2CanEnabled(InterfaceComms, TachoType.TachoNameId);
               if (KLineMessageRoutines.CheckForParameterSupported(byteResponse.Item2))
               {
                  // Bit 0x02 of the response byte is the flag, so 0x03 gives true and 0x01 gives
                  // false; an unsupported response leaves the previous value.
                  tachoAuxParams.C2CanSupported = ((byteResponse.Item1 & 0x02) != 0);
               }

               break;

            case "Efkon":
               break;

            case "Intellic_1C":
               break;

            case "1324":
               break;

            case "Smartach":
               break;

            case "1381":
               break;

            case "1381_1C":
               break;

            case "1381_1Cv2":
               break;

            case "2200":
               break;

            case "2400":
               break;

            case "SE5000":
               break;
         }

         return tachoAuxParams;
      }
   }
}
