/*
 * Write transformer for Sre2400 targets. It undoes RDISwapReadTransformerSre2400's CANCon and
 * authorised-speed conversions, renames downloader variants to the plain ids, and keeps the stored
 * speed limiter. Everything else goes to the analogue writer.
 */
using Fenmerex.WP.Applications.TachographSwap.Libraries.DA.Interfaces.Transformers;
using Fenmerex.WP.Common.Services.Contracts.KLine.TachoProvider.DataModels;
using Fenmerex.WP.Common.Services.Libraries.DataRepository.DataEntities.TachoSwap;
using System;
using System.Linq;

namespace Fenmerex.WP.Applications.TachographSwap.Libraries.DA.Transformers.WriteTransformers
{
    internal class RDISwapWriteTransformerSre2400 : RDISwapWriteTransformerAnalog, IRDISwapWriteTransformer
    {
        public RDISwapWriteTransformerSre2400(ITachoType tachoType) : base(tachoType)
        {
        }

        public override TachoRDI ParseRDIToTarget(TachoRDI sourceRDI)
        {
            // Raw id 65054 is treated as CANCon. For speed, {0x5A, 0x00} reversed becomes {0x00,
            // 0x5A}, which reads as 0x5A00, and dividing by 0x100 gives 90. The low byte is
            // dropped, and Data with fewer than two bytes throws.
            return sourceRDI.RDI switch
            {
                TachoRDI.RDICANCon_ExtendedSre2400 or TachoRDI.RDICANCon_ExtendedSre2400_Downloader or 65054
                    => TransformCANCon(sourceRDI),

                TachoRDI.RDISpeedAuthorised or TachoRDI.RDISpeedAuthorised_Downloader
                    => new TachoRDI(TachoRDI.RDISpeedAuthorised, 
                                    new byte[] { (byte) (BitConverter.ToUInt16(sourceRDI.Data.Reverse().ToArray()) / 0x100) }),

                TachoRDI.RDITCO1 or TachoRDI.RDITCO1_Downloader
                    => new TachoRDI(TachoRDI.RDITCO1, sourceRDI.Data),

                TachoRDI.RDIStoredSpeedLimiter 
                    => sourceRDI,

                _ => base.ParseRDIToTarget(sourceRDI)
            };
        }

        TachoRDI TransformCANCon(TachoRDI sourceRDI)
        {
            // Same device test as the read side. Both must agree, or a read followed by a write
            // would shift CANCon by one.
            if ((tachoType.TachoId == Common.XCut.Enum.EnumSupportedTachographModel.Sre2400_1C || 
                (tachoType.TachoId == Common.XCut.Enum.EnumSupportedTachographModel.Sylelia2400 && 
                byte.TryParse(((ITachoTypeExt) tachoType).Version, out byte majorVersion) && 
                ((ITachoTypeExt)tachoType).SoftwareBuildType == (byte)'K' && 
                majorVersion == 0x29)) )
            {
                return new TachoRDI(TachoRDI.RDICANCon_ExtendedSre2400, sourceRDI.Data);
            }

            // Other devices get the standard value plus one: 2 becomes 3. Zero and anything above
            // 2 become 0. For example, a read of 3 gives 2, and writing 2 gives 3 again.
            return new TachoRDI(TachoRDI.RDICANCon_ExtendedSre2400,
                                new byte[] { (byte)(sourceRDI.Data[0] is > 2 or 0 ? 0 : sourceRDI.Data[0] + 1) });
        }
    }
}
