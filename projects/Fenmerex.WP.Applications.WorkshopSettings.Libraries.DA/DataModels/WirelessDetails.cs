/*
 * Carries the four values WirelessPanID, WirelessChanID, WirelessRev and WirelessChecksum as
 * strings, through plain properties with no validation or conversion.
 */
using Fenmerex.WP.Applications.WorkshopSettings.Libraries.DA.Interfaces.DataModels;

namespace Fenmerex.WP.Applications.WorkshopSettings.Libraries.DA.DataModels
{
    public class WirelessDetails : IWirelessDetails
    {
        /// <summary>
        /// Each field starts as string.Empty, so a new object reads back empty text rather than
        /// null until it is set; the setters still accept null.
        /// </summary>
        private string wirelessPanID = string.Empty;
        private string wirelessChanID = string.Empty;
        private string wirelessRev = string.Empty;
        private string wirelessChecksum = string.Empty;

        #region Properties

        public string WirelessChanID
        {
            get { return wirelessChanID; }
            set { wirelessChanID = value; }
        }
        public string WirelessPanID
        {
            get { return wirelessPanID; }
            set { wirelessPanID = value; }
        }
        public string WirelessRev
        {
            get { return wirelessRev; }
            set { wirelessRev = value; }
        }
        public string WirelessChecksum
        {
            get { return wirelessChecksum; }
            set { wirelessChecksum = value; }
        }

        #endregion 
    }
}
