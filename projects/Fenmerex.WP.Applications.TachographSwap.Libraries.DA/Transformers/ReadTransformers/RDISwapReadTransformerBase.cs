/*
 * Provides the composition scheme shared by every read transformer: a transformer holds an ordered
 * list of trait transformers and combines its own behaviour with theirs. GetRDIsForSwap joins the
 * ids from each trait, in list order, and then adds its own. ParseRDIToStandard tries the
 * transformer's own mapping first, then the traits from last added to first, and returns the RDI
 * unchanged if none of them maps it. Subclasses fill the trait list in their constructors and
 * override the two Trait methods.
 */
using Fenmerex.WP.Applications.TachographSwap.Libraries.DA.Interfaces.Transformers;
using Fenmerex.WP.Common.Services.Contracts.KLine.TachoProvider.DataModels;
using Fenmerex.WP.Common.Services.Libraries.DataRepository.DataEntities.TachoSwap;
using System.Collections.Generic;
using System.Linq;

namespace Fenmerex.WP.Applications.TachographSwap.Libraries.DA.Transformers.ReadTransformers
{
    internal class RDISwapReadTransformerBase : IRDISwapReadTransformer
    {
        protected readonly ITachoType tachoType;
        /// <summary>
        /// Traits are only asked through their Trait methods, so a trait's own traits are never
        /// reached; nesting does not flatten.
        /// </summary>
        protected readonly List<IRDISwapReadTransformer> traitsRDISwapReadTransformers = new();

        public RDISwapReadTransformerBase(ITachoType tachoType)
        {
            this.tachoType = tachoType;
        }

        /// <summary>
        /// Lists only the ids this class itself needs; GetRDIsForSwap adds the traits' ids.
        /// </summary>
        public virtual List<int> TraitGetRDIsForSwap()
        {
            return new List<int>();
        }

        /// <summary>
        /// Null means "not handled here", which lets ParseRDIToStandard fall through to the traits.
        /// </summary>
        public virtual TachoRDI TraitParseRDIToStandard(TachoRDI sourceRDI)
        {
            return sourceRDI.RDI switch
            {
                // Add all overridng transformations here

                _ => null
            };
        }

        public List<int> GetRDIsForSwap()
        {
            // Duplicates are kept: an id listed by two traits appears twice.
            var RDIsForSwap = new List<int>();

            foreach (var traitsRDISwapReadTransformer in traitsRDISwapReadTransformers)
            {
                RDIsForSwap.AddRange(traitsRDISwapReadTransformer.TraitGetRDIsForSwap());
            }

            RDIsForSwap.AddRange(TraitGetRDIsForSwap());

            return RDIsForSwap;
        }

        public TachoRDI ParseRDIToStandard(TachoRDI sourceRDI)
        {
            // The transformer's own mapping wins over every trait.
            var transformedRDI = TraitParseRDIToStandard(sourceRDI);
            if (transformedRDI == null)
            {
                // The explicit type argument binds to Enumerable.Reverse, which yields a reversed
                // sequence; List.Reverse would reverse the list in place and returns nothing.
                // Walking backwards lets later-added traits override earlier ones.
                foreach (var traitsRdiSwapReadTransformer in traitsRDISwapReadTransformers.Reverse<IRDISwapReadTransformer>())
                {
                    transformedRDI = traitsRdiSwapReadTransformer.TraitParseRDIToStandard(sourceRDI);

                    if (transformedRDI != null)
                    {
                        break;
                    }
                }
            }

            // An unmapped RDI is returned as the same instance, not a copy.
            return transformedRDI ?? sourceRDI;
        }
    }
}
