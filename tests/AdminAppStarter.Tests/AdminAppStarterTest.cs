using System;
using System.Reflection;
using NUnit.Framework;

namespace AdminAppStarter.Tests
{
    /// <summary>Only listed tool keys start anything; any other argument ends with exit code -1 and starts nothing.</summary>
    [TestFixture]
    public class AdminAppStarterTest
    {
        private static object Call(string name, params object[] args) =>
            typeof(Program).GetMethod(name, BindingFlags.Static | BindingFlags.NonPublic).Invoke(null, args);

        [TestCase(null, "UnknownAppKey")]
        [TestCase("0", "UnknownAppKey")]
        [TestCase("abc", "UnknownAppKey")]
        [TestCase("1", "Fenmerex.WP.Applications.PowerManagementIcon.exe")]
        public void MapsTheKeyToATool(string key, string tool)
        {
            Call("Init");
            Assert.AreEqual(tool, Call("GetAppNameAndParseCommandLineArgs", new object[] { key == null ? new string[0] : new[] { key } }));
        }

        [Test]
        public void UnknownKeyExitsWithMinusOne()
        {
            Call("Main", new object[] { new[] { "42" } });
            Assert.AreEqual(-1, Environment.ExitCode);
            Environment.ExitCode = 0;
        }
    }
}
