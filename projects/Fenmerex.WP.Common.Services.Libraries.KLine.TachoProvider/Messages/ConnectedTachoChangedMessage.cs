using Fenmerex.WP.Common.Services.Contracts.KLine.TachoProvider.DataModels;

namespace Fenmerex.WP.Common.Services.Libraries.KLine.TachoProvider.Messages
{
    /// <summary>
    /// Message published when the connected tachograph changes. Here, changes includes null, i.e., no tachograph connected.
    /// </summary>
    public class ConnectedTachoChangedMessage
    {
        /// <summary>
        /// Null is accepted and stored as given, meaning no tachograph is connected, so subscribers
        /// must check for null before use.
        /// </summary>
        public ConnectedTachoChangedMessage(ITachographInformation connectedTachoInformation)
        {
            ConnectedTachoInformation = connectedTachoInformation;
        }

        /// <summary>
        /// Set only in the constructor, so the value stays fixed after publishing.
        /// </summary>
        public ITachographInformation ConnectedTachoInformation { get; private set; }
    }
}
