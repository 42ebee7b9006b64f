namespace Fenmerex.WP.Common.Services.Libraries.CardDldAPI
{
    using System;

    /// <summary>
    /// Details recorded for one card download, filled in alongside the file data.
    /// </summary>
    public class DownloadMetadata
    {
        /// <summary>
        /// Date the card was downloaded, as set by the computer
        /// </summary>
        public DateTime DownloadDateTime { get; set; }

        public ushort CardIssueMemberState { get; set; }

        public string HolderName { get; set; }

        public string HolderSurname { get; set; }

        public string CardNumber { get; set; }

        public string CodePage { get; set; }

        /// <summary>
        /// True when the card is second generation, which decides which file types apply.
        /// </summary>
        public bool Gen2 { get; set; }
    }

}
