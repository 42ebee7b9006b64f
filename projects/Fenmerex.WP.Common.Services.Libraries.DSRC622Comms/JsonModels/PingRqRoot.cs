/*
 * Wraps a ping request so it serializes as {"Ping-Rq": {"id": ...}}; the JsonIgnore members are
 * IQMessage metadata kept out of the JSON text.
 */
using Newtonsoft.Json;
using Fenmerex.WP.Common.Services.Libraries.DSRC622Comms.Enumerations;
using Fenmerex.WP.Common.Services.Libraries.DSRC622Comms.Interfaces;

namespace Fenmerex.WP.Common.Services.Libraries.DSRC622Comms.JsonModels
{
    public class PingRqRoot : IQMessage
    {
        public PingRqRoot()
        {
            // Takes the runtime type name, so a subclass reports its own name; with the private
            // setter, only the constructor sets it.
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

        [JsonProperty("Ping-Rq")]
        public PingRq Ping_Rq { get; set; }
        [JsonIgnore]
        public int ErrorCode { get; set; }
    }
}
