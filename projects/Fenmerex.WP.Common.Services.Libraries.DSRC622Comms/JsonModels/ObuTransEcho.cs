namespace Fenmerex.WP.Common.Services.Libraries.DSRC622Comms.JsonModels
{
    using Newtonsoft.Json;

    /// <summary>
    /// This class maps the root element of the JSON response to
    /// the ObuTransEcho message.
    /// </summary>
    public class ObuTransEchoData
    {
        /// <summary>
        /// The JSON member names come from the JsonProperty attributes, so renaming a C# property
        /// or field never changes the wire format, but editing an attribute string does.
        /// </summary>
        private string transactionModel;
        private int applicationId;
        private int eid;
        private string context;
        /// <summary>
        /// Stays null when the message has no "report" member; callers reading the report must
        /// check for null first.
        /// </summary>
        private ObuTransEchoReport report;

        /// <summary>
        /// This property maps the "model" element in the JSON response
        /// to the ObuTransEcho message.
        /// </summary>
        [JsonProperty("model")]
        public string TransactionModel
        {
            // Plain backing-field accessors; Json.NET sets these through the public setters during
            // deserialization.
            get { return this.transactionModel; }
            set { this.transactionModel = value; }
        }

        /// <summary>
        /// This property maps the "aid" element in the JSON response to
        /// the ObuTransEcho message.
        /// </summary>
        [JsonProperty("aid")]
        public int ApplicationId
        {
            // Value types keep their default of zero when the member is absent, so a zero here
            // cannot be told apart from a missing "aid".
            get { return this.applicationId; }
            set { this.applicationId = value; }
        }

        /// <summary>
        /// This property maps the "eid" element in the JSON response to
        /// the ObuTransEcho message.
        /// </summary>
        [JsonProperty("eid")]
        public int Eid
        {
            get { return this.eid; }
            set { this.eid = value; }
        }

        /// <summary>
        /// This property maps the "context" element in the JSON response to
        /// the ObuTransEcho message.
        /// </summary>
        [JsonProperty("context")]
        public string Context
        {
            get { return this.context; }
            set { this.context = value; }
        }

        /// <summary>
        /// This property maps the "report" element in the JSON response to
        /// the ObuTransEcho message.
        /// </summary>
        [JsonProperty("report")]
        public ObuTransEchoReport ObuTransEchoReportElement
        {
            get { return report; }
            set { report = value; }
        }
    }

    /// <summary>
    /// This class maps the JSON elements of an ObuTransEcho message.
    /// </summary>
    public class ObuTransEchoReport
    {
        /// <summary>
        /// The long fields take whole JSON numbers only; Json.NET raises an error on a fractional
        /// value such as 12.5, and on a number beyond the long range.
        /// </summary>
        private long snMin;
        private long snMax;
        private long snAverage;
        private long framesSent;
        private long framesReceived;
        /// <summary>
        /// Both error rates are strings here but double in ObuTransLongReport, so the same JSON
        /// text maps to different types in the two reports.
        /// </summary>
        private string frameErrorRate;
        private string bitErrorRate;
        /// <summary>
        /// Kept as the raw string from the message; this class does no decoding of the payload.
        /// </summary>
        private string payload;
        /// <summary>
        /// The JSON member is upper case "LID" while the field is camel case; the attribute keeps
        /// the exact spelling expected in the message.
        /// </summary>
        private string lID;
        private string manufacturerID;
        private string obeStatus;

        /// <summary>
        /// This property maps the "snMin" element of the JSON
        /// response to the ObuTransEcho message.
        /// </summary>
        [JsonProperty("snMin")]
        public long SnMin
        {
            get { return this.snMin; }
            set { this.snMin = value; }
        }

        /// <summary>
        /// This property maps the "snMax" element of the JSON
        /// response to the ObuTransEcho message.
        /// </summary>
        [JsonProperty("snMax")]
        public long SnMax
        {
            get { return this.snMax; }
            set { this.snMax = value; }
        }

        /// <summary>
        /// This property maps the "snAverage" element of the JSON
        /// response to the ObuTransEcho message.
        /// </summary>
        [JsonProperty("snAverage")]
        public long SnAverage
        {
            get { return this.snAverage; }
            set { this.snAverage = value; }
        }

        /// <summary>
        /// This property maps the "framesSent" element of the JSON
        /// response to the ObuTransEcho message.
        /// </summary>
        [JsonProperty("framesSent")]
        public long FramesSent
        {
            get { return this.framesSent; }
            set { this.framesSent = value; }
        }
        
        /// <summary>
        /// This property maps the "framesReceived" element of the
        /// JSON response to the ObuTransEcho message.
        /// </summary>
        [JsonProperty("framesReceived")]
        public long FramesReceived
        {
            get { return this.framesReceived; }
            set { this.framesReceived = value; }
        }

        /// <summary>
        /// This property maps the "frameErrorRate" element of the
        /// JSON response to the  ObuTransEcho message.
        /// </summary>
        [JsonProperty("frameErrorRate")]
        public string FrameErrorRate
        {
            get { return this.frameErrorRate; }
            set { this.frameErrorRate = value; }
        }
        
        /// <summary>
        /// This property maps the "bitErrorRate" element of the
        /// JSON response to the ObuTransEcho message.
        /// </summary>
        [JsonProperty("bitErrorRate")]
        public string BitErrorRate
        {
            get { return this.bitErrorRate; }
            set { this.bitErrorRate = value; }
        }

        /// <summary>
        /// This property maps the "payload" element of the JSON
        /// response to the ObuTransEcho message.
        /// </summary>
        [JsonProperty("payload")]
        public string Payload
        {
            get { return this.payload; }
            set { this.payload = value; }
        }

        /// <summary>
        /// This property maps the "LID" element of the JSON response
        /// to the ObuTransEcho message.
        /// </summary>
        [JsonProperty("LID")]
        public string LID
        {
            get { return this.lID; }
            set { this.lID = value; }
        }

        /// <summary>
        /// This property maps the "manufacturerID" element of the
        /// JSON response to the ObuTransEcho message.
        /// </summary>
        [JsonProperty("manufacturerID")]
        public string ManufacturerID
        {
            get { return this.manufacturerID; }
            set { this.manufacturerID = value; }
        }
        
        /// <summary>
        /// This property maps the "obeStatus" element of the
        /// JSON response to the ObuTransEcho message.
        /// </summary>
        [JsonProperty("obeStatus")]
        public string ObeStatus
        {
            get { return this.obeStatus; }
            set { this.obeStatus = value; }
        }
    }
}
