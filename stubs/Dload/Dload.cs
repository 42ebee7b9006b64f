// Stand-in for Dload, the wrapper of the native Renesas flash download tool that
// RenesasFirmwareUpgrader (part 072) calls. The tool is not available here: no download is
// performed and RunAlice reports failure, after writing that to the log file if one was set.
using System;
using System.IO;

public static class Dload
{
    /// <summary>Code returned when the download tool is not present.</summary>
    public const int ToolNotPresent = -1;

    private static string logFile;

    public static int GetDloadVersion() => 0;

    public static int SetLogFile(string fileName)
    {
        logFile = fileName;
        return 0;
    }

    public static int RunAlice(int comPortNumber, string fileName)
    {
        if (!string.IsNullOrEmpty(logFile))
        {
            File.AppendAllText(logFile, $"{DateTime.Now:s} Dload: download tool not present, COM{comPortNumber} {fileName} not sent{Environment.NewLine}");
        }
        return ToolNotPresent;
    }
}
