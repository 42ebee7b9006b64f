using Newtonsoft.Json;

namespace Fenmerex.WP.Common.Services.Libraries.DSRC622Comms.JsonModels
{
    public class ParamSetRs
    {
        [JsonProperty("id")]
        public int Id { get; set; }
        /// <summary>
        /// Has no JsonProperty, so Json.NET binds it to a JSON key matching the property name
        /// itself.
        /// </summary>
        public ParamSetRsError ParamSetRsErrorElement { get; set; }
    }

    public class ParamSetRsError
    {
        [JsonProperty("code")]
        public int Code { get; set; }
    }
}
