/*
 * Read transformer for the Intellic_1C model that adds nothing of its own. Its swap list and
 * parsing come entirely from the Digital and Smart traits. Its overrides return the same empty
 * list and null that the base does.
 */
using Fenmerex.WP.Applications.TachographSwap.Libraries.DA.Interfaces.Transformers;
using Fenmerex.WP.Applications.TachographSwap.Libraries.DA.Transformers.ReadTransformers.Traits;
using Fenmerex.WP.Common.Services.Contracts.KLine.TachoProvider.DataModels;
using Fenmerex.WP.Common.Services.Libraries.DataRepository.DataEntities.TachoSwap;
using System.Collections.Generic;

namespace Fenmerex.WP.Applications.TachographSwap.Libraries.DA.Transformers.ReadTransformers
{
    internal class RDISwapReadTransformerIntellic_1C : RDISwapReadTransformerBase
    {
        public RDISwapReadTransformerIntellic_1C(ITachoType tachoType) : base(tachoType)
        {
            traitsRDISwapReadTransformers.Add(new RDISwapReadTransformerDigital(tachoType));
            // Added after Digital, so Smart's mapping for an RDI takes precedence, and Smart's ids
            // come later in the swap list.
            traitsRDISwapReadTransformers.Add(new RDISwapReadTransformerSmart(tachoType));
        }

        public override List<int> TraitGetRDIsForSwap()
        {
            return new List<int>();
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
