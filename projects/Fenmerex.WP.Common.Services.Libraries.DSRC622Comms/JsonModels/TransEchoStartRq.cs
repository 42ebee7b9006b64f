/*
 * Describes the JSON body of an echo start request: an id plus a data object holding a model
 * number, a restart flag and a params object with a run count.
 */
using Newtonsoft.Json;

namespace Fenmerex.WP.Common.Services.Libraries.DSRC622Comms.JsonModels
{
    /// <summary>
    /// Unlike the request roots in this namespace, it does not implement IQMessage and has no
    /// wrapper key.
    /// </summary>
    public class TransEchoStartRq
    {
        [JsonProperty("id")]
        public long Id { get; set; }

        [JsonProperty("data")]
        public TransEchoStartData TransEchoStartDataElement { get; set; }
    }

    public class TransEchoStartData
    {
        [JsonProperty("model")]
        public long Model { get; set; }

        [JsonProperty("restart")]
        public bool Restart { get; set; }

        [JsonProperty("params")]
        public TransEchoStartDataParams TransEchoDataParamsElement { get; set; }
    }

    public class TransEchoStartDataParams
    {
        [JsonProperty("runs")]
        public int Runs { get; set; }
    }
}
