/*
 * Top-level BST test request envelope that implements IQMessage. Only BstTest_Rq is serialized, as
 * the JSON key "BstTest-Rq". Every other property carries [JsonIgnore] and holds bookkeeping
 * values that live only on the object: name, type, raw JSON text and error code.
 */
using Newtonsoft.Json;
using Fenmerex.WP.Common.Services.Libraries.DSRC622Comms.Enumerations;
using Fenmerex.WP.Common.Services.Libraries.DSRC622Comms.Interfaces;



// ReSharper disable ArrangeTypeModifiers
namespace Fenmerex.WP.Common.Services.Libraries.DSRC622Comms.JsonModels
{
    public class BstTestRqRoot : IQMessage
    {
        #region Data Members

        private string _messageName;
        private string _inheritedType;
        private Enumerations.Enumerations.QMessageType _messageType;
        private string _jsonMessage;
        private BstTestRq _bstTestRq;
        private int _errorCode;

        #endregion


        #region Constructors

        public BstTestRqRoot()
        {
            // GetType() returns the runtime type, so a subclass would record its own name here
            // rather than "BstTestRqRoot".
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
            // Because of the private setter, only the constructor assigns this value. The
            // serializer ignores the property, so deserialization cannot change it either.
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
		/// A hyphenated key cannot be a C# identifier, so this attribute maps it onto the property.
		/// The property is null when the key is absent.
		/// </summary>
		[JsonProperty("BstTest-Rq")]
		public BstTestRq BstTest_Rq { get => _bstTestRq; set => _bstTestRq = value; }

		[JsonIgnore]
		public int ErrorCode { get => _errorCode; set => _errorCode = value; }

        #endregion
    }
}
