/*
 * Wraps a ping response so the top-level "Ping-Rs" key deserializes into PingRs; the JsonIgnore
 * members hold IQMessage metadata that no JSON input sets.
 */
using Newtonsoft.Json;
using Fenmerex.WP.Common.Services.Libraries.DSRC622Comms.Enumerations;
using Fenmerex.WP.Common.Services.Libraries.DSRC622Comms.Interfaces;

namespace Fenmerex.WP.Common.Services.Libraries.DSRC622Comms.JsonModels
{
    public class PingRsRoot : IQMessage
    {
        public PingRsRoot()
        {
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

        [JsonProperty("Ping-Rs")]
        public PingRs Ping_Rs { get; set; }
        /// <summary>
        /// No JSON input sets this, so it stays 0 until code assigns it.
        /// </summary>
        [JsonIgnore]
        public int ErrorCode { get; set; }
    }
}
