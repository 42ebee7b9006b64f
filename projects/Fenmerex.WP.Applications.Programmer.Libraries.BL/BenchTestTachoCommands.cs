/*
 * Drives a tachograph on a test bench through a K-Line message service and an interface-board
 * port, which it requests from CommsAllocationManager at construction. OpenComms must succeed
 * first: most reads and writes check the shared Comms response, which every K-Line call
 * overwrites, and do nothing or return 0 when its status is false. The K factor, taken from the
 * tacho on opening, feeds speed generation, test start, the Belgian pulse count and the
 * speed-increment message. A background task accumulates captured pulses into a running distance
 * that GetBelgianTestMileage scales down. CloseComms, CloseInterfaceComms or Dispose releases the
 * timer and speed provider.
 */
namespace Fenmerex.WP.Applications.Programmer.Libraries.BL.Models
{
    using System.Diagnostics;

    using Fenmerex.WP.Common.Services.Contracts.KLine;
    using Fenmerex.WP.Common.Services.Contracts.KLine.Messaging;
    using Fenmerex.WP.Applications.Programmer.BL.Interfaces.Models;
    using Fenmerex.WP.Applications.Programmer.Libraries.DA.Interfaces.DataProviders;
    using Fenmerex.WP.Common.Services.Contracts.ResourceDisposal;
    using Fenmerex.WP.Common.Services.Libraries.ResourceDisposal;
    using Fenmerex.WP.Common.Services.Libraries.IFBoardComms;
    using Fenmerex.WP.Common.Services.Libraries.KLine;
    using Fenmerex.WP.Common.Services.Libraries.KLine.Parameters.Legal;
    using Fenmerex.WP.Common.Services.Libraries.KLine.Messaging;

    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.Linq;
    using System.Threading;
    using System.Threading.Tasks;
    using System.Text;
    using Fenmerex.WP.Common.XCut.DTO;
    using Fenmerex.WP.Common.XCut.Enum;
    using Fenmerex.WP.Common.Services.Libraries.PulseCapture;
    using Fenmerex.WP.Common.Annex1bDataDefinitions;
    using Fenmerex.WP.Common.Services.Libraries.DateTimeConversion;
    using DA.DataProviders;
    using DA.Interfaces.DataModels;
    using DA.DataModels;
    using Fenmerex.WP.Frameworks.WizardFramework.Libraries.Messages;
    using Common.Helpers.CaliburnMicroExtensions;
    using Fenmerex.WP.Common.XCut.EventArgs;
    using Fenmerex.WP.Applications.Programmer.Libraries.BL.Models.Messages;

    /// <summary>
    /// Wraps bench operations over one allocated interface port and one K-Line service. The port is
    /// passed by ref to the SpeedDataProvider built here and later handed to the clock test model.
    /// </summary>
    public class BenchTestTachoCommands : CommsDisposableObject, IBenchTestTachoCommands
    {
        #region Constants

        /// <summary>
        /// Upper bound, inclusive, used by SpeedInRange. A value up to 250 also fits the byte cast
        /// in SetTachoSpeed unchanged.
        /// </summary>
        private const int MAX_SPEED = 250;
        /// <summary>
        /// Passed unchanged as the last argument of FormatTimeDate in SendTimeToTacho.
        /// </summary>
        private const byte ANOGLUE_RDI_RESPONSE = 11;

        /// <summary>
        /// Raised only by SendTimeToTacho, with null event args, when the tacho uses K-Line but the
        /// last response status is false.
        /// </summary>
        public event EventHandler CommsFailed;

        #region Method definitions

        /// <summary>
        /// Rejects any null dependency with ArgumentNullException before any state is set.
        /// TachoType is read from the database once here and then reused, so it must be set before
        /// the speed provider is built from it.
        /// </summary>
        public BenchTestTachoCommands(IKLineMessageRoutines kline,
                                      ITachoDataProvider tdp,
                                      IKLineFingerprint fingerprint,
                                      IClockTestActionModel clockTestAction)
            : base()
        {
            if (kline == null) { throw new ArgumentNullException("kline"); }
            if (tdp == null) { throw new ArgumentNullException("tdp"); }
            if (fingerprint == null) { throw new ArgumentNullException("fingerprint"); }
            if (clockTestAction == null) { throw new ArgumentNullException("clockTestAction"); }

            Tdp = tdp;
            TachoType = tdp.GetTachoTypeFromDB();

            // The port is requested with this instance as its owner. If it comes back null,
            // OpenComms later throws.
            _interfaceComms = CommsAllocationManager.RequestComPort(this);

            _kLine = kline;
            _fingerprint = fingerprint;
            _speedDataProvider = new SpeedDataProvider(ref _interfaceComms,
                                                       TachoType,
                                                       kline);

            _clockTestActionModel = clockTestAction;
        }
        #endregion Method definitions
        #endregion Constants
        #region Fields

        /// <summary>
        /// True only after OpenComms has stored a successful status. CloseComms needs it to send
        /// the stop-resources message, and GetTachoClock needs it to read the clock.
        /// </summary>
        protected bool _commsStatusOpen;

        /// <summary>
        /// One-shot timer created by SetWaitTime. It is disposed and cleared in
        /// DisposeOfManagedObjects.
        /// </summary>
        private System.Threading.Timer _duration;
       
        /// <summary>
        /// Zero means not yet read. OpenComms then fetches it from the tacho, so a value set
        /// earlier through Kfactor survives a reopen.
        /// </summary>
        private int _kfactor;
        private int _speedScale;

        #endregion Fields
        #region Read & Write properties

        /// <summary>
        /// Running total in pulses multiplied by 1,000,000/Kfactor. Only the collection loop adds
        /// to it. Nothing in this class resets it, so it keeps growing across collection runs on
        /// the same instance.
        /// </summary>
        private decimal _belgianDistanceCovered;

        /// <summary>
        /// Second stop flag next to the cancellation token. StopCollectingPulses sets it, and so
        /// does StopThePulses when the loop ends.
        /// </summary>
        private bool _cancelPulse;
        private Task _pulseGeneration;
        private CancellationTokenSource _cancellationTokenSource;

        private CancellationToken cancellationToken;

        /// <summary>
        /// Delegates straight to the speed data provider. Its value depends on the test that
        /// provider runs, not on the Belgian pulse total.
        /// </summary>
        public decimal DistanceTravelled
        {
            get { return _speedDataProvider.DistanceTravelled; }
        }

        /// <summary>
        /// Inclusive on both ends, with limits taken from the tacho type read at construction.
        /// </summary>
        public bool KFactorInRange(int kfactor)
        {
            return kfactor >= KFactorMin && kfactor <= KFactorMax;
        }

        /// <summary>
        /// Accepts 1 to 250 inclusive. Zero is rejected here even though SetTachoSpeed treats 0 as
        /// a stop request.
        /// </summary>
        public bool SpeedInRange(int speed)
        {
            return speed > 0 && speed <= MAX_SPEED;
        }

        public int KFactorMax
        {
            get { return TachoType.KFactorMax; }
        }

        public int KFactorMin
        {
            get { return TachoType.KFactorMin; }
        }

        public int Kfactor { get { return _kfactor; } set { _kfactor = value; } }

        public int SpeedScale { get { return _speedScale; } set { _speedScale = value; } }

        public double CurrentSpeed { get; set; }

        public double CurrentOdometer { get; set; }

        public int CurrentSpeedScale { get; set; }

        /// <summary>
        /// Set once in the constructor. Every branch that chooses analogue, digital, radio-style or
        /// a specific model reads this instance.
        /// </summary>
        public ITachoType TachoType { get; protected set; }

        public bool TestStarted { get; set; }

        /// <summary>
        /// Kline return message structure      
        /// </summary>
        protected KlineHeader.responseMesssage Comms { get; set; }

        /// <summary>
        /// General success/fail indicator from Kline returns
        /// </summary>
        protected bool _success { get; set; }

        /// <summary>
        /// The cancellation token source.
        /// </summary>
        protected CancellationTokenSource _cancellationToken { get; set; }

        /// <summary>
        /// Tacho Data
        /// </summary>
        protected ITachoDataProvider Tdp { get; set; }

        /// <summary>
        /// The clock test data provider.
        /// </summary>
        protected IClockTestDataProvider _clockTest { get; set; }

        #endregion Read & Write properties
        #region Injected dependancies

        protected Common.Services.Libraries.IFBoardComms.IInterfaceComms _interfaceComms;

        /// <summary>
        /// The kline Fingerprint service.
        /// </summary>
        private readonly IKLineFingerprint _fingerprint;

        /// <summary>
        /// The kline service.
        /// </summary>
        protected readonly IKLineMessageRoutines _kLine;

        /// <summary>
        /// The speed data provider.
        /// </summary>
        protected readonly ISpeedDataProvider _speedDataProvider;

        private readonly IClockTestActionModel _clockTestActionModel;

        #endregion Injected dependancies

        #region Common methods called by the wizard model to start and finish the bench tests for each of the bench tacho models.

        /// <summary>
        /// Opens the link with the default clock and waits 50 ms. Only on a first successful open
        /// does it start the programming session and fill in a zero K factor or speed scale. It
        /// then waits 200 ms and records the final status in _commsStatusOpen. The returned value
        /// is the status of the last K-Line call made, which may be a session step rather than the
        /// initial open.
        /// </summary>
        public virtual bool OpenComms()
        {
            Trace.WriteLine("BENCH TEST TACHO COMMANDS :  Open Comms ::::   Initiate Comms :::   Comms Status : " + Comms.status);

            // Throws SyleliaException with EnumErrorCode.Unexpected for a missing service or port,
            // rather than letting a later call dereference null.
            if (_kLine == null)
                throw new Common.XCut.SyleliaExceptions.SyleliaException("_kLine is Null", EnumErrorCode.Unexpected, new Common.XCut.SyleliaExceptions.SyleliaAppExtendedExceptionInfo());

            if (_interfaceComms == null)
                throw new Common.XCut.SyleliaExceptions.SyleliaException("_interfaceComms is Null", EnumErrorCode.Unexpected, new Common.XCut.SyleliaExceptions.SyleliaAppExtendedExceptionInfo());

            Comms = _kLine.InitiateComms(_interfaceComms, KlineMessage.KlineIoControlTypes.DefaultClock);//Init comms
            _kLine.CheckForException(Comms);
            _interfaceComms.Wait(50);

            Trace.WriteLine("BENCH TEST TACHO COMMANDS :  Open Comms ::::  Wait after initiate comms :::   Comms Status : " + Comms.status);

            // The _commsStatusOpen check keeps a second OpenComms on an open link from repeating
            // the session, security and fingerprint steps.
            if (Comms.status && _commsStatusOpen == false)//Start programming session
            {
                Trace.WriteLine("BENCH TEST TACHO COMMANDS :  Open Comms ::::  Start KLine Programming Session :::   Comms Status : " + Comms.status);
                StartKlineProgrammingSession();
                
                //K Factor and Speed Scale only apply to test
                if (Kfactor == 0)
                {
                    Trace.WriteLine("BENCH TEST TACHO COMMANDS :  Open Comms ::::  Get K Factor :::   Comms Status : " + Comms.status);
                    Kfactor = GetKfactor();
                }

                if (SpeedScale == 0)
                {
                    Trace.WriteLine("BENCH TEST TACHO COMMANDS :  Open Comms ::::  Get Speed Scale :::   Comms Status : " + Comms.status);
                    SpeedScale = GetSpeedScale();
                }
            }

            // The wait runs whether or not the open succeeded.
            _interfaceComms.Wait(200);

            Trace.WriteLine("BENCH TEST TACHO COMMANDS :  Open Comms ::::   End of Procedure  Comms Status : "
                + Comms.status + "   :::   Comms OPEN :" + _commsStatusOpen);

            // Must follow the session steps. Comms may have been replaced by a failed security or
            // fingerprint response, and that failure then marks the link as closed.
            _commsStatusOpen = Comms.status;

            if (!Comms.status)
                _kLine.CheckForException(Comms);


            return Comms.status;
        }

        /// <summary>
        /// Starts the speed provider's test with a fixed first argument of 0 and the K factor cast
        /// to ushort. Values above 65535 keep only their low 16 bits.
        /// </summary>
        public void StartTest()
        {
            TestStarted = true;
            _speedDataProvider.StartTest((byte)0, (ushort)Kfactor);
        }
        
        /// <summary>
        /// Does nothing unless a test was marked started, so a repeated stop does not cancel twice.
        /// SetTachoSpeed also sets TestStarted, so this stop covers speed runs as well.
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

        #endregion Common methods called by the wizard model to start and finish the bench tests for each of the bench tacho models.
        #region Used by OpenComms Only

        /// <summary>
        /// Runs only for analogue tachos and leaves Comms untouched for digital ones. The steps are
        /// chained: security runs only after a successful session, and the fingerprint only after
        /// successful security. Each step replaces Comms, so a failure stops the chain and leaves a
        /// false status for OpenComms. Tester present starts after success on every model except
        /// k1324.
        /// </summary>
        internal void StartKlineProgrammingSession()
        {
            if (TachoType.IsAnalogue)
            {
                //Start programming session  
                Comms = _kLine.StartKlineSession(_interfaceComms, 2, true);
                _kLine.CheckForException(Comms);
                _interfaceComms.Wait(100);

                if (Comms.status)//Security access
                {
                    Comms = _kLine.SecurityProcess(_interfaceComms, TachoType.TachoNameId, "");
                    _kLine.CheckForException(Comms);
                    _interfaceComms.Wait(20);

                    if (Comms.status)//Write finger print
                    {
                        Comms = _kLine.WriteFingerPrint(_interfaceComms, TachoType.TachoNameId, _fingerprint);
                        _kLine.CheckForException(Comms);
                        _interfaceComms.Wait(20);
                    }
                }

                if (Comms.status && TachoType.TachoId != EnumSupportedTachographModel.k1324)///Start tester present
                {
                    _kLine.StartTesterPresent(_interfaceComms, KLineMessageRoutines.Test.IncludeResponse);
                    _kLine.CheckForException(Comms);
                }
                _interfaceComms.Wait(50);
            }
        }
        /// <summary>
        /// Returns 0 when the last response failed. A digital tacho gives 125. An analogue "1324"
        /// reads a variant byte, and other analogue names give 125. The result is also stored in
        /// CurrentSpeedScale.
        /// </summary>
        public virtual int GetSpeedScale()
        {
            int scale = 0;

            if (Comms.status)
            {
                if (TachoType.IsDigital)
                {
                    scale = 125;
                }

                if (TachoType.IsAnalogue)
                {
                    int speedScaleAdjustment;

                    // Switches on the name string, not on TachoId, so only the exact name "1324"
                    // reads the variant.
                    switch (TachoType.TachoNameId)
                    {

                        case "1324":

                            double[] scales = { 125, 100, 140, 125, 180 };

                            //use sce current to read the speed scale variant.

                            Common.Services.Libraries.KLine.KlineHeader.responseMesssage sce_Current = _kLine.ReadData(_interfaceComms, TachoType.TachoNameId, KlineMessage.KlineRDITypes.SceCurrent, false);
                            if (sce_Current.status)
                            {
                                // Byte 15 minus 49 indexes the table. For example, a byte of 51
                                // gives index 2, which maps to 140. Any byte outside 49..53 falls
                                // back to 125.
                                speedScaleAdjustment = sce_Current.receivedData[15] - 49;

                                if (speedScaleAdjustment >= 0 && speedScaleAdjustment <= 4)
                                {
                                    scale = (int)scales[speedScaleAdjustment];
                                }
                                else
                                {
                                    scale = 125;
                                }
                            }
                            else
                            {
                                scale = 125;
                            }
                            break;

                        default:
                            scale = 125;
                            break;
                    }
                }
            }
            CurrentSpeedScale = scale;
            return scale;
        }

        #endregion Used by OpenComms Only
        #region Used only in the close methods need to verify Anaologue and Digital do the same thing

        /// <summary>
        /// On a K-Line tacho with an open, healthy link it sends the stop-resources message and
        /// waits 1 s. Otherwise it only stops tester present. Disposal in the finally block happens
        /// when closeFlag is set, even if the stop message throws. In that case _commsStatusOpen is
        /// not cleared and no value is returned.
        /// </summary>
        public virtual bool CloseComms(bool closeFlag)
        {
            try
            {
                Trace.WriteLine("BENCH TEST TACHO COMMANDS :  Close Comms ::::   Start of Procedure  Comms Status : " + Comms.status
                      + "   " + TachoType.KLine + "   :::   Comms OPEN :" + _commsStatusOpen);

                //Kline message
                if (TachoType.KLine && Comms.status && _commsStatusOpen)
                {
                    try
                    {
                        // Replaces Comms, so the returned status reflects this stop message rather
                        // than the open.
                        Comms = _kLine.StopCommsResources(_interfaceComms, TachoType.TachoNameId);
                        _interfaceComms.Wait(1000);
                    }
                    catch (Common.XCut.SyleliaExceptions.SyleliaCommunicationException ex)
                    {
                        //Ignore the specific exception where we could not talk to IFB, just try to shutdown the comms in any way we can
                        //This can happen when TACH VIIs are removed on the bench, it's up to the higher level code to confirm we are still connected correctly
                        if (ex.ErrorCode != EnumErrorCode.CommunicationLost)
                            throw;
                    }
                }
                else
                {
                    //Kline message return
                    Trace.WriteLine("BENCH TEST TACHO COMMANDS :  Close Comms ::::   Stop Tester Present    : "
                       + Comms.status + "   " + (TachoType.KLine));
                    _kLine.StopTesterPresent();
                }
            }
            finally
            {
                // Disposal here releases the timer and speed provider through
                // DisposeOfManagedObjects. After it, the instance should not be used for further
                // comms.
                if (closeFlag)
                {
                    this.Dispose();
                }
            }


            _commsStatusOpen = false;

            Trace.WriteLine("BENCH TEST TACHO COMMANDS :  Close Comms ::::   End of Procedure  Comms Status : " + Comms.status
                  + "   " + TachoType.KLine + "   :::   Comms OPEN :" + _commsStatusOpen);

            return Comms.status;
        }

        /// <summary>
        /// Reads the raw odometer through FormatOdometer and divides a positive raw value by 200,
        /// then rounds to 3 places away from zero. For example, a raw 12345 gives 61.725. Digital
        /// and analogue take the same call. A type that is neither, or a failed link, gives 0.
        /// </summary>
        public double GetDetailedOdometer()
        {
            double finalOdo = 0;
            if (Comms.status)
            {
                FormatDisplayAnnex1bParameters fdap = new FormatDisplayAnnex1bParameters();

                if (TachoType.IsDigital)
                {
                    finalOdo = (double)fdap.FormatOdometer(_interfaceComms, TachoType.TachoNameId);
                }
                else if (TachoType.IsAnalogue)
                {
                    finalOdo = (double)fdap.FormatOdometer(_interfaceComms, TachoType.TachoNameId);
                }
            }
            else
            {
                Trace.WriteLine("GetData failed");
                Trace.WriteLine("Error Code: " + Comms.errorCode);
            }

            if (finalOdo > 0)
            {
                finalOdo /= 200;
            }

            finalOdo = Math.Round(finalOdo, 3, MidpointRounding.AwayFromZero);
            return finalOdo;
        }

        /// <summary>
        /// Returns the raw odometer as an int and stores a scaled copy in CurrentOdometer. For
        /// example, a raw 2000 returns 2000 and sets CurrentOdometer to 100. A failed link returns
        /// 0 and sets CurrentOdometer to 0.
        /// </summary>
        public int GetOdometer()
        {
            int finalOdo = 0;
            if (Comms.status)
            {
                FormatDisplayAnnex1bParameters fdap = new FormatDisplayAnnex1bParameters();

                uint newOdo = fdap.FormatOdometer(_interfaceComms, TachoType.TachoNameId);
                // A uint above int.MaxValue wraps to a negative int in this cast, because the
                // default context is unchecked.
                finalOdo = (int)newOdo;
            }
            else
            {
                System.Diagnostics.Debug.WriteLine("GetData failed");
                System.Diagnostics.Debug.WriteLine("Error Code: " + Comms.errorCode);
            }

            CurrentOdometer = Math.Round(Convert.ToDouble(finalOdo), 3, MidpointRounding.AwayFromZero);

            // Zero is skipped only to avoid a pointless division, since 0/20 is still 0.
            if (finalOdo != 0)
            {
                CurrentOdometer /= 20;
            }

            return finalOdo;
        }

        /// <summary>
        /// Reads the current speed in a digital or analogue format and stores it in CurrentSpeed.
        /// The value is 0 when the link has failed or the type is neither.
        /// </summary>
        public double GetTachoSpeed()
        {
            double receivedspeed = 0;

            if (Comms.status)
            {
                KlineHeader.responseMesssage result;
                if (TachoType.IsDigital)
                {
                    result = _kLine.ReadData(_interfaceComms, KlineMessage.KlineDigitalRDITypes.CurrentSpeed);
                    _kLine.CheckForException(result);
                    // Provisional value. It is replaced below whenever the two-byte value is
                    // non-zero, and when that value is zero, byte 7 is zero anyway.
                    receivedspeed = result.receivedData[7];

                    // Builds a 16-bit big-endian value from bytes 7 and 8 via hex strings.
                    // Each byte is padded on the left, so a byte below 0x10 such as 0x5
                    // becomes "05".
                    string servicedata = string.Format("{0:x}", result.receivedData[7]);
                    string servicedata2 = string.Format("{0:x}", result.receivedData[8]);
                    servicedata = "00" + servicedata;
                    servicedata = servicedata.Substring(servicedata.Length - 2);
                    servicedata2 = "00" + servicedata2;
                    servicedata2 = servicedata2.Substring(servicedata2.Length - 2);
                    string varreceived = servicedata + servicedata2;

                    // Worked example: bytes 0x14 and 0x80 give "1480", which is 5248. Dividing by
                    // 256 gives a speed of 20.5, so the low byte carries the fraction in 1/256
                    // steps.
                    int rawSpeed = Convert.ToInt32(varreceived, 16);

                    if (rawSpeed != 0)
                    {
                        receivedspeed = Math.Round(rawSpeed / 256.0, 3);
                    }
                }

                if (TachoType.IsAnalogue)
                {
                    // The analogue speed is a whole number taken from byte 6 of the status record.
                    // Unlike the digital read, this response is not passed to CheckForException.
                    result = _kLine.ReadData(_interfaceComms, TachoType.TachoNameId, KlineMessage.KlineRDITypes.AspOemStatus, true);
                    receivedspeed = result.receivedData[6];

                }
            }

            CurrentSpeed = receivedspeed;

            Trace.WriteLine("BENCH TEST TACHO COMMANDS ::: GetTachoSpeed  ::: Returning value with speed :: " + receivedspeed);
            return receivedspeed;
        }

        /// <summary>
        /// Marks a test as running so StopTest will cancel it. A speed of 0 asks the provider to
        /// stop after the period, and any other speed starts generation at that speed with the
        /// current K factor. Both paths hand the provider a callback that passes a new
        /// BenchTestNextStepMessage to EA.Publish. The byte cast keeps speeds up to 250 from
        /// SpeedInRange unchanged.
        /// </summary>
        public virtual void SetTachoSpeed(int speed, int period, bool isFinalSpeed)
        {
            TestStarted = true;
            byte[] arguments = new byte[1];
            arguments[0] = (byte)speed;

            if (speed == 0)
            {
                _speedDataProvider.StopSpeed(period, () => EA.Publish(new BenchTestNextStepMessage()));
            }
            else
            {
                _speedDataProvider.StartSpeed((byte)speed, (ushort)Kfactor, period, () => EA.Publish(new BenchTestNextStepMessage()), isFinalSpeed);
            }

        }

        /// <summary>
        /// Schedules continuation once, after the given number of seconds. The period of 0 disables
        /// repeats. The callback runs on a thread-pool thread, so continuation must not assume the
        /// caller's thread. Each call replaces the stored timer reference.
        /// </summary>
        public void SetWaitTime(int durationInSeconds, Action continuation)
        {
            _duration = new Timer((a) =>
            {
                Debug.WriteLine("Waiting: Stopping after specified duration.");
                continuation();
            }, null, durationInSeconds * 1000, 0);
        }

        /// <summary>
        /// Digital tachos return byte 7 of the Duty1 response for driver 1, or of Duty2 for any
        /// other driver number. Analogue tachos read byte 6 on k1324 and byte 5 otherwise. A failed
        /// link or an unknown type returns 0.
        /// </summary>
        public virtual int GetDriverDuty(int driver)
        {
            int duty = 0;
            if (Comms.status)
            {
                if (TachoType.IsDigital)
                {
                    if (driver == 1)
                    {
                        KlineHeader.responseMesssage duty1Response = _kLine.ReadData(_interfaceComms, KlineMessage.KlineDigitalRDITypes.Duty1);
                        return duty1Response.receivedData[7];
                    }
                    KlineHeader.responseMesssage resp = _kLine.ReadData(_interfaceComms, KlineMessage.KlineDigitalRDITypes.Duty2);

                    return resp.receivedData[7];
                }
                if (TachoType.IsAnalogue)
                {
                    // The duty value sits one byte later in the k1324 response. For example,
                    // driver 2 on a k1324 reads index 6 of the Duty2 record.
                    int dutyAddress = TachoType.TachoId == EnumSupportedTachographModel.k1324 ? 6 : 5;

                    if (driver == 1)
                    {
                        duty = _kLine.ReadData(_interfaceComms, TachoType.TachoNameId, KlineMessage.KlineRDITypes.Duty1, true).receivedData[dutyAddress];
                    }
                    else
                    {
                        duty = _kLine.ReadData(_interfaceComms, TachoType.TachoNameId, KlineMessage.KlineRDITypes.Duty2, true).receivedData[dutyAddress];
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
        /// Writes a duty code of 2 or less, only for an analogue tacho with a good link and an
        /// initialised K-Line service. Each rejected case writes a trace line and nothing else.
        /// Driver 1 targets Duty1, and any other driver number targets Duty2.
        /// </summary>
        public virtual void SetDriverDuty(int driver, int duty)
        {
            byte[] arguments = new byte[1];

            if (duty <= 2)
            {
                arguments[0] = (byte)duty;

                if (Comms.status)
                {
                    if (TachoType.IsAnalogue)
                    {
                        if (_kLine.IsInitialised)
                        {
                            //Mode 0 = Card Only, 1=Period Only
                            byte mode = 0;

                            // Mode is fixed at 0 above, so this condition always holds and both
                            // drivers are written.
                            if (mode == 0 || (mode == 1 && driver == 1))
                            {
                                KlineHeader.responseMesssage result = _kLine.WriteData(_interfaceComms,
                                                                                       TachoType.TachoNameId,
                                                                                       driver == 1
                                                                                       ? KlineMessage.KlineRDITypes.Duty1
                                                                                       : KlineMessage.KlineRDITypes.Duty2,
                                                                                       arguments, true);
                                _kLine.CheckForException(result);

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
        /// Radio-style tachos with a good link return the K factor read directly, without setting
        /// Kfactor here; OpenComms stores it. FenmerexDuoBox and DigitalSystemAdvanced read it from
        /// their read-modify parameters and store it, without checking the link. Every other type
        /// returns 0.
        /// </summary>
        public int GetKfactor()
        {
            int kfactor = 0;

            if (Comms.status && TachoType.IsRadioStyle)
            {
                FormatDisplayAnnex1bParameters fdap = new FormatDisplayAnnex1bParameters();
                return fdap.FormatKfactor(_interfaceComms, TachoType.TachoNameId);
            }

            if (TachoType.TachoId == EnumSupportedTachographModel.FenmerexDuoBox || TachoType.TachoId == EnumSupportedTachographModel.DigitalSystemAdvanced)
            {
                IReadModifyDataProvider readModifyDataProvider = null;
                List<ReadModify> readModifyParameters = null;

                if (TachoType.TachoId == EnumSupportedTachographModel.FenmerexDuoBox)
                {
                    // Each supported model has its own read-modify provider, built over the same
                    // interface port.
                    readModifyDataProvider = new ReadModifyEgk100DataProvider(this.TachoType, _interfaceComms);
                }
                else
                {
                    readModifyDataProvider = new ReadModifyK1319DataProvider(this.TachoType, _interfaceComms);
                }

                //Get kFactor address from the db, as there are two possibilities...(different installer)
                readModifyParameters = readModifyDataProvider.GetAllReadModifyParameters();

                // If several K_Factor entries exist, the last one wins. A non-numeric value makes
                // int.Parse throw a FormatException. With no entry at all, the result is 0.
                foreach (ReadModify readModify in readModifyParameters)
                {
                    if (readModify.Type == ReadModifyParameterType.K_Factor)
                    {
                        kfactor = int.Parse(readModify.Value);
                    }
                }
                Kfactor = kfactor;

                return kfactor;

            }

            return kfactor;
        }

        /// <summary>
        /// Only K-Line tachos are handled; other types return false. The tacho's own time offset is
        /// read and parsed, the requested local time is shifted back by that offset, and the result
        /// is sent with the offset string appended. A failed link raises CommsFailed and returns
        /// false.
        /// </summary>
        public bool SendTimeToTacho(string time)
        {
            bool result = false;

            if (TachoType.KLine)
            {
                if (Comms.status)
                {
                   
                    FormatSendAnnex1bParameters fsap = new FormatSendAnnex1bParameters();
                    FormatDisplayAnnex1bParameters fdap = new FormatDisplayAnnex1bParameters();

                    //Time ZOne
                    string timezone = fdap.FormatTimeOffset(_interfaceComms, TachoType.TachoNameId);

                    Trace.WriteLine("BENCH TEST TACHO COMMANDS BEFORE  :::   " + timezone);

                    // The input must be non-null. After this step, the string must still parse as
                    // a TimeSpan such as "01:00" or "-01:00", or TimeSpan.Parse throws.
                    timezone = RemoveLeadingPlusSign(timezone);

                    Trace.WriteLine("BENCH TEST TACHO COMMANDS AFTER  :::   " + timezone);

                    TimeSpan offset = TimeSpan.Parse(timezone);

                    DateTime dt = DateTime.Today;

                    // Null means midnight today. Otherwise the time must be "H:M" with numeric
                    // parts, or the split and conversion throw.
                    if (time != null)
                    {
                        string[] timeParts = time.Split(':');
                        dt = dt.AddHours(Convert.ToDouble(timeParts[0]));
                        dt = dt.AddMinutes(Convert.ToDouble(timeParts[1]));
                    }

                    // Worked example: time "14:30" with offset "+01:00" becomes 13:30 the same
                    // day. An offset of "-01:00" gives 15:30, because subtracting a negative
                    // offset adds it.
                    DateTime currentDateTime = dt.AddMinutes(-offset.TotalMinutes);

                    // The date is taken from the converted time too, so a time the offset moves
                    // across midnight is sent with its own day.
                    DateTimeWrapper dtw = new DateTimeWrapper
                    {
                        Date = currentDateTime.Day + "." + currentDateTime.Month + "." + currentDateTime.Year,
                        Time = currentDateTime.Hour + ":" + currentDateTime.Minute,
                    };
                    // Only traces the reformatted date. The string actually sent is built
                    // separately on the next line.
                    Trace.WriteLine(FormatTimeDateForSending(dtw.ToString()) + " " + timezone);

                    // The appended timezone has had its leading plus removed, so a positive offset
                    // is sent without a sign.
                    result = fsap.FormatTimeDate(_interfaceComms, dtw + " " + timezone, TachoType.TachoNameId, ANOGLUE_RDI_RESPONSE);
                }
                else
                {
                    if (CommsFailed != null) CommsFailed(this, null);
                }
            }
            return result;
        }

        /// <summary>
        /// Sends a 5-byte speed sensor configuration built from the speed and the current K factor,
        /// without touching the speed data provider.
        /// </summary>
        public void SetTachoSpeedIncrement(int speed)
        {
            _interfaceComms.SendMessage(MessageTypes.SPEED_SENSOR_CONFIGURATION, 5, CreateBelgiumSpeedMessage(speed));
        }

        private byte[] CreateBelgiumSpeedMessage(int speed)
        {
            byte[] result;

            // BitConverter uses the machine's byte order. Indices 1 and 0 give the high and low
            // bytes of the lower 16 bits on a little-endian machine.
            byte[] speedToBytes = BitConverter.GetBytes(speed);
            byte[] kFactor = BitConverter.GetBytes(Kfactor);
            // Example: K factor 8000 (0x1F40) and speed 50 (0x0032) give {1, 0x1F, 0x40, 0x00,
            // 0x32}. Bits above the low 16 are not sent. The length, 5, matches the count passed
            // to SendMessage.
            byte[] arguments = { 1, kFactor[1], kFactor[0], speedToBytes[1], speedToBytes[0] };

            result = arguments;

            return result;
        }

        #endregion Used only in the close methods need to verify Anaologue and Digital do the same thing
        #region Attempts at date time for egk and hgv
        /// <summary>
        /// Parses with en-GB rules, so the wrapper's text is read day-first. The result puts the
        /// time first, then the date. It uses the current culture's short date with slashes
        /// replaced by dots, and the minute is not zero-padded, so 9:05 appears as "9:5".
        /// </summary>
        private string FormatTimeDateForSending(string currentDateTime)
        {
            DateTime localDate = DateTime.Parse(currentDateTime, new CultureInfo("en-GB"));

            string valueDateAxisX = localDate.Date.ToShortDateString().Replace("/", ".");
            string valueTimeAxisX = localDate.Hour + ":" + localDate.Minute;

            return valueTimeAxisX + " " + valueDateAxisX;
        }

        #endregion SetTime
        #region Handle Pulse Capture for Belgium

        /// <summary>
        /// Starts Belgian test pulse Generation
        /// </summary>
        public void StartCollectingPulses()
        {
            // A new token source is created on every start, so StopCollectingPulses can only
            // cancel the most recent task. The token is stored in a field that the loop reads.
            _cancellationTokenSource = new CancellationTokenSource();
            cancellationToken = _cancellationTokenSource.Token;
            _pulseGeneration = new Task(StartBelgianPulseCollection, this.cancellationToken);
            _pulseGeneration.Start();
        }

        /// <summary>
        /// Send message to collect pulses
        /// </summary>
        private void StartBelgianPulseCollection()
        {
            //enables pulse collection in the flash ifb
            ITachoType tachoType = this.Tdp.GetTachoTypeFromDB();

            // Reads the tacho type from the database again rather than using TachoType, then
            // starts capture for that model before the loop begins.
            this._interfaceComms.StartTachoPulseCapture(tachoType.TachoId);
            _cancelPulse = false;

            // Each pass waits up to 1 s for captured sensor data and then reads the pulse counts,
            // whether or not a response arrived. The loop ends when either the flag or the token
            // is set.
            while (!cancellationToken.IsCancellationRequested && !_cancelPulse)
            {
                //Wait 1 sec, then get the pulses collected, if we already recieved a pulse - return, triggering the loop to go direct to  get pulses

                bool pulseReceived = _interfaceComms.WaitForResponse(MessageTypes.CAPTURED_SENSOR_DATA, 1000, "BenchTestTachoCommands", false);

                //Break the loop as soon as cancellation is registered,to get around race conditions
                if (!cancellationToken.IsCancellationRequested && !_cancelPulse)
                {
                    // Kfactor must be non-zero, or this decimal division throws
                    // DivideByZeroException on the task. Example: a K factor of 8000 gives 125 per
                    // pulse, so 40 pulses add 5000 to the total.
                    decimal mileageKmPerHr = 1000000 / (decimal)Kfactor;

                    //Handle previously registered pulses
                    PulseCaptureData.CapturedPulseData capturedPulses = _interfaceComms.GetCapturedPulses();
                    _belgianDistanceCovered += (decimal)capturedPulses.wFactorCount * mileageKmPerHr;
                }
            }

            // Runs on the task thread after the loop ends. A communication error thrown here
            // faults the task.
            this.StopThePulses();
        }

        /// <summary>
        /// Sets the flag before asking the board to stop capture, so the loop cannot start another
        /// pass even if the stop call throws.
        /// </summary>
        private void StopThePulses()
        {
            //Cancel to stop use of resources.
            _cancelPulse = true;

            try
            {
                _interfaceComms.StopTachoPulseCapture();
            }
            catch (Common.XCut.SyleliaExceptions.SyleliaCommunicationException ex)
            {
                Trace.WriteLine("BENCH TEST TACHO COMMANDS : StopThePulses: Timed out on an attempt");
                //Ignore the NET timeouts and fail on all other communications exception
                if (ex.ErrorCode != EnumErrorCode.CommunicationLost)
                    throw;

                // A CommunicationLost error is swapped for a TimedOut SyleliaCommunicationException;
                // every other communication error is rethrown unchanged.
                throw new Common.XCut.SyleliaExceptions.SyleliaCommunicationException("Tried to stop sending speed to the tacho, timed out, and getting no love in return. I'm outta here!", EnumErrorCode.TimedOut, new Common.XCut.SyleliaExceptions.SyleliaAppExtendedExceptionInfo());
            }
        }

        /// <summary>
        /// Stops Belgian test pulse Generation
        /// </summary>
        public void StopCollectingPulses()
        {
            // The flag alone ends the loop after its current wait. The cancel and the 1 s join
            // apply only when a task exists and is still running. If the task faulted, Wait
            // rethrows its error as an AggregateException.
            _cancelPulse = true;

            if (_cancellationTokenSource != null && !_cancellationTokenSource.IsCancellationRequested
                && _pulseGeneration != null && !_pulseGeneration.IsCompleted)
            {
                _cancellationTokenSource.Cancel();
                _pulseGeneration.Wait(1000);
            }
        }

        /// <summary>
        /// Gets the current distance covered, to use for the test
        /// Pulses are divided by 1,000,000
        /// Value is rounded to 1 decimal place
        /// </summary>
        public decimal GetBelgianTestMileage()
        {
            //32768 pulses is 0.1 m
            //1,000,000 pulses is ~ 3.052m

            var belgianTestMileage = _belgianDistanceCovered;
            if (belgianTestMileage != 0)
            {
                // Divides and rounds a copy, so the stored total keeps its pulses and a second
                // call returns the same value. Zero is left alone and returns zero.
                belgianTestMileage /= 1000000;
                belgianTestMileage = (Math.Round(belgianTestMileage, 1, MidpointRounding.AwayFromZero));
            }

            return belgianTestMileage;
        }

        /// <summary>
        /// Returns an empty string unchanged. Only a single leading plus is removed, so "+01:00"
        /// becomes "01:00" and "-01:00" is left as is. A null argument makes GetBytes throw
        /// ArgumentNullException.
        /// </summary>
        private string RemoveLeadingPlusSign(string inputString)
        {
            if (inputString != "")
            {
                byte[] ascii = System.Text.Encoding.ASCII.GetBytes(inputString);

                if (ascii[0] == 43) //IS It just a "+" char, if so remove.
                {
                    //Remove First Entry
                    inputString = inputString.Substring(1);
                }
            }

            return inputString;
        }

        /// <summary>
        /// Stops sending Kfactor pulses
        /// </summary>
        public void StopTachoSpeedBelgian()
        {
            
            // Only tells the interface board to stop K factor pulses. It does not touch the speed
            // data provider or the pulse-collection task.
            _interfaceComms.StopSendingKFactorPulses();   //Needed for second test
        }

        #endregion Handle Pulse Capture for Belgium
        #region Gets the time from the tacho
        /// <summary>
        /// Returns the tacho clock and a context byte. An open K-Line link on an Mtco1324 gives the
        /// converted time and 0. A K-Line tacho without an open link gives a default DateTime and
        /// 2. Any other model, or a non-K-Line tacho, throws NotSupportedException.
        /// </summary>
        public virtual Tuple<DateTime, byte> GetTachoClock()
        {
            DateTime returnTime = new DateTime();
            byte returnContextIndicator = 0;

            if (TachoType.KLine)
            {
                if (_commsStatusOpen)
                {
                    FormatDisplayAnnex1bParameters fdap = new FormatDisplayAnnex1bParameters();
                    uint time;
                    uint timeOffset;

                    if (TachoType.TachoId == EnumSupportedTachographModel.Mtco1324)
                    {
                        DateTimeConversion timeConverter = new DateTimeConversion();
                        DateTimeConversion.TimeStruct timeData = new DateTimeConversion.TimeStruct();

                        time = fdap.FormatTimeDate1324(_interfaceComms, TachoType.TachoNameId);
                        timeOffset = fdap.FormatTimeOffset1324(_interfaceComms, TachoType.TachoNameId);

                        //No TimeOffsetResponse
                        if (timeOffset != 0xfeffffff)
                        {
                            // Values above 0x7fffffff are treated as negative in two's complement.
                            // For example, 0xFFFFF1F0 becomes 3600, which is subtracted from the
                            // seconds count. The uint arithmetic is unchecked.
                            if (timeOffset > 0x7fffffff) //-
                            {
                                //do 2's compliment conversion
                                timeOffset = uint.MaxValue - timeOffset + 1;
                                time -= timeOffset;
                            }
                            else // +
                            {
                                time += timeOffset;
                            }
                        }

                        // The converted parts are added to DateTime.MinValue, which is day 1 of
                        // month 1 of year 1. That is why days, months and years are each reduced
                        // by 1. For example, years 2020 adds 2019 years and lands in 2020.
                        timeData = timeConverter.DateFromSeconds((ulong)time);
                        returnTime = returnTime.AddSeconds(timeData.seconds);
                        returnTime = returnTime.AddMinutes(timeData.minutes);
                        returnTime = returnTime.AddHours(timeData.hours);
                        returnTime = returnTime.AddDays(timeData.days - 1);
                        returnTime = returnTime.AddMonths(timeData.months - 1);
                        returnTime = returnTime.AddYears(timeData.years - 1);
                    }
                    else
                    {
                        throw new NotSupportedException();
                    }
                }
                else
                {
                    returnContextIndicator = 2;
                }
            }
            else
            {
                throw new NotSupportedException();
            }

            return new Tuple<DateTime, byte>(returnTime, returnContextIndicator);
        }

        #endregion Gets the time from the tacho
        /// <summary>
        /// Reads only the parameters whose flag is set and leaves the rest of the block at its
        /// defaults. Text values are stored as ASCII bytes. Each read goes straight to the
        /// interface port without checking Comms.status.
        /// </summary>
        public Annex1bTachoParameterBlock GetAnnex1bTachoParams(bool getK, bool getW, bool getL, bool getTyre, bool getVin, bool getVrn, bool getOdo, bool getSpAuth)
        {
            Annex1bTachoParameterBlock result = new Annex1bTachoParameterBlock();
            FormatDisplayAnnex1bParameters fdap = new FormatDisplayAnnex1bParameters();

            if (getK)
            {
                result.KFactor.Value = fdap.FormatKfactor(_interfaceComms, TachoType.TachoNameId);
            }

            if (getW)
            {
                result.WFactor.Value = fdap.FormatWfactor(_interfaceComms, TachoType.TachoNameId);
            }

            if (getL)
            {
                result.LFactor.Value = fdap.FormatLFactor(_interfaceComms, TachoType.TachoNameId);
            }

            if (getTyre)
            {
                result.TyreSize.Value = Encoding.ASCII.GetBytes(fdap.FormatTyreSize(_interfaceComms, TachoType.TachoNameId));
            }

            if (getVin)
            {
                result.Vin.Value = Encoding.ASCII.GetBytes(fdap.FormatVin(_interfaceComms, TachoType.TachoNameId));
            }

            if (getVrn)
            {
                result.Vrn.VehicleRegNumber = Encoding.ASCII.GetBytes(fdap.FormatVrn(_interfaceComms, TachoType.TachoNameId));
            }

            if (getOdo)
            {
                result.Odometer.Value = fdap.FormatOdometer(_interfaceComms, TachoType.TachoNameId);
            }


            if (getSpAuth)
            {
                // The authorised speed is divided by 256 and truncated to a byte. For example,
                // 23040 becomes 90.
                result.SpeedAuthorised.Value.Value = (byte)(fdap.FormatSpeedAuthorised(_interfaceComms, TachoType.TachoNameId) / 256);
            }

            return result;
        }


        #region Clock Test
        /// <summary>
        /// Subscribes the two handlers on every call, so starting twice on one instance runs each
        /// handler twice per result. The interface port is handed over before the test begins, so
        /// the clock test shares this instance's connection.
        /// </summary>
        public void StartClockTest()
        {
            _clockTestActionModel.ClockTestCompleted += _clockTestActionModel_ClockTestCompleted;
            _clockTestActionModel.ClockTestFailed += _clockTestActionModel_ClockTestFailed;

            _clockTestActionModel.InheritComms(this._interfaceComms);
            _clockTestActionModel.BeginTachoClockTest();
        }

        /// <summary>
        /// Cancels the running test and publishes a failed result with an empty message.
        /// </summary>
        void _clockTestActionModel_ClockTestFailed(object sender, EventArgs args)
        {
            _clockTestActionModel.CancelClockTest();
            EA.Publish(new IxladexBenchClockTestMessage(new ClockTestResultsArgs(false, "")));
        }

        /// <summary>
        /// Cancels the test once it has completed and publishes the model's result unchanged.
        /// </summary>
        void _clockTestActionModel_ClockTestCompleted(object sender, ClockTestResultsArgs args)
        {
            _clockTestActionModel.CancelClockTest();
            EA.Publish(new IxladexBenchClockTestMessage(args));
        }

        /// <summary>
        /// Forwards to the clock test model. The handlers added in StartClockTest stay subscribed.
        /// </summary>
        public void CancelClockTest()
        {
            _clockTestActionModel.CancelClockTest();
        }
        #endregion Clock Test

        /// <summary>
        /// Send the buzzer command.
        /// </summary>
        public void SoundBuzzer()
        {
            //Hard coded for Bench at the moment
            _interfaceComms.SendMessage(MessageTypes.BENCH_CONFIGURATION, 2, new byte[] { (byte)EnumBenchConfigurationType.Actuators, 0x7f});
        }


        /// <summary>
        /// Disposes this instance and writes any exception to the trace instead of rethrowing it.
        /// Callers therefore cannot tell whether release succeeded.
        /// </summary>
        public void CloseInterfaceComms()
        {
            try
            {
                this.Dispose();
            }
            catch (Exception ex)
            {
                Trace.WriteLine(string.Format("[BenchTestTachoCommands][CloseInterfaceComms] [EXCEPTION] : {0}", ex.Message));
            }
        }

        /// <summary>
        /// Waits 50 ms first, so the last message sent to the bench can get there before the speed
        /// provider is released. The timer is set to null after disposal, so a second disposal
        /// skips it. The speed provider must implement IDisposable, or the cast throws.
        /// </summary>
        protected override void DisposeOfManagedObjects()
        {
            if (this._interfaceComms != null)
            {
                this._interfaceComms.Wait(50);//Wait to allow message to get to the bench
            }

            if (_duration != null)
            {
                _duration.Dispose();
                _duration = null;
            }

            if (this._speedDataProvider != null)
            {
                ((IDisposable)this._speedDataProvider).Dispose();
            }

            base.DisposeOfManagedObjects();
        }

        /// <summary>
        /// Adds nothing of its own and only passes through to the base implementation.
        /// </summary>
        protected override void DisposeOfUnmanagedObjects()
        {
            base.DisposeOfUnmanagedObjects();
        }
    }
}
