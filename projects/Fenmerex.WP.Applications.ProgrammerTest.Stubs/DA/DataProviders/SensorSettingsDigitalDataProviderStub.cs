/*
 * Supplies digital sensor settings by exchanging K-Line messages with a tachograph. The
 * constructor claims a COM port from CommsAllocationManager and builds a sensor pair provider
 * through IoC on that same port. StartComms or StartCommsSession stores the tacho id and opens the
 * link through base class helpers, which take the port and message routines by ref; success is
 * recorded in _commsState. OpenComms uses that flag to skip a second open, and CloseComms uses it
 * to decide whether a real close is needed. ReturnSensorSettings and UpdateDigitalSensorSetting
 * then read and write through kLineMessageRoutines, so they belong after a successful open.
 */
using System;
using System.Diagnostics;
using Fenmerex.WP.Common.Helpers.CaliburnMicroExtensions;
using Fenmerex.WP.Applications.Programmer.Libraries.DA.Interfaces.DataModels;
using Fenmerex.WP.Applications.Programmer.Libraries.DA.Interfaces.DataProviders;
using Fenmerex.WP.Applications.Programmer.Libraries.DA.DataModels;
using Fenmerex.WP.Common.Services.Contracts.KLine.Messaging;
using Fenmerex.WP.Common.Services.Libraries.IFBoardComms;
using static Fenmerex.WP.Common.Services.Libraries.KLine.KlineHeader;
using static Fenmerex.WP.Common.Services.Libraries.KLine.KlineMessage;
using Fenmerex.WP.Common.Services.Libraries.KLine.Messaging;
using Fenmerex.WP.Common.XCut.Enum;

namespace Fenmerex.WP.Applications.ProgrammerTest.Stubs.DA.DataProviders
{
    /// <summary>
    /// Contains all data and methods associated with the settings 
    /// needed for digital sensors
    /// </summary>
    public class SensorSettingsDigitalDataProviderStub : SensorCommonCommsStub, ISensorSettingsDigitalDataProvider
    {

        #region Fields

        /// <summary>
        /// Passed to every open and session call; the constructor rejects null, so it is never null
        /// here.
        /// </summary>
        private readonly IKLineFingerprint _fingerprint;

        private ISensorPairDigitalDataProvider _sensorPairDataProvider;

        private IInterfaceComms _interfaceComms;

        /// <summary>
        /// Set to true after a successful open or session and cleared by CloseComms whatever the
        /// close outcome, so it tells later calls whether the link is up.
        /// </summary>
        private bool _commsState;

        /// <summary>
        /// Created when the object is built and passed by ref to the base open, session and close
        /// helpers.
        /// </summary>
        private IKLineMessageRoutines kLineMessageRoutines = new KLineMessageRoutines();

        /// <summary>
        /// Set by StartComms and StartCommsSession; ReadDigitalSensorSetting compares this text
        /// with "SE5000", so the caller's id string decides whether digital values are read.
        /// </summary>
        private string _tachoIdString = string.Empty;

        #endregion

        #region Constructor

        public SensorSettingsDigitalDataProviderStub(IKLineFingerprint fingerprint)
        {
            Trace.WriteLine("SensorSettingsDigitalDataProvider-Constructor() entered.");
            if (fingerprint == null)
                throw new ArgumentNullException("fingerprint");

            _fingerprint = fingerprint;

            Trace.WriteLine("SensorSettingsDigitalDataProvider-Constructor(): about to request comm port.");
            // The port is obtained before the pair provider is built, because that provider is
            // handed _interfaceComms.
            _interfaceComms = CommsAllocationManager.RequestComPort(this);

            Trace.WriteLine(
                "SensorSettingsDigitalDataProvider-Constructor(): about to initialise ISensorPairDigitalDataProvider and assigne to SensorPartDataProvider property.");
            // IoC.Get takes parameter name and value pairs; the fingerprint given here is resolved
            // from the container, not the one passed to this constructor.
            SensorPairDataProvider = IoC.Get<ISensorPairDigitalDataProvider>(FingerPrintParam, IoC.Get<IKLineFingerprint>(), InterfaceCommsParam, _interfaceComms);
        }

        /// <summary>
        /// Gets SensorPairDataProvider.
        /// </summary>
        public ISensorPairDigitalDataProvider SensorPairDataProvider
        {
            get
            {
                return _sensorPairDataProvider;
            }
            private set
            {
                _sensorPairDataProvider = value;
            }
        }

        #endregion

        #region Methods

        public bool StartComms(string tacho)
        {
            _tachoIdString = tacho;
            return OpenComms();
        }

        /// <summary>
        /// If comms are already open, this returns true without touching the link. For example, a
        /// second StartComms with a different tacho id replaces _tachoIdString but does not reopen
        /// the link.
        /// </summary>
        private bool OpenComms()
        {
            var opened = false;

            Trace.WriteLine("Data provider : start of open comms procedure : Comms State : " + _commsState);
            if (_commsState == false)
            {
                Trace.WriteLine("Data provider : comms state false so opening comms");
                    

                if (OpenComms(_tachoIdString, ref _interfaceComms, ref kLineMessageRoutines, _fingerprint))
                {
                    _commsState = true;
                    opened = true;
                }
                else
                {
                    // A failed open leaves the flag false, so the next StartComms tries again.
                    _commsState = false;
                }
            }
            else
            {
                Trace.WriteLine("Data provider : comms state true so NOT opening comms");
                opened = true;
            }

            return opened;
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
        /// The finally block clears _commsState even if the base close throws, so the next open
        /// always makes a fresh attempt; the exception still reaches the caller. When nothing was
        /// open, the result is true.
        /// </summary>
        public bool CloseComms()
        {
            var isClosed = false;
            try
            {
                Trace.WriteLine("Digital setting Data provider : going to close comms");
                if (_commsState)
                {
                    isClosed = CloseComms(_tachoIdString, ref _interfaceComms, ref kLineMessageRoutines);
                }
                else
                {
                    isClosed = true;
                }
            }
            finally
            {
                _commsState = false;
            }
            Trace.WriteLine("Digital setting Data provider : end of comms closed method");
            return isClosed;
        }

        /// <summary>
        /// Return the sensors settings of the tachograph.
        /// </summary>
        /// <returns>model is null if comms not enabled.</returns>
        public ISensorSettings ReturnSensorSettings()
        {
            return ReadDigitalSensorSetting();
        }

        /// <summary>
        /// Determine the tacho part number which identifies the tacho hardware.
        /// </summary>
        public string DetermineTachoPartNumber(EnumSupportedTachographModel tachoId)
        {
            string partNumber = null;
            // Only SE5000 is queried. Any other model gets null, and so does SE5000 when the read
            // status is false.
            if (tachoId == EnumSupportedTachographModel.SE5000)
            {
                var response = kLineMessageRoutines.ReadData(_interfaceComms, KlineDigitalRDITypes.TachoPartNumber);
                if (response.status)
                {
                    var tachoPartNumber = new byte[8];
                    // The part number is the eight bytes at offsets 13 to 20 of the reply. A reply
                    // shorter than 21 bytes makes Array.Copy throw.
                    Array.Copy(response.receivedData, 13, tachoPartNumber, 0, 8);
                    partNumber = kLineMessageRoutines.ConvertToAscii(tachoPartNumber, 0);
                }
            }
            return partNumber;
        }

        private ISensorSettings ReadDigitalSensorSetting()
        {
            // The returned object always has SensorType set to Digital and SecondSourceOfMotion
            // assigned. For a tacho other than SE5000, that part keeps the defaults it had when
            // IoC created it.
            var settings = IoC.Get<ISensorSettings>();

            var secondSourceOfMotion = IoC.Get<ISecondSourceOfMotion>();

            settings.SensorType = KLineSensorTypes.Digital;

            if (_tachoIdString == "SE5000")
            {
                // Only SE5000 supports digital sensors so check before reading any digital  parameters

                // Is second source of motion supported by the tachograph
                var response = kLineMessageRoutines.ReadData(_interfaceComms, KlineDigitalRDITypes.SecondSourceOfMotionSupported);
                // Only this first read's status is checked. The four reads that follow are guarded
                // only by IsBytePresent, and each field is left at its default when its reply is
                // too short.
                if (response.status)
                {
                    if (IsBytePresent(response.receivedData))
                    {
                        secondSourceOfMotion.SecondSourceOfMotionEnabled = ReturnByteValueAsSupportedSecondSource(response.receivedData);
                    }


                    // C0 to C3 map in order to AllowedOffset, SpeedDifference, CANBusMessage and
                    // C3SpeedFactor.
                    response = kLineMessageRoutines.ReadData(_interfaceComms, KlineDigitalRDITypes.C0);
                    if (IsBytePresent(response.receivedData))
                    {
                        secondSourceOfMotion.AllowedOffset = ReturnByteValueAsInteger(response.receivedData);
                    }

                    response = kLineMessageRoutines.ReadData(_interfaceComms, KlineDigitalRDITypes.C1);
                    if (IsBytePresent(response.receivedData))
                    {
                        secondSourceOfMotion.SpeedDifference = ReturnByteValueAsInteger(response.receivedData);
                    }

                    response = kLineMessageRoutines.ReadData(_interfaceComms, KlineDigitalRDITypes.C2);
                    if (IsBytePresent(response.receivedData))
                    {
                        secondSourceOfMotion.CANBusMessage = ReturnByteValueAsCANMessage(response.receivedData);
                    }

                    response = kLineMessageRoutines.ReadData(_interfaceComms, KlineDigitalRDITypes.C3);
                    if (IsBytePresent(response.receivedData))
                    {
                        secondSourceOfMotion.C3SpeedFactor = ReturnByteValueAsInteger(response.receivedData);
                    }

                }
            }
            settings.SecondSourceOfMotion = secondSourceOfMotion;

            return settings;
        }

        public bool UpdateDigitalSensorSetting(IDigitalSensorSetting digitalSensorSetting)
        {
            var data = new byte[1];
            // The enum value of the requested update is cast to ushort and used as the data
            // identifier for the write.
            var supportedTachoGlobalDataIdentifier = (ushort)digitalSensorSetting.EnumSecondSourceOfMotionUpdate;

            data[0] = digitalSensorSetting.SettingValue;
            var success = kLineMessageRoutines.WriteData(_interfaceComms, supportedTachoGlobalDataIdentifier, data);
            // The write sends exactly one byte, and the result is the reply's status.
            return success.status;
        }

        #region Convert Received data

        /// <summary>
        /// The value sits at index 7 of the reply. For example, an 8-byte reply ending in 0x05
        /// gives 5. IsBytePresent is checked before each call, so index 7 exists.
        /// </summary>
        private int ReturnByteValueAsInteger(byte[] byteArray)
        {
            return byteArray[7];
        }

        private EnumSecondSourceOfMotionSupported ReturnByteValueAsSupportedSecondSource(byte[] byteArray)
        {
            return (EnumSecondSourceOfMotionSupported)byteArray[7];
        }

        private EnumSecondSourceOfMotionCANMessage ReturnByteValueAsCANMessage(byte[] byteArray)
        {
            return (EnumSecondSourceOfMotionCANMessage)byteArray[7];
        }

        /// <summary>
        /// A reply of 7 bytes or fewer gives false, and the matching setting is not assigned.
        /// </summary>
        private bool IsBytePresent(byte[] byteArray)
        {
            return byteArray.Length >= 8;
        }

        #endregion Convert Received data

        #region Dispose Methods

        /// <summary>
        /// Both dispose overrides only forward to the base class.
        /// </summary>
        protected override void DisposeOfManagedObjects()
        {
            base.DisposeOfManagedObjects();
        }

        protected override void DisposeOfUnmanagedObjects()
        {
            base.DisposeOfUnmanagedObjects();
        }

        #endregion Dispose Methods

        #endregion

    }
}
