/*
 * Carries swap data for one tachograph version through plain get/set properties that accept any
 * value unchecked: a version ID, a current download ID, that download's ECU serial number and a
 * list of supported source versions.
 */
namespace Fenmerex.WP.Applications.TachographSwap.Libraries.DA.DataModels
{
    using System.Collections.Generic;
    using Fenmerex.WP.Applications.TachographSwap.Libraries.DA.Interfaces.DataModels;
    using Fenmerex.WP.Common.Services.Contracts.KLine.TachoProvider.DataModels;

    public class TachoVersionSwapInformation : ITachoVersionSwapInformation
    {
        private ushort _tachoVersionId;

        public ushort TachoVersionId
        {
            get
            {
                return this._tachoVersionId;
            }

            set
            {
                this._tachoVersionId = value;
            }
        }
        
        /// <summary>
        /// Stored alongside TachoVersionId with no link between them; callers must keep the two
        /// consistent.
        /// </summary>
        private ushort _currentDownloadId;

        public ushort CurrentDownloadId
        {
            get
            {
                return this._currentDownloadId;
            }

            set
            {
                this._currentDownloadId = value;
            }
        }

        /// <summary>
        /// Starts null and may be set to null or empty, since the setter does no validation.
        /// </summary>
        private string _currentDownloadEcuSerialNo;
        public string CurrentDownloadEcuSerialNo
        {
            get
            {
                return this._currentDownloadEcuSerialNo;
            }

            set
            {
                this._currentDownloadEcuSerialNo = value;
            }
        }
        
        /// <summary>
        /// Starts null and the setter keeps the caller's list reference, so readers must handle
        /// null until it is assigned.
        /// </summary>
        private IList<ITachographInformation> _tachoVersions = null;

        public IList<ITachographInformation> SupportedSourceTachoVersions
        {
            get
            {
                return this._tachoVersions;
            }

            set
            {
                this._tachoVersions = value;
            }
        }
    }
}
