/*
 * Saves card and VU downloads through DownloadFileProvider into a scratch working directory, reads
 * dates typed on the VU config page, and validates a crafted .ddd file against a root key file.
 * SetUp makes a fresh temporary folder the working directory and points IoC at an
 * allocation-manager double, and TearDown restores the directory and deletes the folder. Relative
 * paths written by the program therefore land in the scratch folder. The date test swaps the
 * culture and the IoC resolver for its own run and restores the culture in a finally block.
 */
using System.Data;
using System.Globalization;
using Caliburn.Micro;
using Fenmerex.WP.Applications.CardAndVUDownloader.Libraries.BL.Messages;
using Fenmerex.WP.Applications.CardAndVUDownloader.Libraries.PL.ViewModels.Pages;
using Fenmerex.WP.Common.Controls.KeyboardControlNet6.BL.Models;
using Fenmerex.WP.Applications.CardAndVUDownloader.Libraries.BL.Models;
using Fenmerex.WP.Applications.CardAndVUDownloader.Libraries.DA.DataModels;
using Fenmerex.WP.Applications.CardAndVUDownloader.Libraries.DA.DataProviders;
using Fenmerex.WP.Applications.CardAndVUDownloader.Libraries.DA.Interfaces.DataProviders;
using Fenmerex.WP.Common.Helpers.CaliburnMicroExtensions;
using Fenmerex.WP.Common.Services.Contracts.ComPort;
using Fenmerex.WP.Common.Services.Libraries.CardDldAPI;
using Fenmerex.WP.Common.XCut.Enum;
using Fenmerex.WP.Resources.Properties;
using Fenmerex.WP.Tests.Shared;
using NUnit.Framework;
using Double = Fenmerex.WP.Tests.Shared.Double;
using IoC = Fenmerex.WP.Common.Helpers.CaliburnMicroExtensions.IoC;
using VUMetadata = Fenmerex.WP.Common.Services.Libraries.TachoDldAPINet6.DownloadMetadata;

namespace Fenmerex.WP.Applications.CardAndVUDownloader.Tests
{
    /// <summary>
    /// Saving a card download by the country's rules, and validating a .ddd file, through the program's own
    /// providers and models on files in a scratch working directory.
    /// </summary>
    [TestFixture]
    public class CardFilesTest
    {
        /// <summary>
        /// folder is the scratch directory the tests run in; previous is the working directory to
        /// go back to afterwards.
        /// </summary>
        private string folder, previous;

        [SetUp]
        public void InAScratchDirectory()
        {
            previous = Environment.CurrentDirectory;
            // Off Windows the provider's "C:\Your Documents\..." paths are not rooted, so they
            // resolve under this folder.
            Environment.CurrentDirectory = folder = Directory.CreateTempSubdirectory().FullName;
            var manager = Double.Of<IAllocationManager>(out _);
            // Any type or key resolved through IoC gets this same manager double, until a test
            // replaces the resolver.
            IoC.GetInstance = (type, key) => manager;
        }

        [TearDown]
        public void Back()
        {
            Environment.CurrentDirectory = previous;
            // The delete is recursive, so it also removes the day and card folders the provider
            // created.
            Directory.Delete(folder, true);
        }

        [Test]
        public void CompanyCardDownloadIsSavedInTheCardFolderOfItsDay()
        {
            // The metadata CardDldAPI reads from a company card: the company name, no surname.
            var card = new DownloadMetadata { DownloadDateTime = new DateTime(2024, 3, 5, 14, 7, 0), HolderName = "ACME", HolderSurname = "", CardNumber = "D1234567890123X" };
            var countries = new DataTable();
            // Columns added by name alone are string columns, so the row's values below are stored
            // as text.
            foreach (var column in new[] { "CountryId", "AlphaRefTag", "CountryDesc", "IsSupported" }) countries.Columns.Add(column);
            var files = new DownloadFileProvider();

            // SetData must come before SaveDownloadDataFile, which writes the bytes it was given
            // under a name built from the metadata and the country.
            files.SetData(new byte[] { 1, 2, 3 }, card, new CountryType(countries.Rows.Add((int)EnumSupportedCountry.Austria, "A", "Austria", true)));
            files.SaveDownloadDataFile();

            // As the provider names it: C:\Your Documents\<program>\<yyyyMMdd>\<card downloads>\C_<date>_<time>_<initial>_<surname, 35>_<number, 14>.DDD
            var saved = $@"C:\Your Documents\{WPResources.CardAndVUDownloader}\20240305\{WPResources.CardDownload}\\C_20240305_1407_A_{new string('_', 35)}_D1234567890123.DDD";
            Assert.That(File.ReadAllBytes(saved), Is.EqualTo(new byte[] { 1, 2, 3 }));
            File.Delete(saved);
        }

        [Test]
        public void VUDownloadIsSavedByTheCountrysRule()
        {
            // The VU provider only wraps TachoDldAPI's download over the FTDI cable (not here): it stands in for the cable.
            var vu = Double.Of<IVUDownloadProvider>(out Double cable);
            var data = new byte[] { 7, 8 };
            var metadata = new VUMetadata { DownloadDateTime = new DateTime(2024, 3, 5, 14, 7, 0), VRN = "AB123", VIN = "VIN1" };
            cable.Returns["Download"] = a => (data, metadata);
            var countries = new DataTable();
            foreach (var column in new[] { "CountryId", "AlphaRefTag", "CountryDesc", "IsSupported" }) countries.Columns.Add(column);
            var austria = new CountryType(countries.Rows.Add((int)EnumSupportedCountry.Austria, "A", "Austria", true));
            var files = new DownloadFileProvider();
            // The settings double answers CurrentCountry with Austria, whose rule the provider
            // applies when naming the VU file.
            var model = new VUDownloadModel(Double.Of<ISettingsDataProvider>(out _, ("CurrentCountry", austria)), vu, files);

            model.PerformDownload();

            // A non-null record shows the model set the cable speed during the download.
            Assert.That(cable.Call("SetSpeed"), Is.Not.Null);
            // Searching the whole scratch tree for a name ending in the provider's own VU file
            // name keeps the test independent of the folder layout.
            var saved = Directory.GetFiles(folder, "*" + files.GetVUDownloadFileName(), SearchOption.AllDirectories);
            Assert.That(saved, Has.Length.EqualTo(1));
            Assert.That(File.ReadAllBytes(saved[0]), Is.EqualTo(data));
        }

        [Test]
        public async Task VUDownloadDatesEnteredOnTheConfigPageAreReadDayFirst()
        {
            // A Swedish (year-first) machine: the page shows its dates day-first, "dd-MM-yyyy".
            var culture = CultureInfo.CurrentCulture;
            // sv-SE's short date is year-first, so a parse that follows the machine's culture
            // would misread or reject the day-first text typed below.
            CultureInfo.CurrentCulture = new CultureInfo("sv-SE");
            var keyboard = new KeyboardRequests();
            var events = new EventAggregator();
            // Each keypad request the page publishes reaches KeyboardRequests, whose Last then
            // holds its parameter.
            events.SubscribeOnPublishedThread(keyboard);
            var model = new VUDownloadModel(Double.Of<ISettingsDataProvider>(out _), Double.Of<IVUDownloadProvider>(out _), new DownloadFileProvider());
            // Replaces the SetUp resolver for the rest of this test, so whatever resolves through
            // IoC gets this aggregator.
            IoC.GetInstance = (type, key) => events;
            try
            {
                var page = new TachoDownloadConfigViewModel(model);
                await ((IActivate)page).ActivateAsync();

                // As the keypad answers the page: the text typed, handed to the parameter's Enter callback.
                page.SetStartDate();
                // The order matters: Last is overwritten by each request, so each date's Enter
                // must follow its own Set call.
                keyboard.Last.EnterPressed("13-03-2024");
                page.SetEndDate();
                keyboard.Last.EnterPressed("05-04-2024");
                // The assertions read the model only after the page is deactivated and closed.
                await ((IDeactivate)page).DeactivateAsync(true);

                // "13-03-2024" can only be day-first, since there is no month 13, and "05-04-2024"
                // must become 5 April rather than 4 May.
                Assert.That(model.StartDate, Is.EqualTo(new DateTime(2024, 3, 13)));
                Assert.That(model.EndDate, Is.EqualTo(new DateTime(2024, 4, 5)));
            }
            finally
            {
                CultureInfo.CurrentCulture = culture;
            }
        }

        /// <summary>
        /// Captures the parameter of the latest keypad request so the test can answer it as the
        /// keypad would.
        /// </summary>
        private class KeyboardRequests : IHandle<InvokeKeyboardSubWizardMessage>
        {
            public ParameterEx Last;
            public Task HandleAsync(InvokeKeyboardSubWizardMessage message, CancellationToken cancellationToken)
            {
                // The cast throws InvalidCastException if a message carries a model that is not a
                // ParameterEx.
                Last = (ParameterEx)message.Model;
                return Task.CompletedTask;
            }
        }

        [Test]
        public void DddFileIsValidatedOnlyWithTheRootKeyFile()
        {
            var download = new CraftedCardDownload();
            // The relative name puts card.ddd in the scratch working directory.
            File.WriteAllBytes("card.ddd", download.Data);
            var model = new FileValidationModel();

            model.Validate("card.ddd");
            Assert.That(model.InvalidFile, Is.True);
            // Without the root key file the validation fails, and its single error names the file
            // it looked for.
            Assert.That(model.ValidationErrors.Single(), Does.Contain("ERCAGen1PublicKey.bin"));

            // The same file becomes valid once the key file sits in the working directory, which
            // is where validation looks for it.
            File.WriteAllBytes("ERCAGen1PublicKey.bin", download.RootKey);
            model.Validate("card.ddd");
            Assert.That(model.InvalidFile, Is.False);
        }
    }
}
