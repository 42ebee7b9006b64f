/*
 * Models a model list request as a root that implements IQMessage and wraps a TransModelListRq,
 * which carries only an id, under the JSON key "TransModelList-Rq". The IQMessage fields are
 * JsonIgnore, so an Id of 7 serializes to {"TransModelList-Rq":{"id":7}}.
 */
using Newtonsoft.Json;
using Fenmerex.WP.Common.Services.Libraries.DSRC622Comms.Enumerations;
using Fenmerex.WP.Common.Services.Libraries.DSRC622Comms.Interfaces;

namespace Fenmerex.WP.Common.Services.Libraries.DSRC622Comms.JsonModels
{
    public class TransModelListRqRoot : IQMessage
    {
        [JsonIgnore]
        public string MessageName { get; set; }

        [JsonIgnore]
        public string InheritedType { get; private set; }

        [JsonIgnore]
        public Enumerations.Enumerations.QMessageType MessageType { get; set; }

        [JsonIgnore]
        public string JSONMessage { get; set; }

        [JsonProperty("TransModelList-Rq")]
        public TransModelListRq TransModelList_Rq { get; set; }

        [JsonIgnore]
        public int ErrorCode { get; set; }

        /// <summary>
        /// For this class, InheritedType becomes "TransModelListRqRoot".
        /// </summary>
        public TransModelListRqRoot()
        {
            InheritedType = GetType().Name;
        }
    }

    public class TransModelListRq
    {
        [JsonProperty("id")]
        public long Id { get; set; }
    }
}
