namespace Fenmerex.WP.Common.Services.Libraries.DSRC622Comms.JsonModels
{
    using Interfaces;

    using Enumerations;

    using Newtonsoft.Json;

    /// <summary>
    /// This class maps the response for the ParamListRq message.
    /// </summary>
    public class ParamListRsRoot : IQMessage
    {
        private string messageName;
        private string inheritedType;
        private Enumerations.QMessageType messageType;
        private string jSONMessage;
        /// <summary>
        /// Remains null when the response lacks a "ParamList-Rs" member.
        /// </summary>
        private ParamListRs paramList_Rs;
        private int errorCode;

        /// <summary>
        /// Default constructor sets the type of the inherited object.
        /// </summary>
        public ParamListRsRoot()
        {
             // Set once here; the private setter blocks any later change from outside the class.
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
        /// This property is not mapped back to a JSON messasge.
        /// This property is used to identify the message type.
        /// </summary>
        [JsonIgnore]
        public string InheritedType
        {
            get { return this.inheritedType; }
            private set { this.inheritedType = value; }
        }

        /// <summary>
        /// This property is not mapped back to a JSON message.
        /// This property represents the message type.
        /// </summary>
        [JsonIgnore]
        public Enumerations.QMessageType MessageType
        {
            get { return this.messageType; }
            set { this.messageType = value; }
        }

        /// <summary>
        /// This property is not mapped back to a JSON message.
        /// This property contains the returned JSON message from the OBU.
        /// </summary>
        [JsonIgnore]
        public string JSONMessage
        {
            get { return this.jSONMessage; }
            set { this.jSONMessage = value; }
        }

        /// <summary>
        /// This property maps the "ParamList-Rs" element of the JSON message
        /// response to ParamListRq.
        /// </summary>
        [JsonProperty("ParamList-Rs")]
        public ParamListRs ParamList_Rs
        {
            get { return this.paramList_Rs; }
            set { this.paramList_Rs = value; }
        }

        /// <summary>
        /// This property is not mapped back to a JSON message.
        /// This property represents the errorCode of the OBU busy state.
        /// </summary>
        [JsonIgnore]
        public int ErrorCode
        {
            get { return this.errorCode; }
            set { this.errorCode = value; }
        }
    }

    /// <summary>
    /// This class maps the ParamList-Rs elements of the JSON message
    /// response to ParamListRq.
    /// </summary>
    public class ParamListRs
    {
        private int id;
        /// <summary>
        /// Null when the response carries no "data" object; check it before reading parameters.
        /// </summary>
        private ParamListRsData data;

        /// <summary>
        /// This property maps the "id" element for the ParamListRq message.
        /// </summary>
        [JsonProperty("id")]
        public int Id
        {
            get { return this.id; }
            set { this.id = value; }
        }

        /// <summary>
        /// This property maps the "data" element in the JSON message
        /// response to the ParamListRq message.
        /// </summary>
        [JsonProperty("data")]
        public ParamListRsData ParamListRsDataElement
        {
            get { return data; }
            set { data = value; }
        }
    }

    /// <summary>
    /// This class represents the data elements inside the data object
    /// of the ParamListRs object.
    /// </summary>
    public class ParamListRsData
    {
        /// <summary>
        /// Every parameter is an int, and one missing from the response reads as zero, so zero
        /// cannot be told apart from an absent value.
        /// </summary>
        private int baudrate;
        private int parity;
        private int stopbits;
        private int batteryWarning;
        private int iOController;
        private int dSRCAccelTimeFactor;
        private int dSRCAttentuation;
        private int dSRCBeaconId;
        private int dSRCTxChannel;
        private int tmBufferMode;
        private int tmSuspendTimeout;
        private int tmTransTimeout;

        /// <summary>
        /// This property represents the "comm.baudrate" element of the JSON
        /// response to the ParamListRq message.
        /// </summary>
        [JsonProperty("comm.baudrate")]
        public int Baudrate
        {
            get { return this.baudrate; }
            set { this.baudrate = value; }
        }

        /// <summary>
        /// This property maps the "comm.parity" element of the JSON response
        /// to the ParamListRq message.
        /// </summary>
        [JsonProperty("comm.parity")]
        public int Parity
        {
            get { return this.parity; }
            set { this.parity = value; }
        }

        /// <summary>
        /// This property maps the "comm.stopbits" element of the JSON response
        /// to the ParamListRq message.
        /// </summary>
        [JsonProperty("comm.stopbits")]
        public int Stopbits
        {
            get { return this.stopbits; }
            set { this.stopbits = value; }
        }

        /// <summary>
        /// This property maps the "dev.battery_warn" element of the JSON response
        /// to the ParamListRq message.
        /// </summary>
        [JsonProperty("dev.battery_warn")]
        public int BatteryWarning
        {
            get { return this.batteryWarning; }
            set { this.batteryWarning = value; }
        }

        /// <summary>
        /// This property maps the "dev.ioctrl" element of the JSON response
        /// to the ParamListRq message.
        /// </summary>
        [JsonProperty("dev.ioctrl")]
        public int IOController
        {
            get { return this.iOController; }
            set { this.iOController = value; }
        }

        /// <summary>
        /// This property maps the "dsrc.accel_time_factor" element of the JSON response
        /// to the ParamListRq message.
        /// </summary>
        [JsonProperty("dsrc.accel_time_factor")]
        public int DSRCAccelTimeFactor
        {
            get { return this.dSRCAccelTimeFactor; }
            set { this.dSRCAccelTimeFactor = value; }
        }

        /// <summary>
        /// This property maps the "dsrc.attenuation" element of the JSON response
        /// to the ParamListRq message.
        /// </summary>
        [JsonProperty("dsrc.attenuation")]
        public int DSRCAttentuation
        {
            get { return this.dSRCAttentuation; }
            set { this.dSRCAttentuation = value; }
        }

        /// <summary>
        /// This property maps the "dsrc.beacon_id" element of the JSON response
        /// to the ParamListRq message.
        /// </summary>
        [JsonProperty("dsrc.beacon_id")]
        public int DSRCBeaconId
        {
            get { return this.dSRCBeaconId; }
            set { this.dSRCBeaconId = value; }
        }

        /// <summary>
        /// This property maps the "dsrc.tx_channel" element of the JSON response
        /// to the ParamListRq message.
        /// </summary>
        [JsonProperty("dsrc.tx_channel")]
        public int DSRCTxChannel
        {
            get { return this.dSRCTxChannel; }
            set { this.dSRCTxChannel = value; }
        }

        /// <summary>
        /// This property maps the "tm.buffer_mode" element of the JSON response
        /// to the ParamListRq message.
        /// </summary>
        [JsonProperty("tm.buffer_mode")]
        public int TmBufferMode
        {
            get { return this.tmBufferMode; }
            set { this.tmBufferMode = value; }
        }

        /// <summary>
        /// This property maps the "tm.suspend_timeout" element of the JSON response
        /// to the ParamListRq message.
        /// </summary>
        [JsonProperty("tm.suspend_timeout")]
        public int TtmSuspendTimeout
        {
            get { return this.tmSuspendTimeout; }
            set { this.tmSuspendTimeout = value; }
        }

        /// <summary>
        /// This property maps the "tm.trans_timeout" element of the JSON response
        /// to the ParamListRq message.
        /// </summary>
        [JsonProperty("tm.trans_timeout")]
        public int TmTransTimeout
        {
            get { return this.tmTransTimeout; }
            set { this.tmTransTimeout = value; }
        }
    }
}
