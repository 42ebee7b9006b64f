/*
 * Body of a ping response: "id" and a "data" object whose "version" string binds to
 * PingRsData.Version.
 */
using Newtonsoft.Json;

namespace Fenmerex.WP.Common.Services.Libraries.DSRC622Comms.JsonModels
{
    public class PingRs
    {
        [JsonProperty("id")]
        public int Id { get; set; }
        [JsonProperty("data")]
        public PingRsData PingRsDataElement { get; set; }
    }

    public class PingRsData
    {
        [JsonProperty("version")]
        public string Version { get; set; }
    }
}
