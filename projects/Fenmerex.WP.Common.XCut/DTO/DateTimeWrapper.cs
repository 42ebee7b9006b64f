/*
 * Holds a date and a time as two strings that start empty rather than null; ToString joins them
 * time first with one space, so it gives " " when neither is set.
 */
namespace Fenmerex.WP.Common.XCut.DTO
{
    public class DateTimeWrapper
    {
        private string _date=string.Empty;
        private string _time = string.Empty; 

        public string Date
        {
            get { return _date; }
            set { _date = value; }
        }
        public string Time
        {
            get { return _time; }
            set { _time = value; }
        }
        public override string ToString()
        {
            return Time + " " + Date;
        }

    }
}
