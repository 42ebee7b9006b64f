namespace Fenmerex.WP.Common.Services.Libraries.DSRC622Comms.JsonModels
{
    using Interfaces;

    using Enumerations;

    using Newtonsoft.Json;

    /// <summary>
    /// This class maps the root element of the JSON response to
    /// the ObuTransLong message.
    /// </summary>
    public class ObuTransLongRoot : IQMessage
    {
        /// <summary>
        /// Only ObuTransLong is serialized; every other member of this root is marked JsonIgnore
        /// and stays local to the process.
        /// </summary>
        private string messageName;
        private string inheritedType;
        private Enumerations.QMessageType messageType;
        private string jSONMessage;
        private ObuTransLong obuTransLong;
        /// <summary>
        /// Zero by default; nothing in this class sets it, so it holds whatever the caller assigns.
        /// </summary>
        private int errorCode;

        /// <summary>
        /// Default constructor sets the inherited type.
        /// </summary>
        public ObuTransLongRoot()
        {
            // GetType() returns the runtime type, so a subclass records its own name here rather
            // than "ObuTransLongRoot".
            this.InheritedType = this.GetType().Name;
        }

        /// <summary>
        /// This property is not mapped back to a JSON response.
        /// Represents the name of the message.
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
            // The private setter means only the constructor assigns this value; Json.NET leaves it
            // alone because the property is ignored.
            private set { this.inheritedType = value; }
        }

        /// <summary>
        /// This property is not mapped back to a JSON response.
        /// Represents the message type.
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
            // Holds the raw message text alongside the parsed objects; no member here keeps the
            // two in step.
            get { return this.jSONMessage; }
            set { this.jSONMessage = value; }
        }

        /// <summary>
        /// This property maps to the "ObuTrans" element in the
        /// JSON response for the ObuTransLong message.
        /// </summary>
        [JsonProperty("ObuTrans")]
        public ObuTransLong ObuTransLong
        {
            // Json.NET matches the "ObuTrans" key here; a message without that key leaves this
            // property null.
            get { return this.obuTransLong; }
            set { this.obuTransLong = value; }
        }

        /// <summary>
        /// This property is not mapped back to a JSON response.
        /// This property contains the error code reported by
        /// the busy state.
        /// </summary>
        [JsonIgnore]
        public int ErrorCode
        {
            get { return this.errorCode; }
            set { this.errorCode = value; }
        }
    }

    /// <summary>
    /// This class maps the ObuTransLong elements inside the
    /// ObuTrans object in the JSON response to the
    /// ObuTransLong message.
    /// </summary>
    public class ObuTransLong
    {
        /// <summary>
        /// The id is a long here, while the ParamList and ParamSet messages use int ids.
        /// </summary>
        private long id;
        private ObuTransLongData data;

        /// <summary>
        /// This property maps the "id" element of the JSON
        /// response to the ObuTransLong message.
        /// </summary>
        [JsonProperty("id")]
        public long Id
        {
            get { return this.id; }
            set { this.id = value; }
        }

        /// <summary>
        /// This property maps the "data" element of the JSON
        /// response to the ObuTransLong message.
        /// </summary>
        [JsonProperty("data")]
        public ObuTransLongData ObuTransLongDataElement
        {
            get { return data; }
            set { data = value; }
        }
    }

    /// <summary>
    /// This class maps the ObuTransLongData elements inside the
    /// data object of the ObuTransLong object in the JSON
    /// response to the ObuTransLong message.
    /// </summary>
    public class ObuTransLongData
    {
        private string transactionModel;
        private int applicationId;
        private int eid;
        private string context;
        /// <summary>
        /// Stays null when the "report" member is missing from the data object.
        /// </summary>
        private ObuTransLongReport report;

        /// <summary>
        /// This property maps the "model" element of the JSON
        /// response to the ObuTransLong message.
        /// </summary>
        [JsonProperty("model")]
        public string TransactionModel
        {
            get { return this.transactionModel; }
            set { this.transactionModel = value; }
        }

        /// <summary>
        /// This property maps the "aid" element of the JSON
        /// response to the ObuTransLong message.
        /// </summary>
        [JsonProperty("aid")]
        public int ApplicationId
        {
            get { return this.applicationId; }
            set { this.applicationId = value; }
        }

        /// <summary>
        /// This property maps the "eid" element of the JSON
        /// response to the ObuTransLong message.
        /// </summary>
        [JsonProperty("eid")]
        public int Eid
        {
            get { return this.eid; }
            set { this.eid = value; }
        }

        /// <summary>
        /// This property maps the "context" element of the
        /// JSON response to the ObuTransLong message.
        /// </summary>
        [JsonProperty("context")]
        public string Context
        {
            get { return this.context; }
            set { this.context = value; }
        }

        /// <summary>
        /// This property maps the "report" element of the
        /// JSON response to the ObuTransLong message.
        /// </summary>
        [JsonProperty("report")]
        public ObuTransLongReport ObuTransLongReportElement
        {
            get { return report; }
            set { report = value; }
        }
    }

    /// <summary>
    /// This class maps the elements of the ObuTransLongReport object in
    /// the JSON response to the ObuTransLong message.
    /// </summary>
    public class ObuTransLongReport
    {
        private long snMin;
        private long snMax;
        private long snAverage;
        private long framesSent;
        private long framesReceived;
        /// <summary>
        /// Declared double, so a JSON number such as 0.05 parses directly; a rate sent as a quoted
        /// string would need the string form used in ObuTransEchoReport instead.
        /// </summary>
        private double frameErrorRate;
        private double bitErrorRate;
        /// <summary>
        /// The payload is kept exactly as received; this model does not decrypt or parse it.
        /// </summary>
        private string encryptedTachographPayload;
        /// <summary>
        /// The JSON key begins with a lower case "d", unlike the C# name; the attribute fixes the
        /// spelling used on the wire.
        /// </summary>
        private string dSRCSecurityData;
        private string lID;
        private string manufacturerID;
        /// <summary>
        /// Left null when the member is absent, like the other string fields of this report.
        /// </summary>
        private string obeStatus;

        /// <summary>
        /// This property maps the "snMin" element of the JSON
        /// response to the ObuTransLong message.
        /// </summary>
        [JsonProperty("snMin")]
        public long SnMin
        {
            get { return this.snMin; }
            set { this.snMin = value; }
        }

        /// <summary>
        /// This property maps the "snMax" element of the JSON
        /// response to the ObuTransLong message.
        /// </summary>
        [JsonProperty("snMax")]
        public long SnMax
        {
            get { return this.snMax; }
            set { this.snMax = value; }
        }

        /// <summary>
        /// This property maps the "snAverage" element of the JSON
        /// response to the ObuTransLong message.
        /// </summary>
        [JsonProperty("snAverage")]
        public long SnAverage
        {
            get { return this.snAverage; }
            set { this.snAverage = value; }
        }

        /// <summary>
        /// This property maps the "framesSent" element of the JSON
        /// response to the ObuTransLong message.
        /// </summary>
        [JsonProperty("framesSent")]
        public long FramesSent
        {
            get { return this.framesSent; }
            set { this.framesSent = value; }
        }
        
        /// <summary>
        /// This property maps the "framesReceived" element of the JSON
        /// response to the ObuTransLong message.
        /// </summary>
        [JsonProperty("framesReceived")]
        public long FramesReceived
        {
            get { return this.framesReceived; }
            set { this.framesReceived = value; }
        }

        /// <summary>
        /// This property maps the "frameErrorRate" element of the JSON
        /// response to the ObuTransLong message.
        /// </summary>
        [JsonProperty("frameErrorRate")]
        public double FrameErrorRate
        {
            get { return this.frameErrorRate; }
            set { this.frameErrorRate = value; }
        }
        
        /// <summary>
        /// This property maps the "bitErrorRate" element of the JSON
        /// response to the ObuTransLong message.
        /// </summary>
        [JsonProperty("bitErrorRate")]
        public double BitErrorRate
        {
            get { return this.bitErrorRate; }
            set { this.bitErrorRate = value; }
        }

        /// <summary>
        /// This property maps the "encryptedTachographPayload" element of the
        /// JSON response to the ObuTransLong message.
        /// </summary>
        [JsonProperty("encryptedTachographPayload")]
        public string EncryptedTachographPayload
        {
            get { return this.encryptedTachographPayload; }
            set { this.encryptedTachographPayload = value; }
        }

        /// <summary>
        /// This property maps the "dSRCSecurityData" element of the JSON
        /// response to the ObuTransLong message.
        /// </summary>
        [JsonProperty("dSRCSecurityData")]
        public string DSRCSecurityData
        {
            get { return this.dSRCSecurityData; }
            set { this.dSRCSecurityData = value; }
        }

        /// <summary>
        /// This property maps the "LID" element of the JSON response
        /// to the ObuTransLong message.
        /// </summary>
        [JsonProperty("LID")]
        public string LID
        {
            get { return this.lID; }
            set { this.lID = value; }
        }

        /// <summary>
        /// This property maps the "manufacturerID" element of the JSON
        /// response to the ObuTransLong message.
        /// </summary>
        [JsonProperty("manufacturerID")]
        public string ManufacturerID
        {
            get { return this.manufacturerID; }
            set { this.manufacturerID = value; }
        }

        /// <summary>
        /// This property maps the "obeStatus" element of the JSON
        /// response to the ObuTransLong message.
        /// </summary>
        [JsonProperty("obeStatus")]
        public string ObeStatus
        {
            get { return this.obeStatus; }
            set { this.obeStatus = value; }
        }
    }
}
