/*
 * Wraps a restart response so the top-level "Restart-Rs" key deserializes into RestartRs;
 * JsonIgnore keeps the IQMessage metadata out of the JSON in both directions.
 */
using Newtonsoft.Json;
using Fenmerex.WP.Common.Services.Libraries.DSRC622Comms.Enumerations;
using Fenmerex.WP.Common.Services.Libraries.DSRC622Comms.Interfaces;

namespace Fenmerex.WP.Common.Services.Libraries.DSRC622Comms.JsonModels
{
    public class RestartRsRoot : IQMessage
    {
        public RestartRsRoot()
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

        /// <summary>
        /// Stays null after deserialization when the JSON has no "Restart-Rs" key, so check it
        /// before reading its id or version.
        /// </summary>
        [JsonProperty("Restart-Rs")]
        public RestartRs Restart_Rs { get; set; }
        [JsonIgnore]
        public int ErrorCode { get; set; }
    }
}
