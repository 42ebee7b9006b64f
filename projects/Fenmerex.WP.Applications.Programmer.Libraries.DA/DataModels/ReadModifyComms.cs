/*
 * Holds two boolean flags for a read/modify session, whether communication is open and whether
 * saving has been initialised. Both start false and are set freely by callers, with no check tying
 * one to the other.
 */
using Fenmerex.WP.Applications.Programmer.Libraries.DA.Interfaces.DataModels;

namespace Fenmerex.WP.Applications.Programmer.Libraries.DA.DataModels
{
    public class ReadModifyComms : IReadModifyComms
    {
        #region Private Variables

        private bool saveInitialised;
        private bool commsOpen;

        #endregion

        #region Properties

        public bool SaveInitialised
        {
            get { return saveInitialised; }
            set { saveInitialised = value; }
        }

        public bool CommsOpen
        {
            get { return commsOpen; }
            set { commsOpen = value; }
        }

        #endregion

        #region Constructors

        /// <summary>
        /// Both flags begin false, so a fresh instance reports communication closed and saving not
        /// yet initialised.
        /// </summary>
        public ReadModifyComms()
        { 
            commsOpen = false; 
            saveInitialised = false;
        }
        #endregion
    }
}
