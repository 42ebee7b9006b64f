using Fenmerex.WP.Common.Controls.KeyboardControl.BL.Models;
using NUnit.Framework;

namespace Fenmerex.WP.Common.Controls.KeyboardControl.Tests
{
    public class ParameterRulesTests
    {
        [Test]
        public void AcceptsInputWithinTheParameterLimitsAndRefusesTheRest()
        {
            var parameter = new Parameter { MinParamValue = 10, MaxParamValue = 99, MinParamLength = 2, MaxParamLength = 4 };

            Assert.IsNull(ParameterRules.CheckValue(parameter, 10));
            Assert.IsNull(ParameterRules.CheckValue(parameter, 99));
            Assert.IsNotNull(ParameterRules.CheckValue(parameter, 9.5));
            Assert.IsNotNull(ParameterRules.CheckValueSharedResource(parameter, 100));

            Assert.IsNull(ParameterRules.CheckLength(parameter, "AB"));
            Assert.IsNotNull(ParameterRules.CheckLength(parameter, "A"));
            Assert.IsNotNull(ParameterRules.CheckLength(parameter, "ABCDE"));
        }
    }
}
