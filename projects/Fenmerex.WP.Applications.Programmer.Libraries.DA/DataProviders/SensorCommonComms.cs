namespace Fenmerex.WP.Applications.Programmer.Libraries.DA.DataProviders
{
    using System.Diagnostics;

    using Common.Services.Contracts.KLine.Messaging;
    using Common.Services.Libraries.IFBoardComms;
    using Common.Services.Libraries.KLine.Messaging;
    using Common.Services.Libraries.ResourceDisposal;

    using Interfaces.DataProviders;

    /// <summary>
    /// Base class for sensor data providers.
    /// </summary>
    public class SensorCommonComms : CommsDisposableObject, ISensorCommonComms
    {
    #region Structures

        /// <summary>
        /// Finger print constructor param.
        /// </summary>
        protected const string FingerPrintParam = "fingerPrint";

        /// <summary>
        /// IFBoard comms constructor param.
        /// </summary>
        protected const string InterfaceCommsParam = "interfaceComms";

    #endregion

    #region Public Methods

    #region Initialisation methods

        /// <summary>
        /// Open a comms session for all other K-Line tachograph parameter applications.
        /// </summary>
        /// <param name="tacho">The type of tachograph being operated upon.</param>
        /// <param name="interfaceComms">Interface to the IFboard.</param>
        /// <param name="kLineMessageRoutines">kLine message protocol methods</param>
        /// <param name="fingerprint">K-Line finger print of the tacho</param>
        /// <returns>Returns true if comms was established otherwise false</returns>
        public bool OpenComms(string tacho, ref IInterfaceComms interfaceComms, ref IKLineMessageRoutines kLineMessageRoutines, IKLineFingerprint fingerprint)
        {
            // Start the communication process.
            Trace.WriteLine("Sensor Common Comms _ Start of OpenComms procedure");
            // Comms start with a 6000 timeout; on failure no tester present is sent and false is
            // returned.
            var responseMessage = kLineMessageRoutines.StartKlineComms(interfaceComms, 6000); 

            if (responseMessage.status == true)
            {
                byte testType = (byte)KLineMessageRoutines.Test.Kline;
                

                // The 2400, 2200 and 1324 use the FBUS test type for tester present; all others
                // use K-Line.
                if ((tacho == "2400") || (tacho == "2200") || (tacho == "1324"))
                {
                    testType = (byte)KLineMessageRoutines.Test.FBUS;
                }

                // Send the predetermined KWP message that shows the comms are set correctly.
                interfaceComms.ReceivedMessageType = MessageTypes.NoMessage;
                interfaceComms.Wait(50);
                kLineMessageRoutines.StartTesterPresent(interfaceComms,(KLineMessageRoutines.Test)testType);
            }

            return responseMessage.status;
        }

        /// <summary>
        /// Open a comms session for all other K-Line tachograph pair sensor parameter applications.
        /// </summary>
        /// <param name="tacho">The type of tachograph being operated upon.</param>
        /// <param name="interfaceComms">Interface to the IFboard.</param>
        /// <param name="kLineMessageRoutines">kLine message protocol methods</param>
        /// <param name="fingerprint">K-Line finger print of the tacho</param>
        /// <returns>Returns true if Pair comms was established otherwise false</returns>
        public bool OpenPairComms(string tacho, ref IInterfaceComms interfaceComms, ref IKLineMessageRoutines kLineMessageRoutines, IKLineFingerprint fingerprint)
        {
            // Start the communication process.
            Trace.WriteLine("Sensor Common Comms _ Start of OpenComms procedure");
            // Only comms are started; no tester present follows, unlike OpenComms.
            var responseMessage = kLineMessageRoutines.StartKlineComms(interfaceComms, 6000);

            return responseMessage.status;
        }

        /// <summary>
        /// Start a comms Session.
        /// </summary>
        /// <param name="tacho">Tacho Id string</param>
        /// <param name="interfaceComms">The IFBoardcomms interface</param>
        /// <param name="kLineMessageRoutines">The message class</param>
        /// <param name="fingerprint">The finper print required to determine security level</param>
        /// <returns>Bool indicating the session was successfully started</returns>
        public bool OpenSession(string tacho, ref IInterfaceComms interfaceComms, ref IKLineMessageRoutines kLineMessageRoutines, IKLineFingerprint fingerprint)
        {
            // Start the Session process.
            Trace.WriteLine("Sensor Common Comms _ Start of StartKlineSession procedure");

            byte testType = (byte)KLineMessageRoutines.Test.Kline;

            if ((tacho == "2400") || (tacho == "2200") || (tacho == "1324"))
            {
                testType = (byte)KLineMessageRoutines.Test.FBUS;
            }

            // The session always opens with FBUS, whatever tacho type; testType only affects
            // tester present.
            var responseMessage = kLineMessageRoutines.StartKlineSession(interfaceComms, (byte)KLineMessageRoutines.Test.FBUS, true);
            interfaceComms.Wait(20);
            
            if (responseMessage.status == true)
            {
                // when programming the 1381, unlocking the Write Finger Print register does NOT allow to Read the Sensor Pair data.
                if (tacho != "1381")
                {
                    Trace.WriteLine("Sensor Common Comms _ Start of SecurityProcess procedure");

                    if((tacho == "2400") || (tacho == "2200"))
                    {
                        // The 2400 and 2200 use the advanced security level, all others pass an
                        // empty level.
                        responseMessage = kLineMessageRoutines.SecurityProcess(interfaceComms, tacho, "ADVANCED");                        
                    }
                    else
                    {
                        responseMessage = kLineMessageRoutines.SecurityProcess(interfaceComms, tacho, string.Empty);
                    }
                    
                    interfaceComms.Wait(20);

                    if (responseMessage.status == true)
                    {
                        Trace.WriteLine("Sensor Common Comms _ Start of WriteFingerPrint procedure");
                        // The returned status is that of the fingerprint write, so a failed write
                        // makes the method return false even though tester present still starts.
                        responseMessage = kLineMessageRoutines.WriteFingerPrint(interfaceComms, tacho, fingerprint);
                        interfaceComms.Wait(20);
                        
                        kLineMessageRoutines.StartTesterPresent(interfaceComms, (KLineMessageRoutines.Test)testType);
                        interfaceComms.Wait(50);
                    }
                }
                else
                {
                    kLineMessageRoutines.StartTesterPresent(interfaceComms, (KLineMessageRoutines.Test)testType);
                    interfaceComms.Wait(50);
                }
               
            }

            return responseMessage.status;
        }

    #endregion

    #endregion

    #region Close Down Comms

        /// <summary>
        /// Close down a comms and a session.
        /// </summary>
        /// <param name="tacho">Tacho Id string</param>
        /// <param name="interfaceComms">The IFBoardcomms interface</param>
        /// <param name="kLineMessageRoutines">The message class</param>
        /// <returns>True if the comms and session were closed</returns>
        public bool CloseComms(string tacho, ref IInterfaceComms interfaceComms, ref IKLineMessageRoutines kLineMessageRoutines)
        {
            // Start the Session process.
            Trace.WriteLine("Sensor Common Comms : Start of close comms and session procedure");

            // Closing uses the write-state stop routine for both comms and session.
            var responseMessage = kLineMessageRoutines.StopCommsResourcesFromWriteState(interfaceComms, tacho);

            Trace.WriteLine("Sensor Common Comms : End of close comms and session procedure  : " + responseMessage.status);
            return  responseMessage.status;
        }


        /// <summary>
        /// Release managed resources.
        /// </summary>
        protected override void DisposeOfManagedObjects()
        {
            base.DisposeOfManagedObjects();
        }

        /// <summary>
        /// Release unmanaged resources.
        /// </summary>
        protected override void DisposeOfUnmanagedObjects()
        {
            base.DisposeOfUnmanagedObjects();
        }

    #endregion

    }
}
