/*
 * Top-level file get request envelope implementing IQMessage. Newtonsoft.Json serializes only
 * FileGet_Rq, under the key "FileGet-Rq". The name, type, raw-text and error-code properties carry
 * [JsonIgnore] and stay out of the JSON.
 */
using Newtonsoft.Json;
using Fenmerex.WP.Common.Services.Libraries.DSRC622Comms.Enumerations;
using Fenmerex.WP.Common.Services.Libraries.DSRC622Comms.Interfaces;



// ReSharper disable ArrangeTypeModifiers
namespace Fenmerex.WP.Common.Services.Libraries.DSRC622Comms.JsonModels
{
    public class FileGetRqRoot : IQMessage
    {
        #region Data Members

        private string _messageName;
        private string _inheritedType;
        private Enumerations.Enumerations.QMessageType _messageType;
        private string _jsonMessage;
        private FileGetRq _fileGetRq;
        private int _errorCode;

        #endregion


        #region Constructors

        public FileGetRqRoot()
        {
            // Stores the runtime type name, so subclasses record their own. This constructor also
            // runs when Newtonsoft.Json creates the object during deserialization.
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
            // The setter is private, so only the constructor assigns the value.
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
		/// Hyphenated keys are not valid C# names, so the attribute maps "FileGet-Rq" onto this
		/// property; null when the key is absent.
		/// </summary>
		[JsonProperty("FileGet-Rq")]
		public FileGetRq FileGet_Rq { get => _fileGetRq; set => _fileGetRq = value; }

		/// <summary>
		/// Not serialized; 0 unless a caller sets it.
		/// </summary>
		[JsonIgnore]
		public int ErrorCode { get => _errorCode; set => _errorCode = value; }

        #endregion
    }
}
