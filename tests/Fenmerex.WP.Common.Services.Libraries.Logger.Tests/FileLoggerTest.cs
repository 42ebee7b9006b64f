using System;
using System.IO;

using NUnit.Framework;

namespace Fenmerex.WP.Common.Services.Libraries.Logger.Test
{
	/// <summary>
	/// Unit test class for file logger
	/// </summary>
	[TestFixture]
	public class FileLoggerTest
	{
		/// <summary>
		/// This is resolved against the process's current directory when the fixture is created, so
		/// the tests write under whatever folder NUnit runs them from.
		/// </summary>
		private string myAbsoluteFilePath = Path.GetFullPath(FilePath);

		private const string FilePath = "TestFilePath";
		private const string FileName = "TestFileName";

		/// <summary>
		/// TestCase set-up
		/// </summary>
		[SetUp]
		public void ClassSetUp()
		{
		}

		/// <summary>
		/// Set-up for the class
		/// </summary>
		[TestFixtureSetUp]
		public void TestSetUp()
		{
		}

		/// <summary>
		/// Class tear-down
		/// </summary>
		[TestFixtureTearDown]
		public void TestTearDown()
		{
		}

		/// <summary>
		/// TestCase tear-down
		/// </summary>
		[TearDown]
		public void Dispose()
		{
		}

		/// <summary>
		/// Tests the exception on constructing an instance of the file logger with a null file path
		/// </summary>
		[Test]
		[ExpectedException(typeof(ArgumentOutOfRangeException), ExpectedMessage = "absoluteFilePath", MatchType = MessageMatch.Contains)]
		public void ConstructFileLoggerWithNullFilePath()
		{
			// The expected message must contain the parameter name, so renaming absoluteFilePath
			// in FileLogger breaks these three tests.
			new FileLogger(null, FileName);
		}

		/// <summary>
		/// Tests the exception on constructing an instance of the file logger with an empty file path
		/// </summary>
		[Test]
		[ExpectedException(typeof(ArgumentOutOfRangeException), ExpectedMessage = "absoluteFilePath", MatchType = MessageMatch.Contains)]
		public void ConstructFileLoggerWithEmptyFilePath()
		{
			new FileLogger(string.Empty, FileName);
		}

		/// <summary>
		/// Tests the exception on constructing an instance of the file logger with a file path consisting of white space
		/// </summary>
		[Test]
		[ExpectedException(typeof(ArgumentOutOfRangeException), ExpectedMessage = "absoluteFilePath", MatchType = MessageMatch.Contains)]
		public void ConstructFileLoggerWithWhiteSpaceAsFilePath()
		{
			// A single space checks that whitespace-only paths are rejected like null or empty
			// ones, not just trimmed.
			const string filePath = " ";
			new FileLogger(filePath, FileName);
		}

		/// <summary>
		/// Tests the exception on constructing an instance of the file logger with a null file name
		/// </summary>
		[Test]
		[ExpectedException(typeof(ArgumentOutOfRangeException), ExpectedMessage = "fileName", MatchType = MessageMatch.Contains)]
		public void ConstructFileLoggerWithNullFileName()
		{
			// A valid absolute path is passed so that only the file name check can throw.
			new FileLogger(myAbsoluteFilePath, null);
		}

		/// <summary>
		/// Tests the exception on constructing an instance of the file logger with an empty file name
		/// </summary>
		[Test]
		[ExpectedException(typeof(ArgumentOutOfRangeException), ExpectedMessage = "fileName", MatchType = MessageMatch.Contains)]
		public void ConstructFileLoggerWithEmptyFileName()
		{
			new FileLogger(myAbsoluteFilePath, string.Empty);
		}

		/// <summary>
		/// Tests the exception on constructing an instance of the file logger with a file name consisting of white space
		/// </summary>
		[Test]
		[ExpectedException(typeof(ArgumentOutOfRangeException), ExpectedMessage = "fileName", MatchType = MessageMatch.Contains)]
		public void ConstructFileLoggerWithWhiteSpaceAsFileName()
		{
			// Whitespace-only names fail the same way as null and empty names.
			const string fileName = " ";
			new FileLogger(myAbsoluteFilePath, fileName);
		}

		/// <summary>
		/// Tests on constructing an instance of the file logger with valid parameters
		/// </summary>
		[Test]
		public void ConstructFileLoggerWithValidParameters()
		{
			// Construction with valid arguments is only checked once the target directory exists.
			LoggingTestUtility.CreateDirectory(myAbsoluteFilePath);
			var fileLogger = new FileLogger(myAbsoluteFilePath, FileName);

			Assert.IsNotNull(fileLogger);
		}

		/// <summary>
		/// Tests the exception on appending a null argument to the log file
		/// </summary>
		[Test]
		[ExpectedException(typeof(ArgumentOutOfRangeException), ExpectedMessage = "logEntry", MatchType = MessageMatch.Contains)]
		public void AppendNullData()
		{
			// The directory is created first so that construction succeeds and only the null entry
			// can raise the expected exception.
			LoggingTestUtility.CreateDirectory(myAbsoluteFilePath);
			var fileLogger = new FileLogger(myAbsoluteFilePath, FileName);
			fileLogger.Append(null);
		}

		/// <summary>
		/// Tests the exception on appending an empty argument to the log file
		/// </summary>
		[Test]
		[ExpectedException(typeof(ArgumentOutOfRangeException), ExpectedMessage = "logEntry", MatchType = MessageMatch.Contains)]
		public void AppendEmptyData()
		{
			LoggingTestUtility.CreateDirectory(myAbsoluteFilePath);
			var fileLogger = new FileLogger(myAbsoluteFilePath, FileName);
			fileLogger.Append(string.Empty);
		}

		/// <summary>
		/// Tests the exception on appending an fill of only whitespace to the log file
		/// </summary>
		[Test]
		[ExpectedException(typeof(ArgumentOutOfRangeException), ExpectedMessage = "logEntry", MatchType = MessageMatch.Contains)]
		public void AppendWhiteSpaceData()
		{
			LoggingTestUtility.CreateDirectory(myAbsoluteFilePath);

			// Whitespace-only entries are rejected just like null and empty ones.
			const string data = " ";
			var fileLogger = new FileLogger(myAbsoluteFilePath, FileName);
			fileLogger.Append(data);
		}

		/// <summary>
		/// Tests the exception on appending data to the log file when the directory pass in the constructor does not exist (or is removed)
		/// </summary>
		[Test]
		[ExpectedException(typeof(InvalidOperationException), ExpectedMessage = "The absoluteFilePath directory must exist.")]
		public void AppendDataWhenDirectoryDoesNotExist()
		{
			// The directory is deleted first, while the constructor gets the relative FilePath
			// rather than the absolute path; the constructor must accept a missing directory so
			// that the failure surfaces only from Append.
			LoggingTestUtility.DeleteDirectory(myAbsoluteFilePath);
			var fileLogger = new FileLogger(FilePath, FileName);
			// The entry mixes non-ASCII characters, so the expected InvalidOperationException must
			// come from the directory check, whatever the entry's encoding.
			fileLogger.Append("This is some data and this is some unicode: ﷼ﺘﭳ₩₱₡");
		}
	}
}
