/*
 * Runs curl.exe from a fixed local directory with a caller-supplied argument string, with no
 * window and without the shell, and returns everything it wrote to standard output. Standard error
 * is not captured, and the exit code is not checked.
 */
using System;
using System.Diagnostics;

namespace Fenmerex.WP.Applications.GNSS.Services
{
    public class CurlCommand
    {
        public static String Execute(String commandText)
        {
            string result = string.Empty;

            ProcessStartInfo processStartInfo = new ProcessStartInfo()
            {
                CreateNoWindow = true,
                WorkingDirectory = @"R:\_gnss",
                FileName = @"R:\_gnss\curl.exe",
                Arguments = commandText,
                UseShellExecute = false,
                RedirectStandardOutput = true
            };

            try
            {
                using (var process = Process.Start(processStartInfo))
                {
                    using (var reader = process.StandardOutput)
                    {
                        // Output is read to the end before WaitForExit, so a full output pipe
                        // cannot block the child process while this thread waits for it to exit.
                        result = reader.ReadToEnd();
                        Trace.WriteLine("result=" + result);
                    }
                    process.WaitForExit();
                }
            }
            catch (Exception)
            {
                throw;
            }
            return result;
        }
    }
}
