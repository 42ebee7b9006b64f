/*
 * Holds one set of tachograph serial readings as display-ready strings. A caller decodes raw
 * values from serial messages and passes them to the Set methods, each of which formats one
 * reading and overwrites the matching property. Apart from SerialDataType, the properties have
 * private setters, so those methods are the only way for outside code to change them. The
 * constructor seeds most readings with the WPResources.WPNA text, so a reading that was never set
 * still shows that text. Clone gives a copy that can be kept while the original goes on being
 * updated.
 */
using System;
using Fenmerex.WP.Common.XCut.Enum;
using Fenmerex.WP.Resources.Properties;

namespace Fenmerex.WP.Applications.Programmer.Libraries.DA.DataModels
{
    public class TachoAgnosticSerialData : ICloneable
    {
        #region serial data fields

        //Current Date
        public string Date { get; private set; }

        //Current Time
        public string Time { get; private set; }

        //Working States
        public string WorkingStates { get; private set; }

        //Driver 1 State
        public string Driver1State { get; private set; }

        //Driver 2 State
        public string Driver2State { get; private set; }

        //Tacho State
        public string TachoState { get; private set; }

        //Speed
        public string Speed { get; private set; }

        //Odometer
        public string Odometer { get; private set; }

        //Trip
        public string Trip { get; private set; }

        //KFactor
        public string Kfactor { get; private set; }

        //Engine Speed
        public string EngineSpeed { get; private set; }

        //Speed Authorised
        public string SpeedAuthorised { get; private set; }

        //Additional Information
        public string AdditionalInformation { get; private set; }

        //VIN
        public string Vin { get; private set; }

        //DIN1
        public string Din1 { get; private set; }

        //DIN2
        public string Din2 { get; private set; }

        //VRN
        public string Vrn { get; private set; }

        //RMS
        public string Rms { get; private set; }

        //Revs
        public string Revs { get; private set; }

        //Duty
        public string Duty { get; private set; }

        //Flags
        public string Flags { get; private set; }

        //Speed Dil Setting
        public string SpeedDilSetting { get; private set; }

        //Pulses per engine revolution
        public string PulsesPerEngineRev { get; private set; }

        //Revs calibration data
        public string RevsCalibrationData { get; private set; }

        //Revs events
        public string RevsEvents { get; private set; }

        //RSL Dil switch
        public string RslDilSwitch { get; private set; }

        //RSL Speed
        public string RslSpeed { get; private set; }

        //Distance counter
        public string DistanceCounter { get; private set; }

        //Scale Type
        public string ScaleType { get; private set; }
        #endregion

        #region helper methods
        /// <summary>
        /// Vin, Din1, Din2 and Rms are not seeded here and stay null until SetVin, SetDin1, SetDin2
        /// or SetVrn runs; Vrn starts as a single space instead of the WPNA text.
        /// </summary>
        public TachoAgnosticSerialData()
        {
            Date = WPResources.WPNA;
            Time = WPResources.WPNA;
            WorkingStates = WPResources.WPNA;
            Driver1State = WPResources.WPNA;
            Driver2State = WPResources.WPNA;
            TachoState = WPResources.WPNA;
            Speed = WPResources.WPNA;
            Odometer = WPResources.WPNA;
            Trip = WPResources.WPNA;
            Kfactor = WPResources.WPNA;
            EngineSpeed = WPResources.WPNA;
            SpeedAuthorised = WPResources.WPNA;
            AdditionalInformation = WPResources.WPNA;
            Revs = WPResources.WPNA;
            Duty = WPResources.WPNA;
            Flags = WPResources.WPNA;
            SpeedDilSetting = WPResources.WPNA;
            PulsesPerEngineRev = WPResources.WPNA;
            RevsCalibrationData = WPResources.WPNA;
            RevsEvents = WPResources.WPNA;
            RslDilSwitch = WPResources.WPNA;
            RslSpeed = WPResources.WPNA;
            DistanceCounter = WPResources.WPNA;
            ScaleType = WPResources.WPNA;
            Vrn = " ";
        }

        public void SetDateTime(long date)
        {
            // The argument is taken as seconds since the Unix epoch in UTC. The result keeps UTC
            // kind and is not shifted to local time, and both strings use the current culture's
            // short formats; for example, 3600 gives a time one hour past midnight of the origin
            // day.
            var originDateTime = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
            var displayDateTime = originDateTime.AddSeconds(date);
            Date = displayDateTime.ToShortDateString();
            Time = displayDateTime.ToShortTimeString();
        }

        public void SetWorkingStates(byte states)
        {
            // Convert.ToString gives binary text without leading zeros, which is then padded to
            // eight digits: a state byte of 5 becomes "00000101". The other byte flag setters
            // below use the same pattern.
            WorkingStates = Convert.ToString(states, 2);
            WorkingStates = WorkingStates.PadLeft(8, '0');
        }

        public void SetDriver1State(byte state)
        {
            Driver1State = Convert.ToString(state, 2);
            Driver1State = Driver1State.PadLeft(8, '0');
        }

        public void SetDriver2State(byte state)
        {
            Driver2State = Convert.ToString(state, 2);
            Driver2State = Driver2State.PadLeft(8, '0');
        }

        public void SetTachoState(byte state)
        {
            TachoState = Convert.ToString(state, 2);
            TachoState = TachoState.PadLeft(8, '0');
        }

        public void SetSpeed(double speed)
        {
            // The "#0.0" pattern always shows one decimal and at least one integer digit, so 7
            // gives "7.0" and 52.46 gives "52.5". Odometer and Trip use the same pattern.
            Speed = string.Format("{0:#0.0}",speed);
        }

        public void SetOdometer(double odometer)
        {
            Odometer = string.Format("{0:#0.0}",odometer);
        }

        public void SetTrip(double trip)
        {
            Trip = string.Format("{0:#0.0}",trip);
        }

        public void SetKfactor(long kfactor)
        {
            Kfactor = Convert.ToString(kfactor);
        }

        public void SetEngineSpeed(double speed)
        {
            // Three decimals here, so 1.5 shows as "1.500".
            EngineSpeed = string.Format("{0:#0.000}",speed);
        }

        public void SetSpeedAuthorised(double speed)
        {
            // No decimals: the value is rounded to a whole number, so 89.6 shows as "90".
            SpeedAuthorised = string.Format("{0:#0}",speed);
        }

        public void SetAdditionalInformation(long info)
        {
            // This setter takes a long rather than a byte. A value above 255 gives more than eight
            // digits because PadLeft never shortens the string, and a negative value gives 64
            // binary digits.
            AdditionalInformation = Convert.ToString(info, 2);
            AdditionalInformation = AdditionalInformation.PadLeft(8, '0');
        }

        public void SetVin(byte[] vinMsg)
        {
            // The whole message is decoded with the platform default encoding, and the VIN is the
            // 18 characters starting at index 27. The decoded text must therefore be at least 45
            // characters long, or Substring throws ArgumentOutOfRangeException.
            var tempVin = System.Text.Encoding.Default.GetString(vinMsg);
            Vin = tempVin.Substring(27, 18);
        }

        public void SetDin1(byte[] din1Msg)
        {
            var tempDin1 = System.Text.Encoding.Default.GetString(din1Msg);
            // Same layout as the VIN message but with a 20-character field, so at least 47
            // characters are needed.
            Din1 = tempDin1.Substring(27, 20);
        }

        public void SetDin2(byte[] din2Msg)
        {
            var tempDin2 = System.Text.Encoding.Default.GetString(din2Msg);
            Din2 = tempDin2.Substring(27, 20);
        }

        public void SetVrn(byte[] vrnMsg)
        {
            var tempVrn = System.Text.Encoding.Default.GetString(vrnMsg);
            // One message feeds two fields: Vrn takes the 14 characters at indexes 27 to 40 and
            // Rms the 3 at indexes 41 to 43, so the decoded text needs at least 44 characters.
            Vrn = tempVrn.Substring(27, 14);
            Rms = tempVrn.Substring(41, 3);
        }

        public void SetRevs(byte revs)
        {
            // The byte counts steps of 20, so 150 is shown as "3000". The product is computed as
            // an int and stays within 0 to 5100.
            Revs = Convert.ToString(revs*20);
        }

        public void SetDuty(byte duty)
        {
            Duty = Convert.ToString(duty, 2);
            Duty = Duty.PadLeft(8, '0');
        }

        public void SetFlags(byte flags)
        {
            Flags = Convert.ToString(flags, 2);
            Flags = Flags.PadLeft(8, '0');
        }

        public void SetSpeedDilSetting(long setting)
        {
            // Only the low ten bits are shown. The binary text is padded to sixteen digits and the
            // last ten are kept, so 1025 (binary 10000000001) shows as "0000000001" and any higher
            // bits are dropped.
            SpeedDilSetting = Convert.ToString(setting, 2);
            SpeedDilSetting = SpeedDilSetting.PadLeft(16, '0');
            SpeedDilSetting = SpeedDilSetting.Substring(SpeedDilSetting.Length - 10, 10);
        }

        public void SetPulsesPerEngineRev(byte pulses)
        {
            PulsesPerEngineRev = Convert.ToString(pulses);
        }
        public void SetRevsCalibration(byte data)
        {
            RevsCalibrationData = Convert.ToString(data, 2);
            RevsCalibrationData = RevsCalibrationData.PadLeft(8, '0');
        }

        public void SetRevsEvents(byte events)
        {
            RevsEvents = Convert.ToString(events, 2);
            RevsEvents = RevsEvents.PadLeft(8, '0');
        }

        public void SetRslDilSwitch(byte data)
        {
            RslDilSwitch = Convert.ToString(data, 2);
            RslDilSwitch = RslDilSwitch.PadLeft(8, '0');
        }

        public void SetRslSpeed(long speed)
        {
            RslSpeed = Convert.ToString(speed);
        }

        public void SetDistanceCounter(double distance)
        {
            DistanceCounter = string.Format("{0:#0.00}",distance);
        }

        public void SetScaleType(long scale)
        {
            // Bits 4 to 7 select the table and bits 0 to 2 select the entry; for example, 0x23
            // gives table 2 and entry 3, so "160". Table values 0 to 3, 8 and 9 are handled, and
            // any other table value, or an entry of 4 to 7, leaves ScaleType as it was.
            var reductionFactorBits = (scale & 0xF0) >> 4;
            if (reductionFactorBits == 0 || reductionFactorBits == 1)
            {
                var tireSizeBits = scale & 0x07;
                switch (tireSizeBits)
                {
                    case 0:
                        ScaleType = "125";
                        break;
                    case 1:
                        ScaleType = "140";
                        break;
                    case 2:
                        ScaleType = "80";
                        break;
                    case 3:
                        ScaleType = "160";
                        break;
                }
            }
            if (reductionFactorBits == 2 || reductionFactorBits == 3)
            {
                var tireSizeBits = scale & 0x07;
                switch (tireSizeBits)
                {
                    case 0:
                        ScaleType = "125";
                        break;
                    case 1:
                        ScaleType = "140";
                        break;
                    case 2:
                        ScaleType = "180";
                        break;
                    case 3:
                        ScaleType = "160";
                        break;
                }
            }
            // Tables 8 and 9 each have one entry that joins two sizes through the WPParamOrParam
            // format resource instead of a single size.
            if (reductionFactorBits == 8)
            {
                var tireSizeBits = scale & 0x07;
                switch (tireSizeBits)
                {
                    case 0:
                        ScaleType = "125";
                        break;
                    case 1:
                        ScaleType = "140";
                        break;
                    case 2:
                        ScaleType = "80";
                        break;
                    case 3:
                        ScaleType = string.Format(WPResources.WPParamOrParam,"160","180");
                        break;
                }
            }
            else if (reductionFactorBits == 9)
            {
                var tireSizeBits = scale & 0x07;
                switch (tireSizeBits)
                {
                    case 0:
                        ScaleType = "125";
                        break;
                    case 1:
                        ScaleType = "140";
                        break;
                    case 2:
                        ScaleType = string.Format(WPResources.WPParamOrParam,"180","80");
                        break;
                    case 3:
                        ScaleType = "160";
                        break;
                }
            }
        }

        public void SetBcdOdometer(long odometer)
        {
            // Each nibble is one decimal digit. The top six nibbles give the whole part from
            // hundred-thousands down to units, the next nibble gives tenths, and the lowest nibble
            // is ignored. For example, 0x01234560 gives 12345.6, shown as "12345.6".
            var multiplier = ((odometer & 0xF0000000) >> 28) * 100000;
            multiplier = multiplier + (((odometer & 0x0F000000) >> 24) * 10000);
            multiplier = multiplier + (((odometer & 0x00F00000) >> 20) * 1000);
            multiplier = multiplier + (((odometer & 0x000F0000) >> 16) * 100);
            multiplier = multiplier + (((odometer & 0x0000F000) >> 12) * 10);
            multiplier = multiplier + ((odometer & 0x00000F00) >> 8);
            var reading = multiplier + (((odometer & 0x000000F0) >> 4) / 10.0);

            Odometer = string.Format("{0:#0.0}",reading);
        }

        public void SetBcdDateTime(byte[] data)
        {
            // Bytes 19 to 23 hold the minute, hour, day, month and a BCD year that is added to
            // 1990, so the array needs at least 24 bytes. The whole "yyyy-MM-dd  HH:mm" text, with
            // two spaces, goes into Date, and Time is left untouched.
            Date = string.Format("{0:0000}-{1:00}-{2:00}  {3:00}:{4:00}",BcdToInt(data[23]) + 1990,
                                                                         BcdToInt(data[22]),
                                                                         BcdToInt(data[21]),
                                                                         BcdToInt(data[20]),
                                                                         BcdToInt(data[19]));
        }

        private static int BcdToInt(int input)
        {
            // The byte's hex digits are read back as decimal digits, so 0x25 (37) becomes "25" and
            // then 25. A nibble above 9 yields a letter, and int.Parse then throws
            // FormatException.
            var bcd = Convert.ToString(input, 16);
            return int.Parse(bcd);
        }
        #endregion

        /// <summary>
        /// Unlike the readings, this property has a public setter and is not seeded by the
        /// constructor, so it holds the enum's default value until it is assigned.
        /// </summary>
        public EnumSerialDataType SerialDataType { get; set; }

        public object Clone()
        {
            // MemberwiseClone makes a shallow copy. Because every property holds a string or an
            // enum, a later Set call on either object replaces only that object's value.
            return MemberwiseClone();
        }
    }
}
