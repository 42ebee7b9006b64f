/*
 * Top-level file data envelope that implements IQMessage. Only the FileData property is
 * serialized, under the key "FileData". The other properties are marked [JsonIgnore] and keep the
 * message name, type, raw JSON text and an error code next to the payload.
 */
using Newtonsoft.Json;
using Fenmerex.WP.Common.Services.Libraries.DSRC622Comms.Enumerations;
using Fenmerex.WP.Common.Services.Libraries.DSRC622Comms.Interfaces;



// ReSharper disable ArrangeTypeModifiers
namespace Fenmerex.WP.Common.Services.Libraries.DSRC622Comms.JsonModels
{
    public class FileDataRoot : IQMessage
    {
        #region Data Members

        private string _messageName;
        private string _inheritedType;
        private Enumerations.Enumerations.QMessageType _messageType;
        private string _jsonMessage;
        private FileData _fileData;
        private int _errorCode;

        #endregion


        #region Constructors

        public FileDataRoot()
        {
            // GetType() returns the runtime type, so a subclass would store its own name. The
            // deserializer calls this constructor too, so parsed messages also get the value.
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
            // Only the constructor can write this, through the private setter.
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
		/// Null when the JSON has no "FileData" object.
		/// </summary>
		[JsonProperty("FileData")]
		public FileData FileData { get => _fileData; set => _fileData = value; }

		/// <summary>
		/// Not serialized; stays 0 unless set.
		/// </summary>
		[JsonIgnore]
		public int ErrorCode { get => _errorCode; set => _errorCode = value; }

        #endregion
    }
}
