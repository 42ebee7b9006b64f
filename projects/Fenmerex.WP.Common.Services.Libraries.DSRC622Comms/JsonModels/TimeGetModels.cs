using Newtonsoft.Json;
using Fenmerex.WP.Common.Services.Libraries.DSRC622Comms.Enumerations;
using Fenmerex.WP.Common.Services.Libraries.DSRC622Comms.Interfaces;

namespace Fenmerex.WP.Common.Services.Libraries.DSRC622Comms.JsonModels
{
    /// <summary>
    /// Forms the template for the remote function, "TimeGet", request immediate portion, sent by the SRC-615
    /// </summary>
    public class TimeGetRqRoot : IQMessage
    {
       /// <summary>
        /// Constructor for the TimeGet request message
       /// </summary>
        public TimeGetRqRoot()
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
        /// Returns the element definining the TimeGet test request
        /// </summary>
         [JsonProperty("TimeGet-Rq")]
        public TimeGetRq TimeGet_Rq { get; set; }
        /// <summary>
        /// Returns the error code
        /// </summary>
         [JsonIgnore]
        public int ErrorCode { get; set; }
        #endregion
    }
    /// <summary>
    /// Element definining the TimeGet test request
    /// </summary>
    public class TimeGetRq
    {
        /// <summary>
        /// Returns the id of type long
        /// </summary>
         [JsonProperty("id")]
         public long Id { get; set; }
    }
}
