/*
 * Turns a received JSON text into a typed message object, where the caller passes an identifier
 * string that picks the target type. Each known identifier maps to one JsonModels root type
 * through Newtonsoft.Json. The transaction, event, file and extended transaction types first pass
 * through RemoveCrc, which cuts off anything after the last closing brace. An identifier with no
 * case, or any exception while parsing, is logged to the console and yields an UnknownMessage, so
 * no exception leaves DeserializeJson.
 */
using Newtonsoft.Json;
using Fenmerex.WP.Common.Services.Libraries.DSRC622Comms.Interfaces;
using Fenmerex.WP.Common.Services.Libraries.DSRC622Comms.JsonModels;

namespace Fenmerex.WP.Common.Services.Libraries.DSRC622Comms.Messages
{
    public class QMessageDeserialize : IQMessageDeserialize
    {
        /// <summary>
        /// The identifier is matched exactly and case-sensitively against the switch labels. The
        /// receiver builds it by appending "Root" to the message name, so "PingRs" arrives here as
        /// "PingRsRoot".
        /// </summary>
        public IQMessage DeserializeJson(string jsonMessage, string messageIdentifier)
        {
            try
            {
                switch (messageIdentifier)
                {
                    // These request and response types are parsed from the text exactly as given,
                    // with no trimming of trailing characters.
                    case "ParamListRqRoot":
                        return JsonConvert.DeserializeObject<ParamListRqRoot>(jsonMessage);
                    case "ParamListRsRoot":
                        return JsonConvert.DeserializeObject<ParamListRsRoot>(jsonMessage);
                    case "ParamSetRqRoot":
                        return JsonConvert.DeserializeObject<ParamSetRqRoot>(jsonMessage);
                    case "ParamSetRsRoot":
                        return JsonConvert.DeserializeObject<ParamSetRsRoot>(jsonMessage);
                    case "StatusListRqRoot":
                        return JsonConvert.DeserializeObject<StatusListRqRoot>(jsonMessage);
                    case "StatusListRsRoot":
                        return JsonConvert.DeserializeObject<StatusListRsRoot>(jsonMessage);
                    case "PingRqRoot":
                        return JsonConvert.DeserializeObject<PingRqRoot>(jsonMessage);
                    case "PingRsRoot":
                        return JsonConvert.DeserializeObject<PingRsRoot>(jsonMessage);
                    case "TimeGetRqRoot":
                        return JsonConvert.DeserializeObject<TimeGetRqRoot>(jsonMessage);
                    case "TimeGetRsRoot":
                        return JsonConvert.DeserializeObject<TimeGetRsRoot>(jsonMessage);
                    case "TimeSetRqRoot":
                        return JsonConvert.DeserializeObject<TimeSetRqRoot>(jsonMessage);
                    case "TimeSetRsRoot":
                        return JsonConvert.DeserializeObject<TimeSetRsRoot>(jsonMessage);
                    case "RestartRqRoot":
                        return JsonConvert.DeserializeObject<RestartRqRoot>(jsonMessage);
                    case "RestartRsRoot":
                        return JsonConvert.DeserializeObject<RestartRsRoot>(jsonMessage);
                    case "BstTestRqRoot":
                        return JsonConvert.DeserializeObject<BstTestRqRoot>(jsonMessage);
                    case "BstTestRsRoot":
                        return JsonConvert.DeserializeObject<BstTestRsRoot>(jsonMessage);
                    case "BstStopRqRoot":
                        return JsonConvert.DeserializeObject<BstStopRqRoot>(jsonMessage);
                    case "BstStopRsRoot":
                        return JsonConvert.DeserializeObject<BstStopRsRoot>(jsonMessage);
                    case "BstReportRoot":
                        return JsonConvert.DeserializeObject<BstReportRoot>(jsonMessage);
                    case "BstRunRoot":
                        return JsonConvert.DeserializeObject<BstRunRoot>(jsonMessage);
                    case "TransModelListRqRoot":
                        return JsonConvert.DeserializeObject<TransModelListRqRoot>(jsonMessage);
                    case "TransModelListRsRoot":
                        return JsonConvert.DeserializeObject<TransModelListRsRoot>(jsonMessage);
                    case "TransBufClearRqRoot":
                        return JsonConvert.DeserializeObject<TransBufClearRqRoot>(jsonMessage);
                    case "TransBufClearRsRoot":
                        return JsonConvert.DeserializeObject<TransBufClearRsRoot>(jsonMessage);
                    case "TransStartRqRoot":
                        return JsonConvert.DeserializeObject<TransStartRqRoot>(jsonMessage);
                    case "TransStartRsRoot":
                        return JsonConvert.DeserializeObject<TransStartRsRoot>(jsonMessage);
                    case "TransStopRqRoot":
                        return JsonConvert.DeserializeObject<TransStopRqRoot>(jsonMessage);
                    case "TransStopRsRoot":
                        return JsonConvert.DeserializeObject<TransStopRsRoot>(jsonMessage);
                    // From here on the text goes through RemoveCrc first, so "{...}A1B2" is parsed
                    // as "{...}".
                    case "ObuTransRoot":
                        return JsonConvert.DeserializeObject<ObuTransRoot>(RemoveCrc(jsonMessage));
                    case "EventRoot":
                        return JsonConvert.DeserializeObject<EventRoot>(RemoveCrc(jsonMessage));
                    case "FileGetRsRoot":
                        return JsonConvert.DeserializeObject<FileGetRsRoot>(RemoveCrc(jsonMessage));
                    case "FileDataRoot":
                        return JsonConvert.DeserializeObject<FileDataRoot>(RemoveCrc(jsonMessage));
                    case "ObuTransEchoRoot":
                        return JsonConvert.DeserializeObject<ObuTransEchoRoot>(RemoveCrc(jsonMessage));
                    case "ObuTransLongRoot":
                        return JsonConvert.DeserializeObject<ObuTransLongRoot>(RemoveCrc(jsonMessage));
                    case "TransEchoStartRqRoot":
                        return JsonConvert.DeserializeObject<TransEchoStartRqRoot>(RemoveCrc(jsonMessage));
                    case "TransLongStartRqRoot":
                        return JsonConvert.DeserializeObject<TransLongStartRqRoot>(RemoveCrc(jsonMessage));
                    // An unknown identifier is not treated as an error: it is logged with the raw
                    // text and mapped to an UnknownMessage, which the caller can still stamp and
                    // forward.
                    default:
                        System.Console.WriteLine("MESSAGE_DEBUG UNKNOWN JSON MESSAGE " + messageIdentifier + "   " + jsonMessage);
                        return new UnknownMessage();
                }
            }
            catch (System.Exception ex)
            {
                // Malformed JSON or a type mismatch lands here. Only the exception message is
                // logged, not the text, and an UnknownMessage replaces the result.
                System.Console.WriteLine("MESSAGE_DEBUG ERROR FIRED WHEN DESERIALIZING JSON MESSAGE " + ex.Message);
                return new UnknownMessage();
            }
        }

        /// <summary>
        /// Returns the text up to and including its last '}' by scanning backwards from the end.
        /// Null or empty input is returned unchanged.
        /// </summary>
        private string RemoveCrc(string json)
        {
            if (!string.IsNullOrEmpty(json))
            {
                // Starting at the final index means the Substring below keeps the whole text when
                // no '}' exists: a 10-character string with no brace gives Substring(0, 10).
                var lastChar = json.Length - 1;
                for (var i = json.Length - 1; i >= 0; i--)
                {
                    if (json[i].ToString().Equals("}"))
                    {
                        lastChar = i;
                        break;
                    }
                }
                // With '}' at index 7 of a 12-character string, this keeps characters 0 to 7 and
                // drops the four after it.
                json = json.Substring(0, lastChar + 1);   //remove any crc that might exist
            }

            return json;
        }
    }
}
