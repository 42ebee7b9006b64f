namespace Fenmerex.WP.Applications.Programmer.Libraries.DA.DataProviders
{
    using System;
    using System.Diagnostics;

    using Common.Helpers.CaliburnMicroExtensions;
    using Common.Services.Contracts.KLine.Messaging;
    using Common.Services.Libraries.IFBoardComms;
    using Common.Services.Libraries.KLine.Messaging;
    using Common.XCut.Enum;

    using DataModels;

    using Interfaces.DataModels;
    using Interfaces.DataProviders;

    /// <summary>
    /// Data Provider for 1324 Sensor Settings Updates.
    /// </summary>
    public class SensorSettings1324DataProvider : SensorCommonComms, ISensorSettings1324DataProvider
    {
    #region Constraints

        /// <summary>
        /// IF Board Comms
        /// </summary>
        private IInterfaceComms _interfaceComms;

        /// <summary>
        /// Indicates if the comms are Open.
        /// </summary>
        private bool _commsState;

        private readonly IKLineFingerprint _fingerprint;

    #endregion

    #region Supporting Fields

        /// <summary>
        /// The _kline messages
        /// </summary>
        private IKLineMessageRoutines kLineMessageRoutines = new KLineMessageRoutines();

        private string _tachoIdString = string.Empty;
    
    #endregion

    #region Properties

        /// <summary>
        /// Calibration values data provider
        /// </summary>
        public ISensorPair1324DataProvider SensorPairDataProvider { get; private set; }

    #endregion

    #region Construction

        /// <summary>
        /// Initializes a new instance of the <see cref="SensorSettings1324DataProvider"/> class. 
        /// </summary>
        /// <param name="fingerprint">K-Line finger print of the tacho</param>
        public SensorSettings1324DataProvider(IKLineFingerprint fingerprint)
        {
            if (fingerprint == null)
                throw new ArgumentNullException("fingerprint");

            this._fingerprint = fingerprint;
            // The comm port is taken in the constructor and shared with the pair data provider, so
            // both talk over the same link.
            this._interfaceComms = this.CommsAllocationManager.RequestComPort(this);
            this.SensorPairDataProvider = IoC.Get<ISensorPair1324DataProvider>(
                        FingerPrintParam, IoC.Get<IKLineFingerprint>(),
                        InterfaceCommsParam, this._interfaceComms);
        }

    #endregion

    #region Public Methods

        /// <summary>
        /// This method starts the comms and calibration session only
        /// </summary>
        /// <param name="tacho">Type of tacho</param>
        /// <returns>True for Success</returns>
        public bool StartComms(string tacho)
        {
            this._tachoIdString = tacho;
            // The tacho id is stored first because OpenComms reads it to choose the test type.
            return this.OpenComms();
        }

        /// <summary>
        /// This method starts the communications session with the tachograph.
        /// Required for reading and modifying calibration data.
        /// </summary>
        /// <param name="tacho">The type of tacho being operated upon.</param>
        /// <returns>true if successful</returns>
        public bool StartCommsSession(string tacho)
        {
            this._tachoIdString = tacho;
            // Opening a session does not set the comms flag, so a later CloseComms skips the stop
            // routine unless StartComms also succeeded.
            return this.OpenSession(this._tachoIdString, ref this._interfaceComms, ref this.kLineMessageRoutines, this._fingerprint);
        }
    #endregion

    #region Protected Methods

        /// <summary>
        /// This method opens the communications session with the tachograph.
        /// </summary>
        /// <returns>true if successful otherwise false</returns>
        private bool OpenComms()
        {
            Trace.WriteLine("1324 setting Data provider start comms : Comms state :: " + this._commsState);

            bool returnResult = false;

            // Comms already open are reused and reported as success without touching the tacho.
            if (this._commsState == false)
            {
                Trace.WriteLine("1324 setting Data provider start comms : Starting comms");

                if (this.OpenComms(this._tachoIdString,ref this._interfaceComms, ref this.kLineMessageRoutines, this._fingerprint))
                {
                    this._commsState = true;
                    returnResult = true;
                }
                else
                {
                    this._commsState = false;
                }
            }
            else
            {
                Trace.WriteLine("1324 setting Data provider start comms : Start of comms not attempted");
                returnResult = true;
            }

            return returnResult;
        }

    #endregion

    #region Close Down Comms
        /// <summary>
        /// Closes the comms and session with the tachograph.
        /// </summary>
        /// <returns>True if the comms were closed</returns>
        public bool CloseComms()
        {
            var returnResult = false;

            try
            {

                Trace.WriteLine("1324 setting Data provider : going to close comms");

                // Only comms this provider opened are stopped; otherwise closing counts as
                // success.
                if (this._commsState)
                {
                    returnResult = this.CloseComms(this._tachoIdString, ref this._interfaceComms, ref this.kLineMessageRoutines);
                }
                else
                {
                    returnResult = true;
                }
            }
            finally
            {
                // The flag is cleared even if closing throws, so the next start always reopens
                // comms.
                this._commsState = false;
            }

            Trace.WriteLine("1324 setting Data provider : end of comms closed method");
            return returnResult;
        }

    #endregion

    #region Return Sensor Settings

        /// <summary>
        /// Returns a fully default instance of <see cref="ISensorSettings"/>.
        /// </summary>
        /// <returns>The default sensor settings</returns>
        public ISensorSettings ReturnSensorSettings()
        {
            // No tacho is read; these fixed defaults describe a digital sensor with no pair and no
            // second motion source.
            var settings =  new SensorSettings
            {
                PairSensor = string.Empty, 
                SensorType = KLineSensorTypes.Digital,
                SecondSourceOfMotion = null
            };

            return settings;
        }

    #endregion

    #region Dispose methods

        /// <summary>
        /// Release managed resources.
        /// </summary>
        protected override void DisposeOfManagedObjects()
        {
            base.DisposeOfManagedObjects();
        }

        /// <summary>
        /// Release unmanaged resources.
        /// </summary>
        protected override void DisposeOfUnmanagedObjects()
        {
            base.DisposeOfUnmanagedObjects();
        }

    #endregion
    }
}
