/*
 * Body of a restart response: the "id" plus a "data" object whose "version" string lands in
 * RestartRsData.Version.
 */
using Newtonsoft.Json;

namespace Fenmerex.WP.Common.Services.Libraries.DSRC622Comms.JsonModels
{
    public class RestartRs
    {
        [JsonProperty("id")]
        public int Id { get; set; }
        [JsonProperty("data")]
        public RestartRsData RestartRsDataElement { get; set; }
    }

    public class RestartRsData
    {
        [JsonProperty("version")]
        public string Version { get; set; }
    }
}
