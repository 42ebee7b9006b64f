using Newtonsoft.Json;

namespace Fenmerex.WP.Common.Services.Libraries.DSRC622Comms.JsonModels
{
    /// <summary>
    /// This model provides the status listings information for the SRC615 device.
    /// This provides the app level information and functions, as well as the device
    /// level
    /// </summary>
    public class StatusListRsData
    {
        /// <summary>
        /// Provides application level information for the SRC-615 software
        /// </summary>
        [JsonProperty("app.copyright")]
        public string AppCopyright { get; set; }
        [JsonProperty("app.name")]
        public string AppName { get; set; }
        [JsonProperty("app.revision")]
        public string AppRevision { get; set; }
        [JsonProperty("app.version")]
        public string AppVersion { get; set; }
        /// <summary>
        /// Provides specific device level information for the SRC-615
        /// </summary>
        [JsonProperty("dev.angleX")]
        public string DevAngleX { get; set; }
        /// <summary>
        /// The keys are flat names containing a dot, not nested objects, so each attribute must
        /// match the whole dotted name exactly as sent.
        /// </summary>
        [JsonProperty("dev.angleY")]
        public string DevAngleY { get; set; }
        /// <summary>
        /// A missing key leaves this at 0, which cannot be told apart from a reported level of 0.
        /// </summary>
        [JsonProperty("dev.battery_level")]
        public int DevBatteryLevel { get; set; }
        [JsonProperty("dev.battery_status")]
        public string DevBatteryStatus { get; set; }
        /// <summary>
        /// Voltage stays a string, so any decimal text is kept as sent and nothing is parsed here.
        /// </summary>
        [JsonProperty("dev.battery_voltage")]
        public string DevBatteryVoltage { get; set; }
        [JsonProperty("dev.model")]
        public string DevModel { get; set; }
        [JsonProperty("dev.resets")]
        public int DevResets { get; set; }
        /// <summary>
        /// This is an int, so a serial outside the Int32 range, or one that is not an integer,
        /// makes deserialization throw.
        /// </summary>
        [JsonProperty("dev.serial")]
        public int DevSerial { get; set; }
        /// <summary>
        /// This must be a whole number; a fractional value sent by the unit fails deserialization.
        /// </summary>
        [JsonProperty("dev.temperature")]
        public int DevTemperature { get; set; }
        [JsonProperty("dev.uid")]
        public string DevUid { get; set; }
        /// <summary>
        /// Provides FPGA level information for the SRC-615
        /// </summary>
        [JsonProperty("fpga.revision")]
        public string FpgaRevision { get; set; }
        /// <summary>
        /// Provides SCSAM level information for the SRC-615
        /// </summary>
        [JsonProperty("scsam.entries")]
        public int ScsamEntries { get; set; }
        /// <summary>
        /// Each absent string key here stays null rather than empty.
        /// </summary>
        [JsonProperty("scsam.id")]
        public string ScsamId { get; set; }
        [JsonProperty("scsam.status")]
        public string ScsamStatus { get; set; }
        [JsonProperty("scsam.type")]
        public string ScsamType { get; set; }
        [JsonProperty("scsam.version")]
        public string ScsamVersion { get; set; }
        /// <summary>
        /// Provides SWSAM level information for the SRC-615
        /// </summary>
        [JsonProperty("swsam.entries")]
        public int SwsamEntries { get; set; }
        [JsonProperty("swsam.status")]
        public string SwsamStatus { get; set; }
        [JsonProperty("swsam.type")]
        public string SwsamType { get; set; }
        /// <summary>
        /// Provides IUD/FSCM to DSRC device information for the SRC-615
        /// </summary>
        [JsonProperty("tm.buffered")]
        public int TmBuffered { get; set; }
        /// <summary>
        /// The tm.buffered count is the int just above; this field holds only the status text.
        /// </summary>
        [JsonProperty("tm.status")]
        public string TmStatus { get; set; }
    }
}
