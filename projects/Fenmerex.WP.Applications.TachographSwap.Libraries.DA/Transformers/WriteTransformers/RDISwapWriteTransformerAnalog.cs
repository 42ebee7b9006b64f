/*
 * Write transformer for analogue-style targets, and the base class of the Sre2400 writer. It folds
 * each worldwide variant of the activity-mode, counter and control RDIs onto the plain id, keeping
 * the data. The digital writer maps in the opposite direction. Any other id returns null.
 */
using Fenmerex.WP.Applications.TachographSwap.Libraries.DA.Interfaces.Transformers;
using Fenmerex.WP.Common.Services.Contracts.KLine.TachoProvider.DataModels;
using Fenmerex.WP.Common.Services.Libraries.DataRepository.DataEntities.TachoSwap;

namespace Fenmerex.WP.Applications.TachographSwap.Libraries.DA.Transformers.WriteTransformers
{
    internal class RDISwapWriteTransformerAnalog : IRDISwapWriteTransformer
    {
        protected ITachoType tachoType;

        public RDISwapWriteTransformerAnalog(ITachoType tachoType)
        {
            this.tachoType = tachoType;
        }

        /// <summary>
        /// Virtual, so subclasses can match their own ids first and fall back here for the rest.
        /// </summary>
        public virtual TachoRDI ParseRDIToTarget(TachoRDI sourceRDI)
        {
            return sourceRDI.RDI switch
            {
                TachoRDI.RDITCOActivityMode1 or TachoRDI.RDITCOActivityMode1WorldWide
                    => new TachoRDI(TachoRDI.RDITCOActivityMode1, sourceRDI.Data),

                TachoRDI.RDITCOActivityMode2 or TachoRDI.RDITCOActivityMode2WorldWide
                    => new TachoRDI(TachoRDI.RDITCOActivityMode2, sourceRDI.Data),

                TachoRDI.RDITCOActivityMode3 or TachoRDI.RDITCOActivityMode3WorldWide
                    => new TachoRDI(TachoRDI.RDITCOActivityMode3, sourceRDI.Data),

                TachoRDI.RDITCOActivityModeCounter  or TachoRDI.RDITCOActivityModeCounterWorldWide
                    => new TachoRDI(TachoRDI.RDITCOActivityModeCounter, sourceRDI.Data),

                TachoRDI.RDITCOControl  or TachoRDI.RDITCOControlWW => new TachoRDI(TachoRDI.RDITCOControl, sourceRDI.Data),

                _ => null
            };
        }
    }
}
