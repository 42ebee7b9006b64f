/*
 * Body of a restart request, holding only its 64-bit "id".
 */
using Newtonsoft.Json;

namespace Fenmerex.WP.Common.Services.Libraries.DSRC622Comms.JsonModels
{
    public class RestartRq
    {
        [JsonProperty("id")]
        public long Id { get; set; }
    }
}
