namespace Fenmerex.WP.Common.XCut.Enum
{
    /// <summary>
    /// Action to take when a thread is cancelled
    /// </summary>
    public enum ThreadCancellationAction
    {
        /// <summary>
        /// Do nothing
        /// </summary>
        DoNothing = 0,

        /// <summary>
        /// Dispose of tachograph provider
        /// </summary>
        DisposeOfProvider = 1,

        /// <summary>
        /// The release communications
        /// </summary>
        ReleaseComms = 2,
        CleanUpWork = 3,
        Continue = 4,
    }
}
