/*
 * An IQMessage whose constructor sets fixed defaults: the name "Unknown Message", the Unknown
 * QMessageType, empty strings and an ErrorCode of 0. It has no Json attributes, so Newtonsoft
 * would write each public property under its own name.
 */
using Fenmerex.WP.Common.Services.Libraries.DSRC622Comms.Enumerations;
using Fenmerex.WP.Common.Services.Libraries.DSRC622Comms.Interfaces;

namespace Fenmerex.WP.Common.Services.Libraries.DSRC622Comms.JsonModels
{
    public class UnknownMessage : IQMessage
    {
        public string MessageName { get; set; }

        public string InheritedType { get; private set; }

        public Enumerations.Enumerations.QMessageType MessageType { get; set; }

        public string JSONMessage { get; set; }

        public int ErrorCode { get; set; }

        public UnknownMessage()
        {
            MessageName     = "Unknown Message";
            // Left empty here, whereas the root message classes store their GetType().Name.
            InheritedType   = string.Empty;
            MessageType     = Fenmerex.WP.Common.Services.Libraries.DSRC622Comms.Enumerations.Enumerations.QMessageType.Unknown;
            JSONMessage     = string.Empty;
            ErrorCode       = 0;
        }
    }
}
