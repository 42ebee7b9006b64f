/*
 * Write transformer for SreSE5000Connect targets. It returns raw id 65094, which the Connekt read
 * transformer requests, as the same instance. Everything else goes to the SE5000 writer and,
 * through that, to the digital writer.
 */
using Fenmerex.WP.Applications.TachographSwap.Libraries.DA.Interfaces.Transformers;
using Fenmerex.WP.Common.Services.Contracts.KLine.TachoProvider.DataModels;
using Fenmerex.WP.Common.Services.Libraries.DataRepository.DataEntities.TachoSwap;

namespace Fenmerex.WP.Applications.TachographSwap.Libraries.DA.Transformers.WriteTransformers
{
    internal class RDISwapWriteTransformerSreSE5000_Connekt : RDISwapWriteTransformerSreSE5000, IRDISwapWriteTransformer
    {
        public RDISwapWriteTransformerSreSE5000_Connekt(ITachoType tachoType) : base (tachoType)
        {
        }

        public override TachoRDI ParseRDIToTarget(TachoRDI sourceRDI)
        {
            return sourceRDI.RDI switch
            {
                65094
                    => sourceRDI,

                _ => base.ParseRDIToTarget(sourceRDI)
            };
        }
    }
}
