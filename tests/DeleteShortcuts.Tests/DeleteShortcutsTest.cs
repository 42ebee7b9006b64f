using System;
using System.IO;
using System.Reflection;
using NUnit.Framework;

namespace DeleteShortcuts.Tests
{
    [TestFixture]
    public class DeleteShortcutsTest
    {
        private static readonly Type Program = Assembly.Load("DeleteShortcuts").GetType("DeleteShortcuts.Program");

        [Test]
        public void DeletesTheSnippingToolCalculatorAndBrowserShortcuts()
        {
            // Off Windows, C:\Users\Public\Desktop is one folder name in the working directory.
            Assume.That(Path.DirectorySeparatorChar, Is.EqualTo('/'));
            string dir = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString())).FullName;
            string desktop = Directory.CreateDirectory(Path.Combine(dir, @"C:\Users\Public\Desktop")).FullName;
            foreach (var name in new[] { "Snipping Tool.lnk", "Calculator.lnk", "Internet Explorer.lnk", "Notepad.lnk" })
                File.WriteAllText(Path.Combine(desktop, name), "");
            string cwd = Environment.CurrentDirectory;
            Environment.CurrentDirectory = dir;
            try
            {
                Program.GetMethod("Main", BindingFlags.Static | BindingFlags.NonPublic).Invoke(null, null);
                CollectionAssert.AreEqual(new[] { "Notepad.lnk" }, Array.ConvertAll(Directory.GetFiles(desktop), Path.GetFileName));
            }
            finally
            {
                Environment.CurrentDirectory = cwd;
                Directory.Delete(dir, true);
            }
        }
    }
}
