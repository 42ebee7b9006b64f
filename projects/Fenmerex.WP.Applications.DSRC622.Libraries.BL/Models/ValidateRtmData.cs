/*
 * Takes encrypted tachograph data from OBU transaction messages, has the card data provider
 * decrypt it, and parses the decrypted bytes into a registration, two dates and a data timestamp.
 * The timestamp must lie within 120 seconds of the current UTC time. For the long transaction, the
 * frame error rate is also turned into a success percentage that must be above 99. A payload made
 * only of '0' characters counts as not activated and skips decryption. The constructor also
 * subscribes to static clsSM events whose handlers record decrypted bytes and card errors in
 * fields.
 */
using System;
using Fenmerex.WP.Applications.DSRC622.BL.Interfaces.Models;
using Fenmerex.WP.Applications.DSRC622.Libraries.DA.Interfaces;
using Fenmerex.WP.Common.Services.Libraries.DSRC622Comms.JsonModels;
using Fenmerex.WP.Applications.DSRC622.Libraries.DA.DataModel;
using Annex1BSmartCardNET;
using System.Globalization;
using Fenmerex.WP.Applications.DSRC622.Libraries.BL.Helpers;
using System.Diagnostics;
using System.Text;
using Fenmerex.WP.Common.Services.Libraries.DateTimeConversion;

namespace Fenmerex.WP.Applications.DSRC622.Libraries.BL.Models
{
    public class ValidateRtmData : IValidateRtmData
    {
        public ValidateRtmData(IRSE622CardDataProvider rSE622CardDataProvider)
        {
            this.rSE622CardDataProvider = rSE622CardDataProvider;
            decryptedDataAvailable = false;
            cardNotFoundError = false;

            // These are static events on clsSM, so each new instance adds its own handlers, and
            // those handlers write to this instance's fields.
            clsSM.OnDecryptedRtmDataAvailable += new clsSM.OnDecryptedRtmDataAvailableEventHandler(HandleRtmData);
            clsSM.OnCardNotFound += new clsSM.OnCardNotFoundEventHandler(HandleCardNotFound);
            clsSM.IncorrectCardDownloadAttempted += new clsSM.IncorrectCardDownloadAttemptedEventHandler(HandleIncorrectCardTypeDetected);

        }

        /// <summary>
        /// Reads the payload and security data from the short report element. If the payload is
        /// activated, the card decrypts it and is deactivated, and then the bytes are parsed and
        /// the timestamp checked. Otherwise a new result with TimestampOk false is returned.
        /// </summary>
        public IDecryptedRtmData ProcessRtmTransaction(ObuTransRoot obuTransRoot)
        {
            IDecryptedRtmData decryptedRtmData = new DecryptedRtmData();
            clsSM clsSM = new clsSM();
            IRtmModel rtmModel;
            RtmModel newRtmModel = new RtmModel();

            newRtmModel.EncryptedTachographPayload = obuTransRoot.ObuTrans.ObuTransDataElement.ObuTransReportElement.EncryptedTachographPayload;
            newRtmModel.DsrcSecurityData = obuTransRoot.ObuTrans.ObuTransDataElement.ObuTransReportElement.DSRCSecurityData;
            rtmModel = newRtmModel;

            Trace.WriteLine("Encrypted Payload Data RSE622: " + System.DateTime.Now.ToString() + "   " + rtmModel.EncryptedTachographPayload);
            Trace.WriteLine("Encrypted Security Data RSE622: " + System.DateTime.Now.ToString() + "   " + rtmModel.DsrcSecurityData);

            if (IsActivated(rtmModel))
            {
                cardResponse = rSE622CardDataProvider.DecryptRtmData(rtmModel);
                // The card is deactivated right after decryption and before parsing, so an
                // exception from parsing still leaves the card deactivated.
                rSE622CardDataProvider.DeactivateCard();

                decryptedRtmData = ParseDecryptedData(cardResponse);
                decryptedRtmData.TimestampOk = ValidateTimestamp(decryptedRtmData.RtmDataTimestamp);
            }
            else
            {
                decryptedRtmData.TimestampOk = false;
            }

            return decryptedRtmData;
        }

        /// <summary>
        /// Follows the same flow as ProcessRtmTransaction but reads the long report element and
        /// adds a frame-rate check. When the payload is not activated, FrameRatePercent and
        /// FrameRateOk are not set.
        /// </summary>
        public IDecryptedRtmData ProcessRtmExtendedTransaction(ObuTransLongRoot obuTransLongRoot)
        {
            IDecryptedRtmData decryptedRtmData = new DecryptedRtmData();
            clsSM clsSM = new clsSM();
            IRtmModel rtmModel;
            RtmModel newRtmModel = new RtmModel();

            newRtmModel.EncryptedTachographPayload = obuTransLongRoot.ObuTransLong.ObuTransLongDataElement.ObuTransLongReportElement.EncryptedTachographPayload;
            newRtmModel.DsrcSecurityData = obuTransLongRoot.ObuTransLong.ObuTransLongDataElement.ObuTransLongReportElement.DSRCSecurityData;
            rtmModel = newRtmModel;

            Trace.WriteLine("Encrypted Payload Data RSE622: " + System.DateTime.Now.ToString() + "   " + rtmModel.EncryptedTachographPayload);
            Trace.WriteLine("Encrypted Security Data RSE622: " + System.DateTime.Now.ToString() + "   " + rtmModel.DsrcSecurityData);

            if (IsActivated(rtmModel))
            {
                cardResponse = rSE622CardDataProvider.DecryptRtmData(rtmModel);
                rSE622CardDataProvider.DeactivateCard();

                decryptedRtmData = ParseDecryptedData(cardResponse);
                // FrameErrorRate is treated as a fraction. A rate of 0.005 gives (1 - 0.005) * 100
                // = 99.5 percent, which passes ValidateFrameCount, while 0.01 gives 99, which
                // fails.
                decryptedRtmData.FrameRatePercent = (1 - obuTransLongRoot.ObuTransLong.ObuTransLongDataElement.ObuTransLongReportElement.FrameErrorRate) * 100;
                if (ValidateTimestamp(decryptedRtmData.RtmDataTimestamp))
                {
                    decryptedRtmData.TimestampOk = true;
                }
                else
                {
                    decryptedRtmData.TimestampOk = false;
                }
                if (ValidateFrameCount(decryptedRtmData))
                {
                    decryptedRtmData.FrameRateOk = true;
                }
                else
                {
                    decryptedRtmData.FrameRateOk = false;
                }
            }
            else
            {
                decryptedRtmData.TimestampOk = false;
            }

            return decryptedRtmData;
        }

        /// <summary>
        /// Called by the clsSM event with the decrypted bytes. Input that is not a byte array
        /// throws, and a byte array sets decryptedDataAvailable.
        /// </summary>
        private void HandleRtmData(Array decryptedData)
        {
            Trace.WriteLine("Entering HandleRtmData");
            this.cardResponse = decryptedData as byte[];

            if (cardResponse != null)
            {
                decryptedDataAvailable = true;
            }
            else
            {
                throw new InvalidOperationException();
            }
        }

        private void HandleCardNotFound()
        {
            Trace.WriteLine("Entering HandleCardNotFound");
            this.cardNotFoundError = true;
        }

        /// <summary>
        /// An incorrect card type sets the same flag as a missing card.
        /// </summary>
        private void HandleIncorrectCardTypeDetected()
        {
            Trace.WriteLine("Entering HandleIncorrectCardType");
            this.cardNotFoundError = true;
        }

        /// <summary>
        /// Uses fixed offsets in the decrypted block: the registration in bytes 0–16, then 4-byte
        /// big-endian second counts at 36, 44 and 49. The response must be at least 53 bytes long,
        /// or Array.Copy throws.
        /// </summary>
        private IDecryptedRtmData ParseDecryptedData(byte[] cardResponse)
        {
            IDecryptedRtmData decryptedRtmData = new DecryptedRtmData();

            decryptedRtmData.Vrn = ParseForVrn(cardResponse);
            decryptedRtmData.LastCalibrationDate = ParseForDateTime(cardResponse, 36);
            decryptedRtmData.TachoConnectionDate = ParseForDateTime(cardResponse, 44);
            Trace.WriteLine("ABOUT TO PARSE DSRC DATE:");
            decryptedRtmData.RtmDataTimestamp = ParseForDateTime(cardResponse, 49);

            return decryptedRtmData;
        }

        /// <summary>
        /// Both times go through the same seconds conversion, so the difference is in seconds. A
        /// timestamp 90 s behind now gives 90 and passes, while one 121 s ahead gives -121 and
        /// fails.
        /// </summary>
        private bool ValidateTimestamp(DateTime rtmDataTimestamp)
        {
            double actualTime = GetDownloadDateAsTimeReal(DateTime.UtcNow);
            bool timeQualification = false;
            double rsE622Time = GetDownloadDateAsTimeReal(rtmDataTimestamp);
            double timeDifference = actualTime - rsE622Time;
            Trace.WriteLine("Time Difference in Seconds RSE622 : " + timeDifference.ToString()+ "    Actual Time : " + actualTime);
            if (timeDifference >= -120 && timeDifference <= 120)
            {
                timeQualification = true;
            }

            return timeQualification;
        }

        private string ParseForVrn(byte[] cardResponse)
        {
            String VRN = string.Empty;
            String codepage;
            Byte[] vrnArray = new Byte[17];

            // Byte 2 of the response selects the codepage. The response needs at least 17 bytes
            // for the copy below.
            if (!CodepageDictionary.CodepageValues.TryGetValue((int)cardResponse[2], out codepage))
            {
                codepage = "iso-8859-1";
            }

            // Copies bytes 0–16 into the array; the characters come from bytes 3–16, which is
            // 14 bytes, decoded with the codepage.
            Array.Copy(cardResponse, vrnArray, 17);
            string vrnText = Encoding.GetEncoding(codepage).GetString(vrnArray, 3, 14);

            for (int i = 0; i < vrnText.Length; i++)
            {
                char x = vrnText[i];
                // Control characters below 32 are dropped rather than replaced.
                if (x >= 32)
                {
                    VRN += x.ToString();
                }
            }
            return VRN;
        }

        /// <summary>
        /// Joins the four bytes into a big-endian hex string and parses it as seconds after the
        /// 1970 epoch. For example, bytes 00 00 0E 10 give "00000E10", which is 3600 seconds, one
        /// hour after the epoch. A value with the top bit set parses as a negative int and gives a
        /// date before 1970. The result has unspecified kind, and ValidateTimestamp compares it
        /// with UtcNow as if it were UTC.
        /// </summary>
        private DateTime ParseForDateTime(byte[] cardResponse, Int32 startItem)
        {
            DateTime newDate = new DateTime();
            byte[] dateArray = new byte[4];

            Array.Copy(cardResponse, startItem, dateArray, 0, 4);

            string hex = BitConverter.ToString(dateArray).Replace("-", string.Empty);
            int secondsSince1970 = int.Parse(hex, NumberStyles.HexNumber);

            TimeSpan timeSpan = new TimeSpan(0, 0, 0, secondsSince1970);
            DateTime dateTime = new DateTime(1970, 1, 1);

            newDate = dateTime.Add(timeSpan);
            Trace.WriteLine("RSE622 Calculated Time : " + newDate.ToString());

            return newDate;
        }
        
        /// <summary>
        /// Passes only percentages above 99 and up to 100, so exactly 99 fails.
        /// </summary>
        private bool ValidateFrameCount(IDecryptedRtmData decryptedRtmData)
        {
            if (decryptedRtmData.FrameRatePercent > 99 && decryptedRtmData.FrameRatePercent <= 100)
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Returns true at the first character other than '0'. An empty or all-zero payload counts
        /// as not activated, and a null payload throws.
        /// </summary>
        private bool IsActivated(IRtmModel rtmModel)
        {
            bool activated = false;
            string payload = rtmModel.EncryptedTachographPayload;
            for (int i = 0; i < payload.Length; i++)
            {
                Char c = payload[i];
                if (!c.ToString().Equals("0"))
                {
                    activated = true;
                    break;
                }
            }

            return activated;
        }

        /// <summary>
        /// Copies the date and time fields into a TimeStruct and takes SecondsFromDate from the
        /// DateTimeConversion library. Parts smaller than a second are dropped.
        /// </summary>
        private uint GetDownloadDateAsTimeReal(System.DateTime dt)
        {
            uint realTime = 0;
            var timeClass = new DateTimeConversion();
            DateTimeConversion.TimeStruct timeStruct = default(DateTimeConversion.TimeStruct);
            timeStruct.years = (ushort)(dt.Year);
            timeStruct.months = (byte)(dt.Month);
            timeStruct.days = (byte)(dt.Day);
            timeStruct.hours = (byte)(dt.Hour);
            timeStruct.minutes = (byte)(dt.Minute);
            timeStruct.seconds = (byte)(dt.Second);
            realTime = (uint)timeClass.SecondsFromDate(timeStruct);

            return realTime;
        }

        private IRSE622CardDataProvider rSE622CardDataProvider;
        /// <summary>
        /// Set only by the clsSM event handlers above.
        /// </summary>
        private bool decryptedDataAvailable;
        private bool cardNotFoundError;
        /// <summary>
        /// Written both by the Process methods after decryption and by HandleRtmData.
        /// </summary>
        private byte[] cardResponse;
    }
}
