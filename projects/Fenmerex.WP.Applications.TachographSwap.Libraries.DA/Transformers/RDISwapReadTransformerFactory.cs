/*
 * Chooses the read transformer that turns a source tachograph's RDI values into the standard form,
 * based on the model id of the source. Named models get their own transformer classes. Any other
 * model falls back to the generic analogue or digital transformer, depending on IsAnalogue. Each
 * call creates a new instance.
 */
using Fenmerex.WP.Applications.TachographSwap.Libraries.DA.Interfaces.Transformers;
using Fenmerex.WP.Applications.TachographSwap.Libraries.DA.Transformers.ReadTransformers;
using Fenmerex.WP.Applications.TachographSwap.Libraries.DA.Transformers.ReadTransformers.Traits;
using Fenmerex.WP.Common.Services.Contracts.KLine.TachoProvider.DataModels;
using Fenmerex.WP.Common.XCut.Enum;

namespace Fenmerex.WP.Applications.TachographSwap.Libraries.DA.Transformers
{
    // ReSharper disable once InconsistentNaming
    public static class RDISwapReadTransformerFactory
    {
        /// <summary>
        /// Never throws for an unknown model, unlike the write factory. An unlisted id reaches the
        /// discard arm, so an unknown digital model silently gets the generic digital transformer
        /// rather than an error.
        /// </summary>
        public static IRDISwapReadTransformer Build(ITachoType sourceTacho)
        {
            // A model and its _1C variant share one transformer, except the Quarirex1381 family, where
            // each variant has its own class.
            return sourceTacho.TachoId switch
            {
                EnumSupportedTachographModel.Quarirex1324 or EnumSupportedTachographModel.Quarirex1324_1C => new RDISwapReadTransformerQUARIREX1324(sourceTacho),
                EnumSupportedTachographModel.Sylelia2400 or EnumSupportedTachographModel.Sre2400_1C => new RDISwapReadTransformerSre2400(sourceTacho),
                EnumSupportedTachographModel.SyleliaSE5000 => new RDISwapReadTransformerSreSE5000(sourceTacho),
                EnumSupportedTachographModel.SreSE5000Connect => new RDISwapReadTransformerSreSE5000_Connekt(sourceTacho),
                EnumSupportedTachographModel.SreSmart2 => new RDISwapReadTransformerSreSmart_2(sourceTacho),
                EnumSupportedTachographModel.Quarirex1381 => new RDISwapReadTransformerQUARIREX1381(sourceTacho),
                EnumSupportedTachographModel.Quarirex1381_1C => new RDISwapReadTransformerQUARIREX1381_1C(sourceTacho),
                EnumSupportedTachographModel.Quarirex1381_1Cv2 => new RDISwapReadTransformerQUARIREX1381_1Cv2(sourceTacho),
                EnumSupportedTachographModel.Intellic_1C => new RDISwapReadTransformerIntellic_1C(sourceTacho),
                _ => sourceTacho.IsAnalogue
                    ? new RDISwapReadTransformerAnalog(sourceTacho)
                    : new RDISwapReadTransformerDigital(sourceTacho)
            };
        }
    }
}
