/*
 * Wraps a status-list response so the top-level "StatusList-Rs" key deserializes into
 * StatusListRs; the IQMessage members are JsonIgnore and carry only in-process metadata.
 */
using Newtonsoft.Json;
using Fenmerex.WP.Common.Services.Libraries.DSRC622Comms.Enumerations;
using Fenmerex.WP.Common.Services.Libraries.DSRC622Comms.Interfaces;

namespace Fenmerex.WP.Common.Services.Libraries.DSRC622Comms.JsonModels
{
    public class StatusListRsRoot : IQMessage
    {
        public StatusListRsRoot()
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
        /// The hyphenated JSON key cannot be a C# identifier, so JsonProperty binds it to this
        /// underscored property; a missing key leaves it null.
        /// </summary>
        [JsonProperty("StatusList-Rs")]
        public StatusListRs StatusList_Rs { get; set; }
        [JsonIgnore]
        public int ErrorCode { get; set; }
    }
}
