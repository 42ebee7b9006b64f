using Fenmerex.WP.Common.Annex1bDataDefinitions.Interfaces;

namespace Fenmerex.WP.Common.Annex1bDataDefinitions
{
  /// <summary>
  /// The last download: its time, the card used and the company or workshop name.
  /// </summary>
  public class VuDownloadActivityDataDefinition : IVuDownloadActivityDataDefinition
    {
        private TimeRealDefinition downloadingTime;
        private FullCardNumberDefinition fullCardNumber;
        private NameDefinition companyOrWorkshopName;

        /// <summary>
        /// Date and time of the VU data downloading
        /// </summary>
        public TimeRealDefinition DownloadingTime
        {
            get { return downloadingTime; }
            set { downloadingTime = value; }
        }

        /// <summary>
        /// Full card number of the card used for VU data downloading
        /// </summary>
        public FullCardNumberDefinition FullCardNumber
        {
            get { return fullCardNumber; }
            set { fullCardNumber = value; }
        }

        /// <summary>
        /// Name of the company or workshop which downloaded VU data downloading previously
        /// </summary>
        public NameDefinition CompanyOrWorkshopName
        {
            get { return companyOrWorkshopName; }
            set { companyOrWorkshopName = value; }
        }

        // Fully populating constructor
        public VuDownloadActivityDataDefinition(TimeRealDefinition time, FullCardNumberDefinition cardNum, NameDefinition name)
        {
            // The arguments are stored by reference without null checks.
            downloadingTime = time;
            fullCardNumber = cardNum;
            companyOrWorkshopName = name;
        }

        // Default constructor
        public VuDownloadActivityDataDefinition()
    {
      // Each member gets a fresh default, so an empty record has no nulls.
      downloadingTime = new TimeRealDefinition();
      fullCardNumber = new FullCardNumberDefinition();
      companyOrWorkshopName = new NameDefinition();
    }
  }
}
