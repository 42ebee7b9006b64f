/*
 * Write transformer for SyleliaSE5000 targets, and the base class of the Connekt writer. It passes
 * the speed-limiter and icons downloader RDIs through, and moves both CANCon ids onto the
 * downloader id with the data unchanged, with no ±1 shift. Everything else goes to the digital
 * writer.
 */
using Fenmerex.WP.Applications.TachographSwap.Libraries.DA.Interfaces.Transformers;
using Fenmerex.WP.Common.Services.Contracts.KLine.TachoProvider.DataModels;
using Fenmerex.WP.Common.Services.Libraries.DataRepository.DataEntities.TachoSwap;

namespace Fenmerex.WP.Applications.TachographSwap.Libraries.DA.Transformers.WriteTransformers
{
    internal class RDISwapWriteTransformerSreSE5000 : RDISwapWriteTransformerDigital, IRDISwapWriteTransformer
    {
        public RDISwapWriteTransformerSreSE5000(ITachoType tachoType) : base (tachoType)
        {
        }

        public override TachoRDI ParseRDIToTarget(TachoRDI sourceRDI)
        {
            return sourceRDI.RDI switch
            {
                TachoRDI.RDISpeedLimiterValue_Downloader
                    or TachoRDI.RDIIconsRevisionNumber_Downloader
                    => sourceRDI,

                TachoRDI.RDICANCon_ExtendedSre2400 or TachoRDI.RDICANCon_ExtendedSre2400_Downloader
                    => new TachoRDI(TachoRDI.RDICANCon_ExtendedSre2400_Downloader, sourceRDI.Data),

                _ => base.ParseRDIToTarget(sourceRDI)
            };
        }
    }
}
