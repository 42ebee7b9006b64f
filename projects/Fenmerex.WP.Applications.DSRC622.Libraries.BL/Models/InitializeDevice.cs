/*
 * Brings the RSE622 device to a known state and reads its status and clock through blocking steps.
 * Each step sends one command through the data provider and polls a flag every 500 ms until
 * OnMessageReceived sees the matching reply type. Initialize must run first to attach the handler,
 * and CleanUp detaches it and clears all flags, which releases any step still waiting. Replies to
 * the time and status requests become the rSE622DeviceParameters and rSE622DeviceStatus fields,
 * which GetDeviceProperties combines. No step checks for cancellation, so each one returns only
 * after its reply arrives or after CleanUp.
 */
using System;
using System.Threading;
using Fenmerex.WP.Applications.DSRC622.BL.Interfaces.Models;
using Fenmerex.WP.Applications.DSRC622.Libraries.DA.DataModel;
using Fenmerex.WP.Applications.DSRC622.Libraries.DA.Interfaces;
using Fenmerex.WP.Common.Services.Libraries.DSRC622Comms.JsonModels;
using Fenmerex.WP.Common.Services.Libraries.DSRC622Comms.Models;

namespace Fenmerex.WP.Applications.DSRC622.Libraries.BL.Models
{
    public class InitializeDevice : IInitializeDevice
    {
        #region Private Members
        /// <summary>
        /// RSE622DataProvider
        /// </summary>
        private IRSE622DataProvider rSE622DataProvider;

        /// <summary>
        /// Represents Ping and its response
        /// </summary>
        private bool waitForPing = false;

        /// <summary>
        /// Represents currentTime anf its response
        /// </summary>
        private bool waitForSetTime = false;

        /// <summary>
        /// Represents currentTime anf its response
        /// </summary>
        private bool waitForGetTime = false;

        /// <summary>
        /// Represents RSE status and its response
        /// </summary>
        private bool waitForStatus = false;

        /// <summary>
        /// Stops transaction
        /// </summary>
        private bool waitForTransactionStop = false;

        /// <summary>
        /// Rse Status
        /// </summary>
        private RSE622DeviceStatus rSE622DeviceStatus;

        /// <summary>
        /// Rse Device Params
        /// </summary>
        private RSE622DeviceParameters rSE622DeviceParameters;
        #endregion

        #region Constructor
        /// <summary>
        /// Initializes a new instance of the InitializeDevice class.
        /// </summary>
        /// <param name="rSE622DataProvider">The R se622 data provider.</param>
        public InitializeDevice(IRSE622DataProvider rSE622DataProvider)
        {
            // Only stores the provider. Replies are not handled until Initialize attaches
            // OnMessageReceived.
            this.rSE622DataProvider = rSE622DataProvider;
        }
        #endregion

        #region IInitializeDevice Members
        /// <summary>
        /// Initializes this instance.
        /// </summary>
        /// <returns></returns>
        public IInitializeDevice Initialize()
        {
            Console.WriteLine("INITIALIZE - TRANSMODEL:  INITIALIZE");
            // Removing before adding keeps a single subscription across repeated calls. Unlike the
            // transaction classes, the wait flags are not reset here.
            rSE622DataProvider.MessageReceivedHandler -= this.OnMessageReceived;
            rSE622DataProvider.MessageReceivedHandler += this.OnMessageReceived;
            return this;
        }

        /// <summary>
        /// Pings the device
        /// </summary>
        /// <returns></returns>
        public IInitializeDevice PingDevice()
        {
            Console.WriteLine("INITIALIZE - TRANSMODEL:  PING DEVICE");
            // The flag is raised before the command is sent, so a reply that comes back at once
            // still clears it. The loop ends on PingRsRoot.
            this.waitForPing = true;
            rSE622DataProvider.PingCommand();
            while (this.waitForPing)
            {
                Thread.Sleep(500);
            }
            return this;
        }

        /// <summary>
        /// Stops the transaction
        /// </summary>
        /// <returns></returns>
        public IInitializeDevice StopTransaction()
        {
            Console.WriteLine("INITIALIZE - TRANSMODEL:  STOP TRANSACTION");
            this.waitForTransactionStop = true;
            // The wait ends when the handler receives TransStopRsRoot.
            rSE622DataProvider.StopTransaction();
            while (this.waitForTransactionStop)
            {
                Thread.Sleep(500);
            }
            return this;
        }

        /// <summary>
        /// Sets device time.
        /// </summary>
        /// <returns></returns>
        public IInitializeDevice SetDeviceTime()
        {
            Console.WriteLine("INITIALIZE - TRANSMODEL:  SET DEVICE TIME");
            this.waitForSetTime = true;
            // Sends the local time as fourteen digits: a four-digit year, then two digits each for
            // month, day, 24-hour hour, minute and second. The wait ends on TimeSetRsRoot.
            rSE622DataProvider.SetTime(DateTime.Now.ToString("yyyyMMddHHmmss"));
            while (this.waitForSetTime)
            {
                Thread.Sleep(500);
            }
            return this;
        }

        /// <summary>
        /// Gets the device time.
        /// </summary>
        /// <returns></returns>
        public IInitializeDevice GetDeviceTime()
        {
            Console.WriteLine("INITIALIZE - TRANSMODEL:  GET DEVICE TIME");
            this.waitForGetTime = true;
            // On TimeGetRsRoot, the handler replaces rSE622DeviceParameters before it clears the
            // flag. This means the field is already set when this step returns.
            rSE622DataProvider.GetDateTime();
            while (this.waitForGetTime)
            {
                Thread.Sleep(500);
            }
            return this;
        }

        /// <summary>
        /// Gets the device status.
        /// </summary>
        /// <returns></returns>
        public IInitializeDevice GetDeviceStatus()
        {
            Console.WriteLine("INITIALIZE - TRANSMODEL:  GET DEVICE STATUS");
            this.waitForStatus = true;
            // On StatusListRsRoot, the handler builds rSE622DeviceStatus from the reply before it
            // clears the flag.
            rSE622DataProvider.GetDeviceStatus();
            while (this.waitForStatus)
            {
                Thread.Sleep(500);
            }
            return this;
        }

        /// <summary>
        /// Gets the device properties.
        /// </summary>
        /// <returns></returns>
        public RSE622DeviceProperties GetDeviceProperties()
        {
            Console.WriteLine("INITIALIZE - TRANSMODEL:  GET DEVICE PROPERTIES");
            // Combines whatever the last time and status replies produced. If GetDeviceTime or
            // GetDeviceStatus has not completed, the matching property holds the field's default
            // value.
            return new RSE622DeviceProperties
            {
                DeviceStatus = this.rSE622DeviceStatus,
                DeviceParameters = this.rSE622DeviceParameters
            };
        }

        /// <summary>
        /// Cleans up.
        /// </summary>
        public void CleanUp()
        {
            // Clearing the flags lets a step still polling on another thread leave its loop within
            // about 500 ms. Detaching stops further replies from changing the stored status or
            // parameters.
            this.waitForPing = false;
            this.waitForSetTime = false;
            this.waitForGetTime = false;
            this.waitForStatus = false;
            this.waitForTransactionStop = false;
            rSE622DataProvider.MessageReceivedHandler -= this.OnMessageReceived;
        }
        #endregion

        /// <summary>
        /// Logic to the ON COMPLETE MESSAGE FIRED TRANSACTION
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="QMessageEventArgs" /> instance containing the event data.</param>
        public void OnMessageReceived(object sender, QMessageEventArgs e)
        {
            Console.WriteLine("INITIALIZE DEVICE ON COMPLETE MESSAGE FIRED :  " + e.QMessageParam.JSONMessage);
            // Dispatches on the reply's type name. Each cast relies on InheritedType matching the
            // message's real type, and types not listed are ignored.
            switch (e.QMessageParam.InheritedType)
            {
                case "PingRsRoot":
                    waitForPing = false;
                    break;
                case "TransStopRsRoot":
                    waitForTransactionStop = false;
                    break;
                case "TimeSetRsRoot":
                    waitForSetTime = false;
                    break;
                case "TimeGetRsRoot":
                    TimeGetRsRoot tRoot = (TimeGetRsRoot)e.QMessageParam;
                    // A new parameters object is created for each time reply. It holds only
                    // DeviceDateTime, so any value held in an earlier object is dropped.
                    this.rSE622DeviceParameters = new RSE622DeviceParameters { DeviceDateTime = tRoot.TimeGet_Rs.TimeGetRsDataElement.Time };
                    waitForGetTime = false;
                    break;
                case "StatusListRsRoot":
                    StatusListRsRoot sLRoot = (StatusListRsRoot)e.QMessageParam;
                    // FirmwareVersion is taken from FpgaRevision, and BatteryLevel is the string
                    // form of DevBatteryLevel. The other properties copy the reply fields one to
                    // one.
                    this.rSE622DeviceStatus = new RSE622DeviceStatus
                    {
                        ApplicationName = sLRoot.StatusList_Rs.StatusListRsDataElement.AppName,
                        ApplicationRevision = sLRoot.StatusList_Rs.StatusListRsDataElement.AppRevision,
                        ApplicationVersion = sLRoot.StatusList_Rs.StatusListRsDataElement.AppVersion,
                        SerialNumber = sLRoot.StatusList_Rs.StatusListRsDataElement.DevSerial,
                        FirmwareVersion = sLRoot.StatusList_Rs.StatusListRsDataElement.FpgaRevision,
                        BatteryStatus = sLRoot.StatusList_Rs.StatusListRsDataElement.DevBatteryStatus,
                        DeviceModel = sLRoot.StatusList_Rs.StatusListRsDataElement.DevModel,
                        BatteryLevel = sLRoot.StatusList_Rs.StatusListRsDataElement.DevBatteryLevel.ToString()
                    };
                    waitForStatus = false;
                    break;
            }
        }
    }
}
