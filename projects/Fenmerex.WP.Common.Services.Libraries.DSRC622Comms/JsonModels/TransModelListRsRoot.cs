/*
 * Models the model list response, whose root implements IQMessage and maps the JSON key
 * "TransModelList-Rs" to a TransModelListRs holding an int id and a data object with three int
 * entries. Only that wrapped object takes part in Newtonsoft serialization, and the JsonIgnore
 * IQMessage fields are filled outside the JSON, apart from InheritedType, which the constructor
 * sets.
 */
using Newtonsoft.Json;
using Fenmerex.WP.Common.Services.Libraries.DSRC622Comms.Enumerations;
using Fenmerex.WP.Common.Services.Libraries.DSRC622Comms.Interfaces;

namespace Fenmerex.WP.Common.Services.Libraries.DSRC622Comms.JsonModels
{
    public class TransModelListRsRoot : IQMessage
    {
        [JsonIgnore]
        public string MessageName { get; set; }

        [JsonIgnore]
        public string InheritedType { get; private set; }

        [JsonIgnore]
        public Enumerations.Enumerations.QMessageType MessageType { get; set; }

        [JsonIgnore]
        public string JSONMessage { get; set; }

        [JsonProperty("TransModelList-Rs")]
        public TransModelListRs TransModelList_Rs { get; set; }

        [JsonIgnore]
        public int ErrorCode { get; set; }

        public TransModelListRsRoot()
        {
            InheritedType = GetType().Name;
        }
    }

    public class TransModelListRs
    {
        [JsonProperty("id")]
        public int Id { get; set; }

        [JsonProperty("data")]
        public TransModelListRsData TransModelListRsDataElement { get; set; }
    }

    public class TransModelListRsData
    {
        /// <summary>
        /// Newtonsoft matches the JSON key "BST2VST_f003" to this property instead of using the
        /// property's own name, and a key absent from the data leaves the int at 0.
        /// </summary>
        [JsonProperty("BST2VST_f003")]
        public int BST2VST_f001 { get; set; }

        [JsonProperty("RTM_ff13")]
        public int RTM_ff13 { get; set; }

        [JsonProperty("UNSUPPORTED_ffff")]
        public int UNSUPPORTED_ffff { get; set; }
    }
}
