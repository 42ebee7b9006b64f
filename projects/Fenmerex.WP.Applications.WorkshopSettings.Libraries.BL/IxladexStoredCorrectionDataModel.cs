/*
 * Reads and writes the stored correction table through an injected data provider. The last read
 * result is cached in a field that starts as an empty IxladexStoredCorrectionData.
 * GetStoredCorrectionDataInfo refreshes that cache before returning it.
 * SetStoredCorrectionDataInfo passes raw bytes to the provider and returns the provider's success
 * flag.
 */
using Fenmerex.WP.Applications.WorkshopSettings.BL.Interfaces.Models;
using Fenmerex.WP.Applications.WorkshopSettings.Libraries.DA.DataModels;
using Fenmerex.WP.Applications.WorkshopSettings.Libraries.DA.Interfaces.DataModels;
using Fenmerex.WP.Applications.WorkshopSettings.Libraries.DA.Interfaces.DataProviders;

namespace Fenmerex.WP.Applications.WorkshopSettings.Libraries.BL.Models
{
    /// <summary>
    /// Model - responsible for providing access to Stored correction table information.
    /// </summary>
    public class IxladexStoredCorrectionDataModel : IIxladexStoredCorrectionDataModel
    {
        #region Fields

        private readonly IIxladexStoredCorrectionTableDataProvider _ixladexStoredCorrectionTableDataProvider;
        /// <summary>
        /// Until GetStoredCorrectionDataInfo runs, the StoredCorrectionData property returns this
        /// empty default object.
        /// </summary>
        private IIxladexStoredCorrectionData storedCorrectionData;

        #endregion

        #region Instance constroctor.

        public IxladexStoredCorrectionDataModel(IIxladexStoredCorrectionTableDataProvider ixladexStoredCorrectionTableDataProvider)
        {
            _ixladexStoredCorrectionTableDataProvider = ixladexStoredCorrectionTableDataProvider;
            storedCorrectionData = new IxladexStoredCorrectionData();
        }

        #endregion

        public IIxladexStoredCorrectionData StoredCorrectionData
        {
            get
            {
                return storedCorrectionData;
            }
            set
            {
                storedCorrectionData = value;
            }
        }

        public IIxladexStoredCorrectionData GetStoredCorrectionDataInfo()
        {
            // Assigned through the property, whose setter only sets the field, so the field
            // returned next holds the fresh provider result.
            StoredCorrectionData = _ixladexStoredCorrectionTableDataProvider.ReturnIxladexStoredCorrectionTableData();
            return storedCorrectionData;
        }

        public bool SetStoredCorrectionDataInfo(byte[] writeCalibrationData)
        {
             // Bytes are passed on unchecked, and after a write the cache still shows the previous
             // read until the Get method runs again.
             return _ixladexStoredCorrectionTableDataProvider.SetIxladexStoredCorrectionTableData(writeCalibrationData);
        }
                
    }
}
