using System;

namespace Fenmerex.WP.Common.Services.Libraries.TachoDldAPINet6
{
    /// <summary>
    /// Details of one vehicle unit download, filled in by Download from the overview.
    /// </summary>
    public class DownloadMetadata
    {
        /// <summary>Set to the computer's time when the download starts, then to the VU's download time from the overview.</summary>
        public DateTime DownloadDateTime { get; set; }

        /// <summary>True when only TREP 21 was requested.</summary>
        public bool SpecialDownload { get; set; }

        /// <summary>True for a second generation VU (addon 32 or 48).</summary>
        public bool Gen2 { get; set; }

        public string VIN { get; set; }

        /// <summary>Registering member state (nation numeric code).</summary>
        public byte CountryCode { get; set; }

        public byte CodePage { get; set; }

        public string VRN { get; set; }
    }
}
