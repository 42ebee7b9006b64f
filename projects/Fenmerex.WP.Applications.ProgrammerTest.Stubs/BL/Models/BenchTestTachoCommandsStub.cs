using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading;
using System.Threading.Tasks;
using Fenmerex.WP.Applications.Programmer.Libraries.DA.Interfaces.DataModels;
using Fenmerex.WP.Applications.Programmer.Libraries.DA.Interfaces.DataProviders;
using Fenmerex.WP.Common.Services.Contracts.KLine;
using Fenmerex.WP.Common.Services.Contracts.KLine.Messaging;
using Fenmerex.WP.Common.Services.Contracts.ResourceDisposal;
using Fenmerex.WP.Common.Services.Libraries.IFBoardComms;
using Fenmerex.WP.Common.Services.Libraries.KLine;
using Fenmerex.WP.Common.Services.Libraries.KLine.Messaging;
using Fenmerex.WP.Common.Services.Libraries.KLine.Parameters.Legal;
using Fenmerex.WP.Common.Services.Libraries.ResourceDisposal;
using Fenmerex.WP.Applications.Programmer.Libraries.DA.DataProviders;
using Fenmerex.WP.Applications.Programmer.Libraries.DA.DataModels;
using Fenmerex.WP.Applications.Programmer.BL.Interfaces.Models;
using Fenmerex.WP.Common.Helpers.CaliburnMicroExtensions;
using Fenmerex.WP.Frameworks.WizardFramework.Libraries.Messages;
using Fenmerex.WP.Common.Services.Libraries.DateTimeConversion;
using Fenmerex.WP.Common.Services.Libraries.PulseCapture;
using Fenmerex.WP.Common.XCut.Enum;
using Fenmerex.WP.Common.XCut.DTO;

using Fenmerex.WP.Common.XCut.SyleliaExceptions;


namespace Fenmerex.WP.Applications.ProgrammerTest.Stubs.BL.Models
{
    /// <summary>
    /// Class with commands that BenchTestTacho will use to talk to the IFBoard and the Tacho
    /// </summary>
    
    public class BenchTestTachoCommandsStub : CommsDisposableObject, IBenchTestTachoCommands
    {
        #region Public Members
        #region Public Properties

        

        #region Register for Event
        public event EventHandler CommsFailed;
        
        #endregion 
        #endregion
       
        #endregion

        #region Private and Protected Members
        #region Other Private and Protected Members
        private const int MAX_SPEED = 250;
        private const byte ANOGLUE_RDI_RESPONSE = 0x0B;

       
        protected bool _commsStatusOpen;        
        private Timer _duration;
        private decimal _belgianDistanceCovered;
        private bool _cancelPulse;
        private Task _pulseGeneration;
        private CancellationTokenSource _cancellationTokenSource;
        private CancellationToken cancellationToken;
        protected IInterfaceComms _interfaceComms;
 

        // Stores fingerprints from the KLineFingerprints policy file
        protected readonly IKLineMessageRoutines _kLine;
        private readonly IKLineFingerprint _fingerprint;
        protected readonly ISpeedDataProvider _speedDataProvider;
        
        private int _kfactor;
        private int _speedScale;
        #endregion

        #region Private Properties     
        public decimal DistanceTravelled
        {
            get { return _speedDataProvider.DistanceTravelled; }
        }

        public bool KFactorInRange(int kfactor)
        {
            return (kfactor >= KFactorMin && kfactor <= KFactorMax);
        }

        public bool SpeedInRange(int speed)
        { 
            return (speed> 0 && speed<= MAX_SPEED);
        }

        public int KFactorMax
        {
            get { return TachoType.KFactorMax; }
        }

        public int KFactorMin
        {
            get { return TachoType.KFactorMin; }
        }



        public int Kfactor
        {
            get 
            {
                return this._kfactor; 
            }
            set
            {
                this._kfactor = value;
            }
        }

        public int SpeedScale
        {
            get
            {
                return this._speedScale;
            }
            set
            {
                this._speedScale = value;
            }
        }

        public double CurrentSpeed { get; set; }
        public double CurrentOdometer { get; set; }
        public int CurrentSpeedScale { get; set; }

        /// <summary>
        /// Returns the information of the TachoModel being tested
        /// </summary>
        public ITachoType TachoType { get; protected set; }

        /// <summary>
        /// True TestStarted
        /// </summary>
        public bool TestStarted { get; set; }

        /// <summary>
        /// Gets and sets result from comms operation
        /// </summary>
        protected KlineHeader.responseMesssage Comms { get; set; }

        /// <summary>
        /// Gets and sets the success flag
        /// </summary>
        protected bool _success { get; set; }

        /// <summary>
        /// Cancellation token for speed task
        /// </summary>
        protected CancellationTokenSource _cancellationToken { get; set; }

        /// <summary>
        /// Gets the Tacho data provider
        /// </summary>
        protected ITachoDataProvider Tdp { get; set; }

        /// <summary>
        /// Gets or sets the clock test data provider
        /// </summary>
        protected IClockTestDataProvider _clockTest { get; set; }

        #endregion

        #endregion
        
       
        #region Constructors

        static Action OnBenchTestTachoCommandsConstructorEntry, OnBenchTestTachoCommandsConstructorExit;
       
        /// <summary>
        /// Constructor creating a stub for the access of Benchtest Tacho Commands
        /// </summary>
        /// <param name="kline">Reference to the IKLineMessageRoutines</param>
        /// <param name="tdp">Reference to the IDataProvider</param>
        /// <param name="fingerprint">Reference to the IKLineFingerprint</param>
        public BenchTestTachoCommandsStub(IKLineMessageRoutines kline, ITachoDataProvider tdp, IKLineFingerprint fingerprint)
        {
            if (kline == null)
            {
                throw new ArgumentNullException("kline");
            }

            if (tdp == null)
            {
                throw new ArgumentNullException("tdp");
            }

            if (fingerprint == null)
            {
                throw new ArgumentNullException("fingerprint");
            }
            
            Tdp = tdp;
            
            TachoType = tdp.GetTachoTypeFromDB();
            _interfaceComms = CommsAllocationManager.RequestComPort(this);
            
            _kLine = kline;
            _fingerprint = fingerprint;

            // get the speed data provider
            _speedDataProvider = new SpeedDataProvider(ref _interfaceComms, TachoType, kline);
        }
        #endregion
        
        #region Methods
        #region Public

        /// <summary>
        /// Open comms and start programming session with tacho
        /// </summary>
        /// <returns></returns>
        public virtual bool OpenComms()
        {
            Trace.WriteLine("BENCH TEST TACHO COMMANDS :  Open Comms ::::   Initiate Comms :::   Comms Status : " + Comms.status);
            if (null == _kLine)
            {
                // This check comes before any comms are started, so a missing K-line routine or
                // interface board fails fast without touching the port.
                throw new SyleliaException("_kLine is Null", EnumErrorCode.CommsKLine_CommandNotImplemented);
            }
            if (null == _interfaceComms)
            {
                throw new SyleliaException("_interfaceComms is Null", EnumErrorCode.CommsKLine_CommandNotImplemented);
            }

            // Comms is replaced here, and every later read, write and the close path gate on
            // Comms.status, so a failed initiate leaves the whole object in the no-comms state
            // until OpenComms is called again.
            Comms = _kLine.InitiateComms(_interfaceComms,KlineMessage.KlineIoControlTypes.IO_READ_NO_CLEAR);

            #region Check For Exceptions
            _kLine.CheckForException(Comms);
            #endregion
            
            _interfaceComms.Wait(50);
            Trace.WriteLine("BENCH TEST TACHO COMMANDS :  Open Comms ::::  Wait after initiate comms :::   Comms Status : " + Comms.status);
            // The programming session, K-factor and speed scale are fetched only on the first
            // successful open; once _commsStatusOpen is set, calling OpenComms again re-initiates
            // comms without restarting the session.
            if (Comms.status && !_commsStatusOpen)
            {
                Trace.WriteLine("BENCH TEST TACHO COMMANDS :  Open Comms ::::  Start KLine Programming Session :::   Comms Status : " + Comms.status);                
                StartKlineProgrammingSession();
                // A nonzero Kfactor is kept, so a value set by the caller before opening is never
                // overwritten by the one read from the tacho.
                if (Kfactor == 0)
                {
                    Trace.WriteLine("BENCH TEST TACHO COMMANDS :  Open Comms ::::  Get K Factor :::   Comms Status : " + Comms.status);                
                    Kfactor = GetKfactor();
                }
                
                if (SpeedScale == 0)
                {   Trace.WriteLine("BENCH TEST TACHO COMMANDS :  Open Comms ::::  Get Speed Scale :::   Comms Status : " + Comms.status);
                    SpeedScale = GetSpeedScale();
                }
            }

            _interfaceComms.Wait(200);

            Trace.WriteLine("BENCH TEST TACHO COMMANDS :  Open Comms ::::   End of Procedure  Comms Status : " + Comms.status + "   :::   Comms OPEN :" + _commsStatusOpen);
            // The flag is taken from the final Comms, which StartKlineProgrammingSession may have
            // replaced, so a failure in the security or fingerprint step also leaves comms marked
            // closed.
            _commsStatusOpen = Comms.status;

            #region Check For Exceptions
            if (!Comms.status)
            {
                _kLine.CheckForException(Comms);
            }
            #endregion

            return Comms.status;
        }

        /// <summary>
        /// Start full test routine
        /// </summary>
        public void StartTest()
        {
            TestStarted = true;
            // Kfactor is narrowed to ushort, so a value above 65535 or below zero wraps silently
            // rather than failing.
            _speedDataProvider.StartTest(0, (ushort)Kfactor);
        }

        /// <summary>
        /// Stop a test running if one is running
        /// </summary>
        public void StopTest()
        {
            if (TestStarted)
            {
                TestStarted = false;
                _speedDataProvider.CancelTest();
                _interfaceComms.Wait(200);
            }
        }

        /// <summary>
        /// Start running a clock test routine
        /// </summary>
        public void StartClockTest()
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Cancel a clock test running if one is running
        /// </summary>
        public void CancelClockTest()
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Generate High Level PWM on pin 3 of the serial port for approx 1 sec  (LeTier test purpose in BenchTestTachograph)
        /// </summary>
        public void SoundBuzzer()
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Starts programming session using KLINE connection method
        /// </summary>
        internal void StartKlineProgrammingSession()
        {
            // Only analogue tachos get a session; for other types this method does nothing and
            // Comms keeps the status from InitiateComms.
            if (TachoType.IsAnalogue)
            {
                Comms = _kLine.StartKlineSession(_interfaceComms, 2, true);
                #region Check For Exceptions
                _kLine.CheckForException(Comms);
                #endregion

                _interfaceComms.Wait(100);
                if (Comms.status)
                {
                    // Security access and the fingerprint write each run only if the step before
                    // succeeded, because each overwrites Comms and a later step depends on the
                    // unlocked session.
                    Comms = _kLine.SecurityProcess(_interfaceComms, TachoType.TachoNameId, "");
                    #region Check For Exceptions
                    _kLine.CheckForException(Comms);
                    #endregion

                    _interfaceComms.Wait(20);
                    if (Comms.status)
                    {
                        Comms = _kLine.WriteFingerPrint(_interfaceComms, TachoType.TachoNameId, _fingerprint);
                        #region Check For Exceptions
                        _kLine.CheckForException(Comms);
                        #endregion

                        _interfaceComms.Wait(20);
                    }
                }
                if (Comms.status)
                {
                    // The Continental1318 does not get tester present started here, so CloseComms
                    // is the only place that may stop it for other models.
                    if (TachoType.TachoId != EnumSupportedTachographModel.Continental1318)
                    {
                        _kLine.StartTesterPresent(_interfaceComms, KLineMessageRoutines.Test.TachoBenchTest);
                        #region Check For Exceptions
                        // This rechecks the Comms from the fingerprint step, since the result of
                        // StartTesterPresent is not captured.
                        _kLine.CheckForException(Comms);
                        #endregion
                    }
                }
                _interfaceComms.Wait(50);
            }

        }
        
        /// <summary>
        /// Get speed scale on tacho
        /// </summary>        

        public virtual int GetSpeedScale()
        {
            int speedScaleValue = 0;

            // Without open comms the scale stays 0, and OpenComms will then try to read it again
            // on the next successful open because it tests for 0.
            if (Comms.status)
            {
                if (TachoType.IsDigital)
                {
                    speedScaleValue = 125;
                }

                if (TachoType.IsAnalogue)
                {
                    switch(TachoType.TachoNameId)                      
                    {
                        case "1324":
                        {
                            // The tacho returns an ASCII digit at byte 15; subtracting 0x31 maps
                            // '1' to index 0, so for example '3' (0x33) gives index 2 and a scale
                            // of 140. Anything outside '1' to '5' falls back to 125.
                            int[] speedScaleList = { 125, 100, 140, 125, 180 };
                            KlineHeader.responseMesssage speedScaleResponseMessage = _kLine.ReadData(_interfaceComms, TachoType.TachoNameId, KlineMessage.KlineRDITypes.GetSpeedScale_RDI, false);
                            if(speedScaleResponseMessage.status)
                            {
                            int speedScaleIndex = speedScaleResponseMessage.receivedData[15];
                            speedScaleIndex -= 0x31;

                            if ((speedScaleIndex <= 4) && (speedScaleIndex >= 0))
                            {
                                speedScaleValue = speedScaleList[speedScaleIndex];
                            }
                            else
                            {
                                speedScaleValue = 125;
                            }
                            }
                            else
                            {
                            speedScaleValue = 125; // 125 default value
                            }
                            break;
                        }

                        default:
                            {
                                speedScaleValue = 125;
                                break;
                            }
                    }
                }
            }

            // CurrentSpeedScale is updated even when the read fails, so it can hold the 125
            // fallback or 0 rather than the tacho's real setting.
            CurrentSpeedScale = speedScaleValue;
            return speedScaleValue;
        }

        /// <summary>
        /// closes com port if not already disposed and disposes interface board connection
        /// </summary>
        /// <param name="closeFlag"></param>
        /// <returns></returns>
        public virtual bool CloseComms(bool closeFlag)
        {
            try
            {                
                Trace.WriteLine("BENCH TEST TACHO COMMANDS :  Close Comms ::::   Start of Procedure  Comms Status : " + Comms.status + "   " + TachoType.KLine + "   :::   Comms OPEN :" + _commsStatusOpen);
                // The write-state stop is sent only for an open K-line session; in every other
                // case tester present is stopped instead, so this path runs even when comms were
                // never opened.
                if (TachoType.KLine && Comms.status && _commsStatusOpen)
                {
                    try
                    {
                        Comms = _kLine.StopCommsResourcesFromWriteState(_interfaceComms, TachoType.TachoNameId);
                        _interfaceComms.Wait(150);
                    }
                    catch (SyleliaCommunicationException e)
                    {
                        // A timeout while leaving write state is swallowed so the close can still
                        // finish; any other communication error propagates after the finally block
                        // has run.
                        if (e.ErrorCode != EnumErrorCode.Common_Timeout)
                        {
                            throw;
                        }
                    }
                }
                else
                {
                    Trace.WriteLine("BENCH TEST TACHO COMMANDS :  Close Comms ::::   Stop Tester Present    : " + Comms.status + "   " + TachoType.KLine);                   
                    _kLine.StopTesterPresent();
                }
            }
            finally
            {
                // Disposal sits in finally so the port is released when closeFlag is set even if
                // the stop command throws; on that throw the flag reset below is skipped.
                if (closeFlag)
                {
                    this.Dispose();
                }
            }
            // This reset and the return read Comms after a possible Dispose, so they rely on Comms
            // and TachoType still being readable after disposal.
            _commsStatusOpen = false;
            Trace.WriteLine("BENCH TEST TACHO COMMANDS :  Close Comms ::::   End of Procedure  Comms Status : " + Comms.status + "   " + TachoType.KLine + "   :::   Comms OPEN :" + _commsStatusOpen);
            return Comms.status;
        }


        /// <summary>
        /// Get Odometer Details
        /// </summary>
        /// <returns>Returns the count in distance travelled</returns>
        public double GetDetailedOdometer()
        {
            double odometerData = 0;
            if (Comms.status)
            {
                FormatDisplayAnnex1bParameters fda1bp = new FormatDisplayAnnex1bParameters();
                if (TachoType.IsDigital)
                {
                    odometerData = fda1bp.FormatOdometer(_interfaceComms, TachoType.TachoNameId);
                }
                else if (TachoType.IsAnalogue)
                {
                    odometerData = fda1bp.FormatOdometer(_interfaceComms, TachoType.TachoNameId);
                }
   
            }
            else
            {
                Trace.WriteLine("GetData failed");
                Trace.WriteLine("Error Code: " + Comms.errorCode);
            }
            
            // The raw count is divided by 200 only when positive; for example 123456 becomes
            // 617.28, which is then rounded to three places.
            if (odometerData > 0)
            {
                odometerData /= 200;
            }

            odometerData= Math.Round(odometerData, 3, MidpointRounding.AwayFromZero);

            return odometerData;
        }

        /// <summary>
        /// Get Odometer Details
        /// </summary>
        /// <returns>Returns the count in distance travelled</returns>
        public int GetOdometer()
        {
            int odometerData = 0;

            if (Comms.status)
            {
                FormatDisplayAnnex1bParameters fda1bp = new FormatDisplayAnnex1bParameters();
                if (TachoType.IsDigital)
                {
                    uint odometer = fda1bp.FormatOdometer(_interfaceComms, TachoType.TachoNameId);
                    // The uint reading is cast to int, so a count above int.MaxValue comes back
                    // negative.
                    odometerData = (int)odometer;
                }
                else if (TachoType.IsAnalogue)
                {
                    uint odometer = fda1bp.FormatOdometer(_interfaceComms, TachoType.TachoNameId);
                    odometerData = (int)odometer;                    
                }                
            }
            else
            {
                Debug.WriteLine("GetData failed");
                Debug.WriteLine("Error Code: " + Comms.errorCode);
            }

            // CurrentOdometer uses a divisor of 20, unlike the 200 in GetDetailedOdometer, while
            // the return value stays the raw count; for example 12345 returns 12345 and stores
            // 617.25.
            CurrentOdometer = Math.Round(Convert.ToDouble(odometerData), 3, MidpointRounding.AwayFromZero);
            
            if(odometerData != 0)
            {
                CurrentOdometer /= 20;
            }
            
            return odometerData;
        }

        /// <summary>
        /// Get tachograph static tacho params
        /// </summary>
        /// <param name="getK">Get K Factor</param>
        /// <param name="getW">Get W Factor</param>
        /// <param name="getL">Get L Factor</param>
        /// <param name="getTyre">Get Tyre Info</param>
        /// <param name="getVin">Get VIN</param>
        /// <param name="getVrn">Get VRN</param>
        /// <param name="getOdo">Get Odometer</param>
        /// <param name="getSpAuth">Get Speed Autorise</param>
        /// <returns>Returns a data block object containing all the parameters indicated by booleans</returns>
        public Annex1bTachoParameterBlock GetAnnex1bTachoParams(bool getK, bool getW, bool getL, bool getTyre, bool getVin, bool getVrn, bool getOdo, bool getSpAuth)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Gets the current tacho speed.
        /// </summary>
        /// <returns></returns>
        public double GetTachoSpeed()
        {
            double speed = 0;
            if (Comms.status)
            {
                
                KlineHeader.responseMesssage comms;

                if (TachoType.IsDigital)
                {
                    comms = _kLine.ReadData(_interfaceComms, KlineMessage.KlineDigitalRDITypes.GetSpeedGPS);
                    _kLine.CheckForException(comms);


                    // This single-byte value is only the result when the combined two-byte speed
                    // below is zero.
                    speed = (double)comms.receivedData[7];

                    string speedHigh = string.Format("{0:x}", comms.receivedData[7]);  //BenchTest: comms.receivedData[8]  motar actual: comms.receivedData[7] 
                    string speedLow = string.Format("{0:x}", comms.receivedData[8]);   //BenchTest: comms.receivedData[9]  motar actual: comms.receivedData[8] 
                    // Each byte is written in hex with no leading zero and then padded on the
                    // left, so a byte below 0x10 keeps its value: 0x05 turns into "05". For example
                    // bytes 0x50 and 0x80 give "5080" = 20608, divided by 256 = 80.5.
                    speedHigh = "00" + speedHigh;
                    speedHigh = speedHigh.Substring(speedHigh.Length - 2);
                    
                    speedLow = "00" + speedLow;
                    speedLow = speedLow.Substring(speedLow.Length - 2);
                    
                    string speedString = speedHigh + speedLow;
                    int intSpeed = Convert.ToInt32(speedString, 16);
                    if (intSpeed != 0)
                    {
                        double decSpeed = intSpeed / 256.0;
                        speed = Math.Round(decSpeed, 3);
                    }
                }
                if (TachoType.IsAnalogue)
                {
                    // Analogue speed is a whole value taken from byte 6, and unlike the digital
                    // path this response is not checked for an exception before indexing.
                    comms = _kLine.ReadData(_interfaceComms, TachoType.TachoNameId, KlineMessage.KlineRDITypes.GetSpeed_RDI, true);
                    speed = (double)comms.receivedData[6];
                }
            }


            CurrentSpeed = speed;
            Trace.WriteLine("BENCH TEST TACHO COMMANDS ::: GetTachoSpeed  ::: Returning value with speed :: " + speed);
            return speed;
        }

        /// <summary>
        /// Send speed to Tacho
        /// </summary>
        /// <param name="speed">Speed to run at</param>
        /// <param name="period">Speed duration</param>
        /// <param name="isFinalSpeed"></param>
        public virtual void SetTachoSpeed(int speed, int period, bool isFinalSpeed)
        {
            // TestStarted is set for every call, including speed 0, so a later StopTest will still
            // cancel the speed provider.
            TestStarted = true;
            byte[] uSpeed = new byte[1];
            // The cast keeps only the low byte, so a speed above 255 wraps; SpeedInRange caps at
            // MAX_SPEED, but this method does not call it.
            uSpeed[0] = (byte)speed;

            if (speed == 0)
            {
                // Both branches publish a BenchTestNextStepMessage when the provider invokes the
                // callback, which moves the bench test on to its next step.
                _speedDataProvider.StopSpeed(period,
                               () => EA.Publish(new BenchTestNextStepMessage()));
            }
            else
            {
                _speedDataProvider.StartSpeed((byte)speed, (ushort)Kfactor, period, () =>
                                         EA.Publish(new BenchTestNextStepMessage()), isFinalSpeed);
            }
        }

        /// <summary>
        /// Waits for duration specified before firing continuation action
        /// </summary>
        /// <param name="durationInSeconds">Number of seconds to wait</param>
        /// <param name="continuation">Action to perform after waiting duration specified</param>
        public void SetWaitTime(int durationInSeconds, Action continuation)
        {
            // Each call replaces _duration without disposing the previous timer, and only the
            // latest one is disposed on cleanup. The timer fires once because the period is
            // Timeout.Infinite; durationInSeconds * 1000 overflows for values above about 2.1
            // million seconds.
            _duration = new Timer(ee =>
            {
                Debug.WriteLine("Waiting: Stopping after specified duration.");
                continuation();
            }, null, durationInSeconds * 1000, Timeout.Infinite);
        }

        /// <summary>
        /// Get Driver Duty
        /// </summary>
        /// <param name="driver">Driver 1 or 2</param>
        /// <returns></returns>
        public virtual int GetDriverDuty(int driver)
        {
            int duty = 0;
            if (Comms.status)

            {
                if(TachoType.IsDigital)
                {
                    // For digital tachos any driver other than 1 reads driver 2, and the method
                    // returns straight away, so a digital type is never also read as analogue.
                    if(driver==1)
                    {
                        return _kLine.ReadData(_interfaceComms, KlineMessage.KlineDigitalRDITypes.GetDutyDriver1).receivedData[7];
                    }
                    
                    return _kLine.ReadData(_interfaceComms, KlineMessage.KlineDigitalRDITypes.GetDutyDriver2).receivedData[7];
                }
                if (TachoType.IsAnalogue)
                {
                    // The Continental1318 carries the duty byte one position later in its response
                    // than other analogue models.
                    int offset = (TachoType.TachoId == EnumSupportedTachographModel.Continental1318) ? 6 : 5;
                    if (driver == 1)
                    {
                        duty = _kLine.ReadData(_interfaceComms, TachoType.TachoNameId, KlineMessage.KlineRDITypes.GetDutyDriver1_RDI, true)
                            .receivedData[offset];
                    }
                    else
                    {
                        duty = _kLine.ReadData(_interfaceComms, TachoType.TachoNameId, KlineMessage.KlineRDITypes.GetDutyDriver2_RDI, true)
                            .receivedData[offset];
                    }
                }
            }
            else
            {
                Debug.WriteLine("GetData failed");
                Debug.WriteLine("Error Code: " + Comms.errorCode);
            }
            return duty;
        }

        /// <summary>
        /// Set Driver Duty
        /// </summary>
        /// <param name="driver">Driver 1 or 2</param>
        /// <param name="duty">Value to set duty to</param>
        public virtual void SetDriverDuty(int driver, int duty)
        {
            byte[] uDuty = new byte[1];

            // Only values 0, 1 and 2 are written; a negative duty also passes this test and is
            // cast to a byte, so -1 would be sent as 255.
            if (duty < 3)
            {
                uDuty[0] = (byte)duty;
                if (Comms.status)
                {
                    if (TachoType.IsAnalogue)
                    {
                        if (_kLine.IsInitialised)
                        {
                            // not doing  for  Nevislinked Tacho with this value,because it causes an issue writing the Can_Enable_State  value back to the "NONE" state
                            // because this value is updated by the HMI which is already good to go by the time this method is called either  
                            // It is however still used  for the KLine tacho's, so extra parameter passed through , to enable the KLine part still ,by
                            // checking for canSchnittStelle
                            byte canSchnittStelle = 0;
                            // canSchnittStelle is always 0 here, so the write is made for both
                            // drivers.
                            if(canSchnittStelle == 0 || (canSchnittStelle == 1 && driver == 1))
                            {
                                //Driver 2 duty not written for Nevis as always tied to driver 1
                            KlineHeader.responseMesssage comms = _kLine.WriteData(_interfaceComms, 
                                                                                  TachoType.TachoNameId, 
                                                                                  (driver == 1) ? KlineMessage.KlineRDITypes.GetDutyDriver1_RDI : KlineMessage.KlineRDITypes.GetDutyDriver2_RDI, 
                                                                                  uDuty, true);
                            #region Check For Exceptions
                            _kLine.CheckForException(comms);
                            #endregion
                            Trace.WriteLine("[BenchTestTachoCommands][SetDriverDuty] --- Data Written OK");
                            }                          
                        }
                        else
                        {
                            Trace.WriteLine("[BenchTestTachoCommands][SetDriverDuty] --- Attempt To Write Duty With KLine Not Initialised");
                        }
                    }
                    else
                    {
                        Trace.WriteLine("[BenchTestTachoCommands][SetDriverDuty] --- Attempt To Write Duty With Non Analogue Tacho");                        
                    }
                }
                else
                {
                    Trace.WriteLine("[BenchTestTachoCommands][SetDriverDuty] --- Attempt To Write Duty With No Comms");                    
                }
            }
            else
            {
                Trace.WriteLine("[BenchTestTachoCommands][SetDriverDuty] --- Attempt To Write Invalid Duty : " + duty);
            }
        }

        /// <summary>
        /// Get kfactor value loaded on the tacho
        /// </summary>
        /// <returns>K Factor loaded on the tacho</returns>
        public int GetKfactor()
        {
            int kfactor = 0;
            // Radio-style tachos return the K-factor directly and leave the Kfactor property
            // untouched, unlike the Nevis path below, which also stores it.
            if (Comms.status && TachoType.IsRadioStyle)
            {
                FormatDisplayAnnex1bParameters fda1b = new FormatDisplayAnnex1bParameters();

                return fda1b.FormatKfactor(_interfaceComms, TachoType.TachoNameId);
            }

            // The Nevis path does not check Comms.status and reads all read-modify parameters from
            // the board.
            if (TachoType.TachoId == EnumSupportedTachographModel.NevisLinked4 || TachoType.TachoId == EnumSupportedTachographModel.Nevis)
            {
                IReadModifyDataProvider rmp = null;
                List<ReadModify> rmData = null;

                if (TachoType.TachoId == EnumSupportedTachographModel.NevisLinked4)
                {
                    rmp = new ReadModifyEgk100DataProvider(TachoType, _interfaceComms);
                }
                else
                {
                    rmp = new ReadModifyK1319DataProvider(TachoType, _interfaceComms);
                }

                rmData = rmp.GetAllReadModifyParameters();
                foreach (ReadModify rm in rmData)
                {
                    // If several parameters have this type the last one wins; int.Parse throws on
                    // a non-numeric value. If none match, 0 is stored, which makes OpenComms read
                    // it again next time.
                    if (rm.Type == ReadModifyParameterType.KeyConstantStatic)
                    {
                        kfactor = int.Parse(rm.Value);
                    }
                }

                Kfactor = kfactor;
                return kfactor;
            }
            // Other tacho types get 0 here.
            return kfactor;
        }

        /// <summary>
        /// Send time to tacho
        /// </summary>
        /// <returns>Returns flag representing success of operation</returns>
        public bool SendTimeToTacho(string time)
        {
            bool success = false;
            if (TachoType.KLine)
            {
                if (Comms.status)
                {
                    FormatSendAnnex1bParameters fsa1b = new FormatSendAnnex1bParameters();
                    FormatDisplayAnnex1bParameters fda1b = new FormatDisplayAnnex1bParameters();

                    string offset = fda1b.FormatTimeOffset(_interfaceComms, TachoType.TachoNameId);
                    Trace.WriteLine("BENCH TEST TACHO COMMANDS BEFORE  :::   " + offset);

                    // The plus sign is removed before TimeSpan.Parse, and the stripped offset is
                    // also appended to the string sent to the tacho.
                    offset = RemoveLeadingPlusSign(offset);
                    Trace.WriteLine("BENCH TEST TACHO COMMANDS AFTER  :::   " + offset);

                    TimeSpan ts = TimeSpan.Parse(offset);
                    DateTime tjDateRequested = DateTime.Today;

                    String[] test;

                    // With a null time the requested time is midnight today; otherwise the string
                    // must be "hours:minutes", and a missing part throws an
                    // IndexOutOfRangeException.
                    if (time != null)
                    {
                        test = time.Split(':');
                        tjDateRequested = tjDateRequested.AddHours(Convert.ToDouble(test[0]));
                        tjDateRequested = tjDateRequested.AddMinutes(Convert.ToDouble(test[1]));
                    }                                        
                                                            
                    // Subtracting the tacho's offset turns the requested local time into the
                    // tacho's base time; for example 14:35 with an offset of 01:00 gives 13:35.
                    var time2 = tjDateRequested.AddMinutes(-ts.TotalMinutes); // date format: date="23.2.2014" time="14:35"


                    // The date comes from time2 with the hour and minute, so a requested time
                    // pushed across midnight by the offset keeps its own day. Minutes are not
                    // zero-padded, so 13:05 is written as "13:5".
                    var date2 = new DateTimeWrapper { Date = time2.Day + "." + time2.Month + "." + time2.Year, Time = time2.Hour + ":" + time2.Minute };
                    Trace.WriteLine(FormatTimeDateForSending(date2.ToString()) + " " + offset);

                    success = fsa1b.FormatTimeDate(_interfaceComms, date2 + " " + offset, TachoType.TachoNameId,
                                                   ANOGLUE_RDI_RESPONSE);
                }
                else
                {
                    // With K-line but no comms the failure is reported through the event and false
                    // is returned; for non-K-line tachos the method returns false without raising
                    // it.
                    if (CommsFailed != null)
                    {
                        CommsFailed(this, null);
                    }
                }
            }
            return success;
        }

        /// <summary>
        /// Sends speed to IFBoard
        /// </summary>
        /// <param name="speed">Speed to be sent</param>
        public void SetTachoSpeedIncrement(int speed)
        {
            // The fixed 5 matches the five-byte payload built by CreateBelgiumSpeedMessage.
            _interfaceComms.SendMessage(MessageTypes.MSG_TYPE_TACHOGRAPH, 5, CreateBelgiumSpeedMessage(speed));
        }
        #endregion

        #region Internal

        /// <summary>
        /// Creates the message to be sent to the IFBoard in a byte array
        /// </summary>
        /// <param name="speed">The speed to be sent to the IFBoard</param>
        /// <returns>A byte array containing the message to be sent</returns>
        private byte[] CreateBelgiumSpeedMessage(int speed)
        {
            var speedArray = BitConverter.GetBytes(speed);
            var kFactorArray = BitConverter.GetBytes(Kfactor);
            // The layout is 0x01, then the K-factor and the speed each as two bytes, high byte
            // first; BitConverter is little-endian on this platform, so index 1 is the high byte.
            // For example K-factor 8000 (0x1F40) and speed 90 (0x005A) give 01 1F 40 00 5A. Higher
            // bytes are dropped, so both values must fit in 16 bits.
            return new byte[] { 0x01, kFactorArray[1], kFactorArray[0], speedArray[1], speedArray[0] };
        }

        /// <summary>
        /// Formats the date to a string with the format yy.mm.dd and time hh:mm
        /// </summary>
        /// <param name="currentDateTime">The unformatted DateTime</param>
        /// <returns>A formatted DateTime in a string</returns>
        private string FormatTimeDateForSending(string currentDateTime)
        {
            // The input is parsed with en-GB so the day.month.year order built in SendTimeToTacho
            // is read day first.
            var utc = DateTime.Parse(currentDateTime,
                                     new System.Globalization.CultureInfo("en-GB"));
            
            // ToShortDateString follows the current culture, so the "/" to "." replacement only
            // has an effect under cultures that use slashes.
            string date = utc.Date.ToShortDateString().Replace("/", ".");
            string time = utc.Hour + ":" + utc.Minute;
            return time + " " + date;
        }

        /// <summary>
        /// Starts collecting pulses from the IFBoard in a new thread
        /// </summary>
        public void StartCollectingPulses()
        {
            _cancellationTokenSource = new CancellationTokenSource();
            cancellationToken = _cancellationTokenSource.Token;
            // The token only stops the task from starting if cancelled beforehand; once running,
            // the loop below polls it itself.
            _pulseGeneration = new Task(StartBelgianPulseCollection, cancellationToken);
            _pulseGeneration.Start();
        }

        /// <summary>
        /// Collects pulses from IFBoard and calculates distance travelled from calculation explained in the Tacho Bench Test Specification
        /// </summary>
        private void StartBelgianPulseCollection()
        {
            // The tacho type is read again here instead of using TachoType, so the capture uses
            // whatever the data provider returns at this point.
            var tachoType = Tdp.GetTachoTypeFromDB();
            _interfaceComms.StartTachoPulseCapture(tachoType.TachoId);
            _cancelPulse = false;


            while (!cancellationToken.IsCancellationRequested && !_cancelPulse)
            {
                // The wait result is ignored, so pulses are read each pass whether or not the
                // timer message came within the second.
                var didNotTimeOut = _interfaceComms.WaitForResponse(MessageTypes.MSG_TYPE_TIMER, 1000, "BenchTestTachoCommands", false);

                if (!cancellationToken.IsCancellationRequested && !_cancelPulse)
                {
                    // Each counted pulse adds 1,000,000 / K-factor, a fixed-point distance that
                    // GetBelgianTestMileage later divides by 1,000,000; for example K-factor 8000
                    // adds 125 per pulse. A Kfactor of 0 throws a DivideByZeroException on this
                    // decimal division.
                    decimal differenceInTime = 1000000m / Kfactor;
                    PulseCaptureData.CapturedPulseData result = _interfaceComms.GetCapturedPulses();
                    // _belgianDistanceCovered is never reset, so repeated collections keep adding
                    // to the same total.
                    _belgianDistanceCovered += (result.wFactorCount * differenceInTime);
                }
            }
            // Pulse capture is stopped from within the worker when the loop ends, so
            // StopCollectingPulses only needs to signal and wait.
            StopThePulses();
        }

        /// <summary>
        /// Sets the _cancelPulse bool to true, which will cause StartBelgianPulseCollection to cease execution,
        /// and stops the pulse capture on the IFBoard.
        /// </summary>
        
        private void StopThePulses()
        {
            _cancelPulse = true;

            try
            {
                _interfaceComms.StopTachoPulseCapture();
            }
            catch (SyleliaCommunicationException commsEx)
            {
                Trace.WriteLine("BENCH TEST TACHO COMMANDS : StopThePulses: Timed out on an attempt");
                if (commsEx.ErrorCode != EnumErrorCode.Common_Timeout)
                {
                    throw;
                }

                // A timeout is turned into a different communication exception, so the capture
                // stop still fails the caller rather than being ignored.
                throw new SyleliaCommunicationException("Tried to stop sending speed to the tacho, timed out, and getting no love in return. I'm outta here!", EnumErrorCode.Common_NotImplemented);
            }      
        }

        /// <summary>
        /// If the thread used to collection pulses in StartCollectingPulses() is running then it will be cancelled
        /// This is called from BenchTestTachographViewModel when the test is about to be stopped
        /// </summary>
        public void StopCollectingPulses()
        {
            // The flag is set before the checks so the loop also stops when the token source was
            // never created or is already cancelled.
            _cancelPulse = true;
            if (_cancellationTokenSource != null && !_cancellationTokenSource.IsCancellationRequested && _pulseGeneration != null && !_pulseGeneration.IsCompleted)
            {
                _cancellationTokenSource.Cancel();

                // The wait is capped at one second; if the worker is still blocked in
                // WaitForResponse the method returns before StopThePulses has run.
                _pulseGeneration.Wait(1000);
            }
        }


        /// <summary>
        /// Returns the distance travelled by the tachograph during a Belgian Bench Test
        /// Used in the results screen
        /// </summary>
        /// <returns>Returns the distance travelled during the Belgian test</returns>
        public decimal GetBelgianTestMileage()
        {
            // A copy is divided, so the stored total keeps its pulses and a second call returns the
            // same value. For example 12,345,678 becomes 12.3.
            var belgianTestMileage = _belgianDistanceCovered;
            if (belgianTestMileage != 0)
            {
                belgianTestMileage /= 1000000;
                belgianTestMileage = Math.Round(belgianTestMileage, 1, MidpointRounding.AwayFromZero);
            }
            return belgianTestMileage;
        }

        /// <summary>
        /// Strips the leading plus sign from an offset as it is not accepted w2000
        /// </summary>
        /// <param name="inputString">The offset which is checked for a plus</param>
        /// <returns>The offset without a plus, if there was a plus</returns>
        private string RemoveLeadingPlusSign(String inputString)
        {
            if(inputString != "")
            {
                Byte[] ASCIIInputString = System.Text.Encoding.ASCII.GetBytes(inputString);
                // 0x2B is the ASCII code for '+'. A null input throws here because only the empty
                // string is checked.
                if (ASCIIInputString[0] == 0x2B )
                {
                    inputString = inputString.Substring(1);
                }
            }
            return inputString;
        }

        /// <summary>
        /// Stops the IFBoard from sending speed to the tacho
        /// </summary>
        public void StopTachoSpeedBelgian()
        {
            _interfaceComms.StopSendingKFactorPulses();
        }

        /// <summary>
        /// Gets tacho clock information using the method correlating to the tacho type
        /// </summary>
        /// <returns>Tacho time</returns>
        public virtual Tuple<DateTime, byte> GetTachoClock()
        {
            DateTime returnTime = new DateTime();
            byte readStatus = 0;

            if (TachoType.KLine)
            {
                if (_commsStatusOpen)
                {
                    FormatDisplayAnnex1bParameters fda1b = new FormatDisplayAnnex1bParameters();

                    if (TachoType.TachoId == EnumSupportedTachographModel.Continental1324)
                    {
                        DateTimeConversion dtc = new DateTimeConversion();
                        DateTimeConversion.TimeStruct timeStruct = new DateTimeConversion.TimeStruct();

                        uint gmt = fda1b.FormatTimeDate1324(_interfaceComms, TachoType.TachoNameId);
                        uint offsetMinutes = fda1b.FormatTimeOffset1324(_interfaceComms, TachoType.TachoNameId);
                        
                        // 0xFEFFFFFF is treated as "no offset", so the raw GMT value is used as it
                        // is.
                        if (offsetMinutes == 0xFEFFFFFF)
                        {
                            //No change required as timebase default to GMT so no offset required
                        }
                        else
                        {
                            // Values above 0x7FFFFFFF are negative offsets in two's complement;
                            // uint.MaxValue - x + 1 gives their magnitude, for example 0xFFFFFFC4
                            // becomes 60 and is subtracted. The added or subtracted value is named
                            // minutes but is applied to a seconds count.
                            if (offsetMinutes > 0x7FFFFFFF)
                            {
                                offsetMinutes = uint.MaxValue - offsetMinutes + 0x1 ;                                
                                gmt = gmt - offsetMinutes;
                            }
                            else
                            {
                                gmt = gmt + offsetMinutes;
                            }
                        }

                        timeStruct = dtc.DateFromSeconds(gmt);
                        // returnTime starts at 1 January of year 1, so days, months and years are
                        // each reduced by 1 before being added.
                        returnTime = returnTime.AddSeconds(timeStruct.seconds);
                        returnTime = returnTime.AddMinutes(timeStruct.minutes);
                        returnTime = returnTime.AddHours(timeStruct.hours);
                        returnTime = returnTime.AddDays(timeStruct.days - 1);
                        returnTime = returnTime.AddMonths(timeStruct.months - 1);
                        returnTime = returnTime.AddYears(timeStruct.years - 1);

                    }
                    else
                    {
                        throw new NotImplementedException();
                    }
                }
                else
                {
                    // A readStatus of 2 means the K-line tacho was not open, and the time returned
                    // is DateTime's default value.
                    readStatus = 2;
                }
            }
            else
            {
                throw new NotSupportedException();
            }

            return new Tuple<DateTime, byte>(returnTime, readStatus);
        }

        /// <summary>
        /// Share comms with the clock test
        /// </summary>
        public void ShareCommsWithClockTest()
        {
            throw new NotImplementedException();
        } 
          
        public void CloseInterfaceComms()
        {
            try
            {
                // Exceptions from Dispose are only traced, so a failed release is not reported to
                // the caller.
                this.Dispose();
            }
            catch (Exception ex)
            {
                Trace.WriteLine(string.Format("[BenchTestTachoCommands][CloseInterfaceComms] [EXCEPTION] : {0}", ex.Message));
            }
        }





        #endregion
        #region Clean

        /// <summary>
        /// Releases the managed resources held by the commands
        /// </summary>
        protected override void DisposeOfManagedObjects()
        {
            if (_interfaceComms != null)
            {
                // The short wait before releasing the providers gives the interface board time to
                // finish its last exchange.
                _interfaceComms.Wait(50);
            }

            if (_duration != null)
            {
                _duration.Dispose();
                _duration = null;
            }

            if (_speedDataProvider != null)
            {
                _speedDataProvider.Dispose();
            }
            base.DisposeOfManagedObjects();

        }

        /// <summary>
        /// Dispose of all unmnaged resources
        /// </summary>
        protected override void DisposeOfUnmanagedObjects()
        {
            base.DisposeOfUnmanagedObjects();
        }

        #endregion
        #endregion
    }
}
