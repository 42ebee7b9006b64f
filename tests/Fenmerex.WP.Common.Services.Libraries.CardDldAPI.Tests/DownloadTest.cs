/*
 * Runs one explicit NUnit test that drives a single shared Download instance through start, wait
 * and fetch, then saves the bytes to disk.
 */
using System.IO;
using Fenmerex.WP.Common.Services.Libraries.CardDldAPI;

using NUnit.Framework;

namespace Fenmerex.WP.Common.Services.Libraries.CardDldApi.Test
{
    /// <summary>
    /// Explicit keeps this fixture out of normal runs; it runs only when selected by name.
    /// </summary>
    [TestFixture, Explicit]
    public class DownloadTest
    {
        [OneTimeSetUp]
        public void ClassSetUp()
        {
            dlApi = new Download();

        }

        [SetUp]
        public void TestSetUp()
        {
        }

        [TearDown]
        public void TestTearDown()
        {
        }

        [OneTimeTearDown]
        public void ClassTearDown()
        {
            dlApi.Dispose();
        }

        private Download dlApi = null;

        [Test]
        public void CardDownload()
        {
            dlApi.CardDownload();

            // The wait comes before GetDownloadData so the data is read only after the download
            // task completes.
            dlApi.WaitForDownloadTaskCompletion();

            var result = dlApi.GetDownloadData();

            // Overwrites any existing file at this fixed path.
            File.WriteAllBytes(@"C:\DownloadFromApi.ddd", result );

            Assert.Pass();
        }
    }
}
