using System;
using NUnit.Framework;

namespace Fenmerex.WP.Common.Services.Libraries.SQLDataProvider.Test
{
    /// <summary>
    /// The assertion helper the first commit's DataProviderBaseTest calls (its own copy is missing): runs the
    /// action, asserts that it throws exactly T and returns the exception.
    /// </summary>
    internal static class ExceptionAssert
    {
        public static T Throws<T>(Action action) where T : Exception
        {
            return Assert.Throws<T>(() => action());
        }
    }
}
