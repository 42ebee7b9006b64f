/*
 * Runs devcon to check for a USB device whose instance ID begins with VID_238F, then launches one
 * of two calibration shortcuts. If devcon prints the "No matching devices found." line, the Pixar
 * shortcut is chosen; otherwise the UPDD one is. A missing shortcut or any exception prints a
 * message and waits for a key. File.Exists resolves the relative paths against the current
 * directory.
 */
using System;
using System.IO;
using System.Diagnostics;

namespace Fenmerex.WP.Applications.DynamicScreenCalibration
{
    internal class TouchScreenCalibration
    {
        private const string PIXAR_TOUCHSCREEN_PATH = @"..\..\ThirdParty\Pixar\Pixar_MAX.lnk";
        private const string STARTOUCH_TOUCHSCREEN_PATH = @"..\..\ThirdParty\UPDD\TBCALIB.lnk";
        private const string DEVCON_FILEPATH = @"..\..\ThirdParty\devcon\i386\devcon.exe";

        private static void Main(string[] args)
        {
            TouchScreenCalibration myprogram = new TouchScreenCalibration();
            myprogram.DetermineScreenTypeAndLaunchSoftware();
        }

        /// <summary>
        /// Starts the chosen shortcut and returns at once, without waiting for it to exit.
        /// </summary>
        private void runStartProcess(string path)
        {
            var process = new Process();
            process.StartInfo.FileName = path;
            process.Start();
        }

        private void DetermineScreenTypeAndLaunchSoftware()
        {
            string touchScreenPath = string.Empty;
            Process process = new Process();

            process.EnableRaisingEvents = false;
            process.StartInfo.FileName = DEVCON_FILEPATH;
            // The @ prefix makes devcon match device instance IDs, here any USB instance starting
            // with VID_238F.
            process.StartInfo.Arguments = "Find @USB\\VID_238F*";
            process.StartInfo.RedirectStandardOutput = true;
            process.StartInfo.CreateNoWindow = true;
            process.StartInfo.UseShellExecute = false;
            process.StartInfo.ErrorDialog = false;
            process.StartInfo.RedirectStandardError = true;
            try
            {
                process.Start(); 
                process.WaitForExit();
                StreamReader sr = process.StandardOutput;

                string output = sr.ReadToEnd();
                // Splitting on CR and LF separately leaves empty entries between them, which never
                // equal the sentinel text.
                string[] outputLines = output.Split(System.Environment.NewLine.ToCharArray());
                sr.Close();

                // Starts true, so any output without the sentinel line, even empty output, selects
                // the UPDD shortcut.
                bool matchingDeviceFound = true;
                foreach (string outputLine in outputLines)
                {
                    if (outputLine.Trim() == "No matching devices found.")
                    {
                        matchingDeviceFound = false;
                        break;
                    }
                }
                if (matchingDeviceFound)
                {
                    touchScreenPath = STARTOUCH_TOUCHSCREEN_PATH;
                }
                else
                {
                    touchScreenPath = PIXAR_TOUCHSCREEN_PATH;
                }

                if (File.Exists(touchScreenPath))
                {
                    runStartProcess(touchScreenPath);
                }
                else
                {
                    Console.WriteLine("Touch Screen Software Not Found");
                    // Keeps the console open until a key is pressed.
                    Console.ReadKey();
                }
            }
            catch
            {
                // Reached if devcon cannot be started or any later step throws.
                Console.WriteLine("Touch Screen Software Not Found");
                Console.ReadKey();
            }            
        }
    }
}
