/*
 * Wraps a count of similar events in a single byte starting at 0, so values run from 0 to 255 and
 * cannot go higher.
 */
using Fenmerex.WP.Common.Annex1bDataDefinitions.BaseClasses;

namespace Fenmerex.WP.Common.Annex1bDataDefinitions
{
    public class SimilarEventsNumberDefinition : MimicType<byte>
    {
        public SimilarEventsNumberDefinition(byte initVal)
        {
            Value = initVal;
        }

        public SimilarEventsNumberDefinition()
        {
            Value = 0;
        }
    }
}
