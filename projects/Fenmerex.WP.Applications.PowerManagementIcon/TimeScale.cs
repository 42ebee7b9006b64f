/*
 * Holds a fixed list of durations in seconds and a current index into it, so a setting can move
 * between allowed values by position or by seconds. Setting Seconds snaps to an entry of the list,
 * and DisplayValue turns the current entry into localized text for never, seconds, minutes or
 * hours.
 */
using System;
using Fenmerex.WP.Resources.Properties;

namespace Fenmerex.WP.Applications.PowerManagementIcon
{
    public class TimeScale
    {
        private readonly uint[] _scale;

        private int _position;

        /// <summary>
        /// The array reference is kept, not copied, so later changes to the caller's array change
        /// the scale.
        /// </summary>
        public TimeScale(uint[] scale)
        {
            _scale = scale;
        }
        public uint Seconds
        {
            get
            {
             return   _scale[_position];
            }
            set
            {
                 // A value not in the list snaps to the first entry at or above it, for example 90
                 // in {60, 120, 300} gives position 1 (120); a value above every entry snaps to
                 // the last entry.
                 _position = Array.IndexOf(_scale, value);
                    if (_position == -1)
                    {
                        for (var i = 0; i< _scale.Length; i++)
                        {
                            if (_scale[i] >= value)
                            {
                                _position = i;
                                break;
                            }
                        }
                        // Still -1 here only when every entry is below the value.
                        if (_position == -1)
                        {
                            _position = _scale.Length - 1;
                        }
                    }
            }
        }

        public int Position
        {
            get { return _position; }
            set {
                _position = value;
            }
        }


        public string DisplayValue
        {
            get
            {
                // A zero entry shows as the never text.
                if (Seconds == 0)
                {
                    return WPResources.WPNever;
                }
              
                if (Seconds < 60)
                {
                    return string.Format("{0} {1}", Seconds, WPResources.WPSeconds);
                }

                // Integer division truncates, so 90 seconds shows as 1 minute and 150 seconds as 2
                // minutes.
                var minutes = Seconds / 60;
                if (minutes == 1)
                {
                    return string.Format("1 {0}", WPResources.WPMinute);
                }

                if (minutes < 60)
                {
                    return string.Format("{0} {1}", minutes, WPResources.WPMinutes);
                }

                if (minutes == 60)
                {
                    return string.Format("1 {0}", WPResources.WPHour);
                }

                // Hours also truncate: 5400 seconds is 90 minutes and shows as 1 hour, while 7200
                // seconds gives 2 hours.
                return string.Format("{0} {1}", minutes/60, WPResources.WPHours);
            }
        }
    }
}
