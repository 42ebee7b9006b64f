/*
 * Test step with OrderNumber 255 whose DoProcess only logs its number and title and sets Result to
 * PASS_RESULT, so it returns true. A private routine also lets the user pick an .exe file and
 * starts it under separate credentials held in protected properties.
 */
using System;
using System.Diagnostics;
using System.Security;
using System.Windows;
using System.Windows.Controls;
using Caliburn.Micro;
using System.ComponentModel.Composition;
using Microsoft.Win32;
using OptimoLogger.Interfaces;

namespace OptimoLogger.Process
{
    class TestProcess : PluginBase, IProcess
    {
        /// <summary>
        /// One dialog instance is kept per object and reused on every call, preset to list only
        /// .exe files.
        /// </summary>
        private readonly Microsoft.Win32.OpenFileDialog dlg = new Microsoft.Win32.OpenFileDialog
        {
            FileName = ".exe",
            DefaultExt = ".exe",
            Filter = "Fenmerex Optimo Installers(.exe)| *.exe"
        };

        public TestProcess()
        {
            OrderNumber = 255;
            Title = "Test Process";
            Result = string.Empty;
        }

        // Implements method for handling the desired process
        public override bool DoProcess(Caliburn.Micro.ILog log)
        {
            log.Info(String.Format("Process Step {0} : Name {1}", OrderNumber, Title));
            try
            {
                Result = PASS_RESULT;
            }
            catch (Exception ex)
            {
                Result = FAIL_RESULT;
                log.Error(ex);
            }
            // Success is derived from Result, so true means Result holds anything other than
            // FAIL_RESULT.
            return (Result != FAIL_RESULT);
        }

        #region RunProcess

        private void RunProcessInfo()
        {
            Username = "Fenmerex";
            Password = "<password>";
            Domain = "Optimo";

            // Display OpenFileDialog by calling ShowDialog method 
            bool? result = dlg.ShowDialog();

            //putting password in secure string 
            var pass = new SecureString();
            string passText = Password;
            // Fills the SecureString one character at a time from the Password property; an empty
            // password gives an empty SecureString.
            foreach (char a in passText)
            {
                pass.AppendChar(a);
            }

            // UseShellExecute must be false for UserName, Password and Domain to take effect when
            // the process starts.
            var info = new ProcessStartInfo
            {
                Verb = "runas",
                UseShellExecute = false,
                FileName = dlg.FileName,
                UserName = @"FENMEREX",
                Password = pass,
                Domain = "Optimo",
                CreateNoWindow = true
            };

            //starting the process using given username and password 
            try
            {
                // A Win32Exception from starting the chosen file is caught with no further action,
                // so the routine returns normally either way.
                System.Diagnostics.Process.Start(info);
            }
            catch (System.ComponentModel.Win32Exception)
            {
            }
        }

        #endregion

        protected string Domain { get; set; }
        protected string Password { get; set; }
        protected string Username { get; set; }
    }
}
