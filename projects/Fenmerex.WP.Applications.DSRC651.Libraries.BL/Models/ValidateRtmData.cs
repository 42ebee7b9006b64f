/*
 * Decrypts an RTM or extended RTM record through the card data provider, reads a registration
 * string and three timestamps from fixed offsets in the decrypted bytes, and marks the result by
 * whether the record's timestamp is within two minutes of the current UTC time. The extended path
 * also requires the frame-count ratio to exceed 90 percent before TimestampOk is set true. Each
 * parse first blocks the calling thread for five seconds.
 */
using System;
using System.Diagnostics;
using Fenmerex.WP.Applications.DSRC651.BL.Interfaces.Models;
using Fenmerex.WP.Applications.DSRC651.Libraries.DA.Interfaces;
using System.Globalization;
using System.Threading;
using Fenmerex.WP.Applications.DSRC651.Libraries.DA.DataModels;

namespace Fenmerex.WP.Applications.DSRC651.Libraries.BL.Models
{
    public class ValidateRtmData : IValidateRtmData
    {
        private IRSE651CardDataProvider rSE651CardDataProvider;

        public ValidateRtmData(IRSE651CardDataProvider rSE651CardDataProvider)
        {
            this.rSE651CardDataProvider = rSE651CardDataProvider;
        }

        /// <summary>
        /// Only the RtmDataTimestamp field feeds TimestampOk; the calibration and tacho connection
        /// dates are parsed but not checked here.
        /// </summary>
        public IDecryptedRtmData ProcessRtmTransaction(IRtmModel rtmModel)
        {
            IDecryptedRtmData decryptedRtmData = new DecryptedRtmData();
            byte[] decryptedData = rSE651CardDataProvider.DecryptRtmData(rtmModel);
            Trace.WriteLine("Encrypted Payload Data RSE650: " + DateTime.Now.ToString() + "   " + rtmModel.EncryptedTachographPayload);
            Trace.WriteLine("Encrypted Security Data RSE650: " + DateTime.Now.ToString() + "   " + rtmModel.DsrcSecurityData);
            decryptedRtmData = ParseDecryptedData(decryptedData);
            decryptedRtmData.TimestampOk = ValidateTimestamp(decryptedRtmData.RtmDataTimestamp);
            return decryptedRtmData;
        }

        public IDecryptedRtmData ProcessRtmExtendedTransaction(IRtmExtendedModel rtmExtendedModel)
        {
            IDecryptedRtmData decryptedRtmData = new DecryptedRtmData();
            byte[] decryptedData = rSE651CardDataProvider.DecryptRtmData(rtmExtendedModel);
            decryptedRtmData = ParseDecryptedData(decryptedData);

             // The frame count is checked only when the timestamp passes, because && stops at the
             // first false operand.
             if(ValidateTimestamp(decryptedRtmData.RtmDataTimestamp) && ValidateFrameCount(rtmExtendedModel))
             {
                 decryptedRtmData.TimestampOk = true;
             }
             else
             {
                 decryptedRtmData.TimestampOk = false;
             }
            return decryptedRtmData;
        }

        /// <summary>
        /// The byte array must hold at least 53 bytes, since the last read covers offsets 49 to 52,
        /// and a shorter array makes Array.Copy throw. The first 17 bytes give the registration,
        /// and each date comes from the four bytes at its offset.
        /// </summary>
        private IDecryptedRtmData ParseDecryptedData(byte[] cardResponse)
        {
            Thread.Sleep(5000);

            IDecryptedRtmData decryptedData = new DecryptedRtmData();
            decryptedData.Vrn = ParseForVrn(cardResponse);
            decryptedData.LastCalibrationDate = ParseForDateTime(cardResponse, 36);
            decryptedData.TachoConnectionDate = ParseForDateTime(cardResponse, 44);
            Trace.WriteLine("VALIDATE RTM DEBUG: ABOUT TO PARSE DSRC DATE:");
            decryptedData.RtmDataTimestamp = ParseForDateTime(cardResponse, 49);
            return decryptedData;
        }

        private bool ValidateTimestamp(DateTime rtmDataTimestamp)
        {
            DateTime actualtime = DateTime.UtcNow;
            bool validTimeStamp = false;

            // Positive when the record time is in the past; the window is plus or minus two
            // minutes against UTC, the time the card's seconds count from.
            double totalSeconds = (actualtime - rtmDataTimestamp).TotalSeconds;

            Trace.WriteLine("VALIDATE RTM DEBUG:  Time Difference in Seconds RSE650 : " + totalSeconds.ToString() + 
                "    Actual Time : " + actualtime);

            // Both ends are inclusive: a record 120 seconds old passes, while one 121 seconds old,
            // or one three minutes ahead (-180), fails.
            if (totalSeconds >= -120 && totalSeconds <= 120)
            {
                validTimeStamp = true;
            }
            return validTimeStamp;
        }

        /// <summary>
        /// Bytes below 32 are skipped rather than ending the string, so control bytes or zero
        /// padding anywhere in the 17 bytes are dropped and the remaining bytes are joined. Each
        /// kept byte becomes the char with the same code.
        /// </summary>
        private string ParseForVrn(byte[] cardResponse)
        {
            string vrn = string.Empty;
            byte[] tempBuffer = new byte[17];
            Array.Copy(cardResponse, tempBuffer, 17);

            for (int i = 0; i < tempBuffer.Length; i++)
            {
                int chash = tempBuffer[i];
                if (ValidCharacter(chash))
                {
                    char myChar = (char)chash;
                    vrn += myChar.ToString();
                }
            }
            return vrn;
        }

        private DateTime ParseForDateTime(byte[] cardResponse, int startItem)
        {
            DateTime calculatedTime = new DateTime();
            byte[] tempBuffer = new byte[4];
            Array.Copy(cardResponse, startItem, tempBuffer, 0, 4);
            // Reads the four bytes big-endian: for 00 00 01 2C the hex string is 0000012C, which
            // parses to 300 seconds, five minutes after the Unix epoch. With the top bit set, as
            // in 80 00 00 00, the hex parse yields a negative Int32 and the result falls before
            // the epoch.
            var byteString = BitConverter.ToString(tempBuffer).Replace("-", string.Empty);
            int timestampHex = Int32.Parse(byteString, NumberStyles.HexNumber);
            Trace.WriteLine("VALIDATE RTM DEBUG: INT TIME VALUE: " + timestampHex);
            TimeSpan buildInTime = new TimeSpan(0, 0, 0, timestampHex);
            DateTime unixEpoc = new DateTime(1970, 1, 1);
            calculatedTime = unixEpoc.Add(buildInTime);
            Trace.WriteLine(": VALIDATE RTM DEBUGRSE650 Calculated Time : " + calculatedTime.ToString());
            return calculatedTime;
        }



        private bool ValidCharacter(int testAscii)
        {
            if (testAscii >= 32 && testAscii <= 255)
                return true;
            else
                return false;
        }

        private bool ValidateFrameCount(IRtmExtendedModel rtmExtendedModel)
        {
            // Example: 95 frames sent and 100 received give 95, which passes; 90 sent and 100
            // received give exactly 90, which fails because the test is strictly greater than 90.
            double receivedRate = (double)rtmExtendedModel.FrameSent.Value / (double)rtmExtendedModel.FrameReceived.Value * 100;
            if (receivedRate > 90)
            {
                return true;
            }
            else
            {
                return false;
            }                
        }
    }
}
