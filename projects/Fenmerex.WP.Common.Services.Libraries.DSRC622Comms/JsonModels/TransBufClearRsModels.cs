using Newtonsoft.Json;
using Fenmerex.WP.Common.Services.Libraries.DSRC622Comms.Interfaces;
using Fenmerex.WP.Common.Services.Libraries.DSRC622Comms.Enumerations;

namespace Fenmerex.WP.Common.Services.Libraries.DSRC622Comms.JsonModels
{
    /// <summary>
    /// Forms the template for the remote function, "TransBufClear", immediate response portion, sent by the SRC-615
    /// </summary>
    public class TransBufClearRsRoot : IQMessage
    {
        /// <summary>
        /// Constructor for the TransBufClear response message
        /// </summary>
        public TransBufClearRsRoot()
        {
            // set the name of the inheriting type to the class name;
            this.InheritedType = this.GetType().Name;
        }
        #region Properties
        /// <summary>
        /// Returns the message name
        /// </summary>
        [JsonIgnore]
        public string MessageName { get; set; }
        /// <summary>
        /// Returns the inheriting type name
        /// </summary>
        [JsonIgnore]
        public string InheritedType { get; private set; }
        /// <summary>
        /// Returns the message type as defined by the application
        /// </summary>
        [JsonIgnore]
        public Fenmerex.WP.Common.Services.Libraries.DSRC622Comms.Enumerations.Enumerations.QMessageType MessageType { get; set; }
        /// <summary>
        /// Returns the JSON string defining the message
        /// </summary>
        [JsonIgnore]
        public string JSONMessage { get; set; }
        /// <summary>
        /// Returns the element definining the TransBufClear test response
        /// </summary>
         [JsonProperty("TransBufClear-Rs")]
         public TransBufClearRs TransBufClear_Rs { get; set; }
        /// <summary>
        /// Returns the error code
        /// </summary>
        [JsonIgnore]
        public int ErrorCode { get; set; }
        #endregion
    }
    /// <summary>
    /// Element definining the TransBufClear test response
    /// </summary>
    public class TransBufClearRs
    {
        /// <summary>
        /// Returns the id
        /// </summary>
         [JsonProperty("id")]
         public int Id { get; set; }
        /// <summary>
        /// Returns the TransBufClear Rs Data element
        /// </summary>
         [JsonProperty("data")]
         public TransBufClearRsData TransBufClearRsDataElement { get; set; }
    }
    /// <summary>
    /// Element definining the TransBufClear test response data
    /// </summary>
    public class TransBufClearRsData
    {
        /// <summary>
        /// returns the count of transactions
        /// </summary>
        [JsonProperty("count")]
        public int TransactionCount { get; set; }
    }
}
