using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Castle.DynamicProxy;
using Fenmerex.WP.Common.Services.Libraries.SQLDataProvider;

namespace Fenmerex.WP.Tests.Shared
{
    /// <summary>
    /// SQL Server under one of the project's data providers: the provider runs its own code, and only its
    /// DataProviderBase.GetData and Execute (the calls that reach the server) answer here. GetData answers with the
    /// table set for the stored procedure (an empty table otherwise); Execute with RowsAffected. Each call is recorded
    /// with its parameters by name.
    /// </summary>
    public class SqlStandIn : IInterceptor
    {
        private static readonly ProxyGenerator Generator = new ProxyGenerator();
        public readonly Dictionary<string, Func<Dictionary<string, object>, DataTable>> Tables = new Dictionary<string, Func<Dictionary<string, object>, DataTable>>();
        public readonly List<Tuple<string, Dictionary<string, object>>> Calls = new List<Tuple<string, Dictionary<string, object>>>();
        public int RowsAffected = 1;

        /// <summary>The provider, built with the given constructor arguments, or else its (server, database) constructor.</summary>
        public static T Of<T>(out SqlStandIn sql, params object[] arguments) where T : DataProviderBase
        {
            sql = new SqlStandIn();
            return (T)Generator.CreateClassProxy(typeof(T), arguments.Length > 0 ? arguments : new object[] { "server", "database" }, sql);
        }

        /// <summary>A result set of the given columns (typed as the first row's values) and rows.</summary>
        public static DataTable Table(string[] columns, params object[][] rows)
        {
            var table = new DataTable();
            for (int i = 0; i < columns.Length; i++) table.Columns.Add(columns[i], rows.Length > 0 ? rows[0][i].GetType() : typeof(string));
            foreach (var row in rows) table.Rows.Add(row);
            return table;
        }

        /// <summary>The parameters of the last call of the procedure (null if it was not called).</summary>
        public Dictionary<string, object> Call(string procedure) { return Calls.FindLast(c => c.Item1 == procedure)?.Item2; }

        public void Intercept(IInvocation invocation)
        {
            if (invocation.Method.DeclaringType != typeof(DataProviderBase) || (invocation.Method.Name != "GetData" && invocation.Method.Name != "Execute"))
            {
                invocation.Proceed();
                return;
            }

            var procedure = (string)invocation.Arguments[0];
            var parameters = ((List<SyleliaSqlParameter>)invocation.Arguments[1] ?? new List<SyleliaSqlParameter>())
                .ToDictionary(p => p.SqlParameter.ParameterName, p => p.SqlParameter.Value);
            Calls.Add(Tuple.Create(procedure, parameters));
            invocation.ReturnValue = invocation.Method.Name == "Execute" ? RowsAffected
                : Tables.TryGetValue(procedure, out var table) ? table(parameters) : new DataTable();
        }
    }
}
