/*
 * Checks a user-entered workshop PIN against PINs fetched from the data provider and accepts a
 * match with either of two stored entries. Both methods are virtual, so a subclass can replace the
 * lookup or the comparison.
 */
using Fenmerex.WP.Applications.WorkshopSettings.BL.Interfaces.Models;
using Fenmerex.WP.Applications.WorkshopSettings.Libraries.DA.Interfaces.DataProviders;

namespace Fenmerex.WP.Applications.WorkshopSettings.Libraries.BL.Models
{
    /// <summary>
    /// Model - responsible for validating the workshop pin number.
    /// </summary>
    public class PinNumberModel : IPinNumberModel
    {
        #region Fields

        #region Protected

        protected IPinNumberDataProvider pinNumberDataProvider;

        #endregion

        #endregion

        #region Instance constroctor.
        public PinNumberModel(IPinNumberDataProvider pinNumberDataProvider)
        {
            this.pinNumberDataProvider = pinNumberDataProvider;
        }
        #endregion

        /// <summary>
        /// Validate pin number.
        /// </summary>
        /// <param name="pinNumber">Pin number to validate, entered by user.</param>
        /// <returns>Validity of pin number.</returns>
        public virtual bool ValidateWorkshopPinNumber(string pinNumber)
        {
            // The provider is queried with 0 first and with 2 only when that fails, so a PIN
            // matching the first entry needs just one provider call.
            string actualPin = ReturnPinNumber(0);
            
            // Ordinal comparison is exact and case-sensitive with no culture rules; two nulls
            // compare equal, so a null input matches a null stored PIN.
            var match = string.CompareOrdinal(actualPin, pinNumber)==0;

            if (!match)
            {
                actualPin = ReturnPinNumber(2);
                match = string.CompareOrdinal(actualPin, pinNumber) == 0;
            }

           return match;
        }

        protected virtual string ReturnPinNumber(byte count)
        {
            return pinNumberDataProvider.ReturnWorkshopPinNumber(count);
        }

    }
}
