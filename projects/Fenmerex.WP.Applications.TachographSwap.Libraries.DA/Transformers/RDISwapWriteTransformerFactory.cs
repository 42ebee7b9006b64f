/*
 * Chooses the write transformer that turns standard RDI values into the form a target tachograph
 * expects. Five model ids map to four transformer classes, and there is no analogue or digital
 * fallback.
 */
using Fenmerex.WP.Applications.TachographSwap.Libraries.DA.Interfaces.Transformers;
using Fenmerex.WP.Applications.TachographSwap.Libraries.DA.Transformers.WriteTransformers;
using Fenmerex.WP.Common.Services.Contracts.KLine.TachoProvider.DataModels;
using Fenmerex.WP.Common.XCut.Enum;

namespace Fenmerex.WP.Applications.TachographSwap.Libraries.DA.Transformers
{
    // ReSharper disable once InconsistentNaming
    public static class RDISwapWriteTransformerFactory
    {
        public static IRDISwapWriteTransformer Build(ITachoType targetTacho)
        {
            // Any other target id throws NotImplementedException, including the Quarirex and
            // Intellic models that the read factory accepts. A swap onto such a target fails here,
            // before any RDI is written.
            return targetTacho.TachoId switch
            {
                EnumSupportedTachographModel.Sylelia2400 or EnumSupportedTachographModel.Sre2400_1C => new RDISwapWriteTransformerSre2400(targetTacho),
                EnumSupportedTachographModel.SyleliaSE5000 => new RDISwapWriteTransformerSreSE5000(targetTacho),
                EnumSupportedTachographModel.SreSE5000Connect => new RDISwapWriteTransformerSreSE5000_Connekt(targetTacho),
                EnumSupportedTachographModel.SreSmart2 => new RDISwapWriteTransformerSreSmart_2(targetTacho),
                _ => throw new System.NotImplementedException()
            };
        }
    }
}
