/*
 * Parses a command line into the tool's Options type, reaching that nested non-public type and the
 * parser's generic method by reflection. It checks both the values given and the defaults of the
 * options left out.
 */
using System.Linq;
using CommandLine;
using Fenmerex.WP.Applications.OptimoDatabaseMigrationTool;
using NUnit.Framework;

namespace Fenmerex.WP.Applications.OptimoDatabaseMigrationTool.Tests
{
    /// <summary>Parses a command line (exe path first, as Main passes it) into the tool's own Options.</summary>
    [TestFixture]
    public class OptionsParsingTest
    {
        [Test]
        public void ParsesGivenOptionsAndKeepsDefaults()
        {
            var optionsType = typeof(Program).GetNestedType("Options", System.Reflection.BindingFlags.NonPublic);
            // The single-parameter generic ParseArguments overload, closed over Options, is the
            // one that fills an instance from the argument list.
            var parse = typeof(Parser).GetMethods().First(m => m.Name == "ParseArguments" && m.IsGenericMethod && m.GetParameters().Length == 1)
                .MakeGenericMethod(optionsType);
            object result = parse.Invoke(new Parser(), new object[] { new[] { @"C:\tool.exe", "--ServerName", @"host\inst", "--OptimoVersion", "2.3.1.2645" } });

            // Reads a public property by reflection, because the parser's result and the options
            // are only known as object here.
            object Prop(object o, string name) => o.GetType().GetProperty(name).GetValue(o);
            Assert.AreEqual(ParserResultType.Parsed, Prop(result, "Tag"));
            object options = Prop(result, "Value");
            string Get(string name) => Prop(options, name).ToString();
            Assert.AreEqual(@"host\inst", Get("ServerName"));
            // DatabaseName and RunTests were not on the command line, so these are their defaults.
            Assert.AreEqual("WorkshopPlatform", Get("DatabaseName"));
            Assert.AreEqual("2.3.1.2645", Get("OptimoVersion"));
            Assert.AreEqual("True", Get("RunTests"));
        }
    }
}
