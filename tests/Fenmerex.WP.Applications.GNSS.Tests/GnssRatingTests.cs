/*
 * Runs the GNSS location test page on the same model and position record as the position test. It
 * then checks that the rating written to the data file by ConfirmPass is the one the model
 * computed, 50. The test layers its own event aggregator over the resolver that Model() installed,
 * and points XmlBuilder's country lookup at a fixed country so that the file name is known. The
 * file is deleted in finally, whatever the outcome.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Xml;
using Caliburn.Micro;
using DataCaptureForThirdParty;
using Fenmerex.WP.Applications.GNSS.PL.ViewModels;
using Fenmerex.WP.Applications.Programmer.Libraries.DA.DataProviders;
using Fenmerex.WP.Applications.WorkshopSettings.Libraries.DA.DataModels;
using Fenmerex.WP.Applications.WorkshopSettings.Libraries.DA.Interfaces.DataModels;
using Fenmerex.WP.Frameworks.WizardFramework.Libraries.UI.ViewContexts;
using NUnit.Framework;
using IoC = Fenmerex.WP.Common.Helpers.CaliburnMicroExtensions.IoC;

namespace Fenmerex.WP.Applications.GNSS.Tests
{
    public partial class GnssJobTests
    {
        /// <summary>The location test page over the model as the wizard gives it. WindowsOnly: the page holds its WPF view and brushes.</summary>
        [Test, Category("WindowsOnly"), Apartment(ApartmentState.STA)]
        public void TheRatingWrittenToTheDataFileIsTheOneComputed()
        {
            // The same position record as in
            // TachoPosition_IsReadOverTheKLineAndRatedAgainstTheStoredOptimoLocation, so the
            // rating computed is 50.
            var model = Model(new GnssSettingsOnSql(), out var box);
            var raw = new[] { -0.1M, 51.503M }.SelectMany(d => BitConverter.GetBytes((uint)((d + 210) * 10000000)).Reverse()).Concat(new byte[] { 0, 12, 0, 0 });
            box.Records[0xFDB1] = Encoding.GetEncoding(28591).GetString(raw.ToArray());
            var events = new EventAggregator();
            // The resolver that Model() set is captured first, so every type but IEventAggregator
            // still resolves as before, including MessageTimings and the manager.
            var container = IoC.GetInstance;
            IoC.GetInstance = (type, key) => type == typeof(IEventAggregator) ? events : container(type, key);
            // The workshop's country normally comes from SQL Server.
            typeof(XmlBuilder).GetField("GetCurrentCountry", BindingFlags.NonPublic | BindingFlags.Static)
                .SetValue(null, (Func<ICountry>)(() => new Country { CountryDescription = "France", CountryRef = 2 }));
            var page = new GnssLocationTestViewModel(model, new PageViewContext("GNSS"), new TachoDataProvider("server", "db"));
            var file = Path.GetFullPath("OptimoData_France_Gnss.xml");
            try
            {
                // Populate reads and rates the position, and ConfirmPass then writes the data
                // file.
                page.Populate();
                page.ConfirmPass();

                var doc = new XmlDocument();
                doc.Load(file);
                // The XPath picks the parameter whose key is 'Error between coordinates'; its
                // value must equal the rating the model computed.
                Assert.AreEqual("50", doc.SelectSingleNode("/OptimoData/Process/parameter[key='Error between coordinates']/value").InnerText);
            }
            finally
            {
                File.Delete(file);
            }
        }
    }
}
