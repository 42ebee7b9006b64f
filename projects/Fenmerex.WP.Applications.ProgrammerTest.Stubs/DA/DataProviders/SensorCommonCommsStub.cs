/*
 * Provides the K-Line open, session and close sequences used by the sensor data provider stubs.
 * Each sequence takes a tacho id string plus the interface comms and message routines to drive.
 * Opening comms and opening a session both finish by starting tester present, with routine id 2
 * for tachos "2400" and "1324" and 1 for the rest. A session runs extended diagnostic session,
 * then security, then fingerprint write, except for "1381", which goes straight to tester present.
 * Each method returns the status of the last response it kept.
 */
using System;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using Fenmerex.WP.Applications.Programmer.Libraries.DA.Interfaces.DataProviders;
using Fenmerex.WP.Common.Controls.ControlsXCut.KeyBoardControl;
using Fenmerex.WP.Common.Services.Contracts.KLine.Messaging;
using Fenmerex.WP.Common.Services.Libraries.IFBoardComms;
using Fenmerex.WP.Common.Services.Libraries.KLine;
using Fenmerex.WP.Common.Services.Libraries.KLine.Messaging;
using Fenmerex.WP.Common.Services.Libraries.ResourceDisposal;
using Fenmerex.WP.Common.XCut.Enum;
using Fenmerex.WP.Common.XCut.SyleliaExceptions;
using Fenmerex.WP.Resources.Properties;
using KlineMessage = Fenmerex.WP.Common.Services.Libraries.KLine.KlineMessage;

namespace Fenmerex.WP.Applications.ProgrammerTest.Stubs.DA.DataProviders
{
    /// <summary>
    /// A common implementation of the ISensorCommonComms interface.
    /// </summary>
    public class SensorCommonCommsStub : CommsDisposableObject, ISensorCommonComms
    {
        #region Constant & readonly fields

        protected const string FingerPrintParam = "fingerPrint";
        protected const string InterfaceCommsParam = "interfaceComms";

        #endregion

        /// <summary>
        /// StartKlineComms is given 6000, and tester present starts only when that call reports
        /// success.
        /// </summary>
        public bool OpenComms(string tacho, ref IInterfaceComms interfaceComms, ref IKLineMessageRoutines kLineMessageRoutines,
            IKLineFingerprint fingerprint)
        {
            Trace.WriteLine("Sensor Common Comms _ Start of OpenComms procedure");

            KlineHeader.responseMesssage responseMessage = kLineMessageRoutines.StartKlineComms(interfaceComms, 6000);
            if (responseMessage.status)
            {
                Byte routineId = 1;
                if (tacho == "2400" || tacho == "1324")
                {
                    routineId = 2;
                }

                // The received message type is cleared before tester present starts.
                interfaceComms.ReceivedMessageType = MessageTypes.Message_None;
                interfaceComms.Wait(50);

                // The byte is cast to the Test enum, so 1 and 2 have to stay valid members of it.
                kLineMessageRoutines.StartTesterPresent(interfaceComms, (KLineMessageRoutines.Test)routineId);

            }

            return responseMessage.status;
        }

        /// <summary>
        /// Only starts K-Line comms; unlike OpenComms, no tester present follows.
        /// </summary>
        public bool OpenPairComms(string tacho, ref IInterfaceComms interfaceComms, ref IKLineMessageRoutines kLineMessageRoutines,
            IKLineFingerprint fingerprint)
        {
            Trace.WriteLine("Sensor Common Comms _ Start of OpenComms procedure");
            KlineHeader.responseMesssage responseMessage = kLineMessageRoutines.StartKlineComms(interfaceComms, 6000);

            return responseMessage.status;
        }

        public bool OpenSession(string tacho, ref IInterfaceComms interfaceComms, ref IKLineMessageRoutines kLineMessageRoutines,
            IKLineFingerprint fingerprint)
        {
            Trace.WriteLine("Sensor Common Comms _ Start of StartKlineSession procedure");

            // Picked the same way as in OpenComms: 2 for "2400" and "1324", otherwise 1.
            Byte testerPresentId = 1;
            if (tacho == "2400" || tacho == "1324")
            {
                testerPresentId = 2;
            }

            KlineHeader.responseMesssage responseMessage = kLineMessageRoutines.StartKlineSession(interfaceComms, (byte)KlineSessions.extendedDiagnosticSession, true);
            interfaceComms.Wait(20);
            // If the session fails to open, nothing else is sent and false is returned.
            if (responseMessage.status)
            {
                // "1381" skips security and the fingerprint write and only starts tester present.
                if (tacho != "1381")
                {
                    Trace.WriteLine("Sensor Common Comms _ Start of SecurityProcess procedure");

                    // "2400" asks SecurityProcess for "ADVANCED"; every other tacho passes an
                    // empty level.
                    if (tacho == "2400")
                    {
                        responseMessage = kLineMessageRoutines.SecurityProcess(interfaceComms, tacho, "ADVANCED");
                    }
                    else
                    {
                        responseMessage = kLineMessageRoutines.SecurityProcess(interfaceComms, tacho, "");
                    }
                    
                    interfaceComms.Wait(20);

                    // The fingerprint write and tester present follow only a successful security
                    // step. After a failed step the method returns false with no tester present
                    // started.
                    if (responseMessage.status)
                    {
                        Trace.WriteLine("Sensor Common Comms _ Start of WriteFingerPrint procedure");

                        // The method returns the fingerprint write's status, but tester present
                        // starts whether or not that write succeeded.
                        responseMessage = kLineMessageRoutines.WriteFingerPrint(interfaceComms, tacho, fingerprint);
                        interfaceComms.Wait(20);
                        kLineMessageRoutines.StartTesterPresent(interfaceComms, (KLineMessageRoutines.Test)testerPresentId);
                        interfaceComms.Wait(50);
                    }
                }
                else
                {
                    kLineMessageRoutines.StartTesterPresent(interfaceComms, (KLineMessageRoutines.Test)testerPresentId);
                    interfaceComms.Wait(50);
                }
            }

            return responseMessage.status;
        }

        public bool CloseComms(string tacho, ref IInterfaceComms interfaceComms, ref IKLineMessageRoutines kLineMessageRoutines)
        {
            Trace.WriteLine(@"Sensor Common Comms : Start of close comms and session procedure");

            // Stops the comms resources from the write state and returns that status unchanged.
            KlineHeader.responseMesssage responseMessage = kLineMessageRoutines.StopCommsResourcesFromWriteState(interfaceComms, tacho);

            Trace.WriteLine(string.Format(@"Sensor Common Comms : End of close comms and session procedure  : {0}", responseMessage.status));

            return responseMessage.status;
        }


        /// <summary>
        /// Disposes of the managed objects.
        /// </summary>
        protected override void DisposeOfManagedObjects()
        {
            // Holds nothing of its own to release, so both disposal overrides just defer to the
            // base.
            base.DisposeOfManagedObjects();
        }

        /// <summary>
        /// Disposes of the unmanaged objects.
        /// </summary>
        protected override void DisposeOfUnmanagedObjects()
        {
            base.DisposeOfUnmanagedObjects();
        }
    }
}
