/*
 * Gives each item a card download can cover a fixed byte number from 0 to 31.
 * DownloadStatus.CurrentDownloadType uses it to report which item is in progress. Some items apply
 * only to certain card kinds, as the trailing comments mark.
 */
namespace Fenmerex.WP.Common.Services.Libraries.CardDldAPI
{
    /// <summary>
    /// Backed by byte, so a cast from any byte compiles, and a value above 31 gives an unnamed
    /// member for which Enum.IsDefined returns false.
    /// </summary>
    public enum DownloadType : byte
    {
        /// <summary>
        /// Each number is written out, so adding or moving members leaves the existing values
        /// unchanged.
        /// </summary>
        EF_ICC                          = 0,
        EF_IC                           = 1,
        EF_APPLICATION_IDENT            = 2,
        EF_EVENTS_DATA                  = 3,
        EF_FAULTS_DATA                  = 4,
        EF_DRIVER_ACTIVITY_DATA         = 5,
        EF_VEHICLES_USED                = 6,
        EF_PLACES                       = 7,
        EF_CURRENT_USAGE                = 8,
        EF_CONTROL_ACTIVITY_DATA        = 9,
        EF_WORKSHOP_CARD_DOWNLOAD       = 10,       // Workshop Card only
        EF_CALIBRATION                  = 11,       // Workshop Card only
        EF_SENSOR_INSTALLATION_DATA     = 12,       // Workshop Card only
        EF_CARD_DOWNLOAD                = 13,       // Driver Card and Company Card only
        EF_IDENTIFICATION               = 14,
        EF_DRIVING_LICENCE_INFO         = 15,
        EF_SPECIFIC_CONDITIONS          = 16,
        EF_CARD_CERTIFICATE             = 17,
        EF_CA_CERTIFICATE               = 18,
        EF_CARD_SIGN_CERTIFICATE        = 19,
        EF_LINK_CERTIFICATE             = 20,
        EF_GNSS_PLACES                  = 21,
        EF_VEHICLE_UNITS_USED           = 22,
        EF_APP_ID_V2                    = 23,
        EF_PLACES_AUTH                  = 24,
        EF_VU_CONFIGURATION             = 25,
        EF_LOAD_UNLOAD_OPER             = 26,
        EF_LOAD_TYPE_ENTRIES            = 27,
        EF_GNSS_PLACES_AUTH             = 28,
        EF_CALIBRATION_ADD_DATA         = 29,
        EF_BORDER_CROSSINGS             = 30,
        EF_COMPANY_ACTIVITY_DATA        = 31,
    }
}
