/*
 * Top-level file cancel request envelope implementing IQMessage. Newtonsoft.Json writes and reads
 * just one member, the FileCancelRq under the key "FileCancel-Rq". The remaining properties are
 * [JsonIgnore] and carry the name, type, raw JSON and error code only in memory.
 */
using Newtonsoft.Json;
using Fenmerex.WP.Common.Services.Libraries.DSRC622Comms.Enumerations;
using Fenmerex.WP.Common.Services.Libraries.DSRC622Comms.Interfaces;



// ReSharper disable ArrangeTypeModifiers
namespace Fenmerex.WP.Common.Services.Libraries.DSRC622Comms.JsonModels
{
    public class FileCancelRqRoot : IQMessage
    {
        #region Data Members

        private string _messageName;
        private string _inheritedType;
        private Enumerations.Enumerations.QMessageType _messageType;
        private string _jsonMessage;
        private FileCancelRq _fileCancelRq;
        private int _errorCode;

        #endregion


        #region Constructors

        public FileCancelRqRoot()
        {
            // Sets InheritedType from the runtime type. This also runs for deserialized instances,
            // since Newtonsoft.Json uses this parameterless constructor.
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
		/// The C# property is named FileGet_Rq, but it holds a FileCancelRq and serializes under
		/// "FileCancel-Rq". Code that sets or reads the cancel request goes through this name.
		/// </summary>
		[JsonProperty("FileCancel-Rq")]
		public FileCancelRq FileGet_Rq { get => _fileCancelRq; set => _fileCancelRq = value; }

		/// <summary>
		/// Not serialized; defaults to 0.
		/// </summary>
		[JsonIgnore]
		public int ErrorCode { get => _errorCode; set => _errorCode = value; }

        #endregion
    }
}
