/*
 * Wraps a status-list request so it serializes as {"StatusList-Rq": {"id": ...}}; MessageName,
 * MessageType, JSONMessage, InheritedType and ErrorCode are JsonIgnore and never written.
 */
using Newtonsoft.Json;
using Fenmerex.WP.Common.Services.Libraries.DSRC622Comms.Enumerations;
using Fenmerex.WP.Common.Services.Libraries.DSRC622Comms.Interfaces;

namespace Fenmerex.WP.Common.Services.Libraries.DSRC622Comms.JsonModels
{
    public class StatusListRqRoot : IQMessage
    {
        public StatusListRqRoot()
        {
            // Uses the runtime type name rather than a literal, so InheritedType stays correct if
            // the class is renamed or subclassed.
            this.InheritedType = GetType().Name;
        }

        [JsonIgnore]
        public string MessageName { get; set; }
        [JsonIgnore]
        public string InheritedType { get; private set; }
        [JsonIgnore]
        public Enumerations.Enumerations.QMessageType MessageType { get; set; }
        [JsonIgnore]
        public string JSONMessage { get; set; }

        [JsonProperty("StatusList-Rq")]
        public StatusListRq StatusList_Rq { get; set; }
        [JsonIgnore]
        public int ErrorCode { get; set; }
    }
}
