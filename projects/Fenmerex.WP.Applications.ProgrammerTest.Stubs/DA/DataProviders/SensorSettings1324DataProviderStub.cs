using System;
using System.Diagnostics;
using Fenmerex.WP.Applications.Programmer.Libraries.DA.DataModels;
using Fenmerex.WP.Applications.Programmer.Libraries.DA.Interfaces.DataProviders;
using Fenmerex.WP.Applications.Programmer.Libraries.DA.Interfaces.DataModels;
using Fenmerex.WP.Common.Helpers.CaliburnMicroExtensions;
using Fenmerex.WP.Common.Services.Contracts.KLine.Messaging;
using Fenmerex.WP.Common.Services.Contracts.ResourceDisposal;
using Fenmerex.WP.Common.Services.Libraries.IFBoardComms;
using Fenmerex.WP.Common.Services.Libraries.KLine;
using Fenmerex.WP.Common.Services.Libraries.KLine.Messaging;
using Fenmerex.WP.Common.Services.Libraries.PulseCapture;
using Fenmerex.WP.Common.XCut.Enum;
using Fenmerex.WP.Frameworks.WizardFramework.Libraries.PL.Base;
using Fenmerex.WP.Common.Services.Contracts;


namespace Fenmerex.WP.Applications.ProgrammerTest.Stubs.DA.DataProviders
{
    /// <summary>
    /// Settings provider for the 1324. It requests its own com port and builds a pairing provider
    /// that shares that same port.
    /// </summary>
    public class SensorSettings1324DataProviderStub : SensorCommonCommsStub , ISensorSettings1324DataProvider
    {
        private IInterfaceComms _interfaceComms;
        private readonly IKLineFingerprint _fingerprint;
        /// <summary>
        /// The KLine message routines facilitate all read and write requests.
        /// </summary>
        private IKLineMessageRoutines kLineMessageRoutines =
            new KLineMessageRoutines();

        /// <summary>
        /// sets state of comms i.e. open or closed.
        /// </summary>
        private bool _commsState;
        /// <summary>
        /// Instantiate to zeros for the tachograph id.
        /// </summary>
        private string _tachoIdString = string.Empty;

        /// <summary>
        /// Initializes the instance of the comm port, initializes the comm library and gets a specific device object acquired within the parent.
        /// </summary>
        public SensorSettings1324DataProviderStub(IKLineFingerprint fingerprint)
        {
            if (fingerprint == null) throw new ArgumentNullException("fingerprint");
            _fingerprint = fingerprint;

            // The port must be requested before the pairing provider is resolved, because it is
            // passed into that provider.
            _interfaceComms = CommsAllocationManager.RequestComPort(this);

            // Unity parameter overrides supply the fingerprint and this provider's port to the
            // resolved pairing provider.
            SensorPairDataProvider = IoC.Get<ISensorPair1324DataProvider>(FingerPrintParam, IoC.Get<IKLineFingerprint>(), InterfaceCommsParam, _interfaceComms);
        }
        
        /// <summary>
        /// Gets sensor pairing SensorPairDataProvider
        /// </summary>
        public ISensorPair1324DataProvider SensorPairDataProvider { get; private set; }

        /// <summary>
        /// Initiates the comms and it should handle the busy port situation .
        /// </summary>
        /// <param name="tacho"> Tacho id as a string.</param>
        /// <returns></returns>
        public bool StartComms(string tacho)
        {
            _tachoIdString = tacho;
            return OpenComms();
        }

        public bool StartCommsSession(string tacho)
        {
            _tachoIdString = tacho;
            // This opens a session without setting _commsState. CloseComms will therefore not
            // close a session opened this way.
            return OpenSession(_tachoIdString, ref _interfaceComms, ref kLineMessageRoutines, _fingerprint);
        }

        /// <summary>
        /// open the produce for the first time only. 
        /// </summary>
        /// <returns></returns>
        private bool OpenComms()
        {
            Trace.WriteLine("1324 setting Data provider start comms : Comms state :: " + _commsState);
            bool returnValue = false;
            // A second StartComms while open returns true and reuses the existing connection, even
            // if the tacho id has changed.
            if (!_commsState)
            {
                Trace.WriteLine("1324 setting Data provider start comms : Starting comms");
                if (OpenComms(_tachoIdString, ref _interfaceComms, ref kLineMessageRoutines, _fingerprint))
                {
                    _commsState = true;
                    returnValue = true;
                }
                else
                {
                    _commsState = false;
                }
            }
            else
            {
                Trace.WriteLine("1324 setting Data provider start comms : Start of comms not attempted");
                returnValue = true;
            }

            return returnValue;
        }

        /// <summary>
        /// Closes the comms down.
        /// </summary>
        //  Returns true on pass and false on failure.
        /// <returns></returns>
        public bool CloseComms()
        {
            bool returnValue;
            try
            {
                Trace.WriteLine("1324 setting Data provider : going to close comms");
                // Nothing is sent when comms were never opened, and the call still reports true.
                // The finally block resets the state even on an exception.
                returnValue = (_commsState) ? CloseComms(_tachoIdString, ref _interfaceComms, ref kLineMessageRoutines) : true;
            }
            finally
            {
                _commsState = false;
            }

            Trace.WriteLine("1324 setting Data provider : end of comms closed method");
            return returnValue;
        }
       
        public ISensorSettings ReturnSensorSettings()
            {
            // Fixed values are returned and nothing is read from the tachograph: a digital sensor
            // type, an empty pair sensor and no second source of motion.
            SensorSettings settings = new SensorSettings
            {
                PairSensor = string.Empty,

                SensorType = KLineSensorTypes.Digital,

                SecondSourceOfMotion = null
            };

            return settings;
        }   

        protected override void DisposeOfManagedObjects()
        {
            base.DisposeOfManagedObjects();
        }
        protected override void DisposeOfUnmanagedObjects()
            {
            base.DisposeOfUnmanagedObjects();
        }
    }
}
