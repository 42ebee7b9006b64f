/*
 * Wraps a restart request so it serializes as {"Restart-Rq": {"id": ...}}, with the IQMessage
 * members marked JsonIgnore so they never appear in the output.
 */
using Newtonsoft.Json;
using Fenmerex.WP.Common.Services.Libraries.DSRC622Comms.Enumerations;
using Fenmerex.WP.Common.Services.Libraries.DSRC622Comms.Interfaces;

namespace Fenmerex.WP.Common.Services.Libraries.DSRC622Comms.JsonModels
{
    public class RestartRqRoot : IQMessage
    {
        public RestartRqRoot()
        {
            // Set once here from the runtime type name; the private setter blocks later writes
            // from outside the class.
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

        [JsonProperty("Restart-Rq")]
        public RestartRq Restart_Rq { get; set; }
        [JsonIgnore]
        public int ErrorCode { get; set; }
    }
}
