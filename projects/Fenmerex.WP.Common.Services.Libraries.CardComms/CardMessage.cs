/*
 * Holds the result of one card exchange as a struct with a validity flag, an error code, a NACK
 * flag and its own copy of the received bytes. It also builds that struct from raw reply data for
 * CardMessageRoutines.
 */
using System;
using Fenmerex.WP.Common.XCut;
using Fenmerex.WP.Common.XCut.Enum;


namespace Fenmerex.WP.Common.Services.Libraries.CardComms
{
    public class CardMessage
    {
        public struct responseMessage
        {
            #region Variables

            // Message Status. True if valid, false otherwise
            public bool status;

            // Error code returned in message	
            public EnumErrorCode errorCode;

            // Array for holding the received data
            public byte[] receivedData;

            public bool nack;

            #endregion

            #region Constructors

            public responseMessage(int msgLength)
            {
                this.receivedData = new byte[msgLength];
                this.status = false;
                this.errorCode = (EnumErrorCode)EnumErrorCode.NO_ERROR;
                this.nack = false;
            }

            #endregion
        };

        
        internal responseMessage DecodeCardResponseMessage(byte[] responseData, byte expectedResponse)
        {
            // The buffer is sized from the incoming data and then filled by copying, so later
            // changes to responseData don't reach the message. Status is set true and errorCode
            // stays NO_ERROR from the constructor.
            responseMessage message = new responseMessage(responseData.Length);

            Array.Copy(responseData, 0, message.receivedData, 0, responseData.Length);
            message.status = true;
            return message;
        }


    }
}
