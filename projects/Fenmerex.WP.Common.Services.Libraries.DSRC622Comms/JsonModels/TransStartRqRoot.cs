/*
 * Models a start request whose root, an IQMessage, puts a TransStartRq with just an id under the
 * JSON key "TransStart-Rq". Message name, type, raw JSON and error code are JsonIgnore, so
 * serializing gives only {"TransStart-Rq":{"id":n}}, and the constructor records the runtime type
 * name in InheritedType.
 */
using Newtonsoft.Json;
using Fenmerex.WP.Common.Services.Libraries.DSRC622Comms.Enumerations;
using Fenmerex.WP.Common.Services.Libraries.DSRC622Comms.Interfaces;

namespace Fenmerex.WP.Common.Services.Libraries.DSRC622Comms.JsonModels
{
    public class TransStartRqRoot : IQMessage
    {
        [JsonIgnore]
        public string MessageName { get; set; }

        [JsonIgnore]
        public string InheritedType { get; private set; }

        [JsonIgnore]
        public Enumerations.Enumerations.QMessageType MessageType { get; set; }

        [JsonIgnore]
        public string JSONMessage { get; set; }

        [JsonProperty("TransStart-Rq")]
        public TransStartRq TransStart_Rq { get; set; }

        [JsonIgnore]
        public int ErrorCode { get; set; }

        public TransStartRqRoot()
        {
            InheritedType = GetType().Name;
        }
    }

    public class TransStartRq
    {
        [JsonProperty("id")]
        public long Id { get; set; }
    }
}
