namespace Fenmerex.WP.Common.Services.Libraries.DSRC622Comms.JsonModels
{
    using Interfaces;

    using Enumerations;

    using Newtonsoft.Json;

    /// <summary>
    /// This class maps the root element for JSON ParamSetRq message.
    /// </summary>
    public class ParamSetRqRoot : IQMessage
    {
        /// <summary>
        /// Only ParamSet_Rq is serialized; the rest of this root is JsonIgnore.
        /// </summary>
        private string messageName;
        private string inheritedType;
        private Enumerations.QMessageType messageType;
        private string jSONMessage;
        private ParamSetRq paramSet_Rq;
        private int errorCode;

        /// <summary>
        /// Default constructor sets the type of the inherited object.
        /// </summary>
        public ParamSetRqRoot()
        { 
            // Stores the runtime type name, so a subclass records its own name.
            this.InheritedType = this.GetType().Name;
        }

        /// <summary>
        /// This property is not mapped back to a JSON response. The
        /// property represents the message name.
        /// </summary>
        [JsonIgnore]
        public string MessageName
        {
            get { return this.messageName; }
            set { this.messageName = value; }
        }

        /// <summary>
        /// This property is not mapped back to a JSON response. This
        /// mapps represents the name of the inherited object, used to
        /// identify the message type.
        /// </summary>
        [JsonIgnore]
        public string InheritedType
        {
            get { return this.inheritedType; }
            private set { this.inheritedType = value; }
        }

        /// <summary>
        /// This property is not mapped back to a JSON response. This
        /// represents the message type.
        /// </summary>
        [JsonIgnore]
        public Enumerations.QMessageType MessageType
        {
            get { return this.messageType; }
            set { this.messageType = value; }
        }

        /// <summary>
        /// This property is not mapped back to a JSON response. This
        /// property represents the JSON outbound message request.
        /// </summary>
        [JsonIgnore]
        public string JSONMessage
        {
            get { return this.jSONMessage; }
            set { this.jSONMessage = value; }
        }

        /// <summary>
        /// This property maps the "ParamSet-Rq" element of the 
        /// outbound JSON message request.
        /// </summary>
        [JsonProperty("ParamSet-Rq")]
        public ParamSetRq ParamSet_Rq
        {
            // The attribute supplies the hyphenated key "ParamSet-Rq", which a C# identifier
            // cannot hold.
            get { return this.paramSet_Rq; }
            set { this.paramSet_Rq = value; }
        }

        /// <summary>
        /// This property is not mapped back to a JSON message response.
        /// This property represents any error code received when the OBU
        /// responds in busy state.
        /// </summary>
        [JsonIgnore]
        public int ErrorCode
        {
            get { return this.errorCode; }
            set { this.errorCode = value; }
        }
    }

    /// <summary>
    /// This class maps the elements to the ParamSetRq object in the
    /// outbound JSON message request.
    /// </summary>
    public class ParamSetRq
    {
        private int id;
        /// <summary>
        /// When this is null, Json.NET writes "data": null by default unless the serializer
        /// settings ignore null values.
        /// </summary>
        private ParamSetRqData data;

        /// <summary>
        /// This property maps the "id" element to the outbound JSON
        /// message request.
        /// </summary>
        [JsonProperty("id")]
        public int Id
        {
            get { return this.id; }
            set { this.id = value; }
        }

        /// <summary>
        /// This property maps the "data" element to the outbound JSON
        /// message request.
        /// </summary>
        [JsonProperty("data")]
        public ParamSetRqData ParamSetRqDataElement
        {
            get { return this.data; }
            set { this.data = value; }
        }
    }

    /// <summary>
    /// This class maps the data elements to the data object in the
    /// outbound JSON message request.
    /// </summary>
    public class ParamSetRqData
    {
        /// <summary>
        /// Each request carries one name and value pair, so setting several parameters takes
        /// several requests.
        /// </summary>
        private string name;
        /// <summary>
        /// The value is always an int; parameters with non-integer values cannot be expressed in
        /// this model.
        /// </summary>
        private int valueElement;

        /// <summary>
        /// This property maps the "name" element of the outbound request.
        /// </summary>
        [JsonProperty("name")]
        public string ParameterName
        {
            // The name is sent as given; it should match a key from ParamListRsData, for example
            // "comm.baudrate", though nothing here checks it.
            get { return this.name; }
            set { this.name = value; }
        }

        /// <summary>
        /// This property maps the "value" element of the outbound request.
        /// </summary>
        [JsonProperty("value")]
        public int ParameterValue
        {
            get { return this.valueElement; }
            set { this.valueElement = value; }
        }
    }
}
