/*
 * Wraps an array of two lists of fault records. The default constructor allocates the array but
 * leaves both slots null until lists are assigned.
 */
using System.Collections.Generic;
using Fenmerex.WP.Common.Annex1bDataDefinitions.BaseClasses;

namespace Fenmerex.WP.Common.Annex1bDataDefinitions
{
    public class CardFaultDataDefinition : MimicType<List<CardFaultRecordDefinition>[]>
    {
        public CardFaultDataDefinition()
        {
            Value = new List<CardFaultRecordDefinition>[2];
        }

        public CardFaultDataDefinition(List<CardFaultRecordDefinition>[] initVal)
        {
            Value = initVal;
        }
    }
}
