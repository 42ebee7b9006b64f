/*
 * Newtonsoft.Json models for the Bst report, run, stop-request and stop-response messages. Each
 * root class implements IQMessage. Its metadata properties are JsonIgnore, so only the single
 * wrapper property is written or read. For example, a report serialises as
 * {"BstReport":{"id":1,"data":{"sid":2,"runs":3,"bsts":4}}}. JsonProperty attributes map the short
 * or hyphenated JSON keys onto C# names.
 */
using Newtonsoft.Json;
using Fenmerex.WP.Common.Services.Libraries.DSRC622Comms.Interfaces;

namespace Fenmerex.WP.Common.Services.Libraries.DSRC622Comms.JsonModels
{
    /// <summary>
    ///     Root node for Q-Bst-Report JSON message
    /// </summary>
    public class BstReportRoot : IQMessage
    {
        public BstReportRoot()
        {
            // GetType gives the runtime type, so a subclass records its own name; the private
            // setter leaves the constructor as the only writer.
            InheritedType = GetType().Name;
        }

        /// <summary>
        /// JsonIgnore members are neither written nor filled by Newtonsoft, so callers set them
        /// after deserialising.
        /// </summary>
        [JsonIgnore]
        public string MessageName { get; set; }

        [JsonIgnore]
        public string InheritedType { get; private set; }

        [JsonIgnore]
        public Enumerations.Enumerations.QMessageType MessageType { get; set; }

        [JsonIgnore]
        public string JSONMessage { get; set; }


        /// <summary>
        /// If the JSON lacks this key, the property stays null after deserialisation.
        /// </summary>
        [JsonProperty("BstReport")]
        public BstReport BstReport { get; set; }

        [JsonIgnore]
        public int ErrorCode { get; set; }
    }

    public class BstReport
    {
        [JsonProperty("id")]
        public int Id { get; set; }

        /// <summary>
        /// The numbers sit one level down, under "data".
        /// </summary>
        [JsonProperty("data")]
        public BstReportData BstReportDataElement { get; set; }
    }

    public class BstReportData
    {
        [JsonProperty("sid")]
        public int Sid { get; set; }

        [JsonProperty("runs")]
        public int Runs { get; set; }

        [JsonProperty("bsts")]
        public int Bsts { get; set; }
    }
    


    /// <summary>
    ///     Root node for Q-Bst-Run JSON message
    /// </summary>
    public class BstRunRoot : IQMessage
    {
        public BstRunRoot()
        {
            // Same pattern as BstReportRoot: the type name is captured at construction.
            InheritedType = GetType().Name;
        }

        [JsonIgnore]
        public string MessageName { get; set; }

        [JsonIgnore]
        public string InheritedType { get; private set; }

        [JsonIgnore]
        public Enumerations.Enumerations.QMessageType MessageType { get; set; }

        [JsonIgnore]
        public string JSONMessage { get; set; }


        /// <summary>
        /// Run messages wrap their payload under the "BstRun" key.
        /// </summary>
        [JsonProperty("BstRun")]
        public BstRun BstRun { get; set; }

        [JsonIgnore]
        public int ErrorCode { get; set; }
    }

    public class BstRun
    {
        [JsonProperty("id")]
        public int Id { get; set; }

        [JsonProperty("data")]
        public BstRunData BstRunDataElement { get; set; }
    }

    public class BstRunData
    {
        /// <summary>
        /// The same "sid" key as in the other models maps to SessionId here and to Sid elsewhere.
        /// </summary>
        [JsonProperty("sid")]
        public int SessionId { get; set; }

        [JsonProperty("run")]
        public int RunNumber { get; set; }

        [JsonProperty("bsts")]
        public int Bsts { get; set; }

        /// <summary>
        /// Signal and noise are integers, so JSON values must be whole numbers to bind.
        /// </summary>
        [JsonProperty("signal")]
        public int Signal { get; set; }

        [JsonProperty("noise")]
        public int Noise { get; set; }
    }


    /// <summary>
    ///     Root node for Q-Bst-StopRq JSON message
    /// </summary>
    public class BstStopRqRoot : IQMessage
    {
        public BstStopRqRoot()
        {
            // Records "BstStopRqRoot" as InheritedType unless subclassed.
            InheritedType = GetType().Name;
        }

        [JsonIgnore]
        public string MessageName { get; set; }

        [JsonIgnore]
        public string InheritedType { get; private set; }

        [JsonIgnore]
        public Enumerations.Enumerations.QMessageType MessageType { get; set; }

        [JsonIgnore]
        public string JSONMessage { get; set; }


        /// <summary>
        /// "BstStop-Rq" cannot be a C# identifier, so an underscore name is bound to it through
        /// JsonProperty.
        /// </summary>
        [JsonProperty("BstStop-Rq")]
        public BstStopRq BstStop_Rq { get; set; }

        [JsonIgnore]
        public int ErrorCode { get; set; }
    }

    public class BstStopRq
    {
        [JsonProperty("id")]
        public int Id { get; set; }

        /// <summary>
        /// The stop request carries only the session id in its data block.
        /// </summary>
        [JsonProperty("data")]
        public BstStopRqData BstStopRqDataElement { get; set; }
    }

    public class BstStopRqData
    {
        [JsonProperty("sid")]
        public int Sid { get; set; }
    }


    /// <summary>
    ///     Root node for Q-Bst-StopRs JSON message
    /// </summary>
    public class BstStopRsRoot : IQMessage
    {
        public BstStopRsRoot()
        {
            // Captures the runtime type name like the other roots.
            InheritedType = GetType().Name;
        }

        [JsonIgnore]
        public string MessageName { get; set; }

        [JsonIgnore]
        public string InheritedType { get; private set; }

        [JsonIgnore]
        public Enumerations.Enumerations.QMessageType MessageType { get; set; }

        [JsonIgnore]
        public string JSONMessage { get; set; }


        /// <summary>
        /// The response wrapper uses the "BstStop-Rs" key in the same way as the request.
        /// </summary>
        [JsonProperty("BstStop-Rs")]
        public BstStopRs BstStop_Rs { get; set; }

        [JsonIgnore]
        public int ErrorCode { get; set; }
    }

    /// <summary>
    /// The response holds only an id; a "data" block in the JSON would be skipped under
    /// Newtonsoft's default handling of unknown members.
    /// </summary>
    public class BstStopRs
    {
        [JsonProperty("id")]
        public int Id { get; set; }
    }
}
