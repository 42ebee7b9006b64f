/*
 * Loads the characters of a language's keyboard layout from an XML file named after a culture code
 * and returns them as Letter keys. GetCharacters first picks a folder by probing fixed locations,
 * then reads the file for the requested code and builds one Letter per Letter element from its
 * Name and State child elements. The folder and the last code requested are kept in fields, so
 * LCID reports the code of the most recent call. Any read failure is traced and the application is
 * asked to shut down.
 */
using System;
using System.Collections.ObjectModel;
using System.IO;
using System.Xml;
using Fenmerex.WP.Common.Controls.KeyboardControl.BL.Interfaces;

namespace Fenmerex.WP.Common.Controls.KeyboardControl.BL.Models
{
    public class KeySet : IKeySet
    {
        public string LCID { get => _lcid; set => _lcid = value; }

        private string _lcid = string.Empty;
        private string _languageSetLocation;

        public KeySet()
        {
        }

        #region methods

        /// <summary>
        /// The probe always looks for en-GB.xml rather than the requested file, so a folder is
        /// chosen as soon as it holds en-GB; if the requested code's file is absent there, the read
        /// below fails. With no probe hit, the current working directory is used.
        /// </summary>
        public ObservableCollection<KeypadBtnBase> GetCharacters(string lcid)
        {
            //ProgramFiles\Fenmerex\WPCoreApplications\WPCoreApplications\LanguageSets
            string ProgramFilesPath = Environment.GetFolderPath(Environment.SpecialFolder.ProgramFilesX86);
            System.Diagnostics.Trace.WriteLine($"ProgramFilesPath={ProgramFilesPath}");
            if (File.Exists($@"{ProgramFilesPath}\Fenmerex\WPCoreApplications\WPCoreApplications\LanguageSets\en-GB.xml"))
                _languageSetLocation = $@"{ProgramFilesPath}\Fenmerex\WPCoreApplications\WPCoreApplications\LanguageSets\";
            else if (File.Exists(@"C:\Debug\LanguageSets\en-GB.xml"))
                _languageSetLocation = @"C:\Debug\LanguageSets\";
            else if (File.Exists(@"R:\Workshop_Platform\Output\Debug\LanguageSets\en-GB.xml"))
                _languageSetLocation = @"R:\Workshop_Platform\Output\Debug\LanguageSets\";
            else
                _languageSetLocation = Directory.GetCurrentDirectory() + @"\";
        
            _lcid = lcid;
            // Only these culture codes read a State4 element; for every other code, any State4
            // element in the file is skipped.
            bool IncludeState4 = _lcid.Equals("pl-PL") || _lcid.Equals("cs-CZ") || _lcid.Equals("cz-CZ") || _lcid.Equals("ru-RU") || _lcid.Equals("uk-UA") || _lcid.Equals("bg-BG") || _lcid.Equals("sr-Latn-RS");

            ObservableCollection<KeypadBtnBase> letters = new ObservableCollection<KeypadBtnBase>();

            try
            {
                using (StreamReader reader = new StreamReader(_languageSetLocation + lcid + ".xml"))
                {
                    using (XmlTextReader xmlReader = new XmlTextReader(reader))
                    {
                        // With no resolver set, external DTDs and entities named in the file are
                        // not fetched.
                        xmlReader.XmlResolver = null;

                        while (xmlReader.Read())
                        {
                            if (xmlReader.Name == "Letter")
                            {
                                Letter letter = new Letter();
                                // Child elements sit one level deeper than Letter, and the inner
                                // loop ends on the first node back at this depth, the closing
                                // Letter tag. For example, in <Letters><Letter>, Letter is at
                                // depth 1, its State1 child at depth 2, and the loop stops at
                                // </Letter> at depth 1.
                                int letterDepth = xmlReader.Depth;
                                xmlReader.Read();
                                while (!(xmlReader.Depth == letterDepth))
                                {
                                    switch (xmlReader.Name)
                                    {
                                        case "Name":
                                            // ReadString leaves the reader on the child's end tag,
                                            // so the Read at the bottom of the loop moves on to
                                            // the next sibling.
                                            letter.Identifier = xmlReader.ReadString();
                                            break;
                                        case "State1":
                                            letter.State1Content = xmlReader.ReadString();
                                            break;
                                        case "State2":
                                            letter.State2Content = xmlReader.ReadString();
                                            break;
                                        case "State3":
                                            letter.State3Content = xmlReader.ReadString();
                                            break;
                                    }

                                    if (IncludeState4)
                                    {
                                        if (xmlReader.Name == "State4")
                                        {
                                            letter.State4Content = xmlReader.ReadString();
                                        }
                                    }

                                    xmlReader.Read();
                                }

                                // Every parsed key gets BtnAction.None, unlike the action buttons
                                // built by ButtonListGenerator.
                                letter.Action = BtnAction.None;

                                letters.Add(letter);
                            }
                        }
                    }
                }
            }
            catch (System.IO.FileNotFoundException fnfex)
            {
                System.Diagnostics.Trace.Write("Error: " + Environment.NewLine + "The file " + fnfex.FileName + " could not be found." + Environment.NewLine + "Please check your installation folders to see if LanguageSets is present.", "Missing Language File:");
                System.Windows.Application.Current.Shutdown();
            }
            catch (System.IO.DirectoryNotFoundException )
            {
                string error = string.Format("Error - The directory for the language set files could not be found. Was expecting:\n\n [{0}] \n\nPlease check your installation folders.", Path.GetFullPath(_languageSetLocation));
                System.Diagnostics.Trace.Write(error, "Missing Directory:");
                System.Windows.Application.Current.Shutdown();
            }
            catch (Exception ex)
            {
                System.Diagnostics.Trace.Write(ex.ToString());
                System.Windows.Application.Current.Shutdown();
            }

            // After any caught error, the letters read before the failure are still returned
            // (possibly none), even though shutdown has been requested.
            return letters;
        }

        #endregion

    }
}
