/*
 * Deletes shortcut files for the snipping tool, the calculator and Internet Explorer from five
 * fixed desktop folders. Main cleans each folder in turn. CleanDirectory lists a folder's files
 * once, then checks every path against the tool names in each supported language. Errors are
 * ignored both for a whole folder and for single files.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using Fenmerex.WP.Common.XCut.Enum;
using Fenmerex.WP.Resources.Properties;

namespace DeleteShortcuts
{
    class Program
    {
        static void Main()
        {
            CleanDirectory(@"C:\Users\Public\Desktop");
            CleanDirectory(@"C:\Users\Public\Public Desktop");
            CleanDirectory(@"C:\Users\Operator\Desktop");
            CleanDirectory(@"C:\Users\Distributor\Desktop");
            CleanDirectory(@"C:\Users\Fenmerex\Desktop");
            Console.WriteLine("Finished deleting shortcuts.");
        }

        static void CleanDirectory(string folderPath)
        {
            try
            {
                // The list is read once, before the language loop, so every language's names are
                // tested against the same set of paths.
                var files = Directory.GetFiles(folderPath);
                
                foreach (var languageId in Enum.GetValues(typeof(EnumSupportedLanguage)))
                {
                    CultureInfo culture = new CultureInfo(SupportedLanguage.GetIetfLanguageTag((EnumSupportedLanguage)(languageId)));

                    // WPResources.Culture must be set before the names are read below, so that
                    // they come back in this pass's language.
                    WPResources.Culture = culture;
                    System.Threading.Thread.CurrentThread.CurrentUICulture = culture;
                    System.Threading.Thread.CurrentThread.CurrentCulture = culture;

                    string snippingToolName = WPResources.WPSnippingTool.ToLower();
                    string calculatorName = WPResources.WPCalculator.ToLower();
                    // This name is a fixed literal, so it matches in the same way in every
                    // language pass.
                    string internetExplorerName = "internet explorer";

                    foreach (var file in files)
                    {
                        // The whole path is lowercased, so a name found in the folder part of the
                        // path also counts as a match.
                        string lowerFile = file.ToLower();
                        if (lowerFile.Contains(snippingToolName) ||
                            lowerFile.Contains(calculatorName) ||
                            lowerFile.Contains(internetExplorerName))
                        {
                            try
                            {
                                File.Delete(file);
                                Console.WriteLine($"Deleted shortcut: {file}");
                            }
                            catch
                            {
                                // ignore files that cannot be deleted
                            }
                        }
                    }
                }
            }
            catch
            {
                // ignore missing directories or permission errors
            }
        }
    }
}
