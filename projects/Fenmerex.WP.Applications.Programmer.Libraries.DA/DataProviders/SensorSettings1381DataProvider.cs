/*
 * Reads and writes the second-source-of-motion settings of a digital tachograph sensor over
 * K-line, using the open, session and close helpers of SensorCommonComms. A private flag records
 * whether this provider has comms open. StartComms opens only when the flag is clear,
 * StartCommsSession sets it on success, and CloseComms closes only when it is set and clears it
 * whatever the outcome. Reads and writes go through kLineMessageRoutines on the port requested at
 * construction; the base helpers take the port and routines by reference and may replace them.
 * Reply values are taken from byte 7 onward.
 */
using System;
using System.Diagnostics;
using Fenmerex.WP.Common.Helpers.CaliburnMicroExtensions;

using Fenmerex.WP.Applications.Programmer.Libraries.DA.Interfaces.DataModels;
using Fenmerex.WP.Applications.Programmer.Libraries.DA.Interfaces.DataProviders;
using Fenmerex.WP.Common.Services.Contracts;
using Fenmerex.WP.Common.Services.Libraries.IFBoardComms;
using static Fenmerex.WP.Common.Services.Libraries.KLine.KlineHeader;
using Fenmerex.WP.Common.Services.Contracts.KLine.Messaging;
using static Fenmerex.WP.Common.Services.Libraries.KLine.KlineMessage;
using Fenmerex.WP.Common.Services.Libraries.KLine.Messaging;
using Fenmerex.WP.Common.XCut.Enum;

namespace Fenmerex.WP.Applications.Programmer.Libraries.DA.DataProviders
{
    public class SensorSettings1381DataProvider : SensorCommonComms, ISensorSettingsDigitalDataProvider
    {
        #region Data Members & AutoProperties

        // ReSharper disable InconsistentNaming
        private IInterfaceComms _interfaceComms;
        // ReSharper restore InconsistentNaming

        private bool _commsState;

        /// <summary>
        /// Tachograph id given to StartComms or StartCommsSession and reused by CloseComms; empty
        /// until one of them runs.
        /// </summary>
        private string _tachoIdString = string.Empty;

        // ReSharper disable InconsistentNaming
        private readonly IKLineFingerprint _fingerprint;
        // ReSharper restore InconsistentNaming

        private ISensorPairDigitalDataProvider _sensorPairDataProvider;

        public ISensorPairDigitalDataProvider SensorPairDataProvider { get => _sensorPairDataProvider; private set => _sensorPairDataProvider = value; }

        private IKLineMessageRoutines kLineMessageRoutines = new KLineMessageRoutines();

        #endregion

        /// <summary>
        /// Requests the COM port before resolving the pairing provider, so that provider is built
        /// on the same port; it receives the container's IKLineFingerprint, not the one passed
        /// here.
        /// </summary>
        public SensorSettings1381DataProvider(IKLineFingerprint fingerprint)
        {
            if (fingerprint == null) throw new ArgumentNullException("fingerprint");

            _fingerprint = fingerprint;

            _interfaceComms = CommsAllocationManager.RequestComPort(this);

            SensorPairDataProvider = IoC.Get<ISensorPairDigitalDataProvider>(FingerPrintParam, IoC.Get<IKLineFingerprint>(), InterfaceCommsParam, _interfaceComms);
        }

        #region Comms

        public bool StartComms(string tacho)
        {
            _tachoIdString = tacho;

            return OpenComms();
        }

        private bool OpenComms()
        {
            var commsStateOpen = false;

            Trace.WriteLine("Data provider : start of open comms procedure : Comms State : " + _commsState);

            if (!_commsState)
            {
                Trace.WriteLine("Data provider : comms state false so opening comms");

                // Passed by reference, so the base call may replace the port and routine objects
                // used by every later read and write here.
                if (OpenComms(_tachoIdString, ref _interfaceComms, ref kLineMessageRoutines, _fingerprint))
                {
                    _commsState = true;
                    commsStateOpen = true;
                }
                else
                {
                    _commsState = false;
                }
            }
            else
            {
                Trace.WriteLine("Data provider : comms state true so NOT opening comms");
                commsStateOpen = true;
            }

            return commsStateOpen;
        }

        public bool StartCommsSession(string tacho)
        {
            _tachoIdString = tacho;

            // Unlike StartComms, this always asks for a session; a session opened here sets the
            // open flag, so a later CloseComms closes it.
            bool sessionResult = OpenSession(_tachoIdString, ref _interfaceComms, ref kLineMessageRoutines, _fingerprint);
            if (sessionResult)
            {
                _commsState = true;
            }

            return sessionResult;
        }
       
        public bool CloseComms()
        {
            try
            {
                // Returns true without sending anything when this provider has nothing open;
                // otherwise returns the base close result.
                return (!_commsState) || (CloseComms(_tachoIdString, ref _interfaceComms, ref kLineMessageRoutines));
            }
            finally
            {
                // Cleared even when the close returns false or throws, so the next StartComms
                // tries a fresh open.
                _commsState = false;
            }
        }

        #endregion

        #region Sensor Settings

        public ISensorSettings ReturnSensorSettings()
        {
            var sensorSettings = ReadDigitalSensorSetting();

            return sensorSettings;
        }

        /// <summary>
        /// Returns true without sending anything; digital settings are written through
        /// UpdateDigitalSensorSetting.
        /// </summary>
        public bool UpdateSensorSettings(ISensorSetting sensorSetting)
        {
            return true;
        }

        /// <summary>
        /// Returns null unless the model is FMS or DTCO1381 and the F192 read succeeds; in that
        /// case the received bytes and offset 7 go to ConvertToAscii.
        /// </summary>
        public string DetermineTachoPartNumber(EnumSupportedTachographModel tachoId)
        {
            string tachoPartNumber = null;

            if ((tachoId == EnumSupportedTachographModel.FMS) || (tachoId == EnumSupportedTachographModel.DTCO1381))
            {
                var response = kLineMessageRoutines.ReadData(_interfaceComms, KlineDigitalRDITypes.F192);

                if (response.status)
                {
                    tachoPartNumber = kLineMessageRoutines.ConvertToAscii(response.receivedData, 7);
                }
           }

           return tachoPartNumber;
        }

        /// <summary>
        /// Each read runs only after the one before it succeeded, so a failure leaves later fields
        /// as the container-built object starts them; SecondSourceOfMotion is attached either way.
        /// </summary>
        private ISensorSettings ReadDigitalSensorSetting()
        {
            var sensorSettings = IoC.Get<ISensorSettings>();
            var secondSourceOfMotion = IoC.Get<ISecondSourceOfMotion>();
            sensorSettings.SensorType = KLineSensorTypes.Digital;

            var responseMessage = kLineMessageRoutines.ReadData(_interfaceComms, KlineDigitalRDITypes.IMS_Enable);
            if (responseMessage.status)
            {
                if (IsBytePresent(responseMessage.receivedData))
                {
                    // Any non-zero byte 7 reads as enabled.
                    secondSourceOfMotion.IMSEnable = Convert.ToBoolean(responseMessage.receivedData[7]);
                }

                responseMessage = kLineMessageRoutines.ReadData(_interfaceComms, KlineDigitalRDITypes.Second_Source_back_up);
                if (responseMessage.status)
                {
                    if (IsBytePresent(responseMessage.receivedData))
                    {
                        secondSourceOfMotion.SecondSourceIMS = ReturnByteValueAsSupportedIMSSource(responseMessage.receivedData);
                    }

                    responseMessage = kLineMessageRoutines.ReadData(_interfaceComms, KlineDigitalRDITypes.Second_Source_Correction);
                    if (responseMessage.status)
                    {
                        // Needs bytes 7 and 8, which form a big-endian value, e.g. 0x01 and 0x2C
                        // give 256 + 44 = 300.
                        if (responseMessage.receivedData.Length >= 9)
                        {
                            secondSourceOfMotion.IMSAdaptionFactor = (ushort)(responseMessage.receivedData[7] << 8);
                            secondSourceOfMotion.IMSAdaptionFactor += responseMessage.receivedData[8];
                        }
                    }
                }
            }

            sensorSettings.SecondSourceOfMotion = secondSourceOfMotion;

            return sensorSettings;
        }

        /// <summary>
        /// The update type's numeric value is reused directly as the K-line identifier. The
        /// correction is sent as two big-endian bytes, e.g. 300 as 0x01, 0x2C; any other type sends
        /// the single SettingValue byte. Returns the write status.
        /// </summary>
        public bool UpdateDigitalSensorSetting(IDigitalSensorSetting digitalSensorSetting)
        {
            byte[] updateData;
            var eKlineDigitalUpdateType = (KlineDigitalRDITypes)digitalSensorSetting.EnumSecondSourceOfMotionUpdate;
            if (eKlineDigitalUpdateType == KlineDigitalRDITypes.Second_Source_Correction)
            {
                updateData = new byte[2];
                updateData[0] = (byte)((digitalSensorSetting.BigSettingValue & 0xFF00) >> 8);
                updateData[1] = (byte)(digitalSensorSetting.BigSettingValue & 0xFF);
            }
            else
            {
                updateData = new byte[1];
                updateData[0] = digitalSensorSetting.SettingValue;
            }

            return kLineMessageRoutines.WriteData(_interfaceComms, eKlineDigitalUpdateType, updateData).status;
        }

        private int ReturnByteValueAsInteger(byte[] byteArray)
        {
            var byteInteger = new int();
            byteInteger = byteArray[7];

            return byteInteger;
        }

        /// <summary>
        /// Byte 7 is cast to the enum without checking that it is a defined member.
        /// </summary>
        private EnumSecondSourceOfMotionIMSOptions ReturnByteValueAsSupportedIMSSource(byte[] byteArray)
        {
            return (EnumSecondSourceOfMotionIMSOptions)byteArray[7];
        }

        /// <summary>
        /// Eight bytes means index 7, where these replies carry their value, exists.
        /// </summary>
        private bool IsBytePresent(byte[] byteArray)
        {
            return byteArray.Length >= 8;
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
