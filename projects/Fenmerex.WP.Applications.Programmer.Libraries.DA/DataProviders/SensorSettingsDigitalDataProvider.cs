/*
 * Reads and writes second-source-of-motion sensor settings on a digital tachograph over a K-Line
 * connection. The constructor takes a port from CommsAllocationManager and resolves a sensor-pair
 * provider with that same port. StartComms or StartCommsSession then opens the link through
 * base-class helpers and stores the tacho name, which ReadDigitalSensorSetting and CloseComms use
 * later. The _commsState flag lets repeated StartComms calls reuse an open link and lets
 * CloseComms skip closing when nothing is open. Every read and write goes through one
 * KLineMessageRoutines instance, and each response carries its value byte at index 7.
 */
using System;
using System.Diagnostics;
using Fenmerex.WP.Applications.Programmer.Libraries.DA.Interfaces.DataModels;
using Fenmerex.WP.Applications.Programmer.Libraries.DA.Interfaces.DataProviders;
using Fenmerex.WP.Common.Helpers.CaliburnMicroExtensions;
using Fenmerex.WP.Common.Services.Contracts.KLine.Messaging;
using Fenmerex.WP.Common.Services.Libraries.IFBoardComms;
using Fenmerex.WP.Common.Services.Libraries.KLine;
using Fenmerex.WP.Common.Services.Libraries.KLine.Messaging;
using Fenmerex.WP.Common.XCut.Enum;

namespace Fenmerex.WP.Applications.Programmer.Libraries.DA.DataProviders
{
    public class SensorSettingsDigitalDataProvider : SensorCommonComms, ISensorSettingsDigitalDataProvider
    {
        /// <summary>
        /// Passed by ref to the base open and close helpers, so those calls can reassign it; also
        /// handed to the sensor-pair provider during construction.
        /// </summary>
        private IInterfaceComms _interfaceComms;
        /// <summary>
        /// True only after a successful OpenComms or OpenSession. CloseComms always resets it to
        /// false, even when the close call throws.
        /// </summary>
        private bool _commsState { get; set; }
        private readonly IKLineFingerprint _fingerprint;
        private ISensorPairDigitalDataProvider _sensorPairDataProvider = null;
        /// <summary>
        /// Created eagerly so ReadData and WriteData always have an instance; it is also passed by
        /// ref to the base helpers.
        /// </summary>
        private IKLineMessageRoutines kLineMessageRoutines = new KLineMessageRoutines();
        /// <summary>
        /// Set only by StartComms or StartCommsSession; until then ReadDigitalSensorSetting matches
        /// no SE5000 name and skips every SSOM read.
        /// </summary>
        private string _tachoIdString = string.Empty;


        public SensorSettingsDigitalDataProvider(IKLineFingerprint fingerprint) : base()
        {
            Trace.WriteLine("SensorSettingsDigitalDataProvider-Constructor() entered.");
            // Checked before the port request, so a null argument fails without allocating a port.
            if (fingerprint == null) throw new ArgumentNullException("fingerprint");
            _fingerprint = fingerprint;
            Trace.WriteLine("SensorSettingsDigitalDataProvider-Constructor(): about to request comm port.");
            //Allocate commsport automatically
            _interfaceComms = CommsAllocationManager.RequestComPort(this);

            Trace.WriteLine("SensorSettingsDigitalDataProvider-Constructor(): about to initialise ISensorPairDigitalDataProvider and assigne to SensorPartDataProvider property.");
            // Both providers share this port instance; the fingerprint passed here is a fresh IoC
            // resolution, not the constructor argument.
            SensorPairDataProvider = IoC.Get<ISensorPairDigitalDataProvider>(FingerPrintParam, IoC.Get<IKLineFingerprint>(), InterfaceCommsParam, this._interfaceComms);
        }

        public ISensorPairDigitalDataProvider SensorPairDataProvider
        {
            get { return _sensorPairDataProvider; }
            // Assigned only in the constructor.
            private set { _sensorPairDataProvider = value; }
        }

        public bool StartComms(string tacho)
        {
            // Stored before opening, so later reads and CloseComms use the same tacho name.
            _tachoIdString = tacho;
            return OpenComms();
        }
        private bool OpenComms()
        {
            var commsOk = false;
            Trace.WriteLine("Data provider : start of open comms procedure : Comms State : " + _commsState);
            // When comms are already open this returns true without reopening; a second StartComms
            // with another tacho name only replaces _tachoIdString.
            if (!_commsState)
            {
                Trace.WriteLine("Data provider : comms state false so opening comms");
                if (OpenComms(this._tachoIdString, ref this._interfaceComms, ref kLineMessageRoutines, _fingerprint))
                {
                    _commsState = true;
                    commsOk = true;
                }
                else
                {
                    // Keeps the flag false after a failed open, so the next StartComms tries
                    // again.
                    _commsState = false;
                }
            }
            else
            {
                Trace.WriteLine("Data provider : comms state true so NOT opening comms");
                commsOk = true;
            }
            return commsOk;
        }

        /// <summary>
        /// A session opened here sets _commsState, so a later CloseComms closes it.
        /// </summary>
        public bool StartCommsSession(string tacho)
        {
            _tachoIdString = tacho;
            // Unlike OpenComms, this does not check _commsState and opens a session even when
            // comms are already open.
            bool sessionResult = OpenSession(this._tachoIdString, ref this._interfaceComms, ref kLineMessageRoutines, _fingerprint);
            if (sessionResult)
            {
                _commsState = true;
            }
            return sessionResult;
        }

        public bool CloseComms()
        {
            bool closed;
            try
            {
                Trace.WriteLine("Digital setting Data provider : going to close comms");

                // Short-circuits: when nothing is open it returns true without calling the base
                // close, so a second CloseComms also returns true. If the base close throws, the
                // exception propagates after the finally block.
                closed = !_commsState || CloseComms(this._tachoIdString, ref this._interfaceComms, ref kLineMessageRoutines);
            }
            finally
            {
                _commsState = false;
            }
            Trace.WriteLine("Digital setting Data provider : end of comms closed method");
            return closed;
        }

        #region ISensorSettingsDataProvider Members


        public ISensorSettings ReturnSensorSettings()
        {
            // SSOM fields are filled only for SE5000 tachos; for other tachos the object keeps its
            // IoC defaults.
            ISensorSettings light = ReadDigitalSensorSetting();

            return light;
        }

        /// <summary>
        /// determine tacho part number by data identifier from the tacho
        /// </summary>
        /// <param name="tachoId"></param>
        /// <returns></returns>
        public string DetermineTachoPartNumber(EnumSupportedTachographModel tachoId)
        {
            string partNumberString = null;
            // Any other model returns null without K-Line traffic; a failed read also returns
            // null.
            if ((tachoId == EnumSupportedTachographModel.DTCO_1381) || (tachoId == EnumSupportedTachographModel.Euro_Access))
            {
                KlineHeader.responseMesssage  responseData = kLineMessageRoutines.ReadData(_interfaceComms, KlineMessage.KlineDigitalRDITypes.PART_NUMBER);
                if (responseData.status)
                {
                    byte[] buffer = new byte[8];
                    // The part number is the 8 bytes starting at offset 13, so a response shorter
                    // than 21 bytes makes Array.Copy throw ArgumentException.
                    Array.Copy(responseData.receivedData, 13, buffer, 0, 8);
                    partNumberString = kLineMessageRoutines.ConvertToAscii(buffer,0);
                }
            }
            return partNumberString;
        }


        /// <summary>
        /// read digital sensor setting from tacho
        /// </summary>
        /// <returns>ISensorSettings</returns>
        private ISensorSettings ReadDigitalSensorSetting()
        {

            // Every returned setting has SensorType ASC_250 and a SecondSourceOfMotion object,
            // even when no field was read.
            ISensorSettings sensorSetting = IoC.Get<ISensorSettings>();
            ISecondSourceOfMotion extensionComponent = IoC.Get<ISecondSourceOfMotion>();

            sensorSetting.SensorType = KLineSensorTypes.ASC_250;
            // Exact, case-sensitive comparison with the name stored by StartComms or
            // StartCommsSession.
            if (_tachoIdString == "SE5000" || _tachoIdString == "SE5000_Connekt")
            {


                KlineHeader.responseMesssage responseData = kLineMessageRoutines.ReadData(_interfaceComms, KlineMessage.KlineDigitalRDITypes.SSOM_ENABLED);
                // Only the first read's status gates the block; the four later reads check only
                // response length, not status.
                if (responseData.status)
                {

                    // The value byte sits at index 7, so at least 8 bytes are required; shorter
                    // responses leave the field unchanged.
                    if (IsBytePresent(responseData.receivedData))
                    {
                        extensionComponent.SecondSourceOfMotionEnabled = ReturnByteValueAsSupportedSecondSource(responseData.receivedData);
                    }
                    responseData = kLineMessageRoutines.ReadData(_interfaceComms, KlineMessage.KlineDigitalRDITypes.SSOM_ALLOWED_OFFSET);
                    if (IsBytePresent(responseData.receivedData))
                    {
                        extensionComponent.AllowedOffset = ReturnByteValueAsInteger(responseData.receivedData);
                    }

                     responseData = kLineMessageRoutines.ReadData(_interfaceComms, KlineMessage.KlineDigitalRDITypes.SSOM_SPEEDDIFFERENCE);
                    if (IsBytePresent(responseData.receivedData))
                    {
                        extensionComponent.SpeedDifference = ReturnByteValueAsInteger(responseData.receivedData);
                    }

                    responseData = kLineMessageRoutines.ReadData(_interfaceComms, KlineMessage.KlineDigitalRDITypes.SSOM_CANMESSAGE);
                    if (IsBytePresent(responseData.receivedData))
                    {

                        /* need to mask for existing values as Tacho does evil */
                        if (((responseData.receivedData[7] >= 6) && 
                            (responseData.receivedData[7] <= 127)) || 
                            ((responseData.receivedData[7]  >= 135) && 
                            (responseData.receivedData[7]  <= 255)))
                        {
                            // Values 6–127 and 135–255 become 255, so only 0–5, 128–134 and 255
                            // reach the enum cast; for example 42 becomes 255, while 130 passes
                            // unchanged. The response array is modified in place.
                            responseData.receivedData[7] = 255; /* to match spinner */
                        }


                        extensionComponent.CANBusMessage = ReturnByteValueAsCANMessage(responseData.receivedData);
                    }
                    
                    responseData = kLineMessageRoutines.ReadData(_interfaceComms, KlineMessage.KlineDigitalRDITypes.SSOM_C3_SPEEDFACTOR);
                    if (IsBytePresent(responseData.receivedData))
                    {
                        extensionComponent.C3SpeedFactor = ReturnByteValueAsInteger(responseData.receivedData);
                    }
                }
            }

            sensorSetting.SecondSourceOfMotion = extensionComponent;
            return sensorSetting;
        }


        public bool UpdateDigitalSensorSetting(IDigitalSensorSetting digitalSensorSetting)
        {
            byte[] valueByte = new byte[1];
            // A direct numeric cast, so each update enum value must equal its K-Line data
            // identifier code.
            KlineMessage.KlineDigitalRDITypes cmdByte = (KlineMessage.KlineDigitalRDITypes)digitalSensorSetting.EnumSecondSourceOfMotionUpdate;
            // The write payload is always exactly one byte.
            valueByte[0] = digitalSensorSetting.SettingValue;

            // Only the status flag is returned; the response data is discarded.
            return kLineMessageRoutines.WriteData(_interfaceComms, cmdByte, valueByte).status;
        }

        private int ReturnByteValueAsInteger(Byte[] byteArray)
        {
            // For example, a response whose byte 7 is 40 yields 40; callers check the length first
            // through IsBytePresent.
            return byteArray[7];
        }

        private EnumSecondSourceOfMotionSupported ReturnByteValueAsSupportedSecondSource(Byte[] byteArray)
        {
            // An enum cast does not validate, so a byte with no named member passes through as an
            // unnamed enum value.
            return (EnumSecondSourceOfMotionSupported)byteArray[7];
        }

        private EnumSecondSourceOfMotionCANMessage ReturnByteValueAsCANMessage(Byte[] byteArray)
        {
            return (EnumSecondSourceOfMotionCANMessage)byteArray[7];
        }

        private bool IsBytePresent(Byte[] byteArray)
        {
            // Eight is the minimum length that makes index 7 valid for the ReturnByteValue
            // helpers.
            return (byteArray.Length >= 8);
        }


        #endregion

        #region Disposing

        /// <summary>
        /// Adds no cleanup of its own; all disposal work stays in the base class.
        /// </summary>
        protected override void DisposeOfManagedObjects()
        {
            base.DisposeOfManagedObjects();
        }

        protected override void DisposeOfUnmanagedObjects()
        {
            base.DisposeOfUnmanagedObjects();
           
        }

        #endregion
    }

}
