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
    /// Settings provider for digital tachographs. It reads and writes the second-source-of-motion
    /// options and creates a digital pairing provider that shares its port.
    /// </summary>
    public class SensorSettings1381DataProviderStub : SensorCommonCommsStub , ISensorSettingsDigitalDataProvider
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
        public SensorSettings1381DataProviderStub(IKLineFingerprint fingerprint)
        {
            if (fingerprint == null) throw new ArgumentNullException("fingerprint");
            _fingerprint = fingerprint;

            _interfaceComms = CommsAllocationManager.RequestComPort(this);

            // The pairing provider receives this instance's port, so both must use it from one
            // thread at a time.
            SensorPairDataProvider = IoC.Get<ISensorPairDigitalDataProvider>(FingerPrintParam, IoC.Get<IKLineFingerprint>(), InterfaceCommsParam, _interfaceComms);
        }
        
        /// <summary>
        /// Gets sensor pairing SensorPairDataProvider
        /// </summary>
        public ISensorPairDigitalDataProvider SensorPairDataProvider { get; private set; }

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

        /// <summary>
        /// open the produce only once. 
        /// </summary>
        /// <returns></returns>
        private bool OpenComms()
        {
            bool returnValue = false;
            Trace.WriteLine("Data provider : start of open comms procedure : Comms State : " + _commsState); 
            if (!_commsState)
            {
                Trace.WriteLine("Data provider : comms state false so opening comms");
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
                Trace.WriteLine("Data provider : comms state true so NOT opening comms");
                returnValue = true;
            }

            return returnValue;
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
            try
            {
                 // Closes only a session opened through StartComms or StartCommsSession. With none open it returns
                 // true. The state is cleared even if closing throws.
                 return (_commsState) ? CloseComms(_tachoIdString, ref _interfaceComms, ref kLineMessageRoutines) : true;
                
            }
            finally
            {
                _commsState = false;
            }
        }
       
        /// <summary>
        /// Read all the contexts in this model, 
        /// </summary>
        /// <returns></returns>
        public ISensorSettings ReturnSensorSettings()
        {
            return ReadDigitalSensorSetting();
        }

        /// <summary>
        /// Accepts the sensor setting without writing it.
        /// </summary>
        /// <param name="sensorSetting">Update the sensor sensorSetting.</param>
        /// <returns></returns>
        public bool UpdateSensorSettings(ISensorSetting sensorSetting)
        {
            // This accepts every setting and writes nothing, so it always returns true.
            return true;
        }

        /// <summary>
        /// This method ask for the tacho part number from the tacho.
        /// </summary>
        /// <returns></returns>
        public string DetermineTachoPartNumber(EnumSupportedTachographModel tachoId)
        {
            string tachoPartId = null;
            // Only SE5000 is queried. Any other model, or a failed read, returns null.
            if (tachoId == EnumSupportedTachographModel.SE5000)
            {
                KlineHeader.responseMesssage kResponse = kLineMessageRoutines.ReadData(this._interfaceComms, KlineMessage.KlineDigitalRDITypes.PartNumber);
                if (kResponse.status)
                {
                    // The ASCII text starts at index 7 of the reply.
                    tachoPartId = kLineMessageRoutines.ConvertToAscii(kResponse.receivedData, 0x07);
                }
            }
            return tachoPartId;
        }

        /// <summary>
        /// Reads and returns data type Iseqemet settings.
        /// </summary>
        /// <returns></returns>
        private ISensorSettings ReadDigitalSensorSetting()
        {
            // The settings start as digital. Each read below is tried only if the one before it
            // succeeded, so an early failure leaves the later fields at their defaults.
            ISensorSettings settings = IoC.Get<ISensorSettings>();
            ISecondSourceOfMotion sourceOfMotion = IoC.Get<ISecondSourceOfMotion>();
            settings.SensorType = KLineSensorTypes.Digital;
            KlineHeader.responseMesssage kResponse;
            kResponse = kLineMessageRoutines.ReadData(_interfaceComms, KlineMessage.KlineDigitalRDITypes.IMSEnable);
            if (kResponse.status)
            {
                if (IsBytePresent(kResponse.receivedData))
                {
                    // Any non-zero byte gives true.
                    sourceOfMotion.IMSEnable = Convert.ToBoolean(kResponse.receivedData[0x07]);
                }

                kResponse = kLineMessageRoutines.ReadData(_interfaceComms, KlineMessage.KlineDigitalRDITypes.IMSSource);
                if (kResponse.status)
                {
                    if (IsBytePresent(kResponse.receivedData))
                    {
                        sourceOfMotion.SecondSourceIMS = ReturnByteValueAsSupportedIMSSource(kResponse.receivedData);
                    }
                    kResponse = kLineMessageRoutines.ReadData(_interfaceComms, KlineMessage.KlineDigitalRDITypes.IMSAdaptionFactor);
                    if (kResponse.status)
                    {
                        // The factor needs bytes 7 and 8, so the reply must be at least 9 bytes
                        // long.
                        if (kResponse.receivedData.Length >= 0x9)
                        {
                            // The factor is big-endian: bytes 0x12 and 0x34 give 0x1234 = 4660.
                            sourceOfMotion.IMSAdaptionFactor = (ushort)(kResponse.receivedData[0x07] << 0x08);
                            sourceOfMotion.IMSAdaptionFactor += kResponse.receivedData[0x08];
                        }
                    }
                }
            }
            settings.SecondSourceOfMotion = sourceOfMotion;

            return settings;
        }

        /// <summary>
        /// Will update the digital sensor setting but we only check the message status as even though a 0x89 might be returned this only means the application
        /// has been updated, it does not mean that the read back conditions are met.  In this instance we transmit a routine control to update user setting, 
        /// therefore this method should be sufficient.
        /// </summary>
        /// <param name="digitalSensorSetting"></param>
        /// <returns></returns>
        public bool UpdateDigitalSensorSetting(IDigitalSensorSetting digitalSensorSetting)
        {
            byte[] writeBuffer;

            KlineMessage.KlineDigitalRDITypes enumUpdateType = (KlineMessage.KlineDigitalRDITypes)digitalSensorSetting.EnumSecondSourceOfMotionUpdate;
            // The adaption factor is written as two bytes, high byte first. Every other type is
            // written as a single byte from SettingValue.
            if (enumUpdateType == KlineMessage.KlineDigitalRDITypes.IMSAdaptionFactor)
            {
                writeBuffer = new byte[0x2];
                // For example, 4660 (0x1234) is written as 0x12 followed by 0x34.
                writeBuffer[0] = (byte)(((ushort)(digitalSensorSetting.BigSettingValue & 0xFF00)) >> 0x08);
                writeBuffer[1] = (byte)(digitalSensorSetting.BigSettingValue & 0xFF);
            }
            else
            {
                writeBuffer = new byte[0x01];
                writeBuffer[0] = (digitalSensorSetting.SettingValue);
            }

            return kLineMessageRoutines.WriteData(_interfaceComms, enumUpdateType, writeBuffer).status;
        }

        #region Utilities

        /// <summary>
        /// Will convert the byte value into integer
        /// </summary>
        /// <param name="byteArray"></param>
        /// <returns></returns>
        private int ReturnByteValueAsInteger(byte[] byteArray)
        {
            return (int)byteArray[0x07];
        }

        private EnumSecondSourceOfMotionIMSOptions ReturnByteValueAsSupportedIMSSource(byte[] byteArray)
        {
            // Any byte value casts, including values with no named enum member.
            return (EnumSecondSourceOfMotionIMSOptions)byteArray[0x07];
        }

        /// <summary>
        /// return true or false if the check fails.
        /// </summary>
        /// <param name="byteArray"></param>
        /// <returns></returns>
        private bool IsBytePresent(byte[] byteArray)
        {
            // A reply of 8 or more bytes guarantees that the data byte at index 7 exists.
            return (byteArray.Length >= 8) ? true : false;
        }

        #endregion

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
