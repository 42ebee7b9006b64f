using Newtonsoft.Json;
using Fenmerex.WP.Common.Services.Libraries.DSRC622Comms.Interfaces;
using Fenmerex.WP.Common.Services.Libraries.DSRC622Comms.Enumerations;

namespace Fenmerex.WP.Common.Services.Libraries.DSRC622Comms.JsonModels
{
    /// <summary>
    /// Forms the template for the remote function, "TimeSet", immediate response portion, sent by the SRC-615
    /// </summary>
    public class TimeSetRsRoot : IQMessage
    {
        /// <summary>
        /// Constructor for the TimeSet response message
        /// </summary>
        public TimeSetRsRoot()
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
        /// Returns the error code
        /// </summary>
        [JsonIgnore]
        public int ErrorCode { get; set; }
        /// <summary>
        /// Returns the TimeSet response element
        /// </summary>
        [JsonProperty("TimeSet-Rs")]
        public TimeSetRs TimeSet_Rs { get; set; }
        #endregion
    }
    /// <summary>
    /// Element definining the TimeSet test response
    /// </summary>
    public class TimeSetRs
    {
        /// <summary>
        /// Returns the id
        /// </summary>
         [JsonProperty("id")]
         public int Id { get; set; }
    }
}
