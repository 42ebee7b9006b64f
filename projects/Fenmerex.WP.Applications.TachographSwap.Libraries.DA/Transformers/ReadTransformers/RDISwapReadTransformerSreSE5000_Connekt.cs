/*
 * Read transformer for SreSE5000Connect, built from the Digital, SE5000 and Smart traits plus one
 * raw id, 65094. Smart is added last, so its parsing takes precedence.
 */
using Fenmerex.WP.Applications.TachographSwap.Libraries.DA.Interfaces.Transformers;
using Fenmerex.WP.Applications.TachographSwap.Libraries.DA.Transformers.ReadTransformers.Traits;
using Fenmerex.WP.Common.Services.Contracts.KLine.TachoProvider.DataModels;
using Fenmerex.WP.Common.Services.Libraries.DataRepository.DataEntities.TachoSwap;
using System.Collections.Generic;

namespace Fenmerex.WP.Applications.TachographSwap.Libraries.DA.Transformers.ReadTransformers
{
    internal class RDISwapReadTransformerSreSE5000_Connekt : RDISwapReadTransformerBase
    {
        public RDISwapReadTransformerSreSE5000_Connekt(ITachoType tachoType) : base(tachoType)
        {
            traitsRDISwapReadTransformers.Add(new RDISwapReadTransformerDigital(tachoType));
            // Only SE5000's own three ids and mappings count here, because its Digital trait is
            // not reached. That is why Digital is added separately on the line above.
            traitsRDISwapReadTransformers.Add(new RDISwapReadTransformerSreSE5000(tachoType));
            traitsRDISwapReadTransformers.Add(new RDISwapReadTransformerSmart(tachoType));
        }

        public override List<int> TraitGetRDIsForSwap()
        {
            // The Connekt write transformer passes this raw id through unchanged.
            return new List<int> { 65094 };
        }

        public override TachoRDI TraitParseRDIToStandard(TachoRDI sourceRDI)
        {
            return sourceRDI.RDI switch
            {
                // Add all overridng transformations here

                _ => null
            };
        }
    }
}
