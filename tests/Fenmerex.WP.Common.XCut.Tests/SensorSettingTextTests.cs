using Fenmerex.WP.Common.XCut.Enum;
using NUnit.Framework;

namespace Fenmerex.WP.Common.XCut.Tests
{
    /// <summary>
    /// The sensor settings pages show the text of the byte the tachograph reports; the lookup reads the text of the
    /// value's name, and a value holds more than one name.
    /// </summary>
    [TestFixture]
    public class SensorSettingTextTests
    {
        [TestCase(0, "Disabled")]
        [TestCase(1, "ACANONLY")]
        [TestCase(2, "CCANONLY")]
        [TestCase(3, "ACANAndCCAN")]
        [TestCase(4, "C3ENABLED")]
        public void SecondSourceReportedHasItsText(byte reported, string text)
        {
            Assert.AreEqual(text, SecondSourceOfMotionSupportedResource.ReturnSecondSourceOfMotionSupportedResource((EnumSecondSourceOfMotionSupported)reported));
        }

        [TestCase(0, "Str3Wire")]
        [TestCase(1, "Str4Wire")]
        [TestCase(2, "Encrypted")]
        [TestCase(3, "Proximity")]
        public void SensorTypeReportedHasItsText(byte reported, string text)
        {
            Assert.AreEqual(text, KLineSensorTypesResource.ReturnKLineSensorTypesResource((KLineSensorTypes)reported));
        }
    }
}
