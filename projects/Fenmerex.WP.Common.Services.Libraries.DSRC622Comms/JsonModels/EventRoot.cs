/*
 * Top-level envelope for an event message that implements IQMessage. Newtonsoft.Json serializes
 * only the Event property, under the key "Event". The name, type, raw-text and error-code
 * properties are marked [JsonIgnore] and exist only on the object.
 */
using Newtonsoft.Json;
using Fenmerex.WP.Common.Services.Libraries.DSRC622Comms.Enumerations;
using Fenmerex.WP.Common.Services.Libraries.DSRC622Comms.Interfaces;



// ReSharper disable ArrangeTypeModifiers
namespace Fenmerex.WP.Common.Services.Libraries.DSRC622Comms.JsonModels
{
    public class EventRoot : IQMessage
    {
        #region Data Members

        private string _messageName;
        private string _inheritedType;
        private Enumerations.Enumerations.QMessageType _messageType;
        private string _jsonMessage;
        private Event _event;
        private int _errorCode;

        #endregion


        #region Constructors

        public EventRoot()
        {
            // Records the runtime type name, so a derived class would store its own name. The
            // serializer ignores the property and its setter is private, so this is the only place
            // it is set.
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
		/// The key matches the property name; with the attribute it stays "Event" even if the
		/// property is renamed.
		/// </summary>
		[JsonProperty("Event")]
		public Event Event { get => _event; set => _event = value; }

		[JsonIgnore]
		public int ErrorCode { get => _errorCode; set => _errorCode = value; }

        #endregion
    }
}
