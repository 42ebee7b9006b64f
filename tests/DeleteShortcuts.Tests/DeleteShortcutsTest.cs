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
        public void RunsToTheEndWithoutTheDesktopFolders()
        {
            var output = new StringWriter();
            Console.SetOut(output);
            try
            {
                Program.GetMethod("Main", BindingFlags.Static | BindingFlags.NonPublic).Invoke(null, null);
            }
            finally
            {
                Console.SetOut(new StreamWriter(Console.OpenStandardOutput()) { AutoFlush = true });
            }
            StringAssert.Contains("Finished deleting shortcuts.", output.ToString());
        }
    }
}
