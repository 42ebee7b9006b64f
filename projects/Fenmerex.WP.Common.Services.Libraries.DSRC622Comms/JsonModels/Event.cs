/*
 * Wraps an event notification's integer "id" and its nested "data" object, which Newtonsoft.Json
 * binds under the "Event" key of EventRoot.
 */
using Newtonsoft.Json;
using Fenmerex.WP.Common.Services.Libraries.DSRC622Comms.Interfaces;


// ReSharper disable ArrangeTypeModifiers
namespace Fenmerex.WP.Common.Services.Libraries.DSRC622Comms.JsonModels
{
    public class Event
    {
        #region Data Members

        private int _id;
        private EventData _event;

        #endregion


        #region Properties

        [JsonProperty("id")]
        public int Id { get => _id; set => _id = value; }

        
        /// <summary>
        /// Null when the JSON has no "data" object.
        /// </summary>
        [JsonProperty("data")]
        public EventData EventDataElement { get => _event; set => _event = value; }

		#endregion
    }
}
