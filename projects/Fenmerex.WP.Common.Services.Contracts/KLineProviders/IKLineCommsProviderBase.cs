namespace Fenmerex.WP.Common.Services.Contracts.KLine.TachoProvider.KLineProviders
{
    /// <summary>
    /// Comms lifecycle shared by K-Line providers: InitiateComms, then reads and writes, then
    /// StopCommsResources.
    /// </summary>
    public interface IKLineCommsProviderBase
    {
        #region PUBLIC METHODS

        /// <summary>
        /// Initiates a request to queue for server time or tail up communications depending on whether
        /// the reset flag has been set to open for writing or not respectively.
        /// 
        /// Calling this method is a pre-requisite to invoking methods that will neccesarily be writing
        /// or reading to/from the tachograph that can be done via an already open comms session, such as
        /// status or axle count requests for example.
        /// <param name="openForWriting">Open for writing when connected = true, otherwise false</param>
        /// </summary>
        void InitiateComms(bool openForWriting = false, bool tachoSwap = false);
        
        /// <summary>
        /// Stops the comms resources used by queue and tail up so that further requests can be made i.e.
        /// a request for a non time critical KLine read could be invoked using the tail-up comms stream.
        /// </summary>
        void StopCommsResources();

        /// <summary>
        /// Stops any in progress tacho read, digital tacho read card, or IB readback etc and reverts to kline comms state only.
        /// </summary>
        void StopTachoReadAndIBComms();
        #endregion
    }
}
