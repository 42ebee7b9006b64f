namespace Fenmerex.WP.Applications.FieldFlash.Libraries.DA.Interfaces.DataTypes
{
    /// <summary>
    /// Stage of a VU field flash reported through BackgroundWorker.ReportProgress's user state (written from
    /// VUUpdateProvider, part 195, which reports the stages, and FieldFlashViewModel, 089, which shows them).
    /// </summary>
    public enum UpgradeState
    {
        Started,
        Challenging,
        DownloadingUpgrade,
        UploadingRup,
        Verifying,
        Deploying,
        // The names VUUpdateProvider reports for the stages the page shows (their texts: GettingUpgrade,
        // GettingChallenge, UploadingFile, VerifyingAndProgramming).
        GettingUpdate = DownloadingUpgrade,
        GettingChallenge = Challenging,
        UploadingUpdate = UploadingRup,
        VerifyingAndProgamming = Verifying,
        Finished = 6
    }
}
