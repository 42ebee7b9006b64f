/*
 * Loads the character keys for a language from an XML language-set file and turns each Letter
 * element into a Letter button. GetCharacters first picks a folder by checking fixed locations for
 * en-GB.xml, then opens the file named after the lcid in that folder. From each Letter it reads
 * the Name, State1, State2 and State3 child elements, and State4 only for a fixed list of language
 * codes. Every button gets BtnAction.None. If opening or parsing fails, the error is traced, the
 * application is asked to shut down, and the buttons read so far are still returned.
 */
using System;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.IO;
using System.Windows;
using System.Xml;
using Fenmerex.WP.Common.Controls.KeyboardControlNet6.BL.Interfaces;

namespace Fenmerex.WP.Common.Controls.KeyboardControlNet6.BL.Models;

public class KeySet : IKeySet
{
    /// <summary>
    /// Overwritten on every GetCharacters call. It holds the folder path, ending in a separator,
    /// that the lcid file name is appended to.
    /// </summary>
    private string _languageSetLocation;
    public string LCID
    {
        get => _lcid;
        set => _lcid = value;
    }

    private string _lcid = string.Empty;

    public ObservableCollection<KeypadBtnBase> GetCharacters(string lcid)
    {
        var programFilesx86Path = Environment.GetFolderPath(Environment.SpecialFolder.ProgramFilesX86);

        Trace.WriteLine("ProgramFilesPath=" + programFilesx86Path);

        // Only en-GB.xml is checked, so a folder is chosen even when the requested lcid file is
        // missing there; that case ends in the FileNotFoundException handler. If none of the three
        // checks succeeds, the current directory plus a separator is used.
        if (File.Exists(programFilesx86Path + "\\Fenmerex\\WPCoreApplications\\WPCoreApplications\\LanguageSets\\en-GB.xml"))
            _languageSetLocation = programFilesx86Path + "\\Fenmerex\\WPCoreApplications\\WPCoreApplications\\LanguageSets\\";
        else if (File.Exists("C:\\Debug\\LanguageSets\\en-GB.xml"))
            _languageSetLocation = "C:\\Debug\\LanguageSets\\";
        else if (File.Exists("R:\\Workshop_Platform\\Output\\Debug\\LanguageSets\\en-GB.xml"))
            _languageSetLocation = "R:\\Workshop_Platform\\Output\\Debug\\LanguageSets\\";
        else
            _languageSetLocation = Environment.CurrentDirectory + Path.DirectorySeparatorChar;

        _lcid = lcid;
        // These are exact, case-sensitive matches. For example, "ru-RU" enables State4 reading,
        // but "ru-ru" does not.
        var isExpandedCharSet =
            _lcid.Equals("pl-PL") ||
            _lcid.Equals("cs-CZ") ||
            _lcid.Equals("cz-CZ") ||
            _lcid.Equals("ru-RU") ||
            _lcid.Equals("uk-UA") ||
            _lcid.Equals("bg-BG") ||
            _lcid.Equals("sr-Latn-RS") ||
            _lcid.Equals("ka-GE");

        var keyPadButtons = new ObservableCollection<KeypadBtnBase>();
        try
        {
            using var sReader = new StreamReader(_languageSetLocation + lcid + ".xml");
            // Setting XmlResolver to null stops the reader from resolving external resources that
            // the file refers to.
            using var readXml = new XmlTextReader(sReader) { XmlResolver = null };
            while (readXml.Read())
            {
                if (readXml.Name != "Letter") continue;
                var button = new Letter();
                // The inner loop runs until the reader is back at this depth, which is the Letter
                // end tag. Everything nested inside one Letter is therefore applied to this
                // button.
                var depth = readXml.Depth;
                readXml.Read();
                while (readXml.Depth != depth)
                {
                    switch (readXml.Name)
                    {
                        case "Name":
                            button.Identifier = readXml.ReadString();
                            break;
                        case "State1":
                            button.State1Content = readXml.ReadString();
                            break;
                        case "State2":
                            button.State2Content = readXml.ReadString();
                            break;
                        case "State3":
                            button.State3Content = readXml.ReadString();
                            break;
                    }

                    if (isExpandedCharSet)
                    {
                        if (readXml.Name == "State4")
                        {
                            button.State4Content = readXml.ReadString();
                        }
                    }

                    readXml.Read();
                }

                button.Action = BtnAction.None;
                keyPadButtons.Add(button);
            }
        }

        catch (FileNotFoundException e)
        {
            Trace.Write("Error: " + Environment.NewLine + "The file " + e.FileName + " could not be found." + Environment.NewLine + "Please check your installation folders to see if LanguageSets is present.", "Missing Language File:");
            Application.Current.Shutdown();
        }
        catch (DirectoryNotFoundException)
        {
            var dirPath = string.Format("Error - The directory for the language set files could not be found. Was expecting:\n\n [{0}] \n\n" +
                "Please check your installation folders.", Path.GetFullPath(_languageSetLocation));
            Trace.Write(dirPath, "Missing Directory:");
            Application.Current.Shutdown();
        }
        catch (Exception e)
        {
            Trace.Write(e.ToString());
            Application.Current.Shutdown();
        }

        return keyPadButtons;
    }
}
