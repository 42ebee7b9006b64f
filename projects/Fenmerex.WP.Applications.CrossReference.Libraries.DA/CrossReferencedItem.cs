using Fenmerex.WP.Applications.CrossReference.Libraries.DA.Interfaces;
using Fenmerex.WP.Frameworks.WizardFramework.Contracts.PL.Lists;

namespace Fenmerex.WP.Applications.CrossReference.Libraries.DA
{
    /// <summary>
    /// Represents a cross referenced part: our part number, the matching competitor part number and the vehicle manufacturer.
    /// </summary>
    public class CrossReferencedItem
        : ICrossReferencedItem, IIdentifiable
    {
        #region Private Data

        /// <summary>The next Id number we will assign to a new cross referenced item</summary>
        private static int nextId = 0;

        #endregion

        #region Constructor

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="fenmerexPartNo"></param>
        /// <param name="competitorPartNo"></param>
        /// <param name="vehicleManufacturer"></param>
        public CrossReferencedItem(string fenmerexPartNo, string competitorPartNo, string vehicleManufacturer)
        {
            // Ids come from one static counter shared by every instance, so they are unique only
            // within this process and start again at 0 on each run. Two items built from identical
            // rows still get different Ids.
            this.Id = nextId++;
            this.FenmerexPartNo = fenmerexPartNo;
            this.CompetitorPartNo = competitorPartNo;
            this.VehicleManufacturer = vehicleManufacturer;
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// Unique Id number of this object, assigned in order of creation.
        /// </summary>
        public int Id
        {
            get;
            private set;
        }

        /// <summary>
        /// Has Updated.  This particular object mirrors properties in the Database, so this property always ends up 
        /// being false.  We could probably change this thinking if ever needed, but for right now we need everything
        /// to conform to the IIdentifiable interface, which has this Updated property on it.
        /// </summary>
        public bool Updated
        {
            // Always false, because the values are set only in the constructor and cannot be
            // changed afterwards.
            get
            {
                return false;
            }
        }

        /// <summary>
        /// Fenmerex Part Number
        /// </summary>
        public string FenmerexPartNo
        {
            // The private setters keep all three values fixed once the constructor has run.
            get;
            private set;
        }

        /// <summary>
        /// Competitor Part Number
        /// </summary>
        public string CompetitorPartNo
        {
            get;
            private set;
        }

        /// <summary>
        /// Vehicle Manufacturer
        /// </summary>
        public string VehicleManufacturer
        {
            get;
            private set;
        }

        #endregion
    }
}
