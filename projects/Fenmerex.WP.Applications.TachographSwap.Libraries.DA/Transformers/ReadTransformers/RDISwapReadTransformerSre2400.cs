/*
 * Read transformer for Sre2400 and Sre2400_1C. It adds four ids to the analogue trait's list and
 * converts CANCon and authorised speed into the standard encoding. RDISwapWriteTransformerSre2400
 * applies the inverse conversions. Other RDIs go to the analogue trait or pass through unchanged.
 */
using Fenmerex.WP.Applications.TachographSwap.Libraries.DA.Interfaces.Transformers;
using Fenmerex.WP.Applications.TachographSwap.Libraries.DA.Transformers.ReadTransformers.Traits;
using Fenmerex.WP.Common.Services.Contracts.KLine.TachoProvider.DataModels;
using Fenmerex.WP.Common.Services.Libraries.DataRepository.DataEntities.TachoSwap;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Fenmerex.WP.Applications.TachographSwap.Libraries.DA.Transformers.ReadTransformers
{
    internal sealed class RDISwapReadTransformerSre2400 : RDISwapReadTransformerBase
    {
        public RDISwapReadTransformerSre2400(ITachoType tachoType) : base(tachoType)
        {
            traitsRDISwapReadTransformers.Add(new RDISwapReadTransformerAnalog(tachoType));
        }

        public override List<int> TraitGetRDIsForSwap()
        {
            // RDITCO1 and RDIStoredSpeedLimiter are only requested here, not converted; they fall
            // to the analogue trait or pass through.
            return new List<int> { TachoRDI.RDICANCon_ExtendedSre2400, TachoRDI.RDISpeedAuthorised, TachoRDI.RDITCO1, TachoRDI.RDIStoredSpeedLimiter };
        }

        public override TachoRDI TraitParseRDIToStandard(TachoRDI sourceRDI)
        {
            return sourceRDI.RDI switch 
            { 
                TachoRDI.RDICANCon_ExtendedSre2400 => TransformCANCon(sourceRDI),
                TachoRDI.RDISpeedAuthorised => TransformSpeedAuthorised(sourceRDI),

                _ => null
            };
        }

        TachoRDI TransformCANCon(TachoRDI sourceRDI)
        {
            // Must match the same test in RDISwapWriteTransformerSre2400. The _1C model, or a
            // Sylelia2400 whose Version parses as decimal 41 (0x29) with build type 'K', already
            // holds CANCon in standard form. Short-circuiting means the ITachoTypeExt casts only
            // run for Sylelia2400.
            if ((tachoType.TachoId == Common.XCut.Enum.EnumSupportedTachographModel.Sre2400_1C ||
                (tachoType.TachoId == Common.XCut.Enum.EnumSupportedTachographModel.Sylelia2400 &&
                byte.TryParse(((ITachoTypeExt)tachoType).Version, out byte majorVersion) &&
                ((ITachoTypeExt)tachoType).SoftwareBuildType == (byte)'K' &&
                majorVersion == 0x29)))
            {
                return new TachoRDI(sourceRDI.RDI, sourceRDI.Data);
            }

            // Other devices hold the value one higher than standard: 3 becomes 2. Zero stays 0
            // rather than wrapping to 255. Only the first byte is kept, and Data must have at
            // least one byte.
            return new TachoRDI(sourceRDI.RDI,
                                new byte[] { (byte)(sourceRDI.Data[0] == 0 ? 0 : sourceRDI.Data[0] - 1) });
        }

        static TachoRDI TransformSpeedAuthorised(TachoRDI sourceRDI)
        {
            // Widens the one-byte speed into a two-byte, high-byte-first value. For example, 90
            // gives 90 × 256 = 0x5A00, which GetBytes yields as {0x00, 0x5A} on a little-endian
            // machine; reversed, that becomes {0x5A, 0x00}.
            return new TachoRDI(sourceRDI.RDI,
                BitConverter.GetBytes((ushort)(sourceRDI.Data[0] * 0x100)).Reverse().ToArray());
        }
    }
}
