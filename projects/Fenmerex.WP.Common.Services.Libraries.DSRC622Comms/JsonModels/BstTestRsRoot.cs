/*
 * Top-level BST test response envelope implementing IQMessage. Newtonsoft.Json reads and writes
 * only BstTest_Rs, under the key "BstTest-Rs". The name, type, raw JSON and error code properties
 * are marked [JsonIgnore] and never appear in the payload.
 */
using Newtonsoft.Json;
using Fenmerex.WP.Common.Services.Libraries.DSRC622Comms.Enumerations;
using Fenmerex.WP.Common.Services.Libraries.DSRC622Comms.Interfaces;



// ReSharper disable ArrangeTypeModifiers
namespace Fenmerex.WP.Common.Services.Libraries.DSRC622Comms.JsonModels
{
    public class BstTestRsRoot : IQMessage
    {
        #region Data Members

        private string _messageName;
        private string _inheritedType;
        private Enumerations.Enumerations.QMessageType _messageType;
        private string _jsonMessage;
        private BstTestRs _bstTestRs;
        private int _errorCode;

        #endregion


        #region Constructors

        public BstTestRsRoot()
        {
            // This runs on every construction, including when Newtonsoft.Json builds the object
            // through this parameterless constructor. As a result, InheritedType is set even on
            // deserialized instances.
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
		/// Maps the hyphenated JSON key, which is not a valid C# name, onto this property; null if
		/// the key is absent.
		/// </summary>
		[JsonProperty("BstTest-Rs")]
		public BstTestRs BstTest_Rs { get => _bstTestRs; set => _bstTestRs = value; }

		/// <summary>
		/// Defaults to 0 and is never filled from JSON.
		/// </summary>
		[JsonIgnore]
		public int ErrorCode { get => _errorCode; set => _errorCode = value; }

        #endregion
    }
}
