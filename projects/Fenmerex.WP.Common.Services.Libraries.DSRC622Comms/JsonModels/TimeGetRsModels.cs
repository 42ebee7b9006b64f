using Newtonsoft.Json;
using Fenmerex.WP.Common.Services.Libraries.DSRC622Comms.Enumerations;
using Fenmerex.WP.Common.Services.Libraries.DSRC622Comms.Interfaces;

namespace Fenmerex.WP.Common.Services.Libraries.DSRC622Comms.JsonModels
{
    /// <summary>
    /// Forms the template for the remote function, "TimeGet", immediate response portion, sent by the SRC-615
    /// </summary>
    public class TimeGetRsRoot : IQMessage
    {
        /// <summary>
        /// Constructor for the TimeGet response message
        /// </summary>
        public TimeGetRsRoot()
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
        /// Returns the element definining the TimeGet test response
        /// </summary>
        [JsonProperty("TimeGet-Rs")]
        public TimeGetRs TimeGet_Rs { get; set; }
        /// <summary>
        /// Returns the error code
        /// </summary>
        [JsonIgnore]
        public int ErrorCode { get; set; }
        #endregion
    }
    /// <summary>
    /// Element definining the TimeGet test response
    /// </summary>
    public class TimeGetRs
    {
        /// <summary>
        /// Returns the id of type long
        /// </summary>
         [JsonProperty("id")]
         public long Id { get; set; }
        /// <summary>
        /// Returns the TimeGetRsData element
        /// </summary>
         [JsonProperty("data")]
         public TimeGetRsData TimeGetRsDataElement { get; set; }
    }
    /// <summary>
    /// Element definining the TimeGet test response data
    /// </summary>
    public class TimeGetRsData
    {
        /// <summary>
        /// Returns the time
        /// </summary>
        [JsonProperty("time")]
        public string Time { get; set; }
    }
}
