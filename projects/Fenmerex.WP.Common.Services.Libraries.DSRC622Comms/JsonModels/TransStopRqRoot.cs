/*
 * Models a stop request, in which the IQMessage root carries a TransStopRq with a single long id
 * under the JSON key "TransStop-Rq", so an Id of 12 serializes to {"TransStop-Rq":{"id":12}}. The
 * other IQMessage properties are JsonIgnore, and the constructor sets InheritedType from
 * GetType().Name.
 */
using Newtonsoft.Json;
using Fenmerex.WP.Common.Services.Libraries.DSRC622Comms.Enumerations;
using Fenmerex.WP.Common.Services.Libraries.DSRC622Comms.Interfaces;

namespace Fenmerex.WP.Common.Services.Libraries.DSRC622Comms.JsonModels
{
    public class TransStopRqRoot : IQMessage
    {
        [JsonIgnore]
        public string MessageName { get; set; }

        [JsonIgnore]
        public string InheritedType { get; private set; }

        [JsonIgnore]
        public Enumerations.Enumerations.QMessageType MessageType { get; set; }

        [JsonIgnore]
        public string JSONMessage { get; set; }

        [JsonProperty("TransStop-Rq")]
        public TransStopRq TransStop_Rq { get; set; }

        [JsonIgnore]
        public int ErrorCode { get; set; }

        public TransStopRqRoot()
        {
            InheritedType = GetType().Name;
        }
    }

    public class TransStopRq
    {
        [JsonProperty("id")]
        public long Id { get; set; }
    }
}
