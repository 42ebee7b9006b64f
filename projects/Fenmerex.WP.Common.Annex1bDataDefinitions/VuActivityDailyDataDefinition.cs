/*
 * Holds one day's activity changes as a list, together with a separate ushort count of them. The
 * count and the list are independent fields: setting one never updates the other, and the
 * constructor stores both as given without comparing them. A default instance has a count of 0 and
 * an empty list.
 */
using System.Collections.Generic;
using Fenmerex.WP.Common.Annex1bDataDefinitions.Interfaces;

namespace Fenmerex.WP.Common.Annex1bDataDefinitions
{
    public class VuActivityDailyDataDefinition : IVuActivityDailyDataDefinition
    {
        private ushort noOfActivityChanges;
        public ushort NoOfActivityChanges
        {
            get { return noOfActivityChanges; }
            set { noOfActivityChanges = value; }
        }

        private List<ActivityChangeInfoDefinition> activityChangeInfos;
        public List<ActivityChangeInfoDefinition> ActivityChangeInfos
        {
            get { return activityChangeInfos; }
            set { activityChangeInfos = value; }
        }

        public VuActivityDailyDataDefinition(ushort number, List<ActivityChangeInfoDefinition> infos)
        {
            NoOfActivityChanges = number;
            ActivityChangeInfos = infos;
        }

        public VuActivityDailyDataDefinition()
        {
            noOfActivityChanges = 0;
            activityChangeInfos = new List<ActivityChangeInfoDefinition>();
        }
    }
}
