using System;
using System.Threading;
using Fenmerex.WP.Applications.Programmer.Libraries.DA.Interfaces.DataProviders;
using Fenmerex.WP.Applications.Programmer.Libraries.DA.Interfaces.DataModels;
using Fenmerex.WP.Common.Services.Contracts.KLine.Messaging;
using Fenmerex.WP.Common.Services.Libraries.KLine;
using Fenmerex.WP.Common.Services.Libraries.KLine.Messaging;
using Fenmerex.WP.Common.Services.Libraries.IFBoardComms;
using Fenmerex.WP.Common.Services.Libraries.PulseCapture;
using Fenmerex.WP.Common.Helpers.CaliburnMicroExtensions;
using Fenmerex.WP.Common.XCut.Enum;
using Fenmerex.WP.Common.XCut.SyleliaExceptions;

namespace Fenmerex.WP.Applications.ProgrammerTest.Stubs.DA.DataProviders
{
    /// <summary>
    /// Pairing provider for digital sensors. It uses the comms port passed in by its settings
    /// provider and does not request a port of its own.
    /// </summary>
    public class SensorPairDigitalDataProviderStub : SensorCommonCommsStub, ISensorPairDigitalDataProvider
    {
        private IInterfaceComms _interfaceComms;
        private readonly IKLineFingerprint _fingerprint;
        
        /// <summary>
        /// The KLine message routines facilitate all read and write requests.
        /// </summary>
        private IKLineMessageRoutines kLineMessageRoutines = new KLineMessageRoutines();
        /// <summary>
        /// sets state of comms i.e. open or closed.
        /// </summary>
        private bool _commsState;
        /// <summary>
        /// Instantiate to zeros for the tachograph id.
        /// </summary>
        private string _tachoIdString;

        /// <summary>
        /// Only the fingerprint is checked for null. interfaceComms is stored as given and is used
        /// by every later call.
        /// </summary>
        public SensorPairDigitalDataProviderStub(IKLineFingerprint fingerprint, IInterfaceComms interfaceComms)
        {
            if (fingerprint == null) throw new ArgumentNullException("fingerprint");
            _fingerprint = fingerprint;
            _interfaceComms = interfaceComms;
        }

        /// <summary>
        /// Initiates the comms and it should handle the busy port situation .
        /// </summary>
        /// <param name="tacho"> Tacho id as a string.</param>
        /// <returns></returns>
        public bool StartComms(string tacho)
        {
            // The tacho id is kept so that the later close and routine-control calls address the
            // same tachograph.
            _tachoIdString = tacho;
            _interfaceComms.Wait(300);
            return OpenComms();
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
                // Only a session this instance opened is closed. With none open, the call reports
                // success. The finally block clears the state even if closing throws, so the next
                // StartComms opens again.
                return (_commsState) ? CloseComms(_tachoIdString, ref _interfaceComms, ref kLineMessageRoutines) : true;
            }
            finally
            {
                _commsState = false;
            }
        }

        /// <summary>
        /// open the produce for the first time only. 
        /// </summary>
        /// <returns></returns>
        private bool OpenComms()
        {
            bool returnValue = false;
            // Opens at most once. Repeated calls return true without touching the port until
            // CloseComms resets the state.
            if (!_commsState)
            {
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
                returnValue = true;
            }
            return returnValue;
        }

        /// <summary>
        /// Instruct the sender to enter pairing mode.
        /// </summary>
        /// <returns></returns>
        public bool PairSender(EnumSupportedTachographModel tachographModel,CancellationToken token)
        {
            return PairSenderSE5000(tachographModel,token);
        }

        /// <summary>
        /// Pair the pair sender for the SE5000 digital sensor.
        /// </summary>
        /// <returns></returns>
        private bool PairSenderSE5000(EnumSupportedTachographModel tachographModel, CancellationToken token)
        {
            byte resultCode = 0;

            // A session of type 0x03 must be running before routine control is sent.
            // CheckForException raises any failure in the reply.
            KlineHeader.responseMesssage kResponse = kLineMessageRoutines.StartKlineSession(_interfaceComms, 0x03, true);
            // Did we get an exception?
            kLineMessageRoutines.CheckForException(kResponse);

            _interfaceComms.Wait(20);
            //Just work out how many cycles we need to run this pairing session for
            byte counter = 0; 
            // The pair request repeats while the tachograph answers with a nack, up to 100 tries.
            // Each try waits about 300 ms, so the worst case is roughly 30 s.
            do
            {
                _interfaceComms.Wait(280);
                // Clearing the message type before each request means the next reply read belongs
                // to this request and not an earlier one.
                _interfaceComms.ReceivedMessageType = MessageTypes.None;
                _interfaceComms.Wait(20);
                kResponse = kLineMessageRoutines.RoutineControl(_interfaceComms, _tachoIdString, KlineMessage.KlineRoutineControlTypes.T1PairTheSender, token);
                counter++;
               
                // Check if we have requested a compile service to NOT perform this very long operation passing a cancellation token.
                if (token.IsCancellationRequested)
                {
                    // On cancellation the routine is stopped on the tachograph and the method
                    // returns false, skipping the result checks below.
                    kLineMessageRoutines.RoutineControl(_interfaceComms, _tachoIdString, KlineMessage.KlineRoutineControlTypes.T1StopRoutine);
                    return false;
                }

            } while (kResponse.nack && counter < 100);

            // we basically need to prepare ourselves for a long haul!
            if (_interfaceComms.ReceivedData[4] == 0x71)
            {
                // This branch runs only when byte 4 of the last reply is 0x71. It polls up to 100
                // times at 3800 ms intervals, so the worst case is about 380 s.
                counter = 0;
                do
                {
                    _interfaceComms.Wait(3800);
                    _interfaceComms.ReceivedMessageType = MessageTypes.None;
                    kResponse = kLineMessageRoutines.RoutineControl(_interfaceComms, _tachoIdString, KlineMessage.KlineRoutineControlTypes.T1RequestControlComplete, token);
                    if(!kResponse.status)
                    {
                        // A failed poll marks byte 0 of the received data with 0xFF. resultCode
                        // keeps its previous value, so the loop carries on.
                        _interfaceComms.ReceivedData[0] = 0xFF;
                    }
                    else
                    {
                        // Byte 8 holds the routine result. Any of 0x61 to 0x64 ends polling.
                        resultCode = _interfaceComms.ReceivedData[8];
                    }
                    counter ++;
                    
                // Check if we have requested a compile service to NOT perform this very long operation passing a cancellation token.
                if (token.IsCancellationRequested)
                {
                    kLineMessageRoutines.RoutineControl(_interfaceComms, _tachoIdString, KlineMessage.KlineRoutineControlTypes.T1StopRoutine);
                    return false;
                }

                } while (
                    (resultCode != 0x61) && (resultCode != 0x62) && (resultCode != 0x63) && (resultCode != 0x64)
                    && counter < 100);
            }
            else
            {
                // With no 0x71 reply, status is forced true so that the SE5000 stop below still
                // runs. resultCode stays 0, so the method still returns false.
                kResponse.status = true;
            }

            // The stop digital pair routine is fixed to readback after a no pull down. This is fine
            // for the 1324 mech and 1381 digital bench but not for the 1381 digital vehicle install and SE5000
            if (tachographModel == EnumSupportedTachographModel.SE5000 && kResponse.status)
            {
                // Only SE5000 gets an explicit stop here. A failed stop sets status false, which
                // makes the result false.
                kResponse.status = StopDigitalPairRoutine(token);
                kLineMessageRoutines.CheckForException(kResponse);
            }

            // Success requires result 0x61 or 0x62. A result of 0x63, 0x64, a poll timeout or a
            // result still at 0 all give false.
            return ((kResponse.status) && (resultCode == 0x61 || resultCode == 0x62)) ? true : false;
        }

        /// <summary>
        /// Stop the digital pair routine
        /// </summary>
        /// <param name="token">Cancellation token</param>
        /// <returns></returns>
        private bool StopDigitalPairRoutine(CancellationToken token)
        {
            // The wait and the cleared message type keep the stop reply separate from the last
            // poll reply.
            _interfaceComms.Wait(300);
            _interfaceComms.ReceivedMessageType = MessageTypes.None;
            KlineHeader.responseMesssage kResponse = kLineMessageRoutines.RoutineControl(_interfaceComms, _tachoIdString, KlineMessage.KlineRoutineControlTypes.T1StopRoutine, token);

            return kResponse.status;
        }

    }
}
