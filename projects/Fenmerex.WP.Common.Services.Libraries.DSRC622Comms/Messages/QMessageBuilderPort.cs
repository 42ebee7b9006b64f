using Fenmerex.WP.Common.Services.Libraries.DSRC622Comms.Enumerations;
using Fenmerex.WP.Common.Services.Libraries.DSRC622Comms.Interfaces;
using System;

namespace Fenmerex.WP.Common.Services.Libraries.DSRC622Comms.Messages
{
    /// <summary>
    /// Constructs QDSRC622 messages.
    /// </summary>
    public class QMessageBuilderPort : IQMessageBuilderPort
    {
        /// <summary>
        /// Json string internal.
        /// </summary>
        private string jsonMessageField;

        /// <summary>
        /// Initializes a new instance of the <see cref="QMessageBuilderPort"/> class.
        /// </summary>
        public QMessageBuilderPort()
        {
        }

        /// <summary>
        /// Gets or sets Json message.
        /// </summary>
        public string JsonMessage
        {
            get { return jsonMessageField; }
            set { jsonMessageField = value; }
        }

        /// <summary>
        /// Returns the message type.
        /// </summary>
        public Enumerations.Enumerations.QMessageType GetMessageType()
        {
            // The checks run in a fixed order and each is a plain substring search over the whole
            // text. "Rq" is tested before "Rs" and "error", so a request that contains any of
            // those words is still reported as a request. Moving a check changes how mixed
            // messages are classified.
            if (JsonMessage.IndexOf("Rq") != -1)
            {
                return Enumerations.Enumerations.QMessageType.Request;
            }
            // An error reply is recognised before the general "Rs" check, so a response carrying
            // an error block is reported as Error rather than Response.
            if (JsonMessage.IndexOf("error") != -1)
            {
                return Enumerations.Enumerations.QMessageType.Error;
            }
            if (JsonMessage.IndexOf("Rs") != -1)
            {
                return Enumerations.Enumerations.QMessageType.Response;
            }
            if (JsonMessage.IndexOf("event") != -1)
            {
                return Enumerations.Enumerations.QMessageType.Event;
            }
            // Anything matching none of the markers falls through to Notification, including empty
            // text.
            return Enumerations.Enumerations.QMessageType.Notification;
        }

        /// <summary>
        /// Returns the message name followed by its suffix, if there is one.
        /// </summary>
        public string GetMessageName()
        {
            return MessageName() + MessageSuffix();
        }

        /// <summary>
        /// Returns whether the message starts with an opening brace.
        /// </summary>
        public bool IsValidFormat()
        {
            // Throws on an empty string, because Substring(0, 1) needs at least one character.
            // Leading whitespace makes the message count as invalid.
            if (JsonMessage.Substring(0, 1).Equals("{"))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Returns if the response is an error then the error code is returned.
        /// </summary>
        public int GetErrorCode()
        {
            // Assume no error
            int err = -1;

            // Declare
            int start = -1;
            int errorCode = -1;
            string code = string.Empty;

            err = JsonMessage.IndexOf("error");

            // Look for error
            if (err != -1)
            {
                // Skips the six characters of code":, so digits are read from just after the
                // colon. If "code" is absent, IndexOf gives -1 and the scan starts at index 5
                // instead.
                start = JsonMessage.IndexOf("code") + 6;
                for (int i = start; i < JsonMessage.Length; i++)
                {
                    if (JsonMessage[i].ToString().Equals("}"))
                    {
                        break;
                    }
                    else
                    {
                        char c = JsonMessage[i];
                        // Only digits and minus signs are collected up to the first closing brace.
                        // For example, "code": -12 } gives "-12", and any stray digits before the
                        // brace are appended too.
                        if (char.IsDigit(c) || c == '-')
                        {
                            code = code + c.ToString();
                        }
                    }
                }
            }

            // Parse to int
            int.TryParse(code, out errorCode);

            return errorCode;
        }

        /// <summary>
        /// Holds the first part of the message. 
        /// </summary>
        private string MessageName()
        {
            string name = string.Empty;

            char c;

            // Skips the opening brace and quote, so the name starts at the third character. For
            // {"PingRs":...} this reads "PingRs" and stops at the closing quote.
            string afterBrace = JsonMessage.Substring(2);
            for (int i = 0; i < afterBrace.Length; i++)
            {
                c = afterBrace[i];
                if (char.IsLetter(c))
                {
                    name = name + c;
                    continue;
                }
                else
                {
                    break;
                }
            }

            return name;
        }

        /// <summary>
        /// Holds the last part of the message, if there is one.
        /// </summary>
        private string MessageSuffix()
        {
            string suffix = string.Empty;
            // Only the first hyphen counts. Exactly two characters after it become the suffix, and
            // Substring throws if fewer than two remain.
            int index = JsonMessage.IndexOf("-");
            if (index != -1)
            {
                suffix = JsonMessage.Substring(index + 1, 2);
            }

            return suffix;
        }

        /// <summary>
        /// Returns True or False if the Json is a ECHO response.
        /// </summary>
        public bool IsEchoResponse()
        {
            int index = JsonMessage.IndexOf("ECHO_REPEAT_f013");
            if (index != -1)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Returns True or False if the Json is an EXTENDED_RTM response.
        /// </summary>
        public bool IsExtendedRtmResponse()
        {
            int index = JsonMessage.IndexOf("RTM_REPEAT_f014");
            if (index != -1)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Returns True or False if the Json is a ECHO message.
        /// </summary>
        public bool IsEchoRequest()
        {
            // Matches the echo model number as it appears after a colon, the same 61459 that
            // TransactionEchoStartRequest writes.
            int index = JsonMessage.IndexOf(":61459");
            if (index != -1)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Returns True or False if the Json is an EXTENDED_RTM message.
        /// </summary>
        public bool IsExtendedRtmRequest()
        {
            // Matches the extended-run model number 61460 written by TransactionLongStartRequest.
            int index = JsonMessage.IndexOf(":61460");
            if (index != -1)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Returns the message id.
        /// </summary>
        public int GetMessageId()
        {
            string code = string.Empty;

            // Takes the first "id" anywhere in the text, so an earlier key containing "id" would
            // be picked instead. The offset of 3 skips id":.
            int index = JsonMessage.IndexOf("id");
            char c;
            string afterId = JsonMessage.Substring(index + 3);
            for (int i = 0; i < afterId.Length; i++)
            {
                c = afterId[i];
                // Digits are collected until the first comma, and other characters are skipped.
                // int.Parse throws if no digits are found, or if the id is the last field with no
                // comma after it and later digits get appended.
                if (char.IsNumber(c))
                {
                    code = code + c;
                    continue;
                }
                else
                {
                    if (c.ToString() == ",")
                    {
                        break;
                    }
                }
            }
            return int.Parse(code);
        }
    }
}
