/*
 * Top-level file cancel envelope that implements IQMessage. Only FileCancel is serialized, under
 * the key "FileCancel". All other properties carry [JsonIgnore] and hold the message name, type,
 * raw JSON text and an error code outside the payload.
 */
using Newtonsoft.Json;
using Fenmerex.WP.Common.Services.Libraries.DSRC622Comms.Enumerations;
using Fenmerex.WP.Common.Services.Libraries.DSRC622Comms.Interfaces;



// ReSharper disable ArrangeTypeModifiers
namespace Fenmerex.WP.Common.Services.Libraries.DSRC622Comms.JsonModels
{
    public class FileCancelRoot : IQMessage
    {
        #region Data Members

        private string _messageName;
        private string _inheritedType;
        private Enumerations.Enumerations.QMessageType _messageType;
        private string _jsonMessage;
        private FileCancel _fileCancel;
        private int _errorCode;

        #endregion


        #region Constructors

        public FileCancelRoot()
        {
            // GetType() gives the runtime type, so subclasses record their own name. This runs
            // both on manual construction and during Newtonsoft.Json deserialization.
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
            // Because the setter is private, callers can read the recorded type name but only the
            // constructor writes it.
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
		/// Null if the incoming JSON has no "FileCancel" object.
		/// </summary>
		[JsonProperty("FileCancel")]
		public FileCancel FileCancel { get => _fileCancel; set => _fileCancel = value; }

		/// <summary>
		/// Not part of the JSON; stays 0 unless a caller sets it.
		/// </summary>
		[JsonIgnore]
		public int ErrorCode { get => _errorCode; set => _errorCode = value; }

        #endregion
    }
}
