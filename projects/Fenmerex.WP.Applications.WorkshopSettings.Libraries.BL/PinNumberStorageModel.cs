/*
 * Validates a workshop PIN against a single value from the storage data provider, and reads and
 * writes technician card records through the same provider. GetAllCardDetails turns the provider's
 * DataTable rows into TechnicianPinInfo objects. SetCardDetails reports success from the
 * provider's returned count. The CardHolderName, WorkshopCardPin and CardStorageIndex properties
 * are only stored here, and no method in this class reads them.
 */
using System.Collections.Generic;
using Fenmerex.WP.Applications.WorkshopSettings.BL.Interfaces.Models;
using Fenmerex.WP.Applications.WorkshopSettings.Libraries.DA.Interfaces.DataProviders;
using System.Data;


namespace Fenmerex.WP.Applications.WorkshopSettings.Libraries.BL.Models
{
    /// <summary>
    /// Model - responsible for validating the workshop pin number and storing card holder details.
    /// </summary>
    public class PinNumberStorageModel : IPinNumberStorageModel, IPinNumberModel
    {
        #region Protected



        protected IPinNumberStorageDataProvider dataProvider;
        #endregion

        #region Instance constroctor.
        
        public string CardHolderName { get; set; }
        public string WorkshopCardPin { get; set; }
        public int CardStorageIndex { get; set; }
        public PinNumberStorageModel(IPinNumberStorageDataProvider provider)
        {
           dataProvider = provider;
        }
        
        #endregion

        /// <summary>
        /// Validate pin number.
        /// </summary>
        /// <param name="pinNumber">Pin number to validate, entered by user.</param>
        /// <returns>Validity of pin number.</returns>
        public virtual bool ValidateWorkshopPinNumber(string pinNumber)
        {
            string actualPin = ReturnPinNumber();
            
            // Only an exact ordinal match passes; unlike PinNumberModel, there is no second stored
            // PIN to fall back to.
            var match = string.CompareOrdinal(actualPin, pinNumber)==0;
            
            return match;
        }

        protected virtual string ReturnPinNumber()
        {
            return dataProvider.ReturnWorkshopPinNumber();
        }

        /// <summary>
        /// This method returns all card details.
        /// </summary>
        /// <returns> return the card details.</returns>
        public List<ITechnicianPinInfo> GetAllCardDetails()
        {
            DataTable getDataTable = dataProvider.GetAllCardDetails();
            List<ITechnicianPinInfo> cardDetails = new List<ITechnicianPinInfo>();

            foreach (DataRow returnCarddetails in getDataTable.Rows)
            {
                // Each row must have CardHolderName and CardPinCode columns, or the indexer
                // throws. A DBNull cell becomes an empty string through ToString, and an empty
                // table yields an empty list.
                cardDetails.Add(new TechnicianPinInfo
                {
                    WorkshopCardHolderName = returnCarddetails["CardHolderName"].ToString(),
                    WorkshopCardPinCode = returnCarddetails["CardPinCode"].ToString()
                });

            }
            return cardDetails;
        }

        public bool SetCardDetails(string CardHolderDetails, string CardPinCode, int index)
        {
            int dataCount = dataProvider.SetCardDetails(index, CardHolderDetails, CardPinCode);
            // Any count of one or more means success: a count of 1 gives true and 0 gives false.
            return dataCount >= 1;       
        }


        
    }
}
