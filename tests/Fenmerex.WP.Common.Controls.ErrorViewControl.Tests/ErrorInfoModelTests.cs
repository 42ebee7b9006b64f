/*
 * Checks how the error model turns an exception and an application code into a category and an
 * error code string: a communication exception by its own error code, and an exception whose inner
 * exception is an SqlException as a database error. MakeSqlException builds that SqlException
 * through non-public constructors and methods by reflection, so the test depends on the internal
 * shape of System.Data.SqlClient.
 */
using System;
using System.Data.SqlClient;
using System.Linq;
using System.Reflection;
using Fenmerex.WP.Common.Controls.ErrorViewControl.BL.Models;
using Fenmerex.WP.Common.XCut.Enum;
using Fenmerex.WP.Common.XCut.SyleliaExceptions;
using NUnit.Framework;

namespace Fenmerex.WP.Common.Controls.ErrorViewControl.Tests
{
    public class ErrorInfoModelTests
    {
        [Test]
        public void SyleliaAndSqlFailuresBecomeCategoryAndCode()
        {
            var comms = new ErrorInfoModel(new SyleliaCommunicationException(EnumErrorCode.CommsTimeout), EnumAppCode.TachographSwap);
            Assert.AreEqual("Communications Exception", comms.Category);
            Assert.AreEqual("Error Code : 0x0201", comms.ErrorCode);

            // A failure that carries an SqlException (number 53: server not found) is a read failure (333 -> byte 0x4D).
            var sql = new ErrorInfoModel(new Exception("query failed", MakeSqlException(53)), EnumAppCode.Sensors);
            Assert.AreEqual("Database Exception", sql.Category);
            Assert.AreEqual("Error Code : 0x034D", sql.ErrorCode);
        }

        /// <summary>SqlException has no public constructor: build one through its internal factory.</summary>
        private static SqlException MakeSqlException(int number)
        {
            const BindingFlags internals = BindingFlags.NonPublic | BindingFlags.Instance;
            // The true argument lets Activator call the collection's non-public constructor.
            var errors = (SqlErrorCollection)Activator.CreateInstance(typeof(SqlErrorCollection), true);
            // The shortest internal SqlError constructor is used, which keeps the argument list
            // small.
            var ctor = typeof(SqlError).GetConstructors(internals).OrderBy(c => c.GetParameters().Length).First();
            // infoNumber gets the error number, string parameters get empty strings, other value
            // types their defaults, and references null.
            var args = ctor.GetParameters().Select(p => p.Name == "infoNumber" ? number
                : p.ParameterType == typeof(string) ? string.Empty
                : p.ParameterType.IsValueType ? Activator.CreateInstance(p.ParameterType) : null).ToArray();
            // The collection's Add is internal, so it is invoked by reflection with the built
            // SqlError.
            typeof(SqlErrorCollection).GetMethod("Add", internals).Invoke(errors, new[] { ctor.Invoke(args) });
            var create = typeof(SqlException).GetMethod("CreateException", BindingFlags.NonPublic | BindingFlags.Static, null,
                new[] { typeof(SqlErrorCollection), typeof(string) }, null);
            // The static factory takes the error collection and a server version string.
            return (SqlException)create.Invoke(null, new object[] { errors, "7.0.0" });
        }
    }
}
