/*
 * Pairs an integer id with a name and a resource id for one rolling road type. Each is a private
 * field behind a get/set property, with no validation.
 */
using Fenmerex.WP.Applications.WorkshopSettings.Libraries.DA.Interfaces.DataModels;

namespace Fenmerex.WP.Applications.WorkshopSettings.Libraries.DA.DataModels
{
    public class RollingRoadType : IRollingRoadType
    {
        int rollingRoadId;
        string rollingRoadName;
        string resourceId;

        public int RollingRoadId
        {
            get { return rollingRoadId; }
            set { rollingRoadId = value; }
        }
        public string RollingRoadName
        {
            get { return rollingRoadName; }
            set { rollingRoadName = value; }
        }
        public string ResourceId
        {
            get { return resourceId; }
            set { resourceId = value; }
        }
    }
}
