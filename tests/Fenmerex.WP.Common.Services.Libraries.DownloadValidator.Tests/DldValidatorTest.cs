/*
 * Validates a crafted card download, then a copy with one byte altered, and expects the copy's
 * generation 1 signature check to fail. The root key must sit in the working directory, so the
 * test writes it to a temp folder and switches there. It restores the previous directory before
 * deleting the folder.
 */
using System;
using System.IO;
using Fenmerex.WP.Tests.Shared;
using NUnit.Framework;

namespace Fenmerex.WP.Common.Services.Libraries.DownloadValidator.Tests
{
    [TestFixture]
    public class DldValidatorTest
    {
        [Test]
        public void CardDownloadIsValidatedAndABrokenOneRefused()
        {
            var download = new CraftedCardDownload();
            var folder = Directory.CreateTempSubdirectory().FullName;
            var previous = Environment.CurrentDirectory;
            try
            {
                // DldValidator reads the root key from the working directory.
                File.WriteAllBytes(Path.Combine(folder, "ERCAGen1PublicKey.bin"), download.RootKey);
                Environment.CurrentDirectory = folder;

                var valid = new DldValidator(download.Data);
                valid.Validate();
                Assert.IsFalse(valid.IsNotCardDownload);
                Assert.IsFalse(valid.Faulty);

                // Cloned so the valid download stays unchanged; flipping the lowest bit of the
                // first 0x88 byte changes exactly one byte.
                var broken = (byte[])download.Data.Clone();
                broken[Array.IndexOf(broken, (byte)0x88)] ^= 0x01;
                var refused = new DldValidator(broken);
                refused.Validate();
                Assert.IsTrue(refused.InvalidSignaturesG1);
                Assert.IsTrue(refused.Faulty);
            }
            finally
            {
                // Restored before the delete, since a folder that is still the current directory
                // can't be removed on Windows.
                Environment.CurrentDirectory = previous;
                Directory.Delete(folder, true);
            }
        }
    }
}
