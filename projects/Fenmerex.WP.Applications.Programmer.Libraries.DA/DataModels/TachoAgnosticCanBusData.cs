/*
 * Turns raw bus values into display strings for a tachograph status view. Each setter takes bytes
 * or a double, decodes them and stores the text in the matching property, which has a private
 * setter. Every property starts as the WPNA resource text, so a field whose setter has not run yet
 * shows that placeholder. Each setter writes only its own property, so call order does not matter
 * and a repeated call just overwrites the text. State codes map to resource words, with unknown
 * codes shown as WPInvalid, and setters that read fixed array indexes throw
 * IndexOutOfRangeException on a shorter array.
 */
namespace Fenmerex.WP.Applications.Programmer.Libraries.DA.DataModels
{
    using System;
    using Resources.Properties;

    /// <summary>
    /// A data model to hold tacho, vehicle motion monitoring, duty status default etc data
    /// </summary>
    public class TachoAgnosticCanBusData
    {
        #region Propertys
        /// <summary>
        /// Built by SetDate as day.month.year with no calendar check, so a first byte of 255 gives
        /// day 64.
        /// </summary>
        public string Date { get; private set; }

        public string Time { get; private set; }

        public string TimeOffset { get; private set; }

        public string Odometer { get; private set; }

        public string Trip { get; private set; }

        public string Speed { get; private set; }

        public string OutputShaftSpeed { get; private set; }

        public string Overspeed { get; private set; }

        public string Drive { get; private set; }

        public string DriverDuty { get; private set; }

        public string CrewDuty { get; private set; }

        public string Driver1Card { get; private set; }

        public string Driver1Time { get; private set; }

        public string Driver2Card { get; private set; }

        public string Driver2Time { get; private set; }
        
        #endregion

        /// <summary>
        /// Initializes a new instance of the <see cref="TachoAgnosticCanBusData" /> class.
        /// </summary>
        public TachoAgnosticCanBusData()
        {
            // Each property gets the placeholder here, so a field not yet decoded shows that text
            // instead of null.
            this.Date =                 WPResources.WPNA;
            this.Time =                 WPResources.WPNA;
            this.TimeOffset =           WPResources.WPNA;
            this.Odometer =             WPResources.WPNA;
            this.Trip =                 WPResources.WPNA;
            this.Speed =                WPResources.WPNA;
            this.OutputShaftSpeed =     WPResources.WPNA;
            this.Overspeed =            WPResources.WPNA;
            this.Drive =                WPResources.WPNA;
            this.DriverDuty =           WPResources.WPNA;
            this.CrewDuty =             WPResources.WPNA;
            this.Driver1Card =          WPResources.WPNA;
            this.Driver1Time =          WPResources.WPNA;
            this.Driver2Card =          WPResources.WPNA;
            this.Driver2Time =          WPResources.WPNA;
        }

        #region Set Function

        /// <summary>
        /// Sets the date.
        /// </summary>
        /// <param name="date">The date packet.</param>
        public void SetDate(byte[] date)
        {
            // The day is the first byte divided by four and rounded up: 9 gives 2 remainder 1, so
            // day 3, while 8 gives exactly 2.
            var daysSince2000 = date[0] / 4;

            if ((date[0] % 4) > 0)
            {
                daysSince2000++;
            }

            var day = Convert.ToString(daysSince2000);
            day = day.PadLeft(2, '0');

            // Month is the raw second byte and is not range checked.
            var month = Convert.ToString(date[1]);
            month = month.PadLeft(2, '0');

            // Year is the third byte plus 1985, so 0 gives 1985 and 39 gives 2024; the result
            // always has four digits, so the padding never changes it.
            var year = Convert.ToString(date[2] + 1985);
            year = year.PadLeft(2, '0');

            // Example: bytes {9, 5, 39} give "03.05.2024".
            this.Date = day + '.' + month + '.' + year;
        }

        /// <summary>
        /// Sets the time.
        /// </summary>
        /// <param name="time">The time packet.</param>
        public void SetTime(byte[] time)
        {
            // Hours and minutes are raw bytes padded to two digits, so {7, 5} gives "07:05"; no
            // range check is made.
            var hour = Convert.ToString(time[0]);
            hour = hour.PadLeft(2, '0');

            var minute = Convert.ToString(time[1]);
            minute = minute.PadLeft(2, '0');

            this.Time = hour + ':' + minute;
        }

        /// <summary>
        /// Sets the time offset.
        /// </summary>
        /// <param name="time">The time offset packet.</param>
        public void SetTimeOffset(byte[] time)
        {
            string hour;
            string prefix;
            string minute;
            string minutePrefix;

            // Each byte is read relative to 125: below it gives a minus sign with 125 minus the
            // byte, otherwise a plus sign with the byte minus 125, so 125 itself is "+00".
            if (time[0] < 125)
            {
                hour = Convert.ToString(125 - time[0]);
                prefix = "-";
            }
            else
            {
                hour = Convert.ToString(time[0] - 125);
                prefix = "+";
            }

            hour = hour.PadLeft(2, '0');

            // Minutes get their own sign, independent of the hour's.
            if (time[1] < 125)
            {
                minute = Convert.ToString(125 - time[1]);
                minutePrefix = "-";
            }
            else
            {
                minute = Convert.ToString(time[1] - 125);
                minutePrefix = "+";
            }

            minute = minute.PadLeft(2, '0');

            // Example: {123, 130} gives "-02:+05".
            this.TimeOffset = prefix + hour + ':' + minutePrefix + minute;
        }

        public void SetOdometer(double odometer)
        {
            // The "#0.0" pattern keeps at least one integer digit and rounds to one decimal, so
            // 12.36 gives "12.4" and 0.04 gives "0.0"; the decimal separator follows the current
            // culture.
            this.Odometer = String.Format("{0:#0.0}", odometer);
        }

        public void SetTrip(double trip)
        {
            this.Trip = String.Format("{0:#0.0}", trip);
        }

        public void SetSpeed(double speed)
        {
            this.Speed = String.Format("{0:#0.0}", speed);
        }

        public void SetOutputShaftSpeed(double outputShaftSpeed)
        {
            // Two decimals here, unlike the other numeric setters: 3.457 gives "3.46".
            this.OutputShaftSpeed = String.Format("{0:#0.00}", outputShaftSpeed);
        }

        public void SetOverspeed(byte state)
        {
            // Codes 0 to 2 map to Off, ON and ERROR; any other byte, such as 3, shows WPInvalid.
            switch (state)
            {
                case 0:
                    this.Overspeed = WPResources.Off;
                    break;
                case 1:
                    this.Overspeed = WPResources.ON;
                    break;
                case 2:
                    this.Overspeed = WPResources.ERROR;
                    break;
                default:
                    this.Overspeed = WPResources.WPInvalid;
                    break;
            }
        }

        public void SetDrive(byte state)
        {
            // Same code table as SetOverspeed.
            switch (state)
            {
                case 0:
                    this.Drive = WPResources.Off;
                    break;
                case 1:
                    this.Drive = WPResources.ON;
                    break;
                case 2:
                    this.Drive = WPResources.ERROR;
                    break;
                default:
                    this.Drive = WPResources.WPInvalid;
                    break;
            }
        }

        public void SetDriverDuty(byte state)
        {
            // Codes 0 to 3 are duty states and 6 is ERROR; 4, 5 and anything from 7 up fall to
            // WPInvalid.
            switch (state)
            {
                case 0:
                    this.DriverDuty = WPResources.Rest;
                    break;
                case 1:
                    this.DriverDuty = WPResources.Available;
                    break;
                case 2:
                    this.DriverDuty = WPResources.Work;
                    break;
                case 3:
                    this.DriverDuty = WPResources.Drive;
                    break;
                case 6:
                    this.DriverDuty = WPResources.ERROR;
                    break;
                default:
                    this.DriverDuty = WPResources.WPInvalid;
                    break;
            }
        }

        public void SetCrewDuty(byte state)
        {
            // Unlike SetDriverDuty there is no case for 3, so a crew code of 3 shows WPInvalid.
            switch (state)
            {
                case 0:
                    this.CrewDuty = WPResources.Rest;
                    break;
                case 1:
                    this.CrewDuty = WPResources.Available;
                    break;
                case 2:
                    this.CrewDuty = WPResources.Work;
                    break;
                case 6:
                    this.CrewDuty = WPResources.ERROR;
                    break;
                default:
                    this.CrewDuty = WPResources.WPInvalid;
                    break;
            }
        }

        public void SetDriver1Card(byte state)
        {
            // 0 is card out, 1 card in and 2 ERROR, with anything else shown as WPInvalid;
            // SetDriver2Card uses the same table.
            switch (state)
            {
                case 0:
                    this.Driver1Card = WPResources.Out;
                    break;
                case 1:
                    this.Driver1Card = WPResources.In;
                    break;
                case 2:
                    this.Driver1Card = WPResources.ERROR;
                    break;
                default:
                    this.Driver1Card = WPResources.WPInvalid;
                    break;
            }
        }

        public void SetDriver1Time(byte state)
        {
            // The byte is shown as binary digits padded to at least four, so 5 gives "0101";
            // values above 15 give longer text, such as "10100" for 20.
            this.Driver1Time = Convert.ToString(state, 2);
            this.Driver1Time = this.Driver1Time.PadLeft(4, '0');
        }

        public void SetDriver2Card(byte state)
        {
            switch (state)
            {
                case 0:
                    this.Driver2Card = WPResources.Out;
                    break;
                case 1:
                    this.Driver2Card = WPResources.In;
                    break;
                case 2:
                    this.Driver2Card = WPResources.ERROR;
                    break;
                default:
                    this.Driver2Card = WPResources.WPInvalid;
                    break;
            }
        }

        public void SetDriver2Time(byte state)
        {
            // Same binary rendering as SetDriver1Time.
            this.Driver2Time = Convert.ToString(state, 2);
            this.Driver2Time = this.Driver2Time.PadLeft(4, '0');
        }
        #endregion
    }
}
