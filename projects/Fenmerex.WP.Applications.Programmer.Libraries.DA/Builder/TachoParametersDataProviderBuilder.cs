/*
 * Creates one parameters provider per supported tachograph model when constructed, all built from
 * the same comms link and tacho type, and returns the one for a requested model. The map is filled
 * eagerly, so every provider's constructor runs even if only one model is ever requested.
 */
using System;
using System.Collections.Generic;
using Fenmerex.WP.Applications.Programmer.Libraries.DA.DataProviders;
using Fenmerex.WP.Applications.Programmer.Libraries.DA.Interfaces.DataModels;
using Fenmerex.WP.Common.Services.Libraries.IFBoardComms;
using Fenmerex.WP.Common.XCut.Enum;

namespace Fenmerex.WP.Applications.Programmer.Libraries.DA.Builder
{
   public class TachoParametersDataProviderBuilder
   {
      /// <summary>
      /// Keyed by model; eEfkon, eIntellic_1C and eSmartach_A each map to a separate
      /// CommonDigitalParametersDataProvider instance rather than one shared instance.
      /// </summary>
      private readonly Dictionary<EnumSupportedTachographModel, ITachoParametersProvider> _dataProvider;

      public TachoParametersDataProviderBuilder(IInterfaceComms interfaceComms, ITachoType tachoType)
      {
         _dataProvider = new Dictionary<EnumSupportedTachographModel, ITachoParametersProvider> {
            {EnumSupportedTachographModel.eSE5000, new SE5000ParametersDataProvider(interfaceComms, tachoType)},
            {EnumSupportedTachographModel.eSE5000_Connekt, new SE5000ConnektParametersDataProvider(interfaceComms, tachoType)},
            {EnumSupportedTachographModel.eSmart2, new Smart2ParametersDataProvider(interfaceComms, tachoType)},
            {EnumSupportedTachographModel.e1381, new Quarirex1381ParametersDataProvider(interfaceComms, tachoType)},
            {EnumSupportedTachographModel.e1381_1C, new Quarirex1381_1CParametersDataProvider(interfaceComms, tachoType)},
            {EnumSupportedTachographModel.e1381_1Cv2, new Quarirex1381_1Cv2ParametersDataProvider(interfaceComms, tachoType)},
            {EnumSupportedTachographModel.eEfkon, new CommonDigitalParametersDataProvider(interfaceComms, tachoType)},
            {EnumSupportedTachographModel.eIntellic_1C, new CommonDigitalParametersDataProvider(interfaceComms, tachoType)},
            {EnumSupportedTachographModel.eSmartach_A, new CommonDigitalParametersDataProvider(interfaceComms, tachoType)}
         };
      }

      public ITachoParametersProvider GetTachoParametersDataProvider(EnumSupportedTachographModel tacho)
      {

         // A model missing from the map, or mapped to null, falls through to the exception below
         // instead of returning null.
         if (_dataProvider.TryGetValue(tacho, out var tachoInterface) && tachoInterface != null)
         {
            return tachoInterface;
         }

         // Callers must expect this for any model not listed in the constructor.
         throw new NotImplementedException($"There is no data provider implemented for {tacho}!");

      }
   }
}
