/*
 * Carries a transaction's outcome as event data: a status text, a success flag and an optional
 * decrypted result that can only be set through its property.
 */
using System;
using Fenmerex.WP.Applications.DSRC651.Libraries.DA.Interfaces;

namespace Fenmerex.WP.Applications.DSRC651.Libraries.DA.Messages
{
    public class TransactionStatusEventArgs : EventArgs
    {
        public TransactionStatusEventArgs(string TransactionStatus, bool transactionOk)
        {
            // The parameter has the same name as the property, so "this." is required; without it
            // the parameter would be assigned to itself.
            this.TransactionStatus = TransactionStatus;
            TransactionOk = transactionOk;
        }

        public TransactionStatusEventArgs()
        {

        }

        private string _transactionStatus;
        public string TransactionStatus { get { return _transactionStatus; } set { _transactionStatus = value; } }

        private bool _transactionOk;
        public bool TransactionOk { get { return _transactionOk; } set { _transactionOk = value; } }

        /// <summary>
        /// Neither constructor sets this, so it stays null unless a sender assigns it after
        /// construction.
        /// </summary>
        private IDecryptedRtmData _decryptedData;
        public IDecryptedRtmData DecryptedData { get { return _decryptedData; } set { _decryptedData = value; } }
    }
}
