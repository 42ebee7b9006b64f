using Newtonsoft.Json;

namespace Fenmerex.WP.Common.Services.Libraries.DSRC622Comms.JsonModels
{
    public class ParamSetRs
    {
        [JsonProperty("id")]
        public int Id { get; set; }
        /// <summary>
        /// Bound to the "error" key of the response.
        /// </summary>
        [JsonProperty("error")]
        public ParamSetRsError ParamSetRsErrorElement { get; set; }
    }

    public class ParamSetRsError
    {
        [JsonProperty("code")]
        public int Code { get; set; }
    }
}
