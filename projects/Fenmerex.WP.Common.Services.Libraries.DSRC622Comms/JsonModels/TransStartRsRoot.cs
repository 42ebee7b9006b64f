/*
 * Models the start response, in which JSON of the form {"TransStart-Rs":{"id":n}} deserializes
 * into TransStart_Rs. The IQMessage properties are JsonIgnore and are not read from the text. If
 * the key is missing, TransStart_Rs stays null. The constructor stores the runtime type name in
 * InheritedType.
 */
using Newtonsoft.Json;
using Fenmerex.WP.Common.Services.Libraries.DSRC622Comms.Enumerations;
using Fenmerex.WP.Common.Services.Libraries.DSRC622Comms.Interfaces;

namespace Fenmerex.WP.Common.Services.Libraries.DSRC622Comms.JsonModels
{
    public class TransStartRsRoot : IQMessage
    {
        [JsonIgnore]
        public string MessageName { get; set; }

        [JsonIgnore]
        public string InheritedType { get; private set; }

        [JsonIgnore]
        public Enumerations.Enumerations.QMessageType MessageType { get; set; }

        [JsonIgnore]
        public string JSONMessage { get; set; }

        [JsonProperty("TransStart-Rs")]
        public TransStartRs TransStart_Rs { get; set; }

        [JsonIgnore]
        public int ErrorCode { get; set; }

        public TransStartRsRoot()
        {
            InheritedType = GetType().Name;
        }
    }

    public class TransStartRs
    {
        [JsonProperty("id")]
        public long Id { get; set; }
    }
}
