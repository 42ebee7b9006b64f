/*
 * Checks an entered PIN against the custom bench PIN that the data provider returns, instead of
 * the base model's lookup.
 */
using Fenmerex.WP.Applications.WorkshopSettings.Libraries.DA.Interfaces.DataProviders;

namespace Fenmerex.WP.Applications.WorkshopSettings.Libraries.BL.Models
{
    public class CustomBenchTestSettingsPinNumberModel : PinNumberModel
    {
        private readonly IPinNumberDataProvider _pinNumberDataProvider;

        public CustomBenchTestSettingsPinNumberModel(IPinNumberDataProvider pinNumberDataProvider)
            : base(pinNumberDataProvider)
        {
            _pinNumberDataProvider = pinNumberDataProvider;
        }

        /// <summary>
        /// Passes 1 only because the override ignores its argument. The match is an exact,
        /// case-sensitive ordinal comparison.
        /// </summary>
        public override bool ValidateWorkshopPinNumber(string pinNumber)
        {
            string customBenchPin = ReturnPinNumber(1);
            return string.CompareOrdinal(customBenchPin, pinNumber) == 0;
        }


        protected override string ReturnPinNumber(byte count)
        {
            return _pinNumberDataProvider.ReturnCustomBenchPinNumber();
        }
    }
}
