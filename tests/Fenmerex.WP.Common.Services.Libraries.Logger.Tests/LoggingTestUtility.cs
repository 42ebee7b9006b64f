/*
 * Static NUnit helpers that set up and tear down log directories and files, backdate file access
 * times, count files and check a written log file. CreateSyleliaAppLog2LogEntry builds expected
 * entries as dictionaries with the same nine keys that LogFileTestParser produces from each line.
 * AssertLogFileContents then hands the file and those entries to the parser, which compares them
 * line by line. Most setup and teardown helpers finish with an assertion, so a failed preparation
 * step fails the test at once.
 */
using System;
using System.Collections.Generic;
using System.IO;
using NUnit.Framework;
using Fenmerex.WP.Common.XCut.Enum;

namespace Fenmerex.WP.Common.Services.Libraries.Logger.Test
{

  /// <summary>
  /// Utility class (hence, all methods are static) providing helper operations for testing the Logging library.
  /// </summary>
  internal static class LoggingTestUtility
  {
    /// <summary>
    /// The quoted hyphens stay literal whatever the culture's date separator is. The parser
    /// compares this date as a prefix of the written timestamp.
    /// </summary>
    private const string LogFormat2DateOnlyFormat = "dd'-'MM'-'yyyy";

    internal static void AssertLogFileContents(string absoluteFilePath,
                string fileName, IEnumerable<IDictionary<string, string>> expectedContents)
    {
      string absoluteFilePathName = Path.Combine(absoluteFilePath, fileName);

      Assert.IsTrue(File.Exists(absoluteFilePathName));

      // The entries are copied into a list because the parser needs indexed access. They must
      // match the file's lines in order and in count.
      new LogFileTestParser(absoluteFilePathName).AssertSyleliaAppLog2Contents(new List<IDictionary<string, string>>(expectedContents));
    }
    
    internal static void CreateDirectory(string absoluteFilePath)
    {
      if (!Directory.Exists(absoluteFilePath))
      {
        Directory.CreateDirectory(absoluteFilePath);
      }
      // Removes files, but not subdirectories, from an existing directory so that file counts
      // start at zero.
      ClearDirectory(absoluteFilePath);

      Assert.IsTrue(Directory.Exists(absoluteFilePath));
    }

    internal static void CreateDirectoryAndFile(string absoluteFilePath,
                string fileName, int lastAccessedInDays)
    {
      string absoluteFilePathName = Path.Combine(absoluteFilePath, fileName);

      if (!Directory.Exists(absoluteFilePath))
      {
        Directory.CreateDirectory(absoluteFilePath);
      }

      // Clearing first leaves the new empty file as the only file in the directory.
      ClearDirectory(absoluteFilePath);
      using (FileStream fs = File.Create(absoluteFilePathName))
      {
      }

      // Backdates the last access time, e.g. lastAccessedInDays = 3 gives three days before now. A
      // negative value moves it into the future.
      File.SetLastAccessTime(absoluteFilePathName, DateTime.Now.AddDays(-lastAccessedInDays));

      Assert.IsTrue(File.Exists(absoluteFilePathName));
    }

    internal static void CreateFile(string absoluteFilePath, 
                string fileName, int lastAccessedInDays)
    {
      string absoluteFilePathName = Path.Combine(absoluteFilePath, fileName);

      if (!Directory.Exists(absoluteFilePath))
      {
        Directory.CreateDirectory(absoluteFilePath);
      }

      // Unlike CreateDirectoryAndFile, other files are kept. An existing file with this name is
      // truncated to empty.
      using (FileStream fs = File.Create(absoluteFilePathName))
      {
      }

      File.SetLastAccessTime(absoluteFilePathName, DateTime.Now.AddDays(-lastAccessedInDays));

      Assert.IsTrue(File.Exists(absoluteFilePathName));
    }

    internal static int GetDirectoryFileCount(string absoluteFilePath)
    {
      if (!Directory.Exists(absoluteFilePath))
      {
        throw new InvalidOperationException("Trying to get file count of directory which does not exist.");
      }

      // Counts only top-level files; subdirectories and their contents are not included.
      return Directory.GetFiles(absoluteFilePath).Length;
    }

    internal static void DeleteFile(string absolutefilePathName)
    {
      if (File.Exists(absolutefilePathName))
      {
        File.Delete(absolutefilePathName);
      }

      AssertFileDoesNotExist(absolutefilePathName);
    }

    internal static void DeleteDirectory(string absolutefilePath)
    {
      if (Directory.Exists(absolutefilePath))
      {
        // Passing true deletes the directory's files and subdirectories as well.
        Directory.Delete(absolutefilePath, true);
      }

      Assert.IsFalse(Directory.Exists(absolutefilePath));
    }

    internal static void AssertFileDoesNotExist(string absolutefilePathName)
    {
      Assert.IsFalse(File.Exists(absolutefilePathName));
    }

    internal static IDictionary<string, string> CreateSyleliaAppLog2LogEntry(EnumAppCode appCode,
              EnumLogEntryType logEntryType, string customerAccount, string userName, string operation, string data, string errorMsg)
    {
      Dictionary<string, string> logEntry = new Dictionary<string, string>();

      logEntry.Add("EnumLogFormat", EnumLogFormat.SreAppLog2.ToString());
      logEntry.Add("EnumAppCode", appCode.ToString());
      logEntry.Add("EnumLogEntryType", logEntryType.ToString());
      // Only the date is stored because the exact time of writing is unknown here.
      logEntry.Add("DateTime", DateTime.Now.ToString(LogFormat2DateOnlyFormat));
      logEntry.Add("CustomerAccount", customerAccount);
      logEntry.Add("UserName", userName);
      logEntry.Add("Operation", operation);
      logEntry.Add("Data", data);
      logEntry.Add("ErrorMessage", errorMsg);

      return logEntry;
    }

    private static void ClearDirectory(string absoluteFilePath)
    {
      string fileName;

      if (Directory.Exists(absoluteFilePath))
      {
        string[] fileNames = Directory.GetFiles(absoluteFilePath);

        // File.Delete throws if a file is in use, which aborts the clearing part-way.
        for (int i = 0; i < fileNames.Length; i++)
        {
          fileName = fileNames[i];

          File.Delete(fileName);

          Assert.IsFalse(File.Exists(fileName));
        }
      }
    }
  }
}
