namespace Fenmerex.WP.Common.Services.Libraries.DSRC622Comms.JsonModels
{
    using Interfaces;

    using Enumerations;

    using Newtonsoft.Json;

    /// <summary>
    /// This class maps the root element of the ParamListRq message.
    /// </summary>
    public class ParamListRqRoot : IQMessage
    {
        /// <summary>
        /// Only ParamList_Rq is written to the outbound JSON; the other members are JsonIgnore and
        /// stay local.
        /// </summary>
        private string messageName;
        private string inheritedType;
        private Enumerations.QMessageType messageType;
        private string jSONMessage;
        private ParamListRq paramList_Rq;
        private int errorCode;

        /// <summary>
        /// Default constructor sets the inherited type.
        /// </summary>
        public ParamListRqRoot()
        {
             // The runtime type name is stored, so a subclass reports its own name.
             this.InheritedType = this.GetType().Name;
        }

        /// <summary>
        /// This property is not mapped back to a JSON response.
        /// Represents the message name.
        /// </summary>
        [JsonIgnore]
        public string MessageName
        {
            get { return this.messageName; }
            set { this.messageName = value; }
        }

        /// <summary>
        /// This property is not mapped back to a JSON response.
        /// This property is used to identify the message type.
        /// </summary>
        [JsonIgnore]
        public string InheritedType
        {
            get { return this.inheritedType; }
            private set { this.inheritedType = value; }
        }

        /// <summary>
        /// This property is not mapped back to a JSON response.
        /// This property represents the message type.
        /// </summary>
        [JsonIgnore]
        public Enumerations.QMessageType MessageType
        {
            get { return this.messageType; }
            set { this.messageType = value; }
        }

        /// <summary>
        /// This property is not mapped back to a JSON response.
        /// This property contains the returned JSON response from the
        /// OBU.
        /// </summary>
        [JsonIgnore]
        public string JSONMessage
        {
            get { return this.jSONMessage; }
            set { this.jSONMessage = value; }
        }

        /// <summary>
        /// This property maps the "ParamList-Rq" element of the outbound
        /// JSON message request for ParamListRq.
        /// </summary>
        [JsonProperty("ParamList-Rq")]
        public ParamListRq ParamList_Rq
        {
            // The key contains a hyphen, which a C# identifier cannot hold, so the attribute
            // supplies the wire name "ParamList-Rq".
            get { return this.paramList_Rq; }
            set { this.paramList_Rq = value; }
        }

        /// <summary>
        /// This property maps the error code associated with the
        /// busy state of the OBU.
        /// </summary>
        [JsonIgnore]
        public int ErrorCode
        {
            get { return this.errorCode; }
            set { this.errorCode = value; }
        }
    }

    /// <summary>
    /// This class maps the ParamList-Rq element of the outbound
    /// JSON message request for ParamListRq.
    /// </summary>
    public class ParamListRq
    {
        /// <summary>
        /// When the id is left unset, the request is serialized with an id of 0.
        /// </summary>
        private int id;

        /// <summary>
        /// This propertry maps the "id" element of the outbound JSON
        /// message request for ParamListRq.
        /// </summary>
        [JsonProperty("id")]
        public int Id
        {
            get { return this.id; }
            set { this.id = value; }
        }
    }
}
