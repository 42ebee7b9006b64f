/*
 * Holds the integer "event_code" of an event. The attribute binds the underscored JSON key to
 * EventCode, which stays 0 if the key is absent.
 */
using Newtonsoft.Json;
using Fenmerex.WP.Common.Services.Libraries.DSRC622Comms.Interfaces;


// ReSharper disable ArrangeTypeModifiers
namespace Fenmerex.WP.Common.Services.Libraries.DSRC622Comms.JsonModels
{
    public class EventData
    {
        #region Data Members

        private int _event_code;

        #endregion


        #region Properties

        [JsonProperty("event_code")]
        public int EventCode { get => _event_code; set => _event_code = value; }

		#endregion
    }
}
