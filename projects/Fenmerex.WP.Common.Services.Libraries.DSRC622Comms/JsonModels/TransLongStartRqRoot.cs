/*
 * Models a long start request, in which TransLongStartRqRoot wraps a TransLongStartRq under the
 * JSON key "TransStart". That request holds an id and a data object with model, restart and a
 * params object carrying runs. The IQMessage properties are JsonIgnore, so Newtonsoft writes and
 * reads only the wrapped request, for example
 * {"TransStart":{"id":1,"data":{"model":2,"restart":false,"params":{"runs":3}}}}.
 */
using Newtonsoft.Json;
using Fenmerex.WP.Common.Services.Libraries.DSRC622Comms.Enumerations;
using Fenmerex.WP.Common.Services.Libraries.DSRC622Comms.Interfaces;

namespace Fenmerex.WP.Common.Services.Libraries.DSRC622Comms.JsonModels
{
    public class TransLongStartRqRoot : IQMessage
    {
        [JsonIgnore]
        public string MessageName { get; set; }

        [JsonIgnore]
        public string InheritedType { get; private set; }

        [JsonIgnore]
        public Enumerations.Enumerations.QMessageType MessageType { get; set; }

        [JsonIgnore]
        public string JSONMessage { get; set; }

        [JsonProperty("TransStart")]
        public TransLongStartRq TransLongStart_Rq { get; set; }

        [JsonIgnore]
        public int ErrorCode { get; set; }

        /// <summary>
        /// Stores the runtime type name, which a subclass would replace with its own, and the
        /// private setter keeps code outside the class from changing it later.
        /// </summary>
        public TransLongStartRqRoot()
        {
            InheritedType = GetType().Name;
        }
    }

    public class TransLongStartRq
    {
        [JsonProperty("id")]
        public long Id { get; set; }

        [JsonProperty("data")]
        public TransLongStartData TransLongStartDataElement { get; set; }
    }

    public class TransLongStartData
    {
        [JsonProperty("model")]
        public long Model { get; set; }

        [JsonProperty("restart")]
        public bool Restart { get; set; }

        [JsonProperty("params")]
        public TransLongStartDataParams TransLongDataParamsElement { get; set; }
    }

    public class TransLongStartDataParams
    {
        [JsonProperty("runs")]
        public int Runs { get; set; }
    }
}
