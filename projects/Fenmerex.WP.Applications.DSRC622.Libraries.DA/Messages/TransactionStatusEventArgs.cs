/*
 * Reports a transaction's outcome to listeners as status text, a success flag and, when assigned,
 * the decrypted RTM data. The two-argument constructor fills only the text and the flag, so
 * DecryptedData stays null unless a caller sets it. The parameterless constructor leaves all three
 * at null or false, and the public setters let any holder change them afterwards.
 */
using Fenmerex.WP.Applications.DSRC622.Libraries.DA.Interfaces;
using System;

namespace Fenmerex.WP.Applications.DSRC622.Libraries.DA.Messages
{
    public class TransactionStatusEventArgs : EventArgs
    {
        private string _TransactionStatus;
        private bool _transactionOk;
        private IDecryptedRtmData _decryptedData;

        public TransactionStatusEventArgs(string TransactionStatus, bool transactionOk)
        {
            this.TransactionStatus = TransactionStatus;
            TransactionOk = transactionOk;
        }

        public TransactionStatusEventArgs()
        {
        }

        public string TransactionStatus
        {
            get
            {
                return _TransactionStatus;
            }
            set
            {
                _TransactionStatus = value;
            }
        }

        public bool TransactionOk
        {
            get
            {
                return _transactionOk;
            }
            set
            {
                _transactionOk = value;
            }
        }

        public IDecryptedRtmData DecryptedData
        {
            get
            {
                return _decryptedData;
            }
            set
            {
                _decryptedData = value;
            }
        }
    }
}
