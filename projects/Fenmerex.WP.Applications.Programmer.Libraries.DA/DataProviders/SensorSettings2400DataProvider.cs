/*
 * Reads and writes the sensor-type byte of a tacho over K-Line, using an interface-comms object
 * taken from the comms allocation manager at construction. StartComms or StartCommsSession must
 * run first: they store the tacho id that every later read, write and close uses, and they set
 * _commsState when the open succeeds. ReturnSensorSettings reads one byte through the
 * identifier-seed RDI and casts it to KLineSensorTypes, while UpdateSenderType writes one byte
 * through the same RDI. A pairing provider resolved from the IoC container shares the interface
 * object and is exposed through SensorPairDataProvider.
 */
namespace Fenmerex.WP.Applications.Programmer.Libraries.DA.DataProviders
{
    using System;
    using System.Diagnostics;
    using Fenmerex.WP.Applications.Programmer.Libraries.DA.Interfaces.DataModels;
    using Fenmerex.WP.Applications.Programmer.Libraries.DA.Interfaces.DataProviders;
    using Fenmerex.WP.Common.Helpers.CaliburnMicroExtensions;
    using Fenmerex.WP.Common.Services.Contracts.KLine.Messaging;
    using Fenmerex.WP.Common.Services.Contracts.ResourceDisposal;
    using Fenmerex.WP.Common.Services.Libraries.IFBoardComms;
    using Fenmerex.WP.Common.Services.Libraries.KLine;
    using Fenmerex.WP.Common.Services.Libraries.KLine.Messaging;
    using Fenmerex.WP.Common.XCut.Enum;

    /// <summary>
    ///     COM02006423.Fenmerex.WP.Tachomaster.Programmer.Ver4 : Reads and writes sensor settings
    /// </summary>
    public class SensorSettings2400DataProvider : SensorCommonComms, ISensorSettings2400DataProvider
    {
        /// <summary>
        /// Required: checked in the constructor and passed to every open call.
        /// </summary>
        private readonly IKLineFingerprint _fingerprint;
        /// <summary>
        /// Allocated in the constructor rather than injected; passed by ref to base helpers, so it
        /// is not readonly.
        /// </summary>
        private IInterfaceComms _interfaceComms;
        /// <summary>
        /// Passed by ref alongside _interfaceComms; each instance starts with its own routines
        /// object.
        /// </summary>
        private IKLineMessageRoutines kLineMessageRoutines = new KLineMessageRoutines();
        /// <summary>
        /// Empty until StartComms or StartCommsSession stores the tacho id; read, write and close
        /// all send this field, so calling them before either start method passes the empty string
        /// on.
        /// </summary>
        private string _tachoIdString = string.Empty;
        /// <summary>
        /// True only after OpenComms or OpenSession succeeded; CloseComms clears it whatever the outcome.
        /// </summary>
        private bool _commsState;
        /// <summary>
        /// Backing field for SensorPairDataProvider, set once by the constructor.
        /// </summary>
        private ISensorPair2400DataProvider perform2400PairDataProvider;

        /// <summary>
        ///     Initializes a new instance of the <see cref="SensorSettings2400DataProvider" /> class.
        /// </summary>
        /// <param name="fingerprint">Kline fingerprint</param>
        public SensorSettings2400DataProvider(IKLineFingerprint fingerprint)
        {
            if (fingerprint == null)
            {
                throw new ArgumentNullException("fingerprint");
            }

            this._fingerprint = fingerprint;
            // The provider passes itself to RequestComPort; the object returned is the one handed
            // to the pair provider on the next line, so these two steps must stay in this order.
            this._interfaceComms = this.CommsAllocationManager.RequestComPort(this);
            // The pair provider takes its fingerprint from a fresh IoC lookup, not from the
            // constructor argument, together with the interface reference held at this moment; a
            // later replacement of _interfaceComms through the ref calls would not reach it.
            this.SensorPairDataProvider = IoC.Get<ISensorPair2400DataProvider>(FingerPrintParam, IoC.Get<IKLineFingerprint>(), InterfaceCommsParam, this._interfaceComms);
        }

        #region Properties
        /// <summary>
        ///     Gets or sets SensorPairDataProvider
        /// </summary>
        public ISensorPair2400DataProvider SensorPairDataProvider
        {
            get
            {
                return this.perform2400PairDataProvider;
            }

            private set
            {
                this.perform2400PairDataProvider = value;
            }
        }
        #endregion

        #region Methods

        /// <summary>
        ///     Start comms.
        /// </summary>
        /// <param name="tacho">Tacho being programmed</param>
        /// <returns>Start success</returns>
        public bool StartComms(string tacho)
        {
            // Stored before OpenComms because OpenComms passes this field to the base open.
            this._tachoIdString = tacho;
            return this.OpenComms();
        }

        /// <summary>
        ///     Start comms session.....
        /// </summary>
        /// <param name="tacho">Tacho being programmed</param>
        /// <returns>Start success</returns>
        public bool StartCommsSession(string tacho)
        {
            this._tachoIdString = tacho;
            // Unlike StartComms, this does not check _commsState, so calling it while open runs
            // the open again; a failure leaves the flag as it was.
            bool sessionResult = this.OpenSession(this._tachoIdString, ref this._interfaceComms, ref this.kLineMessageRoutines, this._fingerprint);
            if (sessionResult)
            {
                this._commsState = true;
            }

            return sessionResult;
        }

        /// <summary>
        ///     Close the tacho communications
        /// </summary>
        /// <returns>Close success</returns>
        public bool CloseComms()
        {
            bool closeSuccess = false;
            try
            {
                Trace.WriteLine("2400 setting Data provider : going to close comms");


                // Uses the stored id, so the close targets whichever tacho the last start call
                // named; a skipped close reports true.
                if (this._commsState)
                {
                    closeSuccess = this.CloseComms(this._tachoIdString, ref this._interfaceComms, ref this.kLineMessageRoutines);
                }
                else
                {
                    closeSuccess = true;
                }
            }
            finally
            {
                // Runs even when the base close throws, so the next StartComms always tries to
                // open again.
                this._commsState = false;
            }

            Trace.WriteLine("2400 setting Data provider : end of comms closed method");

            return closeSuccess;
        }

        /// <summary>
        ///     Returns the sensor settings.
        /// </summary>
        /// <returns>Sensor setting</returns>
        public ISensorSettings ReturnSensorSettings()
        {
            // 0xff comes back when the read fails or is too short, and it is passed on like any
            // real value.
            byte settings = this.Read2400SensorSettings();

            ISensorSettings data = this.PopulateSensorSettings(settings);

            return data;
        }

        /// <summary>
        ///     Write the sensor type to the tacho.
        /// </summary>
        /// <param name="sensorSetting">Updated sensor setting</param>
        /// <returns>Update success</returns>
        public bool UpdateSenderType(ISensorSetting sensorSetting)
        {
            byte[] writeBytes = new byte[1];

            // Only SettingValue is written; sensorSetting must not be null, and _commsState is not
            // checked before sending.
            writeBytes[0] = sensorSetting.SettingValue;

            // Uses the same RDI and flag that Read2400SensorSettings reads with.
            var writeResult = this.kLineMessageRoutines.WriteData(this._interfaceComms, this._tachoIdString, KlineMessage.KlineRDITypes.RemoteDataIdentifierByIdentifierSeed, writeBytes, true);

            return writeResult.status;
        }

        /// <summary>
        ///     Starts comms to the vehicle
        /// </summary>
        /// <returns>Comms result</returns>
        private bool OpenComms()
        {
            Trace.WriteLine("2400 setting Data provider start comms : Comms state :: " + this._commsState);

            bool commsResult = false;

            // While the flag is set, repeated calls report true without reopening.
            if (!this._commsState)
            {
                Trace.WriteLine("2400 setting Data provider start comms : Starting comms");

                // A failed open keeps the flag false, so a later StartComms retries.
                if (this.OpenComms(this._tachoIdString, ref this._interfaceComms, ref this.kLineMessageRoutines, this._fingerprint))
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
                Trace.WriteLine("2400 setting Data provider start comms : Start of comms not attempted");

                commsResult = true;
            }

            return commsResult;
        }

        /// <summary>
        ///     Read the sensor settings
        /// </summary>
        /// <returns>Read success</returns>
        private byte Read2400SensorSettings()
        {
            // The default when nothing usable is read; for example, a successful reply of exactly
            // six bytes still yields 0xff, since index 6 needs seven bytes.
            byte newSetting = 0xff;

            var readResult = this.kLineMessageRoutines.ReadData(this._interfaceComms, this._tachoIdString, KlineMessage.KlineRDITypes.RemoteDataIdentifierByIdentifierSeed, true);

            if (readResult.status && readResult.receivedData.Length > 6)
            {
                newSetting = readResult.receivedData[6];
            }

            return newSetting;
        }

        /// <summary>
        ///     Populate the sensor setting
        /// </summary>
        /// <param name="settings">Senor settings</param>
        /// <returns>New sensor setting</returns>
        private ISensorSettings PopulateSensorSettings(byte settings)
        {
            // Each call gets a new settings object from the container; pairing and second source
            // of motion are not read here and are set to empty and null.
            ISensorSettings sensorSettings = IoC.Get<ISensorSettings>();

            sensorSettings.PairSensor = string.Empty;
            // The byte is cast without a range check, so 0xff becomes (KLineSensorTypes)255
            // whether or not the enum defines that value.
            sensorSettings.SensorType = (KLineSensorTypes)settings;
            sensorSettings.SecondSourceOfMotion = null;

            return sensorSettings;
        }

        /// <summary>
        /// Dispose of managed objects
        /// </summary>
        protected override void DisposeOfManagedObjects()
        {
            // Both dispose overrides only call the base implementation and add no cleanup of their
            // own.
            base.DisposeOfManagedObjects();
        }

        /// <summary>
        /// Dispose of unmanaged objects
        /// </summary>
        protected override void DisposeOfUnmanagedObjects()
        {
            base.DisposeOfUnmanagedObjects();
        }

        #endregion
    }
}
