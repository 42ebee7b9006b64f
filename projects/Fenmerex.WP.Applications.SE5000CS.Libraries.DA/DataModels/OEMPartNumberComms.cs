/*
 * Holds two flags, whether comms are open and whether a save has been initialised, which callers
 * read and set directly.
 */
using Fenmerex.WP.Applications.SE5000CS.Libraries.DA.Interfaces.DataModels;

namespace Fenmerex.WP.Applications.SE5000CS.Libraries.DA.DataModels {
    public class OEMPartNumberComms : IOEMPartNumberComms {
        private bool saveInitialised;
        public bool SaveInitialised {
            get { return saveInitialised; }
            set { saveInitialised = value; }
        }
        private bool commsOpen;
        public bool CommsOpen {
            get { return commsOpen; }
            set { commsOpen = value; }
        }
        /// <summary>
        /// A new instance always starts with both flags false.
        /// </summary>
        public OEMPartNumberComms() {
            commsOpen = false;
            saveInitialised = false;
        }
    }
}
