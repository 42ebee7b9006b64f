using System.IO;
using System.Threading;
using Fenmerex.WP.Common.Controls.KeyboardControl.BL.Models;
using NUnit.Framework;

namespace Fenmerex.WP.Common.Controls.KeyboardControl.Tests
{
    /// <summary>Builds WPF buttons and reads the key set from a Windows path: runs on Windows only.</summary>
    [Category("WindowsOnly"), Apartment(ApartmentState.STA)]
    public class KeySetTests
    {
        [Test]
        public void BuildsOneLetterKeyPerEntryOfTheShippedKeySet()
        {
            // The shipped en-GB.xml lies beside the test, in the working directory KeySet falls back to.
            Directory.SetCurrentDirectory(TestContext.CurrentContext.TestDirectory);

            // Plain loops: no lambda over WPF types, whose closure class Mono could not load while listing the tests.
            var keys = new KeySet().GetCharacters("en-GB");
            Assert.AreEqual(36, keys.Count);
            Assert.AreEqual("Key11", ((Letter)keys[10]).Identifier);
            Assert.AreEqual("Q", keys[10].State2Content);
            foreach (var key in keys)
                Assert.AreEqual(BtnAction.None, key.Action);
        }
    }
}
