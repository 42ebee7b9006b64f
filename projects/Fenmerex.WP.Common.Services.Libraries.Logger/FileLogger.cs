/*
 * Appends lines of text to one file whose directory and name are fixed when the object is built.
 * LogFileManager creates the directory first, then sends each of its entries through Append.
 */
using System;
using System.IO;

namespace Fenmerex.WP.Common.Services.Libraries.Logger
{
    internal class FileLogger
    {
        #region private fields

        private readonly string myAbsoluteFilePathName;
        private readonly string myAbsoluteFilePath;
        private readonly string myFileName;

        #endregion

        #region Interface

        /// <summary>
        /// Rejects blank arguments and a directory that does not exist. The file itself need not
        /// exist yet, because the first Append creates it.
        /// </summary>
        internal FileLogger(string absoluteFilePath, string fileName)
        {
            if (string.IsNullOrWhiteSpace(absoluteFilePath))
            {
                throw new ArgumentOutOfRangeException("absoluteFilePath");
            }
            if (string.IsNullOrWhiteSpace(fileName))
            {
                throw new ArgumentOutOfRangeException("fileName");
            }
            if (!Directory.Exists(absoluteFilePath))
            {
                throw new InvalidOperationException("The absoluteFilePath directory must exist.");
            }
            myFileName = fileName;
            myAbsoluteFilePath = absoluteFilePath;
            myAbsoluteFilePathName = Path.Combine(myAbsoluteFilePath, myFileName);
        }

        internal void Append(string logEntry)
        {
            // Blank entries throw, so an entry never adds an empty line to the file.
            if (string.IsNullOrWhiteSpace(logEntry))
            {
                throw new ArgumentOutOfRangeException("logEntry");
            }

            // FileMode.Append creates the file if it is absent and writes at its end. Opening and
            // disposing on each call flushes the line and releases the handle before the method
            // returns, so no stream is held between entries.
            using (var fs = new FileStream(myAbsoluteFilePathName, FileMode.Append, FileAccess.Write))
            {
                using (var strwrt = new StreamWriter(fs))
                {
                    strwrt.WriteLine(logEntry);
                }
            }
        }
        #endregion
    }
}
