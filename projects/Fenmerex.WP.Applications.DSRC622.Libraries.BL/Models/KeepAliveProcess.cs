/*
 * Sends a keep-alive through the data provider every 500 ms on the calling thread until
 * StopKeepAlive is called from another thread. The volatile stopFlag serves both as the stop
 * request and as the marker that no loop is running, which is why the constructor sets it to true.
 */
using Fenmerex.WP.Applications.DSRC622.BL.Interfaces.Models;
using Fenmerex.WP.Applications.DSRC622.Libraries.DA.Interfaces;
using System.Threading;

namespace Fenmerex.WP.Applications.DSRC622.Libraries.BL.Models
{
    public class KeepAliveProcess : IKeepAliveProcess
    {
        public KeepAliveProcess(IRSE622DataProvider rSE622DataProvider)
        {
            this.rSE622DataProvider = rSE622DataProvider;
            stopFlag = true;
        }

        /// <summary>
        /// Blocks the caller for as long as the loop runs. A second call while the loop runs
        /// returns at once because stopFlag is false.
        /// </summary>
        public void StartKeepAlive()
        {
            if (stopFlag)
            {
                GenerateKeepAliveMessages();
            }
        }

        private void GenerateKeepAliveMessages()
        {
            stopFlag = false;
            while (!stopFlag)
            {
                rSE622DataProvider.KeepAlive();

                Thread.Sleep(500);
            }
            // Setting the flag back to true lets a later StartKeepAlive begin a new loop.
            stopFlag = true;
        }

        public void StopKeepAlive()
        {
            stopFlag = true;
        }

        private IRSE622DataProvider rSE622DataProvider;
        private volatile bool stopFlag;
        
    }
}
