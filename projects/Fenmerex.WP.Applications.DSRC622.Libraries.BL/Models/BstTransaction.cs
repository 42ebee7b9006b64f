/*
 * Runs a repeating BST test through the data provider. Each BstReportRoot reply either sends
 * another start request or ends the test through DsrcCompleteHandler, depending on StopBstTest and
 * a request counter. BstRunRoot replies carry a Bsts figure that is passed on through
 * DsrcSignalStrengthHandler. Both run and test replies overwrite the stored session id. Callers
 * subscribe to the events, call StartBstTransaction, and set StopBstTest to end the loop at the
 * next report.
 */
using System;
using Fenmerex.WP.Applications.DSRC622.BL.Interfaces.Models;
using Fenmerex.WP.Applications.DSRC622.Libraries.DA.Interfaces;
using Fenmerex.WP.Applications.DSRC622.Libraries.DA.Messages;
using Fenmerex.WP.Common.Services.Libraries.DSRC622Comms.Models;
using Fenmerex.WP.Common.Services.Libraries.DSRC622Comms.JsonModels;
using System.Diagnostics;

namespace Fenmerex.WP.Applications.DSRC622.Libraries.BL.Models
{
    
    

    public class BstTransaction : IBstTransaction
    {
        public BstTransaction(IRSE622DataProvider rSE622DataProvider)
        {
            this.rSE622DataProvider = rSE622DataProvider;
        }

        public event EventHandler<DsrcStrengthEventArgs> DsrcSignalStrengthHandler;
        public event EventHandler<RetryDsrcTestEventArgs> DsrcCompleteHandler;

        /// <summary>
        /// Unsubscribing before subscribing keeps one OnMessageReceived handler attached when the
        /// test is started again, because removing a handler that is not attached does nothing.
        /// Resetting the counter gives each run a fresh request limit.
        /// </summary>
        public void StartBstTransaction()
        {
            rSE622DataProvider.MessageReceivedHandler -= new EventHandler<QMessageEventArgs>(OnMessageReceived);
            rSE622DataProvider.MessageReceivedHandler += new EventHandler<QMessageEventArgs>(OnMessageReceived);

            testCounter = 0;
            SendBstStartRequest();
        }

        /// <summary>
        /// This flag is read only when a report arrives, so setting it ends the test at the next
        /// BstReportRoot rather than cancelling a request already sent.
        /// </summary>
        public bool StopBstTest
        {
            get { return stopBstTest; }
            set { stopBstTest = value; }
        }

        private void SendBstStartRequest()
        {
            rSE622DataProvider.StartBstTest();
        }

        private void ProcessBstTestRsRoot(QMessageEventArgs qMessageEventArgs)
        {
            // The unchecked cast relies on OnMessageReceived routing here only when InheritedType
            // names this type.
            BstTestRsRoot bstTestRsRoot = (BstTestRsRoot)qMessageEventArgs.QMessageParam;
            sid = bstTestRsRoot.BstTest_Rs.BstTestRsDataElement.Sid;
        }

        private void ProcessBstRunRoot(QMessageEventArgs qMessageEventArgs)
        {
            BstRunRoot bstRunRoot = (BstRunRoot)qMessageEventArgs.QMessageParam;
            sid = bstRunRoot.BstRun.BstRunDataElement.SessionId;
            int currentBsts = bstRunRoot.BstRun.BstRunDataElement.Bsts;
            // The Bsts count from each run message is forwarded unchanged as the signal strength.
            OnDsrcSignal(new DsrcStrengthEventArgs(currentBsts));
        }

        protected virtual void OnDsrcSignal(DsrcStrengthEventArgs e)
        {
            // Copying the delegate into a local before the null check stops a subscriber being
            // removed between the check and the call.
            EventHandler<DsrcStrengthEventArgs> handler = DsrcSignalStrengthHandler;

            if (handler != null)
            {
                handler(this, e);
            }
        }

        private void ProcessBstReportRoot(QMessageEventArgs qMessageEventArgs)
        {
            // Each report either sends the next start request or ends the test. A true
            // RetryDsrcTestEventArgs means the count limit was reached, and false means a stop was
            // requested.
            if (!StopBstTest)
            {
                // The counter starts at 0 and is increased once per report. After the first
                // request, 2001 further requests are sent, and the report that finds the counter
                // at 2001 raises the failure.
                if (testCounter > 2000)
                {
                    OnDsrcComplete(new RetryDsrcTestEventArgs(true));//Failure
                }
                else
                {
                    testCounter++;
                    SendBstStartRequest();
                }
            }
            else
            {
                OnDsrcComplete(new RetryDsrcTestEventArgs(false));
            }
        }

        /// <summary>
        /// Dispatches on the InheritedType string, and any other message type from the provider is
        /// ignored. Each handled message is traced with its JSON text and the local time.
        /// </summary>
        public void OnMessageReceived(object sender, QMessageEventArgs e)
        {
            switch (e.QMessageParam.InheritedType)
            {
                case "BstRunRoot":
                    Trace.WriteLine("BST RUN ROOT : " + e.QMessageParam.JSONMessage + "   -    " + System.DateTime.Now.ToString());
                    ProcessBstRunRoot(e);
                    break;
                case "BstTestRsRoot":
                    Trace.WriteLine("BST TEST ROOT : " + e.QMessageParam.JSONMessage + "   -    " + System.DateTime.Now.ToString());
                    ProcessBstTestRsRoot(e);
                    break;
                case "BstReportRoot":
                    Trace.WriteLine("BST REPORT ROOT : " + e.QMessageParam.JSONMessage + "   -    " + System.DateTime.Now.ToString());
                    ProcessBstReportRoot(e);
                    break;
                default:
                    break;
            }
        }

        protected virtual void OnDsrcComplete(RetryDsrcTestEventArgs e)
        {
            EventHandler<RetryDsrcTestEventArgs> handler = DsrcCompleteHandler;

            if (handler != null)
            {
                handler(this, e);
            }
        }

        private bool stopBstTest;

        private IRSE622DataProvider rSE622DataProvider;

        private int sid;
        /// <summary>
        /// Counts restarts since StartBstTransaction and is compared with 2000 at each report.
        /// </summary>
        private int testCounter;

    }
}
