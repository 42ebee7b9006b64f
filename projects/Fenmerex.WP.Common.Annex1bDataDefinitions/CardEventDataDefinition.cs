/*
 * Wraps an array of six lists of event records. The default constructor allocates the array but
 * leaves all six slots null until lists are assigned.
 */
using System.Collections.Generic;
using Fenmerex.WP.Common.Annex1bDataDefinitions.BaseClasses;

namespace Fenmerex.WP.Common.Annex1bDataDefinitions
{
    public class CardEventDataDefinition : MimicType<List<CardEventRecordDefinition>[]>
    {
        public CardEventDataDefinition()
        {
            Value = new List<CardEventRecordDefinition>[6];
        }

        public CardEventDataDefinition(List<CardEventRecordDefinition>[] initVal)
        {
            Value = initVal;
        }
    }
}
