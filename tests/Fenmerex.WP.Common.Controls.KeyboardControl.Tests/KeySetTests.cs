using System.IO;
using System.Threading;
using Fenmerex.WP.Common.Controls.KeyboardControl.BL.Models;
using NUnit.Framework;

namespace Fenmerex.WP.Common.Controls.KeyboardControl.Tests
{
    /// <summary>Builds WPF buttons and reads the language file from a Windows path: runs on Windows only.</summary>
    [Category("WindowsOnly"), Apartment(ApartmentState.STA)]
    public class KeySetTests
    {
        [Test]
        public void BuildsOneLetterKeyPerLanguageFileEntry()
        {
            string file = Path.Combine(Directory.GetCurrentDirectory(), "en-GB.xml");
            File.WriteAllText(file, "<Letters><Letter><Name>KeyQ</Name><State1>q</State1><State2>Q</State2><State3>1</State3></Letter>"
                                    + "<Letter><Name>KeyW</Name><State1>w</State1><State2>W</State2><State3>2</State3></Letter></Letters>");
            try
            {
                // Plain loops: no lambda over WPF types, whose closure class Mono could not load while listing the tests.
                var keys = new KeySet().GetCharacters("en-GB");
                Assert.AreEqual(2, keys.Count);
                Assert.AreEqual("KeyQ", ((Letter)keys[0]).Identifier);
                Assert.AreEqual("W", keys[1].State2Content);
                foreach (var key in keys)
                    Assert.AreEqual(BtnAction.None, key.Action);
            }
            finally
            {
                File.Delete(file);
            }
        }
    }
}
