using Fenmerex.WP.Common.Controls.ControlsXCut.KeyBoardControl.Enums;
using Fenmerex.WP.Common.XCut.DTO;
using Fenmerex.WP.Common.XCut.Enum;
using NUnit.Framework;

namespace Fenmerex.WP.Common.XCut.Tests
{
    /// <summary>
    /// Read/modify values as the Programmer's parameter providers describe them: ReadModify checks a value by the data
    /// type the provider gives.
    /// </summary>
    [TestFixture, SetCulture("en-GB")]
    public class ReadModifyDataTypeTests
    {
        [Test]
        public void ATextParameterOfDigitsKeepsItsText()
        {
            // The VRN as ReadModifyAnnex1BDataProvider gives it: text without value limits (-1).
            var vrn = new ReadModify(ReadModifyParameterType.vrn, "VRN", "4711",
                new ReadModifyParameterMetadata(KeyboardDataType.Alphanumeric, 1, 13, -1, -1, KeyboardInputType.Alpha));
            Assert.AreEqual("4711", vrn.Value);

            vrn.Value = "0815";
            Assert.AreEqual("0815", vrn.Value);
        }

        [Test]
        public void ADecimalFactorKeepsTheDecimalPlacesItsProviderGives()
        {
            // The dual axle ratio as ReadModifyTachoMainParametersDataProvider gives it: four places, 0 to 6.4255.
            var metadata = new ReadModifyParameterMetadata(KeyboardDataType.DECIMAL, 1, 6, 0, 6.4255, KeyboardInputType.NUMERIC);
            metadata.Precision = 4;

            var ratio = new ReadModify(ReadModifyParameterType.DUAL_AXLE_RATIO, "Dual axle ratio", "1.2345", metadata);

            Assert.AreEqual("1.2345", ratio.Value);
        }

        [Test]
        public void ANegativeValueIsRaisedToTheMinimum()
        {
            // The overspeed as ReadModifySre8400DataProvider gives it: 1 to 180 km/h.
            var overspeed = new ReadModify(ReadModifyParameterType.Overspeed, "Overspeed", "60",
                new ReadModifyParameterMetadata(KeyboardDataType.UnsignedInt, 1, 3, 1, 180, KeyboardInputType.NumericKeypad));

            overspeed.Value = "-5";

            Assert.AreEqual("1", overspeed.Value);
        }
    }
}
