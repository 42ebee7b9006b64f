/*
 * Builds one of four address lines a character at a time, capping each line at 40 characters, and
 * hands the finished address to the company-details data provider to save. A caller first picks a
 * line with SetUpdateLine, then sends keystrokes through ProcessNewCharacter and ProcessBackspace,
 * which both edit the shared AddressDetails object in place. ErrorText and the per-line Validated
 * flag describe only the most recent character that was offered. UpdateCompanyDetails writes the
 * whole AddressDetails object. ResetWorkshopLocationFlag is a separate call to the same provider.
 */
using Fenmerex.WP.Applications.WorkshopSettings.BL.Interfaces.Models;
using Fenmerex.WP.Applications.WorkshopSettings.Libraries.DA.DataModels;
using Fenmerex.WP.Applications.WorkshopSettings.Libraries.DA.Interfaces.DataModels;
using Fenmerex.WP.Applications.WorkshopSettings.Libraries.DA.Interfaces.DataProviders;
using Fenmerex.WP.Common.XCut.Enum;
using Fenmerex.WP.Resources.Properties;

namespace Fenmerex.WP.Applications.WorkshopSettings.Libraries.BL.Models
{
    public class AddressUpdateModel : IAddressUpdateModel
    {
        /// <summary>
        /// A character is accepted only while the line holds fewer than this many characters. For
        /// example, a 39-character line accepts one more and becomes 40, and the next character is
        /// rejected.
        /// </summary>
        private const int MAX_ADDRESS_LENGTH = 40;

        private readonly ICompanyDetailsDataProvider _companyDetailsDataProvider;

        public AddressUpdateModel(ICompanyDetailsDataProvider companyDetailsDataProvider)
        {
            _companyDetailsDataProvider = companyDetailsDataProvider;
            // Starts from an empty details object; the public setter lets a caller swap in another
            // one before editing.
            AddressDetails = new AddressDetails();
        }

        public IAddressDetails AddressDetails { get; set; }
        /// <summary>
        /// Cleared at the start of every ProcessNewCharacter call, so it describes only the latest
        /// keystroke; ProcessBackspace leaves it unchanged.
        /// </summary>
        public string ErrorText { get; private set; }

        public bool UpdateCompanyDetails()
        {
            return _companyDetailsDataProvider.UpdateCompanyDetails(AddressDetails);
        }

        public bool ResetWorkshopLocationFlag()
        {
            return _companyDetailsDataProvider.ResetWorkshopLocationFlag();
        }

        public void SetUpdateLine(EnumAddressLineUpdate currentAddressLineUpdate)
        {
            CurrentAddressLineUpdate = currentAddressLineUpdate;
        }

        /// <summary>
        /// Selects which line the keystroke methods edit. Both switches have no default, so any
        /// value other than AddressLine1 to AddressLine4 makes them do nothing.
        /// </summary>
        public EnumAddressLineUpdate CurrentAddressLineUpdate { get; private set; }

        public void ProcessNewCharacter(string character)
        {
            ErrorText = string.Empty;
            switch (CurrentAddressLineUpdate)
            {
                case EnumAddressLineUpdate.AddressLine1:
                    {
                        // The limit is checked against the length before appending. The current
                        // line must be non-null, because ValidateForLength reads its Length.
                        if (ValidateForLength(AddressDetails.AddressLine1))
                        {
                            AddressDetails.AddressLine1 += character;
                            AddressDetails.AddressLine1Validated = true;
                        }
                        else
                        {
                            // A rejected character is dropped, the message is filled in with the
                            // 40-character limit, and the line is marked not validated.
                            ErrorText = string.Format(WPResources.WPInputCannotBeMoreThanParam, MAX_ADDRESS_LENGTH);
                            AddressDetails.AddressLine1Validated = false;
                        }
                        break;
                    }
                case EnumAddressLineUpdate.AddressLine2:
                    {
                        if (ValidateForLength(AddressDetails.AddressLine2))
                        {
                            AddressDetails.AddressLine2 += character;
                            AddressDetails.AddressLine2Validated = true;
                        }
                        else
                        {
                            ErrorText = string.Format(WPResources.WPInputCannotBeMoreThanParam, MAX_ADDRESS_LENGTH);
                            AddressDetails.AddressLine2Validated = false;
                        }
                        break;
                    }
                case EnumAddressLineUpdate.AddressLine3:
                    {
                        if (ValidateForLength(AddressDetails.AddressLine3))
                        {
                            AddressDetails.AddressLine3 += character;
                            AddressDetails.AddressLine3Validated = true;
                        }
                        else
                        {
                            ErrorText = string.Format(WPResources.WPInputCannotBeMoreThanParam, MAX_ADDRESS_LENGTH);
                            AddressDetails.AddressLine3Validated = false;
                        }
                        break;
                    }
                case EnumAddressLineUpdate.AddressLine4:
                    {
                        if (ValidateForLength(AddressDetails.AddressLine4))
                        {
                            AddressDetails.AddressLine4 += character;
                            AddressDetails.AddressLine4Validated = true;
                        }
                        else
                        {
                            ErrorText = string.Format(WPResources.WPInputCannotBeMoreThanParam, MAX_ADDRESS_LENGTH);
                            AddressDetails.AddressLine4Validated = false;
                        }
                        break;
                    }
            }
        }

        /// <summary>
        /// Returns true while the line is still below the cap. A null value throws when its Length
        /// is read.
        /// </summary>
        private static bool ValidateForLength(string existingValue)
        {
            return existingValue.Length < MAX_ADDRESS_LENGTH;
        }

        /// <summary>
        /// Removes the last character of the selected line. A null or empty line is left as it is,
        /// and neither ErrorText nor the Validated flags change.
        /// </summary>
        public void ProcessBackspace()
        {
            switch (CurrentAddressLineUpdate)
            {
                case EnumAddressLineUpdate.AddressLine1:
                    {
                        if (!string.IsNullOrEmpty(AddressDetails.AddressLine1))
                        {
                            // Keeps everything but the final character, so "Main St" becomes "Main
                            // S".
                            AddressDetails.AddressLine1 = AddressDetails.AddressLine1.Substring(0, AddressDetails.AddressLine1.Length - 1);
                        }
                        break;
                    }
                case EnumAddressLineUpdate.AddressLine2:
                    {
                        if (!string.IsNullOrEmpty(AddressDetails.AddressLine2))
                        {
                            AddressDetails.AddressLine2 = AddressDetails.AddressLine2.Substring(0, AddressDetails.AddressLine2.Length - 1);
                        }
                        break;
                    }
                case EnumAddressLineUpdate.AddressLine3:
                    {
                        if (!string.IsNullOrEmpty(AddressDetails.AddressLine3))
                        {
                            AddressDetails.AddressLine3 = AddressDetails.AddressLine3.Substring(0, AddressDetails.AddressLine3.Length - 1);
                        }
                        break;
                    }
                case EnumAddressLineUpdate.AddressLine4:
                    {
                        if (!string.IsNullOrEmpty(AddressDetails.AddressLine4))
                        {
                            AddressDetails.AddressLine4 = AddressDetails.AddressLine4.Substring(0, AddressDetails.AddressLine4.Length - 1);
                        }
                        break;
                    }
            }
        }
    }
}
