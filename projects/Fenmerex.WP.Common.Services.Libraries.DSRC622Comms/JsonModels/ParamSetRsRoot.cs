/*
 * Wraps a parameter-set response: Newtonsoft maps the top-level "ParamSet-Rs" key onto ParamSetRs,
 * and the JsonIgnore members hold in-process IQMessage metadata that never enters or leaves the
 * JSON.
 */
using Newtonsoft.Json;
using Fenmerex.WP.Common.Services.Libraries.DSRC622Comms.Enumerations;
using Fenmerex.WP.Common.Services.Libraries.DSRC622Comms.Interfaces;

namespace Fenmerex.WP.Common.Services.Libraries.DSRC622Comms.JsonModels
{
    public class ParamSetRsRoot : IQMessage
    {
        public ParamSetRsRoot()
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
        
        [JsonProperty("ParamSet-Rs")]
        public ParamSetRs ParamSet_Rs { get; set; }
        /// <summary>
        /// Deserialization does not fill this; the error code from the JSON lands in
        /// ParamSet_Rs.ParamSetRsErrorElement.Code instead.
        /// </summary>
        [JsonIgnore]
        public int ErrorCode { get; set; }
    }
}
