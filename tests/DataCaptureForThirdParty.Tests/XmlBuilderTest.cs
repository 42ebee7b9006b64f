using System.IO;
using System.Xml;
using Fenmerex.WP.Applications.WorkshopSettings.Libraries.DA.DataModels;
using NUnit.Framework;

namespace DataCaptureForThirdParty.Tests
{
    [TestFixture]
    public class XmlBuilderTest
    {
        [Test]
        public void ProcessFileIsWrittenAndUpdated()
        {
            // The current country normally comes from the workshop database.
            XmlBuilder.GetCurrentCountry = () => new Country { CountryDescription = "France", CountryRef = 2 };
            var file = Path.GetFullPath("OptimoData_France_BenchTest.xml");
            try
            {
                XmlBuilder.CreateNew(XmlBuilder.ProcessName.BenchTest);
                XmlBuilder.AddParameter(XmlBuilder.ProcessName.BenchTest, "KFactor", "8000");
                XmlBuilder.UpdateParameter(XmlBuilder.ProcessName.BenchTest, "KFactor", "8 < 9");
                XmlBuilder.UpdateParameter(XmlBuilder.ProcessName.BenchTest, "VIN", "VF1ABC");

                var doc = new XmlDocument();
                doc.Load(file);
                var process = doc.SelectSingleNode("/OptimoData/Process");
                Assert.AreEqual("France", process.Attributes["Country"].Value);
                Assert.AreEqual("BenchTest", process.Attributes["Name"].Value);
                var parameters = doc.SelectNodes("/OptimoData/Process/parameter");
                Assert.AreEqual(2, parameters.Count);
                Assert.AreEqual("8 < 9", doc.SelectSingleNode("/OptimoData/Process/parameter[key='KFactor']/value").InnerText);
                Assert.AreEqual("VF1ABC", doc.SelectSingleNode("/OptimoData/Process/parameter[key='VIN']/value").InnerText);
            }
            finally
            {
                File.Delete(file);
            }
        }
    }
}
