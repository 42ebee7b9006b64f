using System;
using System.Diagnostics;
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
    /// Settings provider for the 2400. It reads the sensor type and writes the sender type, and
    /// creates a pairing provider that shares its port.
    /// </summary>
    public class SensorSettings2400DataProviderStub : SensorCommonCommsStub , ISensorSettings2400DataProvider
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
        public SensorSettings2400DataProviderStub(IKLineFingerprint fingerprint)
        {
            if (fingerprint == null) throw new ArgumentNullException("fingerprint");
            _fingerprint = fingerprint;

            _interfaceComms = CommsAllocationManager.RequestComPort(this);

            // The pairing provider receives this instance's port through Unity parameter
            // overrides.
            SensorPairDataProvider = IoC.Get<ISensorPair2400DataProvider>(FingerPrintParam, IoC.Get<IKLineFingerprint>(), InterfaceCommsParam, _interfaceComms);
        }
        
        /// <summary>
        /// Gets sensor pairing SensorPairDataProvider
        /// </summary>
        public ISensorPair2400DataProvider SensorPairDataProvider { get; private set; }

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
            // The session opened here is recorded in _commsState, so CloseComms closes it.
            bool sessionResult = OpenSession(_tachoIdString, ref _interfaceComms, ref kLineMessageRoutines, _fingerprint);
            if (sessionResult)
            {
                _commsState = true;
            }

            return sessionResult;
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
                Trace.WriteLine("2400 setting Data provider : going to close comms");
                // Closes only when StartComms or StartCommsSession opened comms. Otherwise it returns
                // true. The state is reset even on an exception.
                returnValue = (_commsState) ? CloseComms(_tachoIdString, ref _interfaceComms, ref kLineMessageRoutines) : true;
            }
            finally
            {
                _commsState = false;
            }

            Trace.WriteLine("2400 setting Data provider : end of comms closed method");
            return returnValue;
        }

        /// <summary>
        /// Writes the new sensor settings
        /// </summary>
        /// <param name="sensorSetting">New setting</param>
        /// <returns></returns>
        public bool UpdateSenderType(ISensorSetting sensorSetting)
        {
            // One byte holds the whole setting and is written to the SensorSettings record.
            byte[] writeData = new byte[1];
            writeData[0] = sensorSetting.SettingValue;

            // Only the write status is returned. The value is not read back.
            return kLineMessageRoutines.WriteData(_interfaceComms, _tachoIdString, KlineMessage.KlineRDITypes.SensorSettings, writeData, true).status;
        }

        /// <summary>
        /// Open the produce for the first time only. 
        /// </summary>
        /// <returns>Status of comms</returns>
        private bool OpenComms()
        {
            Trace.WriteLine("2400 setting Data provider start comms : Comms state :: " + _commsState); 
            bool returnValue = false;
            // Opens only once. Later calls return true until CloseComms resets the state.
            if (!_commsState)
            {
                Trace.WriteLine("2400 setting Data provider start comms : Starting comms");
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
                Trace.WriteLine("2400 setting Data provider start comms : Start of comms not attempted");
                returnValue = true;
            }

            return returnValue;
        }

        /// <summary>
        /// Read 2400 sensor settings.
        /// </summary>
        /// <returns></returns>
        private byte Read2400SensorSettings()
        {
            // 0xFF stays as the result when the read fails or the reply is too short.
            byte sensorType = 0xFF; 
            Trace.WriteLine("Are we getting the sensor settings");
            var settingResponse = kLineMessageRoutines.ReadData(_interfaceComms, _tachoIdString, KlineMessage.KlineRDITypes.SensorSettings, true);
            if (settingResponse.status && settingResponse.receivedData.Length > 6) 
                sensorType = settingResponse.receivedData[6];
            Trace.WriteLine("Returning the sensor settings");
            return sensorType;
        }

        /// <summary>
        /// Populates the sensor settings object
        /// </summary>
        /// <returns></returns>
        private ISensorSettings PopulateSensorSettings(byte settings)
        {
            ISensorSettings sensorSettings = IoC.Get<ISensorSettings>();
            sensorSettings.PairSensor = string.Empty;
            // The byte is cast straight to KLineSensorTypes, so 0xFF and other unnamed values pass
            // through unchanged.
            sensorSettings.SensorType = (KLineSensorTypes)settings;
            sensorSettings.SecondSourceOfMotion = null;
            return sensorSettings;
        }

        /// <summary>
        /// Reads the sensor type from the tachograph and wraps it with an empty pair sensor and no
        /// second source.
        /// </summary>
        public ISensorSettings ReturnSensorSettings()
        {
            byte readSensorSetting = Read2400SensorSettings();
            return PopulateSensorSettings(readSensorSetting);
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
