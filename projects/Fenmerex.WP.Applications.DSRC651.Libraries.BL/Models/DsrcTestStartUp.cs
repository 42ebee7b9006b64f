/*
 * Runs the start-up checks for the RSE651 link and then a heartbeat monitor. A caller can ping the
 * server host, launch a local node script, confirm that the web service answers, and push the
 * application id, RTM configuration, beacon id and storage clear through the provider. Each of
 * these calls returns this instance, so they can be chained. StartHeartbeatTest then polls every
 * three seconds and raises HeartbeatResponseHandler with either the latest heartbeat or an empty
 * HeartbeatModel, until StopHeartbeatTest clears continueTest.
 */
using System;
using System.IO;
using System.Threading;
using System.Diagnostics;
using Fenmerex.WP.Common.XCut.Enum;
using Fenmerex.WP.Common.XCut.SyleliaExceptions;
using Fenmerex.WP.Applications.DSRC651.BL.Interfaces.Models;
using Fenmerex.WP.Applications.DSRC651.BL.Interfaces.Helpers;
using Fenmerex.WP.Applications.DSRC651.Libraries.DA.DataModels;
using Fenmerex.WP.Applications.DSRC651.Libraries.DA.Messages;
using Fenmerex.WP.Applications.DSRC651.Libraries.DA.Interfaces;

namespace Fenmerex.WP.Applications.DSRC651.Libraries.BL.Models
{
    public class DsrcTestStartUp : IDsrcTestStartUp
    {
        #region FIELDS

        private readonly IPingUtility pingUtility;
        private readonly IDsrcRSE651WebServiceProvider dsrcRSE651WebServiceProvider;
        /// <summary>
        /// Volatile so that the heartbeat loop, which blocks its own thread, sees the write made by
        /// StopHeartbeatTest; StartHeartbeatTest sets it true on entry.
        /// </summary>
        public volatile bool continueTest;

        #endregion

        #region PUBLIC EVENTS

        public event EventHandler<HeartbeatModelEventArgs> HeartbeatResponseHandler;

        #endregion

        #region CONSTRUCTOR

        public DsrcTestStartUp(IPingUtility pingtility, IDsrcRSE651WebServiceProvider dsrcRSE651WebServiceProvider)
        {
            Trace.WriteLine("DSRC TEST START UP  - CONSTRUCTOR");

            pingUtility = pingtility;
            this.dsrcRSE651WebServiceProvider = dsrcRSE651WebServiceProvider;
        }

        #endregion

        #region PUBLIC METHODS

        /// <summary>
        /// Returns whatever the ping utility reports for the configured server URL; the web service
        /// itself is checked separately by CanConnectToWebService.
        /// </summary>
        public bool CanConnectToServer(IDsrcRSE651Settings dsrcRSE651Settings)
        {
            Trace.WriteLine("DSRC TEST START UP  - CONNECT TO SERVER");

            return pingUtility.PingHost(dsrcRSE651Settings.DsrcServerUrl);
        }

        /// <summary>
        /// Starts node running the beacon script at a fixed path, when the script is there.
        /// </summary>
        public IDsrcTestStartUp StartNodeWebServer()
        {
            Trace.WriteLine("DSRC TEST START UP  - START UP NODE WEB SERVER");

            var settingFilePath = @"C:\Fenmerex\DSRCWebService\app.js";
            var fileInfo = new FileInfo(settingFilePath);

            // When the script is missing, nothing is started, yet the method still sleeps and
            // returns normally, so the caller learns of it only from the trace.
            if (fileInfo.Exists)
            {
                Trace.WriteLine("DSRC TEST START UP  - START UP NODE WEB SERVER  -  FILE EXISTS");
                Process p = new System.Diagnostics.Process();
                ProcessStartInfo startInfo = new ProcessStartInfo();
                startInfo.WindowStyle = ProcessWindowStyle.Hidden;
                startInfo.CreateNoWindow = true;
                startInfo.FileName = @"C:\Program Files\nodejs\node.exe";
                startInfo.Arguments = settingFilePath;
                startInfo.UseShellExecute = false;
                p.StartInfo = startInfo;
                // Start only launches node; the process is not waited on and its exit code is not
                // read, so the trace below is written without any check.
                p.Start();

                Trace.WriteLine("DSRC TEST START UP  - SERVER APPEARS TO BE RUNNING WITHOUT ERROR");

            }
            else
            {
                Trace.WriteLine("DSRC TEST START UP  - START UP NODE WEB SERVER  -  FILE DOES NOT EXISTS");
            }

            // Runs whether or not node was launched, and blocks the caller for three seconds
            // before the next chained call.
            Thread.Sleep(3000);
            return this;
        }

        public IDsrcTestStartUp CanConnectToWebService()
        {
            try
            {
                Trace.WriteLine("DSRC TEST START UP  - CAN CONNECT TO WEB SERVICE");

                dsrcRSE651WebServiceProvider.WebServiceOnline();
            }
            catch
            {
                // A failure of the online check, of any exception type, is replaced by this one
                // SyleliaNetworkException with a fixed message; the original exception is not
                // passed on.
                throw new SyleliaNetworkException("RSE651 Web Sevice not Responding", "Optimo RSE651 Web Service is not Responding.",
                   "Please speak to IT administator to enable network connectivity and firewall access.",
                   EnumErrorCode.GenericNetworkError, new SyleliaAppExtendedExceptionInfo());
            }

            return this;
        }

        public IDsrcTestStartUp UpdateApplicationId()
        {
            Trace.WriteLine("DSRC TEST START UP  - UPDATE APPLICATION ID");

            dsrcRSE651WebServiceProvider.UpdateApplicationId(0);
            return this;
        }

        public IDsrcTestStartUp UpdateApplicationModel()
        {
            Trace.WriteLine("DSRC TEST START UP  - UPDATE APPLICATION MODEL");

            dsrcRSE651WebServiceProvider.SetRtmConfiguration();
            return this;
        }

        public IDsrcTestStartUp UpdateBeaconId()
        {
            Trace.WriteLine("DSRC TEST START UP  - UPDATE APPLICATION MODEL");

            dsrcRSE651WebServiceProvider.IncrementBeaconId();
            return this;
        }

        public IDsrcTestStartUp ClearWebStorage()
        {
            Trace.WriteLine("DSRC TEST START UP  - CLEAR WEB STORAGE");

            dsrcRSE651WebServiceProvider.ClearWebStorage();
            return this;
        }

        /// <summary>
        /// Blocks until StopHeartbeatTest is called. There is no catch here, so an exception from
        /// the provider or from a handler ends the loop and reaches the caller.
        /// </summary>
        public void StartHeartbeatTest()
        {
            Trace.WriteLine("DSRC TEST START UP  - START HEARTBEAT TEST");

            continueTest = true;

            // Counts polls whose StreamId repeats the previous one. It is reset only when no valid
            // heartbeat comes back, so repeats add up across changes of StreamId.
            int HeartBeatCounter = 0;
            // Holds the previous valid heartbeat; it is replaced only on valid polls, so an
            // invalid poll does not change what the next result is compared with.
            IHeartbeatModel Model= new HeartbeatModel();


            while (continueTest)
            {
                IHeartbeatModel latestModel = dsrcRSE651WebServiceProvider.GetLatestHeartbeat();

                if (latestModel != null && latestModel.StreamId > 0)
                {
                    if (Model.StreamId != latestModel.StreamId)
                    {
                        OnHeartbeatResponse(new HeartbeatModelEventArgs(latestModel));
                    }
                    else
                    {
                        // A repeat while the count is below two raises nothing for that poll.
                        // Example, once StreamId 5 has been raised: 5 again makes the count 1 and
                        // raises nothing, then 6 raises 6, then 6 again makes the count 2 and
                        // raises an empty model. Every later repeat also raises an empty model
                        // until an invalid poll resets the count.
                        HeartBeatCounter++;
                        if(HeartBeatCounter >= 2)
                        {
                            HeartbeatModel ClearModel = new HeartbeatModel();
                            OnHeartbeatResponse(new HeartbeatModelEventArgs(ClearModel));
                        }
                    }
                    Model = latestModel;
                }
                else
                {
                    // A null result or a StreamId of zero or less lands here, and each such poll
                    // raises an empty model, so subscribers see the heartbeat cleared every three
                    // seconds while the service returns none.
                    HeartBeatCounter = 0;
                    HeartbeatModel ClearModel = new HeartbeatModel();
                    OnHeartbeatResponse(new HeartbeatModelEventArgs(ClearModel));
                }

                Thread.Sleep(3000);
            }
        }

        public void StopHeartbeatTest()
        {
            continueTest = false;
        }

        protected virtual void OnHeartbeatResponse(HeartbeatModelEventArgs heartbeatModelEventArgs)
        {
            if (HeartbeatResponseHandler != null)
                HeartbeatResponseHandler(this, heartbeatModelEventArgs);
        }
        #endregion

        private string ProgramFilesx86()
        {
            if (8 == IntPtr.Size
                || (!String.IsNullOrEmpty(Environment.GetEnvironmentVariable("PROCESSOR_ARCHITEW6432"))))
            {
                return Environment.GetEnvironmentVariable("ProgramFiles(x86)");
            }
            return Environment.GetEnvironmentVariable("ProgramFiles");
        }
    }
}
