namespace Fenmerex.WP.Common.Services.Libraries.IFBoardComms
{
    /// <summary>
    /// The id byte of the frame. The receive parser drops frames whose id is not defined here, so a
    /// new board message needs a value added.
    /// </summary>
    public enum MessageTypes:byte 
    {
        None                        = 0x00,
        PulseCapture                = 0x01,
        PulseGeneration             = 0x02,
        Brake                       = 0x03,
        HiResPulseGeneration        = 0x04,
        CuckooLiftStatus            = 0x05,
        WheelPulsesMode             = 0x06,
        GenFixedPulseCount          = 0x07,
        TerminatePulseCapture       = 0x08,

        // K-Line
        Kline                       = 0x10,
        TesterPresent               = 0x11,
        ResetKline                  = 0x12,
        M1N1                        = 0x13,

        PanChan                     = 0x14,
        Rev8051                     = 0x15,
        PhotocellMode               = 0x18,
        IxladexReadCalibration      = 0x19,
        IxladexWriteCalibration     = 0x1A,
        IxladexReadMaintenance      = 0x1B,
        IxladexWriteMaintenance     = 0x1C,

        Rs232                       = 0x20,
        Rs232Setting                = 0x21,
        CardDownload                = 0x22,
        CardProcessDsrc             = 0x23,


        CANBus                      = 0x30,
        CANBusSetting               = 0x31,
        CANBusTermination           = 0x32,
        CANBusPower                 = 0x33,

        //Serial
        SerialD8                    = 0x40,

        //WP2
	    Sylelia8400Data                 = 0x50,
	    Quarirex1319Data                 = 0x51,
	    Egk100Data                  = 0x52,

        MotionSensor                = 0x70,
        MotionSensorSetting         = 0x71,
        LightSensor                 = 0x72,
        Buzzer                      = 0x73,
	    WirelessDongleStatus		= 0x74,

        CableTest                   = 0x80,
        SensorTest                  = 0x81,
		SensorInformation			= 0x82,
        TestMode_Settings           = 0x90,
        TestMode_Tests              = 0x91,
        TestMode_Light              = 0x92,
        TestMode_Fixed2             = 0x93,
        IBStatus                    = 0xA0,
        PowerManage                 = 0xA1,
        FreqCalib                   = 0xA2,
        WirelessEnable              = 0xA3,
        C8051FirmwareUpdate         = 0xA4,
        C8051Firmware               = 0xA5,

        /// <summary>
        /// These are acknowledgement and negative-acknowledgement responses.
        /// </summary>
        Ack                         = 0xE1,
        Nack                        = 0xEE
    }

	public struct ResponseMessageType
	{
		public MessageTypes ReceivedMessageType;
		public byte[] ReceivedData;
	}

    public enum Test : byte
    {
        Stop = 0x00,
        DigitalStart = 0x01,
        AnalogStart = 0x02,
    }
}
