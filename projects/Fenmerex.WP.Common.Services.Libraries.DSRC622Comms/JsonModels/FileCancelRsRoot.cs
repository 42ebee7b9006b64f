/*
 * Top-level file cancel response envelope implementing IQMessage. Newtonsoft.Json maps only
 * FileCancel_Rs, which carries just an id, under the key "FileCancel-Rs". The message name, type,
 * raw JSON text and error code are [JsonIgnore] and never travel in the JSON.
 */
using Newtonsoft.Json;
using Fenmerex.WP.Common.Services.Libraries.DSRC622Comms.Enumerations;
using Fenmerex.WP.Common.Services.Libraries.DSRC622Comms.Interfaces;



// ReSharper disable ArrangeTypeModifiers
namespace Fenmerex.WP.Common.Services.Libraries.DSRC622Comms.JsonModels
{
    public class FileCancelRsRoot : IQMessage
    {
        #region Data Members

        private string _messageName;
        private string _inheritedType;
        private Enumerations.Enumerations.QMessageType _messageType;
        private string _jsonMessage;
        private FileCancelRs _fileCancelRs;
        private int _errorCode;

        #endregion


        #region Constructors

        public FileCancelRsRoot()
        {
            // Every instance starts with InheritedType set to its runtime type name, whether built
            // in code or by the deserializer through this constructor.
            InheritedType = GetType().Name;
        }

        #endregion


        #region Properties

        /// <summary>
        /// Message Name. Example - Dsrc_Cellular_Request
        /// </summary>
        [JsonIgnore]
        public string MessageName { get => _messageName; set => _messageName = value; }

        /// <summary>
        /// Inherited Type. Set to the Type Name by default.
        /// </summary>
        [JsonIgnore]
        public string InheritedType
        {
            get => _inheritedType;
            private set => _inheritedType = value;
        }

        /// <summary>
        /// Message Type
        /// </summary>
        [JsonIgnore]
        public Enumerations.Enumerations.QMessageType MessageType { get => _messageType; set => _messageType = value; }

        /// <summary>
        /// Stores the Serialized JSON Message
        /// </summary>
        [JsonIgnore]
        public string JSONMessage { get => _jsonMessage; set => _jsonMessage = value; }

		/// <summary>
		/// The hyphen in the key is why the attribute is needed; the property is null when the JSON
		/// lacks this key.
		/// </summary>
		[JsonProperty("FileCancel-Rs")]
		public FileCancelRs FileCancel_Rs { get => _fileCancelRs; set => _fileCancelRs = value; }

		/// <summary>
		/// Excluded from the JSON; 0 unless set by a caller.
		/// </summary>
		[JsonIgnore]
		public int ErrorCode { get => _errorCode; set => _errorCode = value; }

        #endregion
    }
}
