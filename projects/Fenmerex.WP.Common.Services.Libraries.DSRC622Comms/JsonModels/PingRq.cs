/*
 * Body of a ping request, holding only its 64-bit "id".
 */
using Newtonsoft.Json;

namespace Fenmerex.WP.Common.Services.Libraries.DSRC622Comms.JsonModels
{
    public class PingRq
    {
        [JsonProperty("id")]
        public long Id { get; set; }
    }
}
