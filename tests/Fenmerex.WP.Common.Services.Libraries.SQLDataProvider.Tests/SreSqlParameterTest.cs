/*
 * NUnit tests for the SyleliaSqlParameter constructor. They check that a null, empty or
 * whitespace-only name throws ArgumentOutOfRangeException with a message mentioning parameterName,
 * and that a null value throws ArgumentNullException mentioning parameterValue. They also check
 * that valid arguments produce a SqlParameter carrying the given name, SqlDbType and direction.
 * Failure cases rely on the ExpectedException attribute rather than asserts, so the unused local
 * in each one only exists to trigger the constructor.
 */
using System;
using System.Data;
using NUnit.Framework;

namespace Fenmerex.WP.Common.Services.Libraries.SQLDataProvider.Test
{
    [TestFixture]
    public class SreSqlParameterTest
    {
        /// <summary>
        /// A valid name shared by the passing tests and the null-value test, so in that test only
        /// the value can be rejected.
        /// </summary>
        private const string ParameterName = "MyParameterName";
        private const SqlDbType ParameterType = SqlDbType.Bit;
        private const bool ParameterValue = true;

        /// <summary>
        /// Initialization of all variable at the beginning of each Unit Test
        /// </summary>
        [SetUp]
        public void ClassSetUp()
        {
        }

        /// <summary>
        /// Initialization of all variable at the beginning of the Test.
        /// </summary>
        [TestFixtureSetUp]
        public void TestSetUp() { }

        /// <summary>
        /// The setup and teardown hooks are empty; NUnit still calls the fixture pair once per
        /// fixture and the per-test pair around every test.
        /// </summary>
        [TestFixtureTearDown]
        public void TestTearDown() { }

        [TearDown]
        public void ClassTearDown() { }


        #region Parameter Variations

        [Test]
        [ExpectedException(typeof(ArgumentOutOfRangeException), ExpectedMessage = "parameterName", MatchType = MessageMatch.Contains)]
        public void ConstructSreSqlParameterWithNullParameterName()
        {
            // The value here is the integer 1 while other cases pass a bool; the expected
            // exception names parameterName, so the name check is what must fail.
            var sreSqlParameter = new SyleliaSqlParameter(null, SqlDbType.Bit, 1, ParameterDirection.Input);
        }

        [Test]
        [ExpectedException(typeof(ArgumentOutOfRangeException), ExpectedMessage = "parameterName", MatchType = MessageMatch.Contains)]
        public void ConstructSreSqlParameterWithEmptyParameterName()
        {
            var sreSqlParameter = new SyleliaSqlParameter(string.Empty, SqlDbType.Bit, true, ParameterDirection.Input);
        }

        [Test]
        [ExpectedException(typeof(ArgumentOutOfRangeException), ExpectedMessage = "parameterName", MatchType = MessageMatch.Contains)]
        public void ConstructSreSqlParameterWithWhiteSpaceAsParameterName()
        {
            const string parameterName = " ";
            // A single space counts as an invalid name, so the name check goes beyond null and
            // empty strings.
            var sreSqlParameter = new SyleliaSqlParameter(parameterName, SqlDbType.Bit, true, ParameterDirection.Input);
        }

        [Test]
        [ExpectedException(typeof(ArgumentNullException), ExpectedMessage = "parameterValue", MatchType = MessageMatch.Contains)]
        public void ConstructSreSqlParameterWithNullParameter()
        {
            // A null value with an otherwise valid name raises a different exception type,
            // ArgumentNullException, than the name checks do.
            var sreSqlParameter = new SyleliaSqlParameter(ParameterName, SqlDbType.Bit, null, ParameterDirection.Input);
        }

        [Test]
        public void ConstructSreSqlParameterWithValidParameters()
        {
            var sreSqlParameter = new SyleliaSqlParameter(ParameterName, SqlDbType.Bit, true, ParameterDirection.Input);
            // Only checks that the wrapped SqlParameter is created; the tests below check its
            // individual properties.
            Assert.IsNotNull(sreSqlParameter.SqlParameter);
        }

        [Test]
        public void ConstructSreSqlParameterWithValidParameterName()
        {
            var sreSqlParameter = new SyleliaSqlParameter(ParameterName, SqlDbType.Bit, true, ParameterDirection.Input);
            Assert.AreEqual(ParameterName, sreSqlParameter.SqlParameter.ParameterName);
        }

        [Test]
        public void ConstructSreSqlParameterWithValidParameterType()
        {
            var sreSqlParameter = new SyleliaSqlParameter(ParameterName, SqlDbType.Bit, true, ParameterDirection.Input);
            Assert.AreEqual(SqlDbType.Bit, sreSqlParameter.SqlParameter.SqlDbType);
        }
    
        [Test]
        public void ConstructSreSqlParameterWithNoOptionalParameterDirection()
        {
            var sreSqlParameter = new SyleliaSqlParameter(ParameterName, SqlDbType.Bit, true, ParameterDirection.Input);
            // The direction Input is passed explicitly and read back from the wrapped parameter.
            Assert.AreEqual(ParameterDirection.Input, sreSqlParameter.SqlParameter.Direction);
        }

        [Test]
        public void ConstructSreSqlParameterWithAnOptionalParameterDirectionOfInput()
        {
            ParameterDirection expectedParameterDirection = ParameterDirection.Input;
            var sreSqlParameter = new SyleliaSqlParameter(ParameterName, SqlDbType.Bit, true, expectedParameterDirection);
            Assert.AreEqual(expectedParameterDirection, sreSqlParameter.SqlParameter.Direction);
        }

        [Test]
        public void ConstructSreSqlParameterWithAnOptionalParameterDirectionOfOutput()
        {
            ParameterDirection expectedParameterDirection = ParameterDirection.Output;
            // Output is carried through unchanged, and a value of true is still required even
            // though the direction is Output.
            var sreSqlParameter = new SyleliaSqlParameter(ParameterName, SqlDbType.Bit, true, expectedParameterDirection);
            Assert.AreEqual(expectedParameterDirection, sreSqlParameter.SqlParameter.Direction);
        }

        #endregion Parameter Variations
    }
}
