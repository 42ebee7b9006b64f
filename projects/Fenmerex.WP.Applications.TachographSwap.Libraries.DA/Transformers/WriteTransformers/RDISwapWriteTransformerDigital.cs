/*
 * Write transformer for digital targets, and the base class of the SE5000 writers. It maps both
 * plain and worldwide or downloader variants onto the worldwide or downloader id, the reverse of
 * the analogue writer. TCO1 also gets its value remapped, four raw ids pass through, and anything
 * else returns null.
 */
using Fenmerex.WP.Applications.TachographSwap.Libraries.DA.Interfaces.Transformers;
using Fenmerex.WP.Common.Services.Contracts.KLine.TachoProvider.DataModels;
using Fenmerex.WP.Common.Services.Libraries.DataRepository.DataEntities.TachoSwap;

namespace Fenmerex.WP.Applications.TachographSwap.Libraries.DA.Transformers.WriteTransformers
{
    internal class RDISwapWriteTransformerDigital : IRDISwapWriteTransformer
    {
        protected ITachoType tachoType;

        public RDISwapWriteTransformerDigital(ITachoType tachoType)
        {
            this.tachoType = tachoType;
        }

        public virtual TachoRDI ParseRDIToTarget(TachoRDI sourceRDI)
        {
            // Raw id 146 is treated as a TCO1 variant. Raw ids 63774, 63777, 63869 and 63870 are
            // returned as the same instance. Every other arm keeps the source data array.
            return sourceRDI.RDI switch
            {
                TachoRDI.RDITCOActivityMode1 or TachoRDI.RDITCOActivityMode1WorldWide
                    => new TachoRDI(TachoRDI.RDITCOActivityMode1WorldWide, sourceRDI.Data),

                TachoRDI.RDITCOActivityMode2 or TachoRDI.RDITCOActivityMode2WorldWide
                    => new TachoRDI(TachoRDI.RDITCOActivityMode2WorldWide, sourceRDI.Data),

                TachoRDI.RDITCOActivityMode3 or TachoRDI.RDITCOActivityMode3WorldWide
                    => new TachoRDI(TachoRDI.RDITCOActivityMode3WorldWide, sourceRDI.Data),

                TachoRDI.RDITCOActivityModeCounter  or TachoRDI.RDITCOActivityModeCounterWorldWide
                    => new TachoRDI(TachoRDI.RDITCOActivityModeCounterWorldWide, sourceRDI.Data),

                TachoRDI.RDISpeedAuthorised or TachoRDI.RDISpeedAuthorised_Downloader
                    => new TachoRDI(TachoRDI.RDISpeedAuthorised_Downloader, sourceRDI.Data),

                TachoRDI.RDITCOControl  or TachoRDI.RDITCOControlWW
                    => new TachoRDI(TachoRDI.RDITCOControlWW, sourceRDI.Data),

                TachoRDI.RDITCO1 or TachoRDI.RDITCO1_Downloader or 146
                    => TransformTCO1(sourceRDI),

                63774 or 63777 or 63869 or 63870
                    => sourceRDI,

                _ => null
            };
        }

        /// <summary>
        /// Maps 1 to {1} and 2 to {0}, since new byte[1] is zero-filled. Any other value, including
        /// 0, returns null, so that RDI gets no mapping. Data must have at least one byte.
        /// </summary>
        private TachoRDI TransformTCO1(TachoRDI sourceRDI)
        {
            return sourceRDI.Data[0] switch
            {
                1 => new TachoRDI(TachoRDI.RDITCO1_Downloader, new byte[] {1}),
                2 => new TachoRDI(TachoRDI.RDITCO1_Downloader, new byte[1]),
                _ => null
            };
        }
    }
}
