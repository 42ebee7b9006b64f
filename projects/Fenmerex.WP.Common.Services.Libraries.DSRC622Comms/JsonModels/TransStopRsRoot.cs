/*
 * Models the stop response, in which text such as {"TransStop-Rs":{"id":12}} fills TransStop_Rs
 * with Id 12, and the long id accepts values beyond the int range. Newtonsoft neither reads nor
 * writes the JsonIgnore IQMessage properties, and the constructor sets InheritedType from the
 * runtime type name.
 */
using Newtonsoft.Json;
using Fenmerex.WP.Common.Services.Libraries.DSRC622Comms.Enumerations;
using Fenmerex.WP.Common.Services.Libraries.DSRC622Comms.Interfaces;

namespace Fenmerex.WP.Common.Services.Libraries.DSRC622Comms.JsonModels
{
    public class TransStopRsRoot : IQMessage
    {
        [JsonIgnore]
        public string MessageName { get; set; }

        [JsonIgnore]
        public string InheritedType { get; private set; }

        [JsonIgnore]
        public Enumerations.Enumerations.QMessageType MessageType { get; set; }

        [JsonIgnore]
        public string JSONMessage { get; set; }

        [JsonProperty("TransStop-Rs")]
        public TransStopRs TransStop_Rs { get; set; }

        [JsonIgnore]
        public int ErrorCode { get; set; }

        public TransStopRsRoot()
        {
            InheritedType = GetType().Name;
        }
    }

    public class TransStopRs
    {
        [JsonProperty("id")]
        public long Id { get; set; }
    }
}
