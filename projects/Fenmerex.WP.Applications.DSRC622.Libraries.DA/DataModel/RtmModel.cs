/*
 * Holds one RTM transaction as received: the encrypted tachograph payload and DSRC security data
 * as hex strings, plus the transaction time. RSE622CardDataProvider.DecryptRtmData joins the
 * payload and then the security data, decodes the hex and sends the result to the card.
 */
using System;
using Fenmerex.WP.Applications.DSRC622.Libraries.DA.Interfaces;

namespace Fenmerex.WP.Applications.DSRC622.Libraries.DA.DataModel
{
    public class RtmModel: IRtmModel
    {
        private string _encryptedTachographPayload;
        private string _dsrcSecurityData;
        private DateTime _dsrcTransactionTime;

        public string EncryptedTachographPayload
        {
            get { return _encryptedTachographPayload; }
            set { _encryptedTachographPayload = value; }
        }

        public string DsrcSecurityData
        {
            get { return _dsrcSecurityData; }
            set { _dsrcSecurityData = value; }
        }

        public DateTime DsrcTransactionTime
        {
            get { return _dsrcTransactionTime; }
            set { _dsrcTransactionTime = value; }
        }
    }
}
