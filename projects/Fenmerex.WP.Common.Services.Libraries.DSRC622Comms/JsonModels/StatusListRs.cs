/*
 * Body of a status-list response: its "id" and a "data" object bound to StatusListRsData.
 */
using Newtonsoft.Json;

namespace Fenmerex.WP.Common.Services.Libraries.DSRC622Comms.JsonModels
{
    public class StatusListRs
    {
        [JsonProperty("id")]
        public int Id { get; set; }
        [JsonProperty("data")]
        public StatusListRsData StatusListRsDataElement { get; set; }
    }
}
