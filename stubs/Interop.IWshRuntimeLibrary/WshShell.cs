// Stand-in for the Windows Script Host COM interop (IWshRuntimeLibrary.WshShell / IWshShortcut).
// Only the members WorkshopSettings calls. The shortcut is kept as plain "Key=Value" lines in the .lnk file
// (not the Windows shell-link format), so that a saved shortcut can be read back and its file attributes set.
using System;
using System.Collections.Generic;
using System.IO;

namespace IWshRuntimeLibrary
{
    public interface IWshShortcut
    {
        string Description { get; set; }
        string TargetPath { get; set; }
        string WorkingDirectory { get; set; }
        string FullName { get; }
        void Save();
    }

    public class WshShell
    {
        public IWshShortcut CreateShortcut(string pathLink)
        {
            return new WshShortcut(pathLink);
        }
    }

    internal class WshShortcut : IWshShortcut
    {
        public WshShortcut(string pathLink)
        {
            FullName = pathLink;
            Description = string.Empty;
            TargetPath = string.Empty;
            WorkingDirectory = string.Empty;
            if (!File.Exists(pathLink))
                return;
            var values = new Dictionary<string, string>();
            foreach (var line in File.ReadAllLines(pathLink))
            {
                var index = line.IndexOf('=');
                if (index > 0)
                    values[line.Substring(0, index)] = line.Substring(index + 1);
            }
            string value;
            if (values.TryGetValue("Description", out value)) Description = value;
            if (values.TryGetValue("TargetPath", out value)) TargetPath = value;
            if (values.TryGetValue("WorkingDirectory", out value)) WorkingDirectory = value;
        }

        public string Description { get; set; }
        public string TargetPath { get; set; }
        public string WorkingDirectory { get; set; }
        public string FullName { get; private set; }

        public void Save()
        {
            if (File.Exists(FullName))
                File.SetAttributes(FullName, FileAttributes.Normal);
            File.WriteAllLines(FullName, new[]
            {
                "Description=" + Description, "TargetPath=" + TargetPath, "WorkingDirectory=" + WorkingDirectory
            });
        }
    }
}
