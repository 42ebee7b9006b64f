/*
 * Decodes a buffer of 13-byte tachograph CAN frames into a TachoAgnosticCanBusData. Only the first
 * byte array of ReceivedData is read. For each frame a 32-bit identifier is built from its first
 * bytes and matched against three pairs of known IDs: odometer and trip; date, time and time
 * offset; and duty, card, overspeed and speed fields. Frames with other IDs are skipped. Only the
 * setters for recognised frames are called, so fields not present in a batch keep the values they
 * already had in the target object.
 */
namespace Fenmerex.WP.Applications.Programmer.Libraries.BL.Models
{
    using System.Threading;
    using Fenmerex.WP.Applications.Programmer.Libraries.DA.DataModels;
    using Fenmerex.WP.Applications.Programmer.Libraries.DA.Interfaces.DataModels;
    using Fenmerex.WP.Common.XCut.Enum;

    public class CanBusDataParser
    {
        /// <summary>
        /// The target is passed by ref and updated through its setters; a caller that passes the
        /// same object each time accumulates values across calls.
        /// </summary>
        public static void Parse(ITachoCanBusData recData, ref TachoAgnosticCanBusData tachoCanBusData,
            CancellationTokenSource cancellationToken)
        {
            // Cancellation is checked once here only; after this the whole buffer is parsed.
            if (

                cancellationToken.IsCancellationRequested)
                return;

            var canBusSpeed = recData.CanBusSpeed;
            var canBusMessageType = recData.CanBusMessageType;

            var receivedData = recData.ReceivedData.ToArray();


            #region FOR THE NUMBER OF CAN BUS MESSAGES

            // Integer division drops a trailing partial frame: 40 bytes gives 3 frames, and the
            // last byte is ignored.
            byte numberOfMessages = (byte) (receivedData[0].Length/13);

            for (byte mesgLoop = 0; mesgLoop < numberOfMessages; mesgLoop++)
            {
                // Byte offset of the frame's start: frame 2 starts at 26.
                var mesgPtr = (byte) (mesgLoop*13);



                #region EVALUATE THE TRANSFER IDENTIFICATOR

                uint canBusId;
                // This branch and the typed 500 branch build the same identifier from bytes 0 to
                // 3, big-endian: 96 00 00 00 gives 0x96000000.
                if (!canBusSpeed)
                {
                    //250KB
                    //Extract the CAN BUS ID from the data
                    canBusId = receivedData[0][3 + mesgPtr];
                    canBusId += (uint) receivedData[0][2 + mesgPtr] << 8;
                    canBusId += (uint) receivedData[0][1 + mesgPtr] << 16;
                    canBusId += (uint) receivedData[0][0 + mesgPtr] << 24;
                }
                else
                {
                    //500KB
                    if (canBusMessageType == EnumCanBusMessageType.None)
                    {
                        //None
                        //The received message did not contain any data - see if the TF_LOW register holds any 
                        //pertinent data
                        canBusId = 0;
                        // Only bytes 0 and 1 are used and the low 16 bits stay zero, so only
                        // 0x96000000, 0xB6000000 or 0x76000000 can match below.
                        canBusId += (uint) receivedData[0][1 + mesgPtr] << 16;
                        canBusId += (uint) receivedData[0][0 + mesgPtr] << 24;                        
                    }
                    else
                    {
                        //Extract the CAN BUS ID from the data
                        canBusId = receivedData[0][3 + mesgPtr];
                        canBusId += (uint) receivedData[0][2 + mesgPtr] << 8;
                        canBusId += (uint) receivedData[0][1 + mesgPtr] << 16;
                        canBusId += (uint) receivedData[0][0 + mesgPtr] << 24;
                    }
                }

                #endregion

                #region SWITCH ON CAN BUS ID

                // Each group accepts two IDs, one with zero low bytes and one full 32-bit value,
                // and decodes both the same way.
                switch (canBusId)
                {
                    #region ODOMETER AND TRIP

                    case 0x96000000:
                    case 0xC7EAC1EE:
                        // Bytes 5 to 8 are little-endian, unlike the identifier. The odometer is
                        // raw / 200, so raw 2,000,000 gives 10,000.
                        uint simpleRawData = receivedData[0][5 + mesgPtr];
                        simpleRawData += (uint) receivedData[0][6 + mesgPtr] << 8;
                        simpleRawData += (uint) receivedData[0][7 + mesgPtr] << 16;
                        simpleRawData += (uint) receivedData[0][8 + mesgPtr] << 24;

                        tachoCanBusData.SetOdometer(simpleRawData/200D);

                        // Trip uses the same layout and scale from bytes 9 to 12.
                        simpleRawData = receivedData[0][9 + mesgPtr];
                        simpleRawData += (uint) receivedData[0][10 + mesgPtr] << 8;
                        simpleRawData += (uint) receivedData[0][11 + mesgPtr] << 16;
                        simpleRawData += (uint) receivedData[0][12 + mesgPtr] << 24;

                        tachoCanBusData.SetTrip(simpleRawData/200D);

                        break;

                    #endregion

                    #region DATE - TIME - TIME OFFSET

                    case 0xB6000000:
                    case 0xC7EAE6EE:
                        var binData = new byte[3];
                        // Frame order is day (8), month (9), year (10), but the array is passed to
                        // SetDate as month, day, year.
                        binData[0] = receivedData[0][9 + mesgPtr]; //Month (0-11)
                        binData[1] = receivedData[0][8 + mesgPtr]; //Day
                        binData[2] = receivedData[0][10 + mesgPtr]; //Year

                        tachoCanBusData.SetDate(binData);

                        var hoursMins = new byte[2];
                        // Bytes are taken in reverse order: hours from 7 then minutes from 6, and
                        // the offset from 12 then 11.
                        hoursMins[0] = receivedData[0][7 + mesgPtr]; //Hours
                        hoursMins[1] = receivedData[0][6 + mesgPtr]; //Mins

                        tachoCanBusData.SetTime(hoursMins);

                        var timeOffset = new byte[2];
                        timeOffset[0] = receivedData[0][12 + mesgPtr];
                        timeOffset[1] = receivedData[0][11 + mesgPtr];

                        tachoCanBusData.SetTimeOffset(timeOffset);
                        break;

                    #endregion

                    #region DRIVER 1 DUTY - DRIVE - SPEED - OUTPUT SHAFT SPEED - SPEED

                    case 0x67EA6CEE:
                    case 0x76000000:
                        // Byte 5 holds bits 0-2 for driver duty, bits 3-5 for crew duty and bits
                        // 6-7 for drive: 0x4B gives 3, 1 and 1.
                        byte bitData = receivedData[0][5 + mesgPtr];

                        tachoCanBusData.SetDriverDuty((byte) (bitData & 0x07));
                        tachoCanBusData.SetCrewDuty((byte) ((bitData & 0x38) >> 3));
                        tachoCanBusData.SetDrive((byte) ((bitData & 0xC0) >> 6));

                        bitData = receivedData[0][6 + mesgPtr];

                        // Byte 6 holds the driver 1 time in its low nibble, the card in bits 4-5
                        // and overspeed in bits 6-7; byte 7 uses the same layout for driver 2,
                        // without overspeed.
                        tachoCanBusData.SetDriver1Time((byte) (bitData & 0x0F));
                        tachoCanBusData.SetDriver1Card((byte) ((bitData & 0x30) >> 4));
                        tachoCanBusData.SetOverspeed((byte) ((bitData & 0xC0) >> 6));

                        bitData = receivedData[0][7 + mesgPtr];

                        tachoCanBusData.SetDriver2Time((byte) (bitData & 0x0F));
                        tachoCanBusData.SetDriver2Card((byte) ((bitData & 0x30) >> 4));

                        // Little-endian from bytes 9 and 10, then divided by 8: 0x40, 0x1F gives
                        // 0x1F40 = 8000, so 1000. Raw values above 0xFAFF become 0.
                        var binShafSpeed = (ushort) ((receivedData[0][10 + mesgPtr] << 8) + receivedData[0][9 + mesgPtr]);
                        if (binShafSpeed > 0xFAFF)
                        {
                            binShafSpeed = 0;
                        }
                        tachoCanBusData.SetOutputShaftSpeed(binShafSpeed/8D);

                        // Bytes 11 and 12 are divided by 256: raw 0x5000 = 20480 gives 80; the
                        // same 0xFAFF cut-off applies.
                        var binSpeed = (ushort) ((receivedData[0][12 + mesgPtr] << 8) + receivedData[0][11 + mesgPtr]);
                        if (binSpeed > 0xFAFF)
                        {
                            binSpeed = 0;
                        }
                        tachoCanBusData.SetSpeed(binSpeed/256D);

                        break;

                        #endregion
                }
            }

            #endregion

            #endregion
        }
    }
}
