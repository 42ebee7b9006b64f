/*
 * Read transformer for SyleliaSE5000. It adds three downloader ids to the Digital trait's list and
 * does no parsing of its own. It is also used as a trait by the Connekt read transformer, where
 * only its Trait methods are consulted.
 */
using Fenmerex.WP.Applications.TachographSwap.Libraries.DA.Interfaces.Transformers;
using Fenmerex.WP.Applications.TachographSwap.Libraries.DA.Transformers.ReadTransformers.Traits;
using Fenmerex.WP.Common.Services.Contracts.KLine.TachoProvider.DataModels;
using Fenmerex.WP.Common.Services.Libraries.DataRepository.DataEntities.TachoSwap;
using System.Collections.Generic;

namespace Fenmerex.WP.Applications.TachographSwap.Libraries.DA.Transformers.ReadTransformers
{
    internal class RDISwapReadTransformerSreSE5000 : RDISwapReadTransformerBase
    {
        public RDISwapReadTransformerSreSE5000(ITachoType tachoType) : base(tachoType)
        {
            traitsRDISwapReadTransformers.Add(new RDISwapReadTransformerDigital(tachoType));
        }

        public override List<int> TraitGetRDIsForSwap()
        {
            // The SE5000 write transformer passes the speed-limiter and icons ids through
            // unchanged, and it keeps the CANCon downloader id with its data unchanged.
            return new List<int> { TachoRDI.RDIIconsRevisionNumber_Downloader, TachoRDI.RDICANCon_ExtendedSre2400_Downloader, TachoRDI.RDISpeedLimiterValue_Downloader };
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
