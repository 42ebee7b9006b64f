using System;
using System.Threading;
using Fenmerex.WP.Applications.DSRC651.BL.Interfaces.Models;
using Fenmerex.WP.Applications.DSRC651.Libraries.DA.DataModels;
using Fenmerex.WP.Applications.DSRC651.Libraries.DA.Interfaces;
using Fenmerex.WP.Applications.DSRC651.Libraries.DA.Messages;

namespace Fenmerex.WP.Applications.DSRC651.Libraries.BL.Models
{
    /// <summary>
    /// Dsrc Echo Class
    /// </summary>
    public class DsrcEchoTest : IDsrcEchoTest
    {
        #region Class varaibles

        /// <summary>
        /// The dsrc RSE651 web service provider
        /// </summary>
        private readonly IDsrcRSE651WebServiceProvider dsrcRSE651WebServiceProvider;

        #endregion

        #region Event Handlers

        /// <summary>
        /// Echo test Response event handler
        /// </summary>
        public event EventHandler<EchoModelEventArgs> EchoTestResponseHandler;

        #endregion

        #region Class Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="DsrcEchoTest" /> class.
        /// </summary>
        /// <param name="dsrcRSE651WebServiceProvider">The dsrc RSE651 web service provider.</param>
        public DsrcEchoTest(IDsrcRSE651WebServiceProvider dsrcRSE651WebServiceProvider)
        {
            this.dsrcRSE651WebServiceProvider = dsrcRSE651WebServiceProvider;
        }

        #endregion

        #region IDsrc651Model Interface

        /// <summary>
        /// Updates the application identifier.
        /// </summary>
        /// <returns></returns>
        /// <exception cref="System.Exception"></exception>
        public IDsrcEchoTest UpdateApplicationId()
        {
            try
            {
                // The value 2 is passed as the application identifier; each step returns this
                // instance so the steps can be chained.
                dsrcRSE651WebServiceProvider.UpdateApplicationId(2);

                return this;
            }
            catch (Fenmerex.WP.Common.XCut.SyleliaExceptions.SyleliaWebServiceException)
            {
                throw;
            }
            catch (Exception e)
            {
                throw;
            }
        }

        /// <summary>
        /// Updates the application model.
        /// </summary>
        /// <returns></returns>
        /// <exception cref="System.Exception"></exception>
        public IDsrcEchoTest UpdateApplicationModel()
        {
            try
            {
                dsrcRSE651WebServiceProvider.SetEchoConfiguration();

                return this;
            }
            catch (Fenmerex.WP.Common.XCut.SyleliaExceptions.SyleliaWebServiceException)
            {
                throw;
            }
            catch (Exception e)
            {
                throw;
            }
        }

        /// <summary>
        /// Increments the beacon identifier.
        /// </summary>
        /// <returns></returns>
        /// <exception cref="System.Exception"></exception>
        public IDsrcEchoTest IncrementBeaconId()
        {
            try
            {
                dsrcRSE651WebServiceProvider.IncrementBeaconId();

                return this;
            }
            catch (Fenmerex.WP.Common.XCut.SyleliaExceptions.SyleliaWebServiceException)
            {
                throw;
            }
            catch (Exception e)
            {
                throw;
            }
        }

        /// <summary>
        /// Clears the web storage.
        /// </summary>
        /// <returns></returns>
        /// <exception cref="System.Exception"></exception>
        public IDsrcEchoTest ClearWebStorage()
        {
            try
            {
                dsrcRSE651WebServiceProvider.ClearWebStorage();

                return this;
            }
            catch (Fenmerex.WP.Common.XCut.SyleliaExceptions.SyleliaWebServiceException)
            {
                throw;
            }
            catch (Exception e)
            {
                throw;
            }
        }

        /// <summary>
        /// Starts the echo test.
        /// </summary>
        /// <returns></returns>
        /// <exception cref="System.Exception"></exception>
        public void StartEchoTest()
        {
            try
            {this.continueTest = true;
                // Counts consecutive polls that returned the same non-zero stream id; it resets
                // whenever a new id arrives or no valid model comes back.
                var sameCount = 0;
                IEchoModel lastModel = new EchoModel();
                IEchoModel echoModel = new EchoModel();
                // Loops until StopEchoTest clears the volatile flag, which may happen from another
                // thread; the flag is read once per three-second cycle, so stopping can take up to
                // that long.
                while (this.continueTest)
                {
                    try
                    {
                        // A failed poll is swallowed and echoModel keeps the previous result, so
                        // one error repeats the last stream id and counts toward the no-signal
                        // threshold instead of ending the loop.
                        echoModel = dsrcRSE651WebServiceProvider.GetLatestEchoTest();
                    }
                    catch
                    {
                    }

                    // These lines are written only when the provider returned a model; a null
                    // result is reported as no signal below.
                    if (echoModel != null)
                    {
                        Console.WriteLine("ECHO STREAM ID :  " + echoModel.StreamId);
                        Console.WriteLine("ECHO RECEIVED :  " + echoModel.EchoReceived);
                    }

                    // Stream Id and Previous Stream Id Compare if different, model equated with model retireved.
                    if (echoModel != null && echoModel.StreamId != 0)
                    {
                        // A new stream id means the unit answered since the last poll, so the
                        // model is forwarded with NoSignal cleared.
                        if (lastModel.StreamId != echoModel.StreamId)
                        {
                            echoModel.NoSignal = false;

                            sameCount = 0; 

                            this.OnEchoTestResponse(new EchoModelEventArgs(echoModel));
                        }
                        else
                        {
                            sameCount++;

                            // No signal is reported only from the second repeat on: with polls
                            // every 3000 ms, the same id seen three times in a row (about 6
                            // seconds) raises it, and every later repeat raises it again.
                            if (sameCount >= 2)
                            {
                                var newEchoModel = new EchoModel();
                                newEchoModel.NoSignal = true;

                                // No signal.
                                this.OnEchoTestResponse(new EchoModelEventArgs(newEchoModel));
                            }
                        }

                        // Only a valid model becomes the comparison baseline; a zero or null reply
                        // leaves the previous stream id in place.
                        lastModel = echoModel;
                    }
                    else
                    {
                        var newEchoModel = new EchoModel();
                        newEchoModel.NoSignal = true;
                        sameCount = 0; 

                        // No signal.
                        this.OnEchoTestResponse(new EchoModelEventArgs(newEchoModel));
                    }
                    Thread.Sleep(3000);
                }
            }
            catch (Fenmerex.WP.Common.XCut.SyleliaExceptions.SyleliaWebServiceException)
            {
                throw;
            }
            catch (Exception e)
            {
                throw;
            }
        }

        /// <summary>
        /// Stop Echo Test
        /// </summary>
        public void StopEchoTest()
        {
            this.continueTest = false;
        }

        /// <summary>
        /// Gets or sets a value indicating whether [continue test].
        /// </summary>
        /// <value>
        ///   <c>true</c> if [continue test]; otherwise, <c>false</c>.
        /// </value>
        public volatile bool continueTest;

        /// <summary>
        /// Ons the echo test response.
        /// </summary>
        /// <param name="echoModelEventArgs">The echo model event arguments.</param>
        protected virtual void OnEchoTestResponse(EchoModelEventArgs echoModelEventArgs)
        {
            // Protect myself..
            try
            {
                // Copying the delegate first keeps a subscriber removed on another thread from
                // leaving a null to invoke.
                var handler = this.EchoTestResponseHandler;
                if (handler != null)
                {
                    // Any exception from a subscriber is swallowed so that a faulty handler cannot
                    // end the polling loop.
                    handler(this, echoModelEventArgs);
                }
            }
            catch (Exception)
            {

            }
        }

        #endregion
    }
}
