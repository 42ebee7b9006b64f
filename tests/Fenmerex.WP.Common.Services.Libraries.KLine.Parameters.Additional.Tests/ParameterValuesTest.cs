using Kline.Parameters.Additional.ValueLists;
using NUnit.Framework;

namespace Fenmerex.WP.Common.Services.Libraries.KLine.Parameters.Additional.Tests
{
    [TestFixture]
    public class ParameterValuesTest
    {
        [Test]
        public void GetOption_RawCanBaudRateCode_GivesItsTextOrTheNumber()
        {
            var table = new ParameterValues().canBaudRate;

            // The raw codes are out of speed order: 2 is 125k, 0 is 250k.
            Assert.AreEqual("125k", ParameterValues.GetOption(table, 2));
            Assert.AreEqual("250k", ParameterValues.GetOption(table, 0));
            // A code the table lacks comes back as its decimal number.
            Assert.AreEqual("7", ParameterValues.GetOption(table, 7));
        }
    }
}
