/*
 * Drives a sensor-pairing routine on the tacho over K-Line, using an interface-comms object and
 * message routines that are passed by reference into base-class helpers. StartComms opens pairing
 * comms once and records that in _commsState, and CloseComms sends a close only while that flag is
 * set. PairSender opens a session, writes a one-byte start request, starts the routine, then polls
 * for results until a status byte ends it, polling runs out or the token is cancelled. Each status
 * that ends the poll first stops the routine through a fresh session.
 */
namespace Fenmerex.WP.Applications.Programmer.Libraries.DA.DataProviders
{
    using System;
    using System.Diagnostics;
    using System.Threading;
    using Fenmerex.WP.Applications.Programmer.Libraries.DA.Interfaces.DataProviders;
    using Fenmerex.WP.Common.Services.Contracts.KLine.Messaging;
    using Fenmerex.WP.Common.Services.Libraries.IFBoardComms;
    using Fenmerex.WP.Common.Services.Libraries.KLine;
    using Fenmerex.WP.Common.Services.Libraries.KLine.Messaging;
    using Fenmerex.WP.Common.XCut.SyleliaExceptions;

    /// <summary>
    /// Pairs a sensor with a 2400 tacho.
    /// </summary>
    public class SensorPair2400DataProvider : SensorCommonComms, ISensorPair2400DataProvider
    {
        /// <summary>
        /// Required: the constructor rejects null, and the same object is handed to every open
        /// call.
        /// </summary>
        private readonly IKLineFingerprint _fingerprint;
        /// <summary>
        /// Not checked for null in the constructor; passed by ref to base helpers, so it is not
        /// readonly and those helpers may replace it.
        /// </summary>
        private IInterfaceComms _interfaceComms;
        /// <summary>
        /// Also passed by ref, so it is not readonly; each instance starts with its own routines
        /// object.
        /// </summary>
        private IKLineMessageRoutines kLineMessageRoutines = new KLineMessageRoutines();
        /// <summary>
        /// Set true only by OpenComms; cleared by CloseComms in every outcome, including an
        /// exception from the base close.
        /// </summary>
        private bool _commsState;

        /// <summary>
        ///     Initializes a new instance of the <see cref="SensorPair2400DataProvider" /> class.
        /// </summary>
        /// <param name="fingerprint">Kline fingerprint</param>
        /// <param name="interfaceComms">Communications object</param>
        public SensorPair2400DataProvider(IKLineFingerprint fingerprint, IInterfaceComms interfaceComms)
        {
            if (fingerprint == null)
            {
                throw new ArgumentNullException("fingerprint");
            }

            this._fingerprint = fingerprint;
            this._interfaceComms = interfaceComms;
        }

        #region Public Methods

        /// <summary>
        ///     Start comms.
        /// </summary>
        /// <param name="tacho">Tacho being programmed</param>
        /// <returns>Start success</returns>
        public bool StartComms(string tacho)
        {
            // The tacho argument is not used; after this pause on the interface object, pairing
            // comms are opened with the fixed "2400" id.
            this._interfaceComms.Wait(300);

            return this.OpenComms();
        }

        /// <summary>
        ///     Start Comms Session....
        /// </summary>
        /// <param name="tacho">Tacho being programmed</param>
        /// <returns>Start Success</returns>
        public bool StartCommsSession(string tacho)
        {
            // Does not touch _commsState, so a session opened only through here leaves CloseComms
            // treating comms as already closed.
            return this.OpenSession(tacho, ref this._interfaceComms, ref this.kLineMessageRoutines, this._fingerprint);
        }

        /// <summary>
        ///     Close the tacho communications
        /// </summary>
        /// <returns>Close success</returns>
        public bool CloseComms()
        {
            bool closeSuccess;
            try
            {
                Trace.WriteLine("2400 pair Data provider : going to close comms");

                // With the flag false the base close is skipped and success is reported; for
                // example, a second CloseComms call in a row returns true without sending
                // anything.
                if (this._commsState)
                {
                    closeSuccess = this.CloseComms("2400", ref this._interfaceComms, ref this.kLineMessageRoutines);
                }
                else
                {
                    closeSuccess = true;
                }
            }
            finally
            {
                // Runs even if the base close throws, so a later StartComms always attempts a
                // fresh open.
                this._commsState = false;
            }

            Trace.WriteLine("2400 pair Data provider : end of comms closed method");

            return closeSuccess;
        }

        /// <summary>
        ///     Returns if we have comms
        /// </summary>
        /// <returns>Have comms</returns>
        private bool OpenComms()
        {
            bool commsResult = false;
            Trace.WriteLine("2400 pair Data provider : open comm procedure");

            // Repeated calls while the flag is set do not reopen; they just report true.
            if (!this._commsState)
            {
                Trace.WriteLine("2400 pair Data provider : comms state false so opening comms");

                // A failed open leaves the flag false, so the next StartComms retries.
                if (this.OpenPairComms("2400", ref this._interfaceComms, ref this.kLineMessageRoutines, this._fingerprint))
                {
                    this._commsState = true;
                    commsResult = true;
                }
                else
                {
                    this._commsState = false;
                }
            }
            else
            {
                Trace.WriteLine("2400 pair Data provider : comms state true so NOT opening comms");

                commsResult = true;
            }

            return commsResult;
        }

        /// <summary>
        ///     Pair sender with timeout / cancel possibilities
        /// </summary>
        /// <param name="token"></param>
        /// <returns></returns>
        public bool PairSender(CancellationToken token)
        {
            // The session result is not checked; pairing goes ahead, and a failed session shows up
            // through the write status below.
            this.StartCommsSession("2400");

            // return true if the operation is complete and successful
            return this.PairSender2400(token);
        }
        
        private bool PairSender2400(CancellationToken token)
        {
            byte[] writeBytes = new byte[1];
            byte adjustStatus = 0;

            Trace.WriteLine("Data provider : pair sender 2400 kLine message routines . write data");

            // This is the 2400 $02 Start Renewed Adjustment.
            writeBytes[0] = 2; 

            // A false status here skips both the routine start and the whole polling loop.
            var writeResult = this.kLineMessageRoutines.WriteData(this._interfaceComms, "2400", KlineMessage.KlineRDITypes.RemoteDataIdentifierByIdentifierSeed, writeBytes, true);

            if (writeResult.status)
            {
                // Each request below follows the same pattern: wait, reset ReceivedMessageType to
                // None, then wait again, so the type left by the previous reply is cleared before
                // the next request.
                this._interfaceComms.Wait(280);

                this._interfaceComms.ReceivedMessageType = MessageTypes.None;

                this._interfaceComms.Wait(20);

                Trace.WriteLine("Data provider : routine control pair the sender");
                writeResult = this.kLineMessageRoutines.RoutineControl(this._interfaceComms, "2400", KlineMessage.KlineRoutineControlTypes.Start);
            }

            if (writeResult.status)
            {
                // The do-while tests loopCount++ < 100 after each poll, so there are at most 101
                // polls: the first test sees 0 and the 101st sees 100. It also stops after the
                // poll in which cancellation is seen.
                byte loopCount = 0;

                do
                {
                    this._interfaceComms.Wait(300);

                    this._interfaceComms.ReceivedMessageType = MessageTypes.None;

                    this._interfaceComms.Wait(20);

                    Trace.WriteLine("Data provider : routine control request results");
                    writeResult = this.kLineMessageRoutines.RoutineControl(this._interfaceComms, "2400", KlineMessage.KlineRoutineControlTypes.RequestResults);

                    // Only a successful reply longer than six bytes updates adjustStatus from
                    // index 6; otherwise the value from the previous poll is kept, starting at 0.
                    if (writeResult.status && this._interfaceComms.ReceivedData.Length > 6)
                    {
                        adjustStatus = this._interfaceComms.ReceivedData[6];
                    }

                    // 97 or 98 end the poll as success once the stop has been sent; the result of
                    // the stop is not used.
                    if (adjustStatus == 97 || adjustStatus == 98)
                    {
                        this.Stop2400PairRoutine("2400");
                        return true;
                    }

                    // 99 or 100 also stop the routine but return failure; any other value keeps
                    // polling.
                    if (adjustStatus == 99 || adjustStatus == 100)
                    {
                        this.Stop2400PairRoutine("2400");
                        return false;
                    }
                }
                while (loopCount++ < 100 && !token.IsCancellationRequested);
            }

            // Reached when the seed write or routine start fails, when the polls run out, or on
            // cancellation; the trace text is the same in each case.
            Trace.WriteLine("PairSender2400 - Cancelled");

            return false;
        }

        /// <summary>
        /// Opens a new K-Line session with 0x03 and throws SyleliaCommunicationException if that
        /// fails, then sends a routine-control Stop for the given tacho id and returns its status.
        /// PairSender2400 does not catch the exception, so it reaches PairSender's caller.
        /// </summary>
        private bool Stop2400PairRoutine(string tacho)
        {
            this._interfaceComms.Wait(300);

            this._interfaceComms.ReceivedMessageType = MessageTypes.None;

            var stopSessionResult = this.kLineMessageRoutines.StartKlineSession(this._interfaceComms, 0x03, true);

            this._interfaceComms.Wait(20);

            if (!stopSessionResult.status)
            {
                throw new SyleliaCommunicationException("Unable to start adjustment session", this.kLineMessageRoutines.DetermineKlineResponseError(stopSessionResult, false), new SyleliaAppExtendedExceptionInfo());
            }

            this._interfaceComms.Wait(300);

            this._interfaceComms.ReceivedMessageType = MessageTypes.None;

            stopSessionResult = this.kLineMessageRoutines.RoutineControl(this._interfaceComms, tacho, KlineMessage.KlineRoutineControlTypes.Stop);

            return stopSessionResult.status;
        }
        #endregion
    }
}
