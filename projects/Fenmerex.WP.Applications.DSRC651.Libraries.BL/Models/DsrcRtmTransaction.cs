/*
 * Polls the RSE651 web service provider for the latest RTM or extended RTM transaction every two
 * seconds and raises an event once for each new StreamId, until a stop call clears the shared
 * flag. The setup methods each forward one call to the provider and return this instance, so a
 * caller can chain them before starting a loop. This class does not enforce any order among them.
 * Both loops block the calling thread and share the one continueTransaction flag, so
 * StopRtmTransaction ends whichever loop is running. Every caught exception is thrown again, so a
 * provider or handler failure ends the loop and reaches the caller.
 */
using System;
using System.Threading;
using System.Diagnostics;
using Fenmerex.WP.Applications.DSRC651.BL.Interfaces.Models;
using Fenmerex.WP.Applications.DSRC651.Libraries.DA.Messages;
using Fenmerex.WP.Applications.DSRC651.Libraries.DA.Interfaces;
using Fenmerex.WP.Applications.DSRC651.Libraries.DA.DataModels;
using Fenmerex.WP.Common.XCut.SyleliaExceptions;

namespace Fenmerex.WP.Applications.DSRC651.Libraries.BL.Models
{
    public class DsrcRtmTransaction : IDsrcRtmTransaction
    {
        #region FIELDS

        private readonly IDsrcRSE651WebServiceProvider dsrcRSE651WebServiceProvider;
        /// <summary>
        /// Written by StopRtmTransaction and read by the loops, usually from different threads;
        /// volatile makes each loop check see the latest write. Each Start method sets it true on
        /// entry, so a stop issued before the start has no effect.
        /// </summary>
        public volatile bool continueTransaction;

        #endregion

        #region PUBLIC EVENTS

        public event EventHandler<RtmModelEventArgs> RtmTransactionResponseHandler;
        public event EventHandler<RtmExtendedModelEventArgs> RtmTransactionExtendedResponseHandler;

        #endregion

        #region CONSTRUCTOR

        public DsrcRtmTransaction(IDsrcRSE651WebServiceProvider dsrcRSE651WebServiceProvider)
        {
            this.dsrcRSE651WebServiceProvider = dsrcRSE651WebServiceProvider;
        }

        #endregion

        #region PUBLIC METHODS

        /// <summary>
        /// Sends a fixed application id of 2 to the provider, whereas DsrcTestStartUp sends 0
        /// through the same call.
        /// </summary>
        public IDsrcRtmTransaction UpdateApplicationId()
        {
            try
            {
                dsrcRSE651WebServiceProvider.UpdateApplicationId(2);
                return this;
            }
            catch (SyleliaWebServiceException ex)
            {
                throw ex;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        public IDsrcRtmTransaction UpdateApplicationModel()
        {
            try
            {
                dsrcRSE651WebServiceProvider.SetRtmConfiguration();
                return this;
            }
            catch (SyleliaWebServiceException ex)
            {
                throw ex;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        public IDsrcRtmTransaction UpdateExtendedApplicationModel()
        {
            try
            {
                dsrcRSE651WebServiceProvider.SetRtmExtendedConfiguration();
                return this;
            }
            catch (SyleliaWebServiceException ex)
            {
                throw ex;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        public IDsrcRtmTransaction IncrementBeaconId()
        {
            try
            {
                dsrcRSE651WebServiceProvider.IncrementBeaconId();
                return this;
            }
            catch (SyleliaWebServiceException ex)
            {
                throw ex;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        public IDsrcRtmTransaction ClearWebStorage()
        {
            try
            {
                dsrcRSE651WebServiceProvider.ClearWebStorage();
                return this;
            }
            catch (SyleliaWebServiceException ex)
            {
                throw ex;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Blocks until StopRtmTransaction is called or an exception is thrown. A null result
        /// raises nothing and only waits for the next poll. The flag is read only after the
        /// two-second sleep, so stopping can take up to a full provider call plus the sleep.
        /// </summary>
        public void StartRtmTransaction()
        {
            Trace.WriteLine("DSRC RTM Transaction Class Public - Starting Rtm Transaction");
            try
            {
                continueTransaction = true;
                // Holds the last transaction raised, so each non-null result is compared with
                // the previous transaction's StreamId.
                IRtmModel emptyDsrcModel = new RtmModel();

                while (continueTransaction)
                {
                    IRtmModel latestDsrcModel = dsrcRSE651WebServiceProvider.GetLatestRtmTransaction();

                    if (latestDsrcModel != null)
                    {
                        // A transaction is raised once, even while the service keeps returning it
                        // on later polls.
                        if (emptyDsrcModel.StreamId != latestDsrcModel.StreamId)
                        {
                            emptyDsrcModel = latestDsrcModel;
                            // Handlers run synchronously on this polling thread, so a slow handler
                            // delays the next poll, and a handler that throws ends the loop
                            // through the catch blocks below.
                            OnRtmTransactionResponse(new RtmModelEventArgs(latestDsrcModel));
                        }
                    }
                    Thread.Sleep(2000);
                }
            }
            catch (SyleliaWebServiceException ex)
            {
                throw ex;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Follows the same polling pattern as StartRtmTransaction, but reads extended transactions
        /// and raises RtmTransactionExtendedResponseHandler. It keeps its own last-raised model, so
        /// the two loops never compare StreamIds with each other.
        /// </summary>
        public void StartRtmExtendedTransaction()
        {
            Trace.WriteLine("DSRC RTM Transaction Class Public - Starting Rtm Extended Transaction");
            try
            {
                continueTransaction = true;
                IRtmExtendedModel emptyDsrcModel = new RtmExtendedModel();

                while (continueTransaction)
                {
                    IRtmExtendedModel latestDsrcModel = dsrcRSE651WebServiceProvider.GetLatestRtmExtendedTransaction();

                    if (latestDsrcModel != null)
                    {
                        // Compared against the last model raised; on the first non-null poll the
                        // comparison is against a freshly constructed RtmExtendedModel.
                        if (emptyDsrcModel.StreamId != latestDsrcModel.StreamId)
                        {
                            emptyDsrcModel = latestDsrcModel;
                            OnRtmExtendedTransactionResponse(new RtmExtendedModelEventArgs(latestDsrcModel));
                        }
                    }
                    Thread.Sleep(2000);
                }
            }
            catch (SyleliaWebServiceException ex)
            {
                throw ex;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Only clears the flag and returns at once; the running loop exits after its current
        /// sleep, not immediately.
        /// </summary>
        public void StopRtmTransaction()
        {
            continueTransaction = false;
        }

        /// <summary>
        /// Raises nothing when no handler is subscribed; a subscribed handler receives this
        /// instance as the sender.
        /// </summary>
        protected virtual void OnRtmTransactionResponse(RtmModelEventArgs RtmModelEventArgs)
        {
            if (RtmTransactionResponseHandler != null)
                RtmTransactionResponseHandler(this, RtmModelEventArgs);
        }

        protected virtual void OnRtmExtendedTransactionResponse(RtmExtendedModelEventArgs rtmExtendedModelEventArgs)
        {
            if (RtmTransactionExtendedResponseHandler != null)
                RtmTransactionExtendedResponseHandler(this, rtmExtendedModelEventArgs);
        }
        #endregion
    }
}
