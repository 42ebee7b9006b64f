/*
 * Numbers the tachograph parameter groups as ushort values 0 to 16 without gaps, so every key in
 * that range casts straight back to a named member.
 */
using System.ComponentModel;

namespace Fenmerex.WP.Common.Services.Contracts.KLine.Parameters.Enums
{
    /// <summary>
    /// Defines the types of parameters managed by WinTacho in accordance with Tachograph documentation. 
    /// This enum is defined as the primary key for the LookUp_Tacho_ParameterType table.
    /// </summary>
    public enum LookUpTachoParameterTypeId : ushort
    {
        /// <summary>
        /// Zero is the enum's default, so an unassigned field or a zero key reads as NotDefined;
        /// its Description is empty rather than absent.
        /// </summary>
        [Description("")] NotDefined = 0,
        [Description("Identify Tacho Parameters")] IdentifyTacho = 1,
        [Description("AC Remote Diagnostics and Calibration 1B")] WPAnnex1BParameters = 2,
        [Description("WP CAN Parameters")] WPCANParameters = 3,
        [Description("WP Illumination Parameters")] WPIlluminationParameters = 4,
        [Description("WP Output Configuration Parameters")] WPOutputParameters = 5,
        [Description("WP Settings and Service Parameters")] WPSettingsandServiceParameters = 6,
        [Description("WP Remote Download Parameters")] WPRemoteDownloadParameters = 7,
        [Description("WP 2nd Source of Motion Parameters")] WP2ndSourceofMotionParameters = 8,
        [Description("WP Additional Record Parameters - 1316/1381")] WPAdditionalRecordParameters = 9,
        [Description("Warranty Parameters")] WPWarrantyParameters = 10,
        [Description("Tachograph Specific Parameters")] WPTachographSpecificParameters = 11,
        [Description("Write Fingerprint Data")] WriteFingerprintData = 12,
        [Description("SE 5000 Config Station Specific")] Se5000ConfigStationSpecific = 13,
        [Description("Tachograph information parameters")] TACHOINFORMATION = 14,
        [Description("WP GNSS Parameters")] WPGNSSParameters = 15,
        /// <summary>
        /// Null is the only member without a Description attribute, so reading its Description
        /// finds no text; it takes the number after the GNSS group.
        /// </summary>
        Null = 16,
    }
}
