using System;
using System.Collections.Generic;
using System.IO;
using NUnit.Framework;

namespace Fenmerex.WP.Common.Services.Libraries.Logger.Test
{

  /// <summary>
  /// Utility for unit-testing the parsing of Logfiles into Log entries.
  /// </summary>
  internal class LogFileTestParser
  {
    private string myAbsoluteFileName;
    private char[] myDelimiters = new char[] { LogFileManager.DelimiterCharacter };

    /// <summary>
    /// Fails fast on a blank or missing path, so a test reports a bad setup rather than failing
    /// later inside the reader.
    /// </summary>
    internal LogFileTestParser(string absoluteFileName)
    {
      if (String.IsNullOrWhiteSpace(absoluteFileName))
      {
        throw new ArgumentOutOfRangeException("absoluteFileName");
      }

      if (!File.Exists(absoluteFileName))
      {
        throw new InvalidOperationException("Given absoluteFileName to parse does not exist as a file.");
      }

      myAbsoluteFileName = absoluteFileName;
    }

    internal void AssertSyleliaAppLog2Contents(IList<IDictionary<string, string>> expectedContents)
    {
      IList<IDictionary<string, string>> actualContents = new List<IDictionary<string, string>>();
      // Each physical line is one entry. A message that itself contains a line break would be
      // split into two entries and fail the token count.
      using (StreamReader reader = new StreamReader(myAbsoluteFileName))
      {
        // Peek returns -1 at end of stream, so an empty file yields no entries. It then passes
        // only if no entries are expected.
        while (reader.Peek() >= 0)
        {
          actualContents.Add(ParseSyleliaAppLog2LogEntry(reader.ReadLine()));
        }
      }

      AssertContents(expectedContents, actualContents);
    }

    private IDictionary<string, string> ParseSyleliaAppLog2LogEntry(string logEntryToParse)
    {
      // StringSplitOptions.None keeps empty fields, so an empty customer or error message still
      // takes up a slot and the count stays at 9.
      string[] tokens = logEntryToParse.Split(myDelimiters, StringSplitOptions.None);

      // Retrieve the respective content by using the order in which they are written.
      if (tokens.Length != 9)
      {
        throw new InvalidOperationException("Attempting to parse an SyleliaAppLog2 logentry, but the number of tokens returned is not 9.");
      }

      Dictionary<string, string> parsedLogEntry = new Dictionary<string, string>();

      // These keys and their order must match LoggingTestUtility.CreateSyleliaAppLog2LogEntry, or
      // AssertLogEntry fails on missing keys.
      parsedLogEntry.Add("EnumLogFormat", tokens[0]);
      parsedLogEntry.Add("EnumAppCode", tokens[1]);
      parsedLogEntry.Add("EnumLogEntryType", tokens[2]);
      parsedLogEntry.Add("DateTime", tokens[3]);
      parsedLogEntry.Add("CustomerAccount", tokens[4]);
      parsedLogEntry.Add("UserName", tokens[5]);
      parsedLogEntry.Add("Operation", tokens[6]);
      parsedLogEntry.Add("Data", tokens[7]);
      parsedLogEntry.Add("ErrorMessage", tokens[8]);

      return parsedLogEntry;
    }

    private void AssertContents(IList<IDictionary<string, string>> expectedContents,
      IList<IDictionary<string, string>> actualContents)
    {
      // The counts are checked first, so a missing or extra line fails here rather than with an
      // index error in the loop.
      Assert.AreEqual(expectedContents.Count, actualContents.Count);

      for (int i = 0; i < expectedContents.Count; i++)
      {
        AssertLogEntry(expectedContents[i], actualContents[i]);
      }
    }

    private void AssertLogEntry(IDictionary<string, string> expectedContents,
              IDictionary<string, string> actualContents)
    {
      // Equal counts and the key check below together require both dictionaries to hold exactly
      // the same key set.
      Assert.AreEqual(expectedContents.Count, actualContents.Count);

      string key;
      string expectedValue;

      foreach (string loopKey in expectedContents.Keys)
      {
        key = loopKey;
        expectedValue = expectedContents[key];
        Assert.IsTrue(actualContents.ContainsKey(key));

        // The DateTime value needs a special treatment, since it can only be asserted partly.
        if (key.Equals("DateTime"))
        {
          // The actual values contain an full DateTime timestamp, while the expected one only contains
          // Only a date without a specific time. So we assert whether the first part is equal. This part
          // particularly contains the date. (That's what's needed for this unit test).
          Assert.IsTrue(actualContents[key].StartsWith(expectedValue));
        }
        else
        {
          Assert.AreEqual(expectedValue, actualContents[key]);
        }
      }
    }
  }
}
