/*
 * Body of a status-list request, holding only an int "id".
 */
using Newtonsoft.Json;

namespace Fenmerex.WP.Common.Services.Libraries.DSRC622Comms.JsonModels
{
    public class StatusListRq
    {
        [JsonProperty("id")]
        public int Id { get; set; }
    }
}
